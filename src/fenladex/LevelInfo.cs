/*
 * Serializable description of one level: its id, colours, grid, move thresholds for stars, and
 * whether it is a random level.
 */
using System;
using UnityEngine;


namespace fenladex
{
    [Serializable]
    public class LevelInfo
    {
        public string Id;
        public Color Color1;
        public Color Color2;

        public LevelGrid Grid;
        public int LevelIndex { get; set; } // not serialized

        /// <summary>
        /// -1 marks a fixed level; any value of 0 or more makes IsRandomLevel true.
        /// </summary>
        public int RandomSkillLevel = -1;
		public int Version = 1;

        public int GoldMoves = 5;
        public int SilverMoves = 10;

        public LevelInfo()
        {

        }

        /// <summary>
        /// A grid is created and emptied only with fillEmpty; otherwise Grid is left unset.
        /// </summary>
        public LevelInfo(bool fillEmpty)
        {
            if (fillEmpty)
            {
                Grid = new LevelGrid();
                Grid.CreateEmpty();
            }
        }

        public bool IsRandomLevel()
        {
            return RandomSkillLevel > -1;
        }
    }
}
