using UnityEngine;

/// <summary>
/// Keeps this UI element over the screen position of WorldTarget.
/// </summary>
public class WorldAlignedGui : MonoBehaviour
{
    public Transform WorldTarget;

    void LateUpdate()
    {
        if (WorldTarget != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(WorldTarget.position);
        }
    }
}
