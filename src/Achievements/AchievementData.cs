/*
 * Serializable record of one achievement, holding its id plus the saved earn count and progress;
 * Repeatable and ScoreValue are not serialized and keep their code defaults.
 */
using System;

namespace Achievements
{
    [Serializable]
    public class AchievementData
    {
        public AchievementType Id;
        public int Achived;
        public float Progress;

        [NonSerialized]
        public bool Repeatable;

        [NonSerialized]
        public int ScoreValue = 100;

        /// <summary>
        /// For Localization
        /// </summary>
        [NonSerializedProperty]
        public string TextKey { get { return Id.ToString(); } }
    }
}
