/*
 * Color identifiers numbered from one, with None held at zero.
 */
using UnityEngine;

public enum ColorType
{
    None = 0,
    Red = 1,
    Green,
    Blue,
    Yellow
}
