/*
 * Detects completing a number of levels, optionally with a star minimum, by listening for
 * level-complete events from the dispatcher. On each such event it recomputes the completed count
 * and raises Data.Progress only when the new fraction is higher, reporting each rise. It triggers
 * once the count reaches the target. Once earned, it ignores all events.
 */
using System;
using fenladex;

namespace Achievements
{
    public class CompleteLevelDetector : AchievementDetector, IMeventListener<Mevent>
    {
        private int levelCount;

        private int starReq;

        /// <summary>
        /// Zero is refused because levelCount is the divisor in the progress fraction.
        /// </summary>
        public CompleteLevelDetector(int levelCount, int starReq = 0)
        {
            if (levelCount == 0)
            {
                throw new Exception("levelCount cannot be 0");
            }

            this.levelCount = levelCount;
            this.starReq = starReq;

            // Registers during construction, so Data must be set before any event is dispatched.
            MeventDispatcher<Mevent>.Instance.AddListener(this);
        }

        public void OnMevent(Mevent mevent)
        {
            if (Data.Achived > 0)
            {
                return;
            }
            if (mevent.Type == Mevent.MeventType.LevelComplete)
            {
                var completedLevelCount = 0;

                // With a star minimum, only the first levelCount levels are checked: levelCount 5
                // with starReq 3 counts those of levels 0 to 4 that have a result with 3 or more
                // stars.
                if (starReq != 0)
                {
                    var lm = Dependencies.Get<LevelManager>();
                    var data = Dependencies.Get<Persistent>().SavedData;
                    for (int i = 0; i < levelCount; i++)
                    {
                        var levelInfo = lm.GetLevelInfo(i);
                        var res = data.GetResult(levelInfo.Id, false);
                        if (res != null && res.Stars >= starReq)
                        {
                            completedLevelCount++;
                        }
                    }
                }
                else
                {
                    // Without a star minimum, the persistent total of completions is used,
                    // whichever levels they were.
                    completedLevelCount = Dependencies.Get<Persistent>().LevelCompleteCount;
                }


                // For example, 7 completed out of 10 gives 0.7, and a count above the target gives
                // a value over 1.
                var levelProgress = (float)completedLevelCount/levelCount;

                if (levelProgress > Data.Progress)
                {
                    Data.Progress = levelProgress;
                    // send progress
                    ReportProgress();
                }

                if (completedLevelCount >= levelCount)
                {
                    Trigger();
                }


            }
        }
    }
}
