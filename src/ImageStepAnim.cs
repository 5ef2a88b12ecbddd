/*
 * Shows sprites in turn on this object's Image using unscaled time, or shows a chosen frame when
 * SetFrame is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageStepAnim : MonoBehaviour
{
    public Sprite[] Frames;
    public float FrameDuration = 1.0f;
    public bool AutoPlay = true;

    int frame;
    float time;

    Image img;

    void Start()
    {
        img = GetComponent<Image>();
    }

    public void SetFrame(int frame)
    {
        // SetFrame may run before Start has cached the Image.
        if(img == null)
        {
            img = GetComponent<Image>();
        }
        
        this.frame = frame;
        img.sprite = Frames[frame];
    }

    void Update()
    {
        time += Time.unscaledDeltaTime;

        if (AutoPlay && time > FrameDuration)
        {
            time = 0;
            // Shows the current frame, then advances, so after SetFrame(2) auto-play first shows
            // frame 2 again.
            img.sprite = Frames[frame];
            frame = (frame + 1) % Frames.Length;
        }
    }
}
