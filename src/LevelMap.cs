/*
 * Asset holding the ordered level list; LevelInfos hands out the list itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

using fenladex;

public class LevelMap : ScriptableObject
{
    [SerializeField]
    private List<LevelInfo> levelInfos = new List<LevelInfo>();

    public List<LevelInfo> LevelInfos
    {
        get { return levelInfos; }
    }
}
