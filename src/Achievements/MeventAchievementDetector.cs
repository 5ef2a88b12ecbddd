/*
 * Fires its achievement the first time a dispatched event of the chosen type arrives. It registers
 * with the dispatcher on construction and ignores events once earned.
 */
using fenladex;
using UnityEngine;

namespace Achievements
{
    /// <summary>
    /// Detects Events sent from Mevent Dispatcher
    /// </summary>
    public class MeventAchievementDetector : AchievementDetector, IMeventListener<Mevent>
    {
        private Mevent.MeventType meventType;

        public MeventAchievementDetector(Mevent.MeventType meventType)
        {
            this.meventType = meventType;
            MeventDispatcher<Mevent>.Instance.AddListener(this);
        }

        public void OnMevent(Mevent mevent)
        {
            if (Data.Achived > 0)
            {
                return;
            }
            if (mevent.Type == meventType)
            {
                Trigger();
            }
        }
    }
}
