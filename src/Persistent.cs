/*
 * Owns the saved game state. Awake loads SavedData as JSON from PlayerPrefs under a key built from
 * "json" and the format version, keeping a fresh default when nothing is stored. Start backfills
 * missing star counts, then saves every five seconds while Dirty is set. Level-complete events
 * update best results, announce new records, save at once and send a leaderboard total; quitting
 * or pausing also saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using fenladex;


public class Persistent : MonoBehaviour, IMeventListener<Mevent>
{
    void Awake()
    {
        Dependencies.Set(this);

        SavedData = new SavedData();
        // Only data stored under the current DataFormatVersion, key "json3", is read; data under
        // other versions stays unread.
        string jsonData = PlayerPrefs.GetString("json" + SavedData.DataFormatVersion);
        if (!string.IsNullOrEmpty(jsonData))
        {
            Debug.Log(jsonData, this);

            SavedData loadedData = JsonMapper.ToObject<SavedData>(jsonData);
            if (loadedData != null)
            {
                SavedData = loadedData;
            }
        }
    }

    IEnumerator Start()
    {
        MeventDispatcher<Mevent>.Instance.AddListener(this);

        // Convert older format save files
        try
        {
            foreach (LevelResult result in SavedData.LevelResults.Values)
            {
                if (result.Stars == 0)
                {
                    // Runs in Start rather than Awake because LevelManager registers itself in its
                    // own Awake.
                    LevelInfo info = Dependencies.Get<LevelManager>().GetLevelInfo(result.Id);
                    if (info != null)
                    {
                        result.Stars = LevelResult.StarCount(info, result.MovesMade);
                    }
                }
            }
        }
        catch (System.Exception exc)
        {
            // An exception is only logged, so the periodic save loop below still starts.
            Debug.Log("Error converting from old save format " + exc.ToString());
        }
        

        while (gameObject)
        {
            if (Dirty)
            {
                Save();
            }
            yield return new WaitForSeconds(5);
        }
    }

    public int LevelCompleteCount
    {
        get { return SavedData.LevelResults.Count; }
    }

    /// <summary>
    /// Other components may set this; only the loop in Start reads it, and Save clears it.
    /// </summary>
    public bool Dirty { private get; set; }

    void OnDestroy()
    {
        MeventDispatcher<Mevent>.Instance.RemoveListener(this);
    }

    public SavedData SavedData { get; private set; }

    #region IMeventListener<Mevent>
    public void OnMevent(Mevent mevent)
    {
        if (mevent.Type == Mevent.MeventType.LevelComplete)
        {
            int movesMade = mevent.MovesMade;
            int stars = mevent.Stars;

            // Stays -1 when no earlier result exists, so a first completion never raises
            // NewRecord; an earlier 12 against a new 9 does.
            int oldMoves = -1;
            LevelResult oldResult = SavedData.GetResult(mevent.Level.Id, mevent.Level.IsRandomLevel());
            if (oldResult != null)
            {
                oldMoves = oldResult.MovesMade;
            }

            if (oldMoves > movesMade)
            {
                Mevent newRecordEvent = new Mevent(Mevent.MeventType.NewRecord);
                newRecordEvent.MovesMade = mevent.MovesMade;
                MeventDispatcher<Mevent>.Instance.DispatchMevent(newRecordEvent, true);
            }

            // Results of zero moves are not stored, though Save below still runs.
            if (movesMade > 0)
            {
                bool newRecord = SavedData.SaveResult(mevent.Level.Id, movesMade, stars, mevent.Level.IsRandomLevel());

                mevent.IsRecord = newRecord;
                Debug.Log("New level result : " + newRecord);
                
            }

            Save();

            // Calculate our leaderboard score
            int newTotal = 0;
            foreach (LevelResult result in SavedData.LevelResults.Values)
            {
                // Only stored fixed-level results count, and random-level results are left out: 8
                // and 30 moves give 92 + 70 = 162.
                newTotal += Mathf.Clamp(100 - result.MovesMade, 0, 100);
            }
            Dependencies.Get<SocialWrapper>().LeaderboardResult(newTotal);
        }
    }

    #endregion

    #region Save/Load

    public void Save()
    {
        Debug.Log("Saving Persistent");
        PlayerPrefs.SetString( "json" + SavedData.DataFormatVersion, JsonMapper.ToJson( SavedData ) );
        PlayerPrefs.Save();
        Dirty = false;
    }

    public void ClearSavedData()
    {
        // DeleteAll wipes every PlayerPrefs key, not only the save key.
        PlayerPrefs.DeleteAll();
        SavedData = new SavedData();
        Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Save();
        }
    }
    #endregion

}
