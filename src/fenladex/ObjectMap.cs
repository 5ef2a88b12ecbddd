using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenladex
{
    /// <summary>
    /// Inspector-filled key to object table, looked up by key at runtime.
    /// </summary>
    public class ObjectMap<TKey, TValue> : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public TKey Key;
            public TValue Value;
        }

        public List<Entry> Entries = new List<Entry>();

        private Dictionary<TKey, TValue> map;

        protected virtual void Awake()
        {
            map = new Dictionary<TKey, TValue>();
            foreach (Entry entry in Entries)
            {
                map[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// Returns default for a key with no entry.
        /// </summary>
        public TValue Get(TKey key)
        {
            TValue value;
            map.TryGetValue(key, out value);
            return value;
        }
    }
}
