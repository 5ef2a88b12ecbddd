/*
 * Cycles through child objects by time, keeping only the current frame's object active on each
 * switch, using unscaled time so it also runs while the game is paused.
 */
using UnityEngine;

public class GameObjectStepAnim : MonoBehaviour
{
    public GameObject[] Frames;
    public float FrameDuration = 1.0f;

    public float[] FrameDurations;

    int frame;
    float time;

	// Update is called once per frame
	void Update ()
    {
        time += Time.unscaledDeltaTime;

        if(time > FrameDuration)
        {
            time = 0;

            for(int i = 0; i < Frames.Length; i++)
            {
                Frames[i].SetActive(i == frame);
            }

            // Per-frame durations are used only when they match the frame count; the shown frame's
            // duration sets the next wait.
            if (FrameDurations.Length == Frames.Length)
            {
                FrameDuration = FrameDurations[frame];
            }

            // With three frames, frame 2 wraps to (2+1)%3 = 0.
            frame = (frame + 1)%Frames.Length;
        }
	}
}
