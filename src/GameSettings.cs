/*
 * Persisted audio switches; both start on, so fresh save data has music and sound enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class GameSettings
{
    public bool SfxEnabled = true;
    public bool MusicEnabled = true;
}
