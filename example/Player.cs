// What a player does and sees on this host: runs frames, taps, swipes, clicks buttons by name or
// label, presses keys, and prints the scene's texts, buttons and a map of the level.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using fenladex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Letter indexes this string with the remainder of a grid object's type within its band of
    /// 100.
    /// </summary>
    const string Letters = "RBGY";

    /// <summary>
    /// Runs seconds / Host.FrameTime frames, rounded half to even, and stops early once a quit is
    /// requested. At the 1/60 s frame time given in Program's header, Run(1.5f) runs 90 frames, and
    /// zero or negative seconds run none.
    /// </summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Host.FrameTime) && !Host.QuitRequested; i++) Host.Frame();
    }

    /// <summary>A tap on the screen point of grid cell x, y.</summary>
    public static void Tap(int x, int y)
    {
        // Needs a registered Game, which exists only once the Game scene has woken. GridToWorld
        // gives (x, 0, y), and the main camera turns that into screen pixels.
        Vector2 p = Camera.main.WorldToScreenPoint(Dependencies.Get<Game>().GridToWorld(x, y));
        // Press and release fall in separate frames with no movement between them. Game.Update
        // then sees an ended touch with a stationary tap and treats it as a tap.
        Host.Mouse(p, true);
        Host.Frame();
        Host.Mouse(p, false);
        Host.Frame();
    }

    public static void Swipe(int dirX, int dirY)
    {
        // Drags 300 pixels from the screen centre along one axis over three frames: press, move,
        // release. Game.Swipe keeps only the larger axis of the drag, so Swipe(0, 1) rolls toward
        // grid y+.
        var from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 to = from + new Vector2(dirX * 300, dirY * 300);
        Host.Mouse(from, true);
        Host.Frame();
        Host.Mouse(to, true);
        Host.Frame();
        Host.Mouse(to, false);
        Host.Frame();
    }

    public static void Key(KeyCode key)
    {
        // The frame after the key lets Update scripts such as BackButton see GetKeyDown.
        Host.Key(key);
        Host.Frame();
    }

    /// <summary>Clicks the active, interactable button whose object name or label is name.</summary>
    public static bool Click(string name)
    {
        // The object name and the label count equally, and the first match in root and child order
        // wins. For example, "menu" matches any active button labelled Menu, whichever is found
        // first.
        Button button = Buttons().FirstOrDefault(b => string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase)
            || string.Equals(Label(b), name, StringComparison.OrdinalIgnoreCase));
        if (button == null) return false;
        // Delivers the click straight to the button, with no raycast. The following frame lets its
        // listeners' effects show up in the next View.
        button.OnPointerClick(new PointerEventData(EventSystem.current));
        Host.Frame();
        return true;
    }

    /// <summary>
    /// GetComponentsInChildren also checks each root itself and skips inactive objects. Hidden
    /// menus, panels and the inactive IAP buttons are therefore never listed or clickable.
    /// </summary>
    static IEnumerable<T> All<T>() { return Host.Roots.SelectMany(r => r.GetComponentsInChildren<T>()); }

    public static IEnumerable<Button> Buttons() { return All<Button>().Where(b => b.interactable); }

    static string Label(Button b)
    {
        // Takes the first Text on the button or under it, and falls back to the object's name.
        Text text = b.GetComponentInChildren<Text>();
        return text == null ? b.name : text.text;
    }

    /// <summary>A button's label and, for each image on it, its sprite; faded ones marked.</summary>
    static string Caption(Button b)
    {
        // For example, the Music button from Scenes.AudioBtn reads "Music on". An image whose
        // colour alpha is below 1 gets "(dim)" after its sprite name.
        return string.Join(" ", new[] { Label(b) }.Concat(b.GetComponentsInChildren<Image>()
            .Where(i => i.sprite != null).Select(i => i.sprite.name + (i.color.a < 1 ? "(dim)" : ""))));
    }

    public static IEnumerable<string> Texts()
    {
        // Texts on or under a button are left out, since the Buttons line already shows them.
        return All<Text>().Where(t => !string.IsNullOrEmpty(t.text) && t.GetComponentInParent<Button>() == null).Select(t => t.text);
    }

    public static string View()
    {
        var s = new StringBuilder();
        s.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
        s.AppendLine("Texts: " + string.Join(" | ", Texts()));
        s.AppendLine("Buttons: " + string.Join(" ", Buttons().Select(b => "[" + Caption(b) + "]")));
        Game game = Dependencies.Get<Game>();
        // Unity's bool test is also false for a destroyed Game. The map appears only after a level
        // has been built.
        if (game && game.CurrentLevel != null) Map(game, s);
        return s.ToString();
    }

    /// <summary>
    /// Scenes sorts types into bricks, cubers, one-sided cubers and goals by hundreds. A type
    /// valued 102 would give Letters[2], 'G'.
    /// </summary>
    static char Letter(GridObject o) { return Letters[(int)o.Type % 100]; }

    static void Map(Game game, StringBuilder s)
    {
        var tiles = game.CurrentLevel.Grid.Tiles;
        // Tile i is cell (i % GridSize, i / GridSize). Width and height come from the furthest
        // floor tile, so empty columns to the right and rows above are not printed.
        var bricks = Enumerable.Range(0, tiles.Length).Where(i => tiles[i].Entries.Contains(GridObjectType.Brick)).ToList();
        int width = bricks.Max(i => i % LevelGrid.GridSize) + 1, height = bricks.Max(i => i / LevelGrid.GridSize) + 1;
        var goals = All<Goal>().Select(g => g.GetComponent<GridObject>()).ToList();
        s.AppendLine("Map (R B G Y cubers, * selected, r b g y goals, . floor):");
        // Rows run from the top down, so grid y+, which is screen up for swipes, is printed first.
        for (int y = height - 1; y >= 0; y--)
        {
            s.Append(y.ToString().PadLeft(2));
            for (int x = 0; x < width; x++)
            {
                Cuber cuber = game.Cubers.FirstOrDefault(c => At(c.GetComponent<GridObject>(), x, y));
                GridObject goal = goals.FirstOrDefault(g => At(g, x, y));
                // A cuber hides a goal under it, and a goal hides the floor. A cell with neither
                // floor nor object stays blank. Positions come from GridPos, not from the
                // transform.
                string cell = cuber != null ? Letter(cuber.GetComponent<GridObject>()) + (game.SelectedCubers.Contains(cuber) ? "*" : "")
                    : goal != null ? char.ToLower(Letter(goal)).ToString() : bricks.Contains(x + y * LevelGrid.GridSize) ? "." : "";
                s.Append(cell.PadLeft(3));
            }
            s.AppendLine();
        }
        // The two leading spaces line the column numbers up with the two-character row labels.
        s.AppendLine("  " + string.Concat(Enumerable.Range(0, width).Select(x => x.ToString().PadLeft(3))));
        s.AppendLine("Cubers: " + string.Join(", ", game.Cubers.Select(c => Describe(c.GetComponent<GridObject>())
            + (c.IsOneSided ? c.IsColorDown ? " colour down" : " colour not down" : ""))));
        // Goals are found in the scene; "lit" shows the Done flag that Game.CheckGoals sets.
        s.AppendLine("Goals: " + string.Join(", ", goals.Select(g => Describe(g).ToLower() + (g.GetComponent<Goal>().Done ? " lit" : ""))));
    }

    static bool At(GridObject o, int x, int y) { return o.GridPos.X == x && o.GridPos.Y == y; }
    static string Describe(GridObject o) { return Letter(o) + "(" + o.GridPos.X + "," + o.GridPos.Y + ")"; }
}
