/*
 * Lets audio clips be looked up by a fixed id; AudioPlayer.Play resolves ids through it.
 */
using fenladex;
using UnityEngine;

public class AudioMap : ObjectMap<AudioMap.ID, AudioClip>
{
    public enum ID
    {
        ButtonClick
        , AchievementCompleted
        , CuberMove
        , LevelComplete
        , GoalComplete
        , StarRecieved
    }

}
