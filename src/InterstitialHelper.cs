/*
 * Wraps Unity Ads behind a promise. Normal ads are throttled: they need MinAttempts calls since
 * the last ad, AdIntervalSeconds of real time, MinLevelsCompleteCount completed levels and no
 * NoAds purchase. Rewarded ads skip those checks. ShowAd always returns a promise, resolved at
 * once when no ad is shown and otherwise by the ad result callback, which also logs tracking.
 */
using fenladex;
using UnityEngine;
using UnityEngine.Advertisements;

public class InterstitialHelper : MonoBehaviour
{
    public static float AdIntervalSeconds = 180;
    public static int MinAttempts = 3;
    public static int MinLevelsCompleteCount = 5;

    private const string NormalAdId = "";
    private const string RewardedAdId = "rewardedVideo";

    public bool TestMode;

    private const string androidGameId = "YOUR_ANDROID_GAME_ID";
    private const string iosGameId = "YOUR_IOS_GAME_ID";

    private float lastAdAt;
    private int attemptsSinceAd;

    private Promises.Deferred<ShowResult> adPromise;
    private bool wasRewarded;

    void Awake()
    {
        Dependencies.Set(this);
    }

    void Start()
    {
        // The Android id is passed whatever the platform.
        string gameId = androidGameId;

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, TestMode);
        }
    }

    public Promises.Promise<ShowResult> ShowAd(bool rewarded = false)
    {
        var result = ShowAdDo(rewarded);
        if (result == null)
        {
            // Resolved immediately so callers can wait on the result without checking for null.
            var d = new Promises.Deferred<ShowResult>();
            d.Resolve();
            result = d;
        }
        return result;
    }

    float TimePassedSinceAd
    {
        get { return Time.realtimeSinceStartup - lastAdAt; }
    }

    public bool IsReady { get { return Advertisement.IsReady(); } }

    private Promises.Promise<ShowResult> ShowAdDo(bool rewarded)
    {
        // Counted before any check, so every call moves toward MinAttempts; with MinAttempts 3,
        // the third call is the first that can show an ad.
        attemptsSinceAd++;

        if (!rewarded)
        {
            if (attemptsSinceAd < MinAttempts) return null;
            // lastAdAt starts at 0, so the first ad's interval is measured from app start.
            if (TimePassedSinceAd < AdIntervalSeconds) return null;

            var persistent = Dependencies.Get<Persistent>();
            if (persistent.LevelCompleteCount < MinLevelsCompleteCount) return null;
            
            if (persistent.SavedData.HasProduct(ProductId.NoAds)) return null;
        }

        if (IsReady)
        {

            adPromise = new Promises.Deferred<ShowResult>();

            var options = new ShowOptions { resultCallback = HandleShowResult };
            
            Advertisement.Show(rewarded ? RewardedAdId : NormalAdId, options);

            // Counters reset when Show is called, not when the ad finishes.
            attemptsSinceAd = 0;
            lastAdAt = Time.realtimeSinceStartup;
            wasRewarded = rewarded;

            return adPromise;
        }
        return null;
    }

    private void HandleShowResult(ShowResult result)
    {
        // wasRewarded from the latest Show labels the tracking event.
        Dependencies.Get<TrackingWrapper>().LogEvent("ad", wasRewarded ? "rewarded" : "normal", result.ToString());

        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        adPromise.Resolve(result);
        adPromise = null;
    }
}
