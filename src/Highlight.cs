/*
 * Inspector attribute carrying a highlight color, an optional validation method name and an
 * optional value, stored just as passed.
 */
using UnityEngine;

public class HighlightAttribute : PropertyAttribute 
{
    public HighlightColor Color;
    public string ValidateMethod;
    public object Value;

    public HighlightAttribute(HighlightColor color = HighlightColor.Yellow, string validateMethod = null, object value = null)
    {
        Color = color;
        ValidateMethod = validateMethod;
        Value = value;
    }
}

/// <summary>
/// Red is zero, so default(HighlightColor) is Red, while the attribute's default argument is
/// Yellow.
/// </summary>
public enum HighlightColor
{ 
    Red = 0,
    Pink,
    Orange,
    Yellow,
    Green,
    Blue,
    Violet,
    White
};
