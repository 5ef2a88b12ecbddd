/*
 * Shows a remotely configured promo image that opens a link when pressed. Start waits for remote
 * settings, then reads image and link keys with a platform suffix. It downloads the image and
 * caches it and the link in static fields, so later instances reuse them without another request.
 * The area appears at most once per app run, and only after two or more completed levels;
 * HandleResponse fades the image in and reveals the close button when the fade ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the cross promo area
/// </summary>
public class FenladexPromoArea : MonoBehaviour
{
    private const string ImgKey = "CrossPromoImg";
    private const string UrlKey = "CrossPromoUrl";

    private static string TargetUrl;

    private static Texture2D CachedImage = null;

    private static bool HasShown;

    public RawImage ImageContainer;
    public Button Button;
    public Button CloseButton;

    void Awake()
    {
        // Everything starts hidden, and only HandleResponse reveals it.
        ImageContainer.gameObject.SetActive(false);
        Button.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(false);
    }

    IEnumerator Start()
    {
        if (HasShown)
        {
            yield break;
        }

        if (Dependencies.Get<Persistent>().LevelCompleteCount < 2)
        {
            yield break;
        }
        
        // A set TargetUrl means an earlier instance already fetched; if that download failed, no
        // image is cached and nothing is shown or retried.
        if (TargetUrl != null)
        {
            if (CachedImage != null)
            {
                HandleResponse(TargetUrl, CachedImage);
            }

            yield break;
        }

        var tracking = Dependencies.Get<TrackingWrapper>();
        yield return new WaitUntil(() => { return tracking.HasRecievedRemoteSettings; });

        // Stays empty on other platforms, so those read the unsuffixed keys.
        var keyAdd = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            keyAdd = "_android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            keyAdd = "_ios";
        }

        // The "-" default fails the http prefix test below, so a missing key means no promo.
        var imgUrl = RemoteSettings.GetString(ImgKey + keyAdd, "-");
        var url = RemoteSettings.GetString(UrlKey + keyAdd, "-");

        if (imgUrl.StartsWith("http") && url.StartsWith("http"))
        {
            // Set before the download, so an instance starting later takes the cached path instead
            // of requesting again.
            TargetUrl = url;
            var imgReq = new WWW(imgUrl);
            yield return imgReq;
            // A failed download still gives a placeholder texture, so only one without an error is used.
            var texture = string.IsNullOrEmpty(imgReq.error) ? imgReq.texture : null;
            imgReq.Dispose();
            if (texture != null)
            {
                CachedImage = texture;
                HandleResponse(TargetUrl, texture);
            }
        }
        else
        {
            Debug.Log("No current promo, url: " + url);
        }
    }

    void HandleResponse(string targetUrl, Texture2D texture)
    {
        ImageContainer.gameObject.SetActive(true);
        Button.gameObject.SetActive(true);
        ImageContainer.texture = texture;
        Button.onClick.AddListener(() => { Application.OpenURL(targetUrl); });
        CloseButton.onClick.AddListener(() => { gameObject.SetActive(false); });

        // Alpha is set to 0 first so DOFade animates from transparent to opaque over half a
        // second.
        var c = ImageContainer.color;
        c.a = 0;
        ImageContainer.color = c;
        var tween = ImageContainer.DOFade(1, 0.5f);
        tween.OnComplete(() =>
        {
            CloseButton.gameObject.SetActive(true);
        });

        HasShown = true;
    }
}
