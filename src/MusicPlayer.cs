/*
 * Plays background music on one AudioSource, switching between menu and game tracks as scenes
 * load. Each load turns the low-pass filter off, skips the "Loading" scene, and picks game music
 * only for scenes whose names start with "Level_", unless AlwaysUseMenuMusic is set. A change of
 * track fades out over FadeTime, swaps the clip and fades back in. Update keeps the source playing
 * or stopped to match the saved MusicEnabled flag.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.SceneManagement;

[RequireComponent(typeof( AudioSource ))]
[RequireComponent(typeof(AudioLowPassFilter))]
public class MusicPlayer : MonoBehaviour, IMeventListener<Mevent>
{
    public bool AlwaysUseMenuMusic;

    [Space]
    public AudioClip MenuMusic;
    public AudioClip GameMusic;

    [Space]
    public float MenuVolume = 0.6f;
    public float GameVolume = 0.6f;

    [Space]
    public float FadeTime = 0.5f;

    private AudioSource MusicBase;

    /// <summary>
    /// wasMenu remembers the last choice; firstRun forces the first scene to pick a track even when
    /// its choice matches wasMenu's default of false.
    /// </summary>
    private bool wasMenu;
    private bool firstRun;

    private Persistent pers;
    private AudioLowPassFilter lowPassFilter;
    private float lastVolume;

    void Awake()
    {
        Dependencies.Set(this);
        MusicBase = GetComponent<AudioSource>();
        lowPassFilter = GetComponent<AudioLowPassFilter>();

        firstRun = true;
        
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start()
    {
        pers = Dependencies.Get<Persistent>();
        MeventDispatcher<Mevent>.Instance.AddListener(this);
    }

    void OnDestroy()
    {
        MeventDispatcher<Mevent>.Instance.RemoveListener(this);
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        LowPassFilter = false;

        // The name comes from the active scene, not from the scene argument.
        string levelName = SceneManager.GetActiveScene().name;

        if (levelName == "Loading")
        {
            return;
        }

        bool useMenuMusic = !levelName.StartsWith("Level_");

        if (AlwaysUseMenuMusic)
        {
            useMenuMusic = true;
        }

        if (useMenuMusic != wasMenu || firstRun)
        {
            firstRun = false;

            if (useMenuMusic)
            {
                // Killing tweens first stops an earlier fade's OnComplete from swapping in the
                // other clip after this one.
                MusicBase.DOKill();
                MusicBase.DOFade(0, FadeTime)
                    .OnComplete(() =>
                    {
                        MusicBase.clip = MenuMusic;
                        // Fading out and back in takes 2 × FadeTime, which is 1 second with the
                        // default 0.5.
                        MusicBase.DOFade(MenuVolume, FadeTime);
                    });
            }
            else
            {
                MusicBase.DOKill();
                MusicBase.DOFade(0, FadeTime)
                    .OnComplete(() =>
                    {
                        MusicBase.clip = GameMusic;
                        MusicBase.DOFade(GameVolume, FadeTime);
                    });
            }
            wasMenu = useMenuMusic;
        }
    }

    private void Update()
    {
        // Restarting whenever the source is idle makes a finished clip play again, and starts
        // playback once a clip is set.
        if (pers.SavedData.Settings.MusicEnabled && !MusicBase.isPlaying)
        {
            if (MusicBase.clip != null)
            {
                MusicBase.Play();
            }
        }
        else if (!pers.SavedData.Settings.MusicEnabled && MusicBase.isPlaying)
        {
            MusicBase.Stop();
        }
    }

    #region IMeventListener

    public void OnMevent(Mevent mevent)
    {

    }

    #endregion
    public bool LowPassFilter
    {
        set
        {
            if (lowPassFilter != null)
            {
                lowPassFilter.enabled = value;
            }
        }
    }
}
