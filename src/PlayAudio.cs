/*
 * Optionally plays one AudioMap sound at default volume when the object starts, after Delay
 * seconds if Delay is positive, and otherwise within the same Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayAudio : MonoBehaviour {

    public AudioMap.ID Id;
    public float Delay;
    public bool PlayOnStart = true;

    // Use this for initialization
    IEnumerator Start()
    {
        if (PlayOnStart)
        {
            if (Delay > 0)
            {
                yield return new WaitForSeconds(Delay);
            }
            Dependencies.Get<AudioPlayer>().Play(Id);
        }
    }
}
