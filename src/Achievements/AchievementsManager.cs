/*
 * Builds one detector per configured achievement at Start, after merging saved progress into the
 * config list, and then makes that list the saved list so detectors change the saved objects
 * directly. Detectors call Achieved, which logs tracking, reports completion to the social
 * service, queues a popup and marks the save dirty. Update ticks every detector and shows at most
 * one queued popup per PopupDelay seconds of unscaled time. Awake registers the instance in
 * Dependencies so detectors can reach it.
 */
using System.Collections.Generic;
using Advanced_Inspector;
using fenladex.gui;
using UnityEngine;
using UnityEngine.UI;

namespace Achievements
{
    public class AchievementsManager : MonoBehaviour
    {
        public GameObject AchievedPrefab;
        public List<AchievementData> AchievementConf;

        [InspectorButton("DebugAchieve")]
        public bool DebugAchieveBtn;

        public float PopupDelay = 1.5f;

        private float timeUntilPopup;

        private readonly List<AchievementDetector> achievements = new List<AchievementDetector>();
        private readonly List<AchievementData> popupQueue = new List<AchievementData>();

        /// <summary>
        /// Inspector button action that fires the first built detector's achievement; it needs
        /// Start to have produced at least one detector.
        /// </summary>
        void DebugAchieve()
        {
            Achieved(achievements[0]);
        }

        void Awake()
        {
            Dependencies.Set(this);
        }

        void Start()
        {
            var data = Dependencies.Get<Persistent>().SavedData;
            var savedAchis = data.AchievementData;
            var lm = Dependencies.Get<LevelManager>();

            // set achi configs from dev
            // progress from user save
            foreach (var achi in AchievementConf)
            {
                // Matches by Id and the first saved entry wins; a config with no saved entry keeps
                // its inspector values.
                foreach (var savedAchi in savedAchis)
                {
                    if (savedAchi.Id == achi.Id)
                    {
                        achi.Progress = savedAchi.Progress;
                        achi.Achived = savedAchi.Achived;
                        break;
                    }
                }

                AchievementDetector detector = null;
                // detector
                switch (achi.Id)
                {
                    case AchievementType.FirstSteps:
                        detector = new CompleteLevelDetector(2, 0);
                        break;
                    case AchievementType.GoingPlaces:
                        detector = new CompleteLevelDetector(10, 0);
                        break;
                    case AchievementType.MissionAccomplished:
                        // The target is one less than the level count, so 30 levels gives a target
                        // of 29.
                        detector = new CompleteLevelDetector(lm.LevelCount - 1, 0);
                        break;
                    case AchievementType.WellDone:
                        // The second argument is a star minimum: here the first five levels must
                        // each have at least 3 stars.
                        detector = new CompleteLevelDetector(5, 3);
                        break;
                    case AchievementType.GreatDone:
                        detector = new CompleteLevelDetector(10, 3);
                        break;
                    case AchievementType.Perfect:
                        detector = new CompleteLevelDetector(lm.LevelCount - 1, 3);
                        break;
                    default:
                        Debug.LogWarning("ERROR missing achievement detector! " + achi.Id);
                        // continue skips adding a detector, so this config stays in the saved list
                        // but never progresses.
                        continue;
                }

                detector.Data = achi;
                detector.Init();
                achievements.Add(detector);
            }

            // Replaces the saved list with the config objects, so later detector changes land in
            // the save; saved entries whose Id is not configured are dropped.
            data.AchievementData = AchievementConf;
        }

        /// <summary>
        /// Linear search over the config list; returns null for an unconfigured id.
        /// </summary>
        public AchievementData GetAchievement(AchievementType id)
        {
            foreach (var achi in AchievementConf)
            {
                if (achi.Id == id) return achi;
            }
            return null;
        }

        public void Achieved(AchievementDetector detector)
        {
            Dependencies.Get<TrackingWrapper>().LogAchievement(detector.Data.TextKey, detector.Data.Achived);
            Dependencies.Get<SocialWrapper>().AchievementCompleted(detector.Data.Id.ToString());
            // Popups show in arrival order, one at a time, driven by Update.
            popupQueue.Add(detector.Data);
            Dependencies.Get<Persistent>().Dirty = true;
        }

        void Update()
        {
            for (int i = 0; i < achievements.Count; i++)
            {
                achievements[i].Update();
            }

            // Unscaled time keeps the countdown running when Time.timeScale is 0; the timer keeps
            // going negative while idle, so the first popup after a quiet spell shows on the next
            // frame.
            timeUntilPopup -= Time.unscaledDeltaTime;
            if (timeUntilPopup <= 0 && popupQueue.Count > 0)
            {
                timeUntilPopup = PopupDelay;
                var data = popupQueue[0];
                popupQueue.RemoveAt(0);
                // The prefab is placed under the dialog manager's canvas and must have a child
                // named AchiName with a Text component.
                var item = Instantiate(AchievedPrefab, Dependencies.Get<GenericDialogManager>().Canvas.transform, false);
                var title = item.transform.Find("AchiName").gameObject.GetComponent<Text>();
                // The title key is the achievement id plus "_title", for example FirstSteps_title.
                title.text = Localization.Get(data.TextKey + "_title");
            }
        }
    }
}
