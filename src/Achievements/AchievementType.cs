/*
 * Achievement identifiers, with None as zero and the rest numbered from one.
 */
namespace Achievements
{
    public enum AchievementType
    {
        None = 0,
        FirstSteps = 1,
        GoingPlaces,
        MissionAccomplished,
        WellDone,
        GreatDone,
        Perfect
    }
}
