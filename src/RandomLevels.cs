using System;
using System.Collections.Generic;
using fenladex;

/// <summary>
/// The daily levels: the seeds of the day's 16 slots and the level each seed gives.
/// </summary>
public static class RandomLevels
{
    public static int[] LevelSeeds = new int[16];

    /// <summary>
    /// Whole days since 1970-01-01 by the local date; 2022-01-08 gives 19000.
    /// </summary>
    public static int Days
    {
        get { return (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays; }
    }

    /// <summary>
    /// The same seed always gives the same level. The cubers start on a brick floor and roll at
    /// random, one at a time; each goal lies where a cuber ends colour-down, so the rolls made
    /// solve the level and give GoldMoves. Later slots get more cubers, more rolls and one-sided
    /// cubers.
    /// </summary>
    public static LevelInfo Generate(int seed, int slot)
    {
        Random random = new Random(seed);
        int skill = slot / 4;
        LevelInfo level = new LevelInfo(true);
        level.Id = seed.ToString("X");
        level.RandomSkillLevel = skill;

        int width = 4 + random.Next(3);
        int height = 4 + random.Next(3);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                level.Grid.GetGridEntry(x, y).Entries.Add(GridObjectType.Brick);
            }
        }

        int count = 2 + skill / 2;
        List<Int2> positions = new List<Int2>();
        List<int[]> ups = new List<int[]>();
        List<GridObjectType> types = new List<GridObjectType>();
        while (positions.Count < count)
        {
            Int2 pos = new Int2(random.Next(width), random.Next(height));
            if (positions.Contains(pos))
            {
                continue;
            }
            bool oneSided = skill >= 2 && positions.Count == 0;
            GridObjectType type = (oneSided ? GridObjectType.CuberRedOneSided : GridObjectType.CuberRed) + random.Next(4);
            positions.Add(pos);
            ups.Add(oneSided ? new int[] { 0, 1, 0 } : null);
            types.Add(type);
            level.Grid.GetGridEntry(pos.X, pos.Y).Entries.Add(type);
        }
        List<Int2> starts = new List<Int2>(positions);

        int moves = 0;
        int minMoves = 3 + skill * 2 + random.Next(3);
        while (moves < minMoves || ups.Exists(up => up != null && up[1] != -1) || starts.TrueForAll(positions.Contains))
        {
            int i = random.Next(count);
            int dirX = 0;
            int dirY = 0;
            if (random.Next(2) == 0)
            {
                dirX = random.Next(2) * 2 - 1;
            }
            else
            {
                dirY = random.Next(2) * 2 - 1;
            }
            Int2 to = new Int2(positions[i].X + dirX, positions[i].Y + dirY);
            if (to.X < 0 || to.Y < 0 || to.X >= width || to.Y >= height || positions.Contains(to))
            {
                continue;
            }
            positions[i] = to;
            if (ups[i] != null)
            {
                ups[i] = Roll(ups[i], dirX, dirY);
            }
            moves++;
        }

        for (int i = 0; i < count; i++)
        {
            GridObjectType goal = GridObjectType.GoalRed + (int)types[i] % 100;
            level.Grid.GetGridEntry(positions[i].X, positions[i].Y).Entries.Add(goal);
        }
        level.GoldMoves = moves;
        level.SilverMoves = moves + Math.Max(2, moves / 2);
        return level;
    }

    /// <summary>
    /// Turns a face direction (x, up, z) as a roll one tile along (dirX, dirY) does: the top
    /// face goes to the front, the front face down, the bottom face back and the back face up.
    /// </summary>
    private static int[] Roll(int[] face, int dirX, int dirY)
    {
        int along = face[0] * dirX + face[2] * dirY;
        return new int[] {
            face[0] - along * dirX + face[1] * dirX,
            -along,
            face[2] - along * dirY + face[1] * dirY
        };
    }
}
