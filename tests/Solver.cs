using System.Collections.Generic;
using System.Linq;
using fenladex;

/// <summary>
/// Breadth-first search over single-cuber rolls by the game's rules: a cuber rolls onto a brick
/// with no cuber on it; a one-sided cuber's coloured face turns with the roll; a level is solved
/// when every goal has a cuber of its colour on it, colour down.
/// </summary>
public static class Solver
{
    const string Dirs = "RLUD";
    static readonly int[] DX = { 1, -1, 0, 0 }, DY = { 0, 0, 1, -1 };

    /// <summary>Faces 0 up, 1 down, 2 +x, 3 -x, 4 +y, 5 -y; rolling toward d sends the top to d.</summary>
    static int Roll(int face, int dir)
    {
        int d = dir + 2, back = d ^ 1;
        return face == 0 ? d : face == d ? 1 : face == 1 ? back : face == back ? 0 : face;
    }

    /// <summary>The shortest list of (cuber index, direction) moves within maxMoves, or null.</summary>
    public static List<(int, char)> Solve(LevelInfo level, int maxMoves)
    {
        var tiles = level.Grid.Tiles;
        var types = new List<int>();
        var goals = new List<(int, int)>();
        long start = 0;
        for (int i = 0; i < tiles.Length; i++)
        {
            foreach (GridObjectType t in tiles[i].Entries)
            {
                if (t >= GridObjectType.GoalRed) goals.Add((i, (int)t % 100));
                else if (t >= GridObjectType.CuberRed)
                {
                    start |= (long)(i | (t >= GridObjectType.CuberRedOneSided ? 0 : 1) << 8) << (11 * types.Count);
                    types.Add((int)t);
                }
            }
        }
        int Tile(long s, int c) => (int)(s >> (11 * c)) & 255;
        int Face(long s, int c) => (int)(s >> (11 * c + 8)) & 7;
        bool Solved(long s) => goals.TrueForAll(g => Enumerable.Range(0, types.Count)
            .Any(c => Tile(s, c) == g.Item1 && types[c] % 100 == g.Item2 && Face(s, c) == 1));
        var from = new Dictionary<long, (long, int, char)> { { start, (start, -1, ' ') } };
        var depth = new Dictionary<long, int> { { start, 0 } };
        var queue = new Queue<long>();
        queue.Enqueue(start);
        while (queue.Count > 0)
        {
            long s = queue.Dequeue();
            if (Solved(s))
            {
                var moves = new List<(int, char)>();
                for (; s != start; s = from[s].Item1) moves.Insert(0, (from[s].Item2, from[s].Item3));
                return moves;
            }
            if (depth[s] == maxMoves) continue;
            for (int c = 0; c < types.Count; c++)
            {
                for (int d = 0; d < 4; d++)
                {
                    int x = Tile(s, c) % LevelGrid.GridSize + DX[d], y = Tile(s, c) / LevelGrid.GridSize + DY[d], to = x + y * LevelGrid.GridSize;
                    if (x < 0 || x >= LevelGrid.GridSize || y < 0 || to >= tiles.Length || !tiles[to].Entries.Contains(GridObjectType.Brick)
                        || Enumerable.Range(0, types.Count).Any(o => Tile(s, o) == to)) continue;
                    int face = types[c] >= (int)GridObjectType.CuberRedOneSided ? Roll(Face(s, c), d) : 1;
                    long next = s & ~(2047L << (11 * c)) | (long)(to | face << 8) << (11 * c);
                    if (from.ContainsKey(next)) continue;
                    from[next] = (s, c, Dirs[d]);
                    depth[next] = depth[s] + 1;
                    queue.Enqueue(next);
                }
            }
        }
        return null;
    }
}
