/*
 * Plays one-shot sound effects through a shared AudioSource, from either a clip or an AudioMap id.
 * It plays nothing while sound effects are switched off in the saved settings.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioMap))]
public class AudioPlayer : MonoBehaviour
{
    private AudioSource source;
    private Persistent pers;

    private AudioMap audioMap;

    void Awake()
    {
        Dependencies.Set(this);
        source = GetComponent<AudioSource>();
        audioMap = GetComponent<AudioMap>();
    }

    void Start()
    {
        pers = Dependencies.Get<Persistent>();
    }

    public void Play(AudioClip audio, float volume)
    {
        if (!pers.SavedData.Settings.SfxEnabled)
        {
            return;
        }

        if (audio == null)
        {
            Debug.LogWarning("Trying to play null sfx");
            return;
        }
        source.PlayOneShot(audio, volume);
    }

    /// <summary>
    /// A negative volume means none was given and becomes 1, so Play(id) plays at 1 and Play(id,
    /// 0.3f) plays at 0.3.
    /// </summary>
    public void Play(AudioMap.ID id, float volume = -1)
    {
        Play(audioMap.Get(id), volume < 0 ? 1 : volume);
    }

    [Serializable]
    public class SfxData
    {
        public AudioMap.ID Id;
        public AudioClip Clip;
        public float Volume = 1;
    }
}
