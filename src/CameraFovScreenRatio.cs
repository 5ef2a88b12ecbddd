/*
 * Every tenth frame sets the field of view from width over height, lerping with a factor of ratio
 * minus 0.5, which Mathf.Lerp clamps: a ratio of 0.5 gives PortraitFov and 1.5 or wider gives
 * LandscapeFov.
 */
using UnityEngine;

public class CameraFovScreenRatio : MonoBehaviour
{
    private Camera cam;
    public float PortraitFov = 60;
    public float LandscapeFov = 50;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    private void Update()
    {
        if (Time.frameCount % 10 == 0)
        {
            float ratio = Screen.width / (float)Screen.height;
            cam.fieldOfView = Mathf.Lerp(PortraitFov, LandscapeFov, ratio - 0.5f);
        }
    }
}
