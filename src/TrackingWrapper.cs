/*
 * Sends analytics to two back ends at once. Each Log method forwards to the SimpleGoogleAnalytics
 * component and also records a Unity Analytics custom event, and does nothing while tracking is
 * off. Start opens the session and logs a start screen and the device model. Remote settings
 * updates copy tuning values into GameConfig and InterstitialHelper.
 */
using fenladex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


public class TrackingWrapper : MonoBehaviour
{
    private SimpleGoogleAnalytics google;
    private bool enableTracking = true;

    public bool HasRecievedRemoteSettings { get; private set; }

    void Awake()
    {
        Dependencies.Set(this);
        google = GetComponent<SimpleGoogleAnalytics>();
        RemoteSettings.Updated += HandleRemoteUpdate;
    }


    void Start()
    {
        if (!enableTracking)
        {
            return;
        }

        google.StartSession();
        LogScreen("start");
        LogEvent("device", SystemInfo.deviceModel, "-", 1);
    }

    void HandleRemoteUpdate()
    {
        // Keys come from nameof, so each remote key equals the member name and renaming a member
        // changes the key read; the defaults apply when a key is absent.
        GameConfig.ExtendedTracking = RemoteSettings.GetBool(nameof(GameConfig.ExtendedTracking), false);
        InterstitialHelper.AdIntervalSeconds = RemoteSettings.GetFloat(nameof(InterstitialHelper.AdIntervalSeconds), 120);
        InterstitialHelper.MinAttempts = RemoteSettings.GetInt(nameof(InterstitialHelper.MinAttempts), 4);
        InterstitialHelper.MinLevelsCompleteCount = RemoteSettings.GetInt(nameof(InterstitialHelper.MinLevelsCompleteCount), 5);
        Debug.Log("HandleRemoteUpdate GameConfig.ExtendedTracking " + GameConfig.ExtendedTracking);

        // Set once an update has been applied.
        HasRecievedRemoteSettings = true;
    }


    public void LogException(string log)
    {
        if (!enableTracking)
        {
            return;
        }

        google.TrackException(log, true);

        var customEvent = new Dictionary<string, object>();
        customEvent.Add("log", log);
        Analytics.CustomEvent("exception", customEvent);
    }
    public void LogLevel(string id)
    {
        if (!enableTracking)
        {
            return;
        }

        // An id of "12" is logged as the screen "Level_12".
        LogScreen("Level_" + id);
    }

    void LogScreen(string id)
    {
        if (!enableTracking)
        {
            return;
        }

        google.TrackScreen(id);

        var customEvent = new Dictionary<string, object>();
        customEvent.Add("screenId", id);
        Analytics.CustomEvent("screen", customEvent);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
    {
        if (!enableTracking)
        {
            return;
        }

        google.TrackEvent(eventCategory, eventAction, eventLabel, value);

        var customEvent = new Dictionary<string, object>();
        customEvent.Add("eventAction", eventAction);
        customEvent.Add("eventLabel", eventLabel);
        customEvent.Add("value", value);
        // The category becomes the Unity Analytics event name; action, label and value go in as
        // parameters.
        Analytics.CustomEvent(eventCategory, customEvent);
    }

    public void LogAchievement(string textKey, int timesAchieved)
    {
        if (!enableTracking)
        {
            return;
        }

        // Logged under category "achievement" with label "achieved" and the count as value.
        LogEvent("achievement", textKey, "achieved", timesAchieved);
    }
}
