// Stand-ins for three plug-ins of the scripts' Unity project:
// - SimpleGoogleAnalytics (analytics component): prints what it is sent to standard error.
// - Advanced_Inspector.InspectorButtonAttribute (editor attribute): a marker only.
// - NonSerializedPropertyAttribute (marker read by the scripts' former JSON library): a marker only.
using System;
using UnityEngine;

public class SimpleGoogleAnalytics : MonoBehaviour
{
    public void StartSession() { Debug.Log("[google] session start"); }
    public void TrackScreen(string screen) { Debug.Log("[google] screen " + screen); }
    public void TrackEvent(string category, string action, string label, long value) { Debug.Log("[google] event " + category + " " + action + " " + label + " " + value); }
    public void TrackException(string description, bool fatal) { Debug.Log("[google] exception " + description); }
}

[AttributeUsage(AttributeTargets.Property)]
public sealed class NonSerializedPropertyAttribute : Attribute { }

namespace Advanced_Inspector
{
    public sealed class InspectorButtonAttribute : Attribute
    {
        public InspectorButtonAttribute(string method) { }
    }
}
