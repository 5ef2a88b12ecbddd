/*
 * Best result for one level, plus the rule that turns moves into stars.
 */
using System;
using fenladex;
using UnityEngine;


[Serializable]
public class LevelResult
{
    public string Id;
    public int TimesPlayed;
    public int Stars;
    /// <summary>
    /// Starts at int.MaxValue so any real first result is lower and gets stored.
    /// </summary>
    public int MovesMade = int.MaxValue;

    /// <summary>
    /// Never returns 0: with GoldMoves 5 and SilverMoves 10, 4 moves give 3 stars, 7 give 2 and 12
    /// give 1.
    /// </summary>
    public static int StarCount(LevelInfo level, int moves)
    {
        if (moves <= level.GoldMoves)
        {
            return 3;
        }
        else if (moves <= level.SilverMoves)
        {
            return 2;
        }
        else
		{
			return 1;
		}
    }

    public LevelResult Clone()
    {
        LevelResult clone = new LevelResult()
        {
            Id = Id,
            MovesMade = MovesMade,
            TimesPlayed = TimesPlayed,
            Stars = Stars,
        };
        return clone;
    }
}
