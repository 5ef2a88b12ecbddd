/*
 * Holds a drawing toggle and two colors, and its component runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HierarchyVisualizer : MonoBehaviour
{
    public bool EnableDrawing = true;
    public Color ColorA = Color.blue;
    public Color ColorB = Color.red;
}
