/*
 * Insets a RectTransform by 4% of the canvas size on screens with an aspect of 2:1 or more in
 * either orientation, and disables itself otherwise. The coroutine checks once per real-time
 * second and reapplies only when Screen.width changes. It puts the margins left and right in
 * landscape, and top and bottom in portrait.
 */
using UnityEngine;
using System.Collections;

public class SafeScreenArea : MonoBehaviour {
    private const float PortraitMargins = 20f;
    private const float LandscapeMargins = 50f;
    private const float MarginPercentage = 0.04f;

    private int lastWidth;

    private IEnumerator Start() {
        float ratio = Screen.width / (float)Screen.height;
        // Aspects strictly between 0.5 and 2 count as ordinary: 1920x1080 gives 1.78 and disables
        // the component, while 2400x1080 gives 2.22 and continues.
        if (ratio < 2f && ratio > 0.5f) {
            enabled = false;
            yield break;
        }
        RectTransform rectT = GetComponent<RectTransform>();
        RectTransform canvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        while (true) {
            // lastWidth starts at 0, so the first pass always applies margins.
            if (lastWidth != Screen.width) {
                if (Screen.width > Screen.height) {
                    // e.g. a canvas 2000 units wide gives o = 80, an 80-unit inset on each side.
                    float o = canvas.rect.width * MarginPercentage;
                    rectT.offsetMin = new Vector2(o, 0);
                    rectT.offsetMax = new Vector2(-o, 0);
                } else {
                    float o = canvas.rect.height * MarginPercentage;
                    rectT.offsetMin = new Vector2(0, o);
                    rectT.offsetMax = new Vector2(0, -o);
                }
                lastWidth = Screen.width;
            }
            // Realtime waiting keeps polling even when the time scale is zero.
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
