/*
 * Holds everything written to the save: settings, best results for fixed levels keyed by id, a
 * capped list for random levels, bought products and achievement data. SaveResult and GetResult
 * route each level to the dictionary or the list by its random flag. Persistent turns the whole
 * object into JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



[Serializable]
public class SavedData
{
	/// <summary>
	/// Part of the PlayerPrefs key, so raising it makes Persistent start from default data.
	/// </summary>
	[NonSerialized]
	internal const int DataFormatVersion = 3;

    public enum SocialStatusType { Unknown, Fail, Success };

    public SocialStatusType SocialStatus = SocialStatusType.Unknown;

    public GameSettings Settings = new GameSettings();

    public Dictionary<string, LevelResult> LevelResults = new Dictionary<string, LevelResult>();

	public List<LevelResult> RandomLevelResults = new List<LevelResult>();

    // Play IAP
    public List<string> IAPProducts = new List<string>();

    public List<Achievements.AchievementData> AchievementData = new List<Achievements.AchievementData>();

    public SavedData()
    {
    }

    public bool SaveResult( string id, int moves, int stars, bool isRandom )
    {
        LevelResult levelResult = null;
        if (isRandom)
        {
            foreach (LevelResult item in RandomLevelResults)
            {
                if (item.Id == id)
                {
                    levelResult = item;
                    break;
                }
            }

            if (levelResult == null)
            {
                levelResult = new LevelResult();
                RandomLevelResults.Add(levelResult);
            }

            // Keep a max on the results list
            if (RandomLevelResults.Count > 32)
            {
                RandomLevelResults.RemoveAt(0);
            }
        }
        else
        {
            if ( !LevelResults.ContainsKey( id ) )
            {
                LevelResults[ id ] = new LevelResult();
            }
            levelResult = LevelResults[ id ];
        }

        levelResult.Id = id;
        // Plays are counted even when the result is not better.
        levelResult.TimesPlayed++;

		// Only a strictly lower move count replaces the best, and stars change only with it: 9
		// after 9 returns false, while 7 after 9 returns true.
		if (moves < levelResult.MovesMade)
		{
			levelResult.MovesMade = moves;
			levelResult.Stars = stars;
            return true;
        }

        return false;
    }

    public LevelResult GetResult( string id, bool isRandom )
    {
        LevelResult levelResult = null;
		if (isRandom)
		{
            foreach (LevelResult item in RandomLevelResults)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
        }
		else
		{
            LevelResults.TryGetValue( id, out levelResult );
        }

        // Null when no result exists for the id.
        return levelResult;
    }

    public void AddIAPProduct( ProductId id )
    {
        if ( !HasProduct( id ) )
        {
            // Products are kept in their string form, so HasProduct compares the same form and
            // duplicates are skipped.
            IAPProducts.Add( id.ToString() );
        }
    }

    public bool HasProduct(ProductId id)
    {
        return IAPProducts.Contains(id.ToString());
    }
}
