using fenladex;
using UnityEngine;

public class GameConfig
{
    // True in production if we want to show debug options in the menu
    public static bool ShowDebugOptions = false;

    // True if the server wants us to record extended tracking events
    public static bool ExtendedTracking;

}
