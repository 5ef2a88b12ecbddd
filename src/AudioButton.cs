/*
 * Makes a button toggle either music or sound effects. Each click flips the matching flag in the
 * persisted settings, saves at once, and swaps the icon between the sprite it started with and
 * OffStateSprite. Nothing is muted here: AudioPlayer and MusicPlayer read the same flags.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AudioButton : MonoBehaviour {

    public enum AudioGroup { Music, Sfx };
    public AudioGroup Type;

    public Image Icon;
    public Sprite OffStateSprite;
    private Sprite onStateSprite;

    private Persistent pers;

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Toggle);
        pers = Dependencies.Get<Persistent>();
        // Captured before UpdateIcon runs, because the first update may replace Icon.sprite with
        // the off sprite.
        onStateSprite = Icon.sprite;

        if (Type == AudioGroup.Music)
        {
            UpdateIcon(pers.SavedData.Settings.MusicEnabled);
        }
        else
        {
            UpdateIcon(pers.SavedData.Settings.SfxEnabled);
        }
    }

    private void UpdateIcon(bool newState)
    {
        if (newState)
        {
            Icon.sprite = onStateSprite;
        }
        else
        {
            Icon.sprite = OffStateSprite;
        }
    }

    private void Toggle()
    {
        bool state;
        if (Type == AudioGroup.Music)
        {
            state = pers.SavedData.Settings.MusicEnabled = !pers.SavedData.Settings.MusicEnabled;
        }
        else
        {
            state = pers.SavedData.Settings.SfxEnabled = !pers.SavedData.Settings.SfxEnabled;
        }

        UpdateIcon(state);
        pers.Save();
    }
}
