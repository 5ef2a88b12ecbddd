/*
 * Event payload for the dispatcher: a type plus level, move, star and record fields that senders
 * fill as needed.
 */
using fenladex;

public class Mevent : MeventBase
{
    public enum MeventType
    {
        LevelComplete,
        LevelStart, 
        NewRecord,
        PreLevelBuild,
        FirstSwipe
    }

    public MeventType Type;

    public LevelInfo Level;

    public int MovesMade;

    public int Stars;

    public bool IsRecord;

    public Mevent(MeventType type)
    {
        Type = type;
    }
}
