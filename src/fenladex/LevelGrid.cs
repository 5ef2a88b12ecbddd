/*
 * A serializable level layout on a fixed 16x16 grid, stored as a flat row-major array whose tiles
 * each hold a list of object types stacked in that cell. GetGridEntry maps (x, y) to x + y * 16,
 * e.g. (3, 2) is tile 35.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenladex {
    [Serializable]
    public class LevelGrid {
        [Serializable]
        public class GridEntry {
            public List<GridObjectType> Entries;

            [NonSerialized]
            public Quaternion RotationOverride;

            /// <summary>
            /// Requires Entries to be non-null, which CreateEmpty guarantees for all 256 tiles.
            /// </summary>
            public bool IsEmpty { get { return Entries.Count == 0; } }
        }

        public const int GridSize = 16;

        public GridEntry[] Tiles;

        public void CreateEmpty() {
            Tiles = new GridEntry[GridSize * GridSize];
            for (int i = 0; i < Tiles.Length; i++) {
                Tiles[i] = new GridEntry();
                Tiles[i].Entries = new List<GridObjectType>();
            }
        }

        public GridEntry GetGridEntry(int x, int y) {
            return Tiles[x + y * GridSize];
        }
    }
}
