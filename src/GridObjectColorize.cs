/*
 * Tints this renderer with the colour mapped to the parent GridObject's ColorType, with alpha set
 * to AlphaOverride, written to the main colour or to the shader property that CustomColorName
 * names.
 */
using UnityEngine;

using fenladex;

public class GridObjectColorize : MonoBehaviour
{
    public string CustomColorName;
    public float AlphaOverride = 0.5f;

    void Start()
    {
        ColorType colorType = GetComponentInParent<GridObject>().Color;
        Material mat = Dependencies.Get<ColorMaterialMap>().Get(colorType);

        Renderer rend = GetComponent<Renderer>();
        // Renderer.material yields a per-renderer instance, so the map's shared material stays
        // untouched.
        Material rendMat = rend.material;

        var col = mat.color;
        col.a = AlphaOverride;
        if (string.IsNullOrEmpty(CustomColorName))
        {
            rendMat.color = col;
        }
        else
        {
            rendMat.SetColor(CustomColorName, col);
        }
        rend.material = rendMat;
    }
}
