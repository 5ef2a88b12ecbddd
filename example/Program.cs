// The start: loads the "Loading" scene as the engine would, runs frames of 1/60 s and plays from
// typed commands (see README.md) until quit, the end of input or Application.Quit.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // The builders must be registered before Host.Start, which looks up "Loading" by name.
        Scenes.Register();
        Host.Start("Loading");
        // Four seconds of frames pass before the first view is printed.
        Player.Run(4);
        Console.WriteLine(Player.View());
        string line;
        // The loop ends on a quit request, the end of input or "quit". Host.Quit runs after it in
        // every case.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries turns blank or all-space lines into zero words, and these are
            // skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            string error = Command(words);
            Console.WriteLine(error ?? Player.View());
        }
        Host.Quit();
    }

    static string Command(string[] words)
    {
        // Joins the remaining words with single spaces, so "click Remove   ads" looks for "Remove
        // ads".
        string arg = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "tap":
                if (words.Length != 3 || !int.TryParse(words[1], out int x) || !int.TryParse(words[2], out int y)) return "Usage: tap X Y";
                Player.Tap(x, y);
                break;
            case "swipe":
                int dir = Array.IndexOf(new[] { "left", "right", "down", "up" }, arg);
                if (dir < 0) return "Usage: swipe left|right|up|down";
                // Traced: left gives index 0 and (-1, 0), right 1 and (1, 0), down 2 and (0, -1),
                // up 3 and (0, 1).
                Player.Swipe(dir < 2 ? dir * 2 - 1 : 0, dir < 2 ? 0 : dir * 2 - 5);
                break;
            case "click":
                if (!Player.Click(arg)) return "No clickable button named " + arg;
                break;
            case "key":
                // The match is case-insensitive, so "key escape" gives KeyCode.Escape.
                if (!Enum.TryParse(arg, true, out KeyCode key)) return "Unknown key " + arg;
                Player.Key(key);
                break;
            case "wait":
                // Invariant culture means "0.5" parses the same under any locale.
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) return "Usage: wait SECONDS";
                Player.Run(seconds);
                // Wait returns at once, without the extra settling frames the other commands get.
                return null;
            default:
                return "Commands: tap X Y, swipe left|right|up|down, click NAME, key NAME, wait SECONDS, quit";
        }
        // Lets rolls and animations settle for 1.5 s before the view is printed.
        Player.Run(1.5f);
        return null;
    }
}
