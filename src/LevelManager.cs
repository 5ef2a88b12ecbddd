/*
 * Indexes the levels listed in the LevelMap asset. Awake stamps each LevelInfo with its list
 * position as LevelIndex and builds an Id lookup, so levels can be fetched by id or by position.
 */
using System.Collections.Generic;
using UnityEngine;
using fenladex;

public class LevelManager : MonoBehaviour
{
    [SerializeField]
    private LevelMap LevelMap;
    private Dictionary<string, LevelInfo> levelInfoMap;

    public List<LevelInfo> LevelInfos
    {
        get { return LevelMap.LevelInfos; }
    }

    void Awake()
    {
        Dependencies.Set<LevelManager>(this);

        levelInfoMap = new Dictionary<string, LevelInfo>();

        for (int i = 0; i < LevelInfos.Count; i++)
        {
            LevelInfo levelInfo = LevelInfos[i];
            levelInfo.LevelIndex = i;
            // A repeated Id overwrites the earlier entry, so lookup by id returns the last level
            // with that Id.
            levelInfoMap[levelInfo.Id] = levelInfo;
        }
    }

	public int LevelCount
	{
        get { return LevelInfos.Count; }
    }

    public LevelInfo GetLevelInfo(string levelName)
    {
        LevelInfo levelInfo;
        if (levelInfoMap.TryGetValue(levelName, out levelInfo))
        {
            return levelInfo;
        }
        // Unknown ids give null rather than throwing.
        return null;
    }
    
    public LevelInfo GetLevelInfo(int index)
    {
        return LevelInfos[index];
    }
}
