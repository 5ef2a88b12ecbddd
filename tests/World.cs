using System;
using System.Collections;
using System.IO;
using System.Reflection;
using fenladex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the example starts it, in a fresh engine with its own save file.
/// </summary>
public sealed class World : IDisposable
{
    public readonly string Prefs = Path.GetTempFileName();

    public World(string save = "{}", float run = 4)
    {
        File.WriteAllText(Prefs, save);
        Start(run);
    }

    /// <summary>A save file holding the data that edit gives.</summary>
    public static string Save(Action<SavedData> edit)
    {
        var data = new SavedData();
        edit(data);
        return System.Text.Json.JsonSerializer.Serialize(new System.Collections.Generic.Dictionary<string, string> {
            { "json3", LitJson.JsonMapper.ToJson(data) } });
    }

    /// <summary>What the program prints to standard output (or error) while action runs.</summary>
    public static string Capture(Action action, bool error = false)
    {
        var writer = new StringWriter();
        TextWriter old = error ? Console.Error : Console.Out;
        if (error) Console.SetError(writer); else Console.SetOut(writer);
        try { action(); }
        finally { if (error) Console.SetError(old); else Console.SetOut(old); }
        return writer.ToString();
    }

    public Game Game { get { return Dependencies.Get<Game>(); } }
    public SavedData Saved { get { return Dependencies.Get<Persistent>().SavedData; } }
    public string Texts { get { return string.Join(" | ", Player.Texts()); } }

    /// <summary>A new start in the same process: the engine and the scripts' globals begin anew.</summary>
    public void Start(float run = 4)
    {
        Host.Quit();
        Host.Reset();
        ((IDictionary)Field(typeof(Dependencies), "instances").GetValue(null)).Clear();
        ((IList)Field(typeof(MeventDispatcher<Mevent>), "listeners").GetValue(MeventDispatcher<Mevent>.Instance)).Clear();
        PlayerPrefs.FilePath = Prefs;
        Scenes.Register();
        Host.Start("Loading");
        Player.Run(run);
    }

    public static FieldInfo Field(Type type, string name)
    {
        return type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
    }

    /// <summary>
    /// Plays a level drawn in rows, the first row at y 0: '.' floor, R B G Y cubers, r b g y
    /// goals, O a one-sided red cuber; GoldMoves 2, SilverMoves 3.
    /// </summary>
    public void Play(params string[] rows)
    {
        Dependencies.Get<LevelManager>().LevelInfos[0] = Level(rows);
        Game.RandomLevel = false;
        Game.BuildLevel(0);
        Player.Run(0.1f);
    }

    public static LevelInfo Level(params string[] rows)
    {
        var level = new LevelInfo(true) { Id = "test", GoldMoves = 2, SilverMoves = 3 };
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                char c = rows[y][x];
                if (c == ' ') continue;
                var entries = level.Grid.GetGridEntry(x, y).Entries;
                entries.Add(GridObjectType.Brick);
                if ("RBGY".IndexOf(c) >= 0) entries.Add(GridObjectType.CuberRed + "RBGY".IndexOf(c));
                if ("rbgy".IndexOf(c) >= 0) entries.Add(GridObjectType.GoalRed + "rbgy".IndexOf(c));
                if (c == 'O') entries.Add(GridObjectType.CuberRedOneSided);
            }
        }
        return level;
    }

    /// <summary>Selects exactly the given cubers by tapping, then swipes.</summary>
    public void Move(string dir, params int[] cubers)
    {
        for (int i = 0; i < Game.Cubers.Count; i++)
        {
            Cuber c = Game.Cubers[i];
            if (Game.SelectedCubers.Contains(c) != (Array.IndexOf(cubers, i) >= 0))
            {
                Player.Tap(c.GetComponent<GridObject>().GridPos.X, c.GetComponent<GridObject>().GridPos.Y);
            }
        }
        Player.Swipe(dir == "R" ? 1 : dir == "L" ? -1 : 0, dir == "U" ? 1 : dir == "D" ? -1 : 0);
        Player.Run(0.4f);
    }

    public Int2 Pos(int cuber)
    {
        return Game.Cubers[cuber].GetComponent<GridObject>().GridPos;
    }

    public void Dispose()
    {
        var errors = Host.Errors.ToArray();
        Host.Reset();
        File.Delete(Prefs);
        Assert.Empty(errors);
    }
}
