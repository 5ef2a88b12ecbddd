/*
 * Base for achievement detectors: the manager assigns Data, then calls Init, then calls Update
 * every frame; subclasses call ReportProgress and Trigger.
 */
namespace Achievements
{
    public abstract class AchievementDetector
    {
        public AchievementData Data { get; set; }

        public virtual void Init()
        {
        }

        public virtual void Update()
        {
        }

        protected void ReportProgress()
        {
            // Progress of 1 or more is not sent here, because completion is reported through the
            // manager.
            if (Data.Progress < 1)
            {
                Dependencies.Get<SocialWrapper>().AchievementProgress(Data.Id.ToString(), Data.Progress);
            }
        }

        public void Trigger()
        {
            Data.Achived++;
            // Achived counts every trigger, but the manager hears only the first, or every one
            // when Repeatable is set.
            if (Data.Achived == 1 || Data.Repeatable)
            {
                var mgr = Dependencies.Get<AchievementsManager>();
                mgr.Achieved(this);
            }
        }
    }
}
