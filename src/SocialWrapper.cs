/*
 * Wraps Unity's Social API for sign-in, leaderboard scores and achievement progress, and registers
 * itself in Dependencies. At Start it signs in unless an earlier attempt was saved as failed, and
 * sign-in is attempted only on iOS. The sign-in callback stores Success or Fail, saves only when
 * that status changes, and logs the outcome. Reporting calls do nothing unless the local user is
 * signed in, and exceptions from the Social API are logged rather than thrown.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialWrapper : MonoBehaviour
{
    public const string DefaultUsername = "-";

    /// <summary>
    /// Falls back to DefaultUsername when the user is not signed in or reading the user throws.
    /// </summary>
    public string UserName
    {
        get
        {
            try
            {
                if (Social.localUser.authenticated)
                {
                    return Social.localUser.userName;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }
            return DefaultUsername;
        }
    }

    private void Awake()
    {
        Dependencies.Set(this);
    }

    private void Start()
    {
        var data = Dependencies.Get<Persistent>().SavedData;
        // A saved Fail stops automatic sign-in on later launches; Authenticate can still be called
        // directly.
        if (data.SocialStatus != SavedData.SocialStatusType.Fail)
        {
            Authenticate();
        }
    }

    public void Authenticate()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && !Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(onAuth);
        }
    }

    private void onAuth(bool success)
    {
        Debug.Log("Social Auth: " + success + ", " + Social.localUser.userName);
        var data = Dependencies.Get<Persistent>().SavedData;
        var prev = data.SocialStatus;
        if (success)
        {
            data.SocialStatus = SavedData.SocialStatusType.Success;
        }
        else
        {
            data.SocialStatus = SavedData.SocialStatusType.Fail;
        }
        if (data.SocialStatus != prev)
        {
            Dependencies.Get<Persistent>().Save();
        }

        Dependencies.Get<TrackingWrapper>().LogEvent("cubor", "social_auth", data.SocialStatus.ToString());
    }

    public void LeaderboardResult(int score)
    {
        try
        {
            if (Social.localUser.authenticated)
            {
                var leaderId = "cTotalPoints";
                // A failed report is only logged.
                Social.ReportScore(score, leaderId, (success) =>
                {
                    if (!success)
                    {
                        Debug.Log("ReportScore reporting failed, success: " + success + "   id:" + leaderId);
                    }
                });
            }
        }
        catch
        {
            Debug.LogWarning("Exception from Social.ReportScore");
        }
    }

    public void AchievementCompleted(string achievementId)
    {
        // Completion is sent as full progress, 1.0.
        AchievementProgress(achievementId, 1.0f);
    }

    public void AchievementProgress(string achievementId, float progress)
    {
        // Ids get a "c" prefix, so FirstSteps becomes cFirstSteps.
        achievementId = "c" + achievementId;
        try
        {
            if (Social.localUser.authenticated)
            {
                // Progress is a 0 to 1 fraction scaled to percent and capped at 100, so 0.7
                // becomes 70 and 1.2 becomes 100.
                double prog = progress*100d;
                if (prog > 100) prog = 100;

                Social.ReportProgress(achievementId, prog, (success) =>
                {
                    if (!success)
                    {
                        Debug.Log("Achievement reporting failed, success: " + success + "   id:" + achievementId);
                    }
                });
            }
        }
        catch
        {
            Debug.LogWarning("Exception from Social.ReportProgress, " + achievementId);
        }
    }
}
