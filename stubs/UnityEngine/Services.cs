// Stand-ins for the platform services the scripts talk to. None of them is rebuilt:
// - Social (game service): never signed in; Authenticate answers false, reports fail.
// - Analytics: prints each custom event to standard error.
// - Advertisement: supported, ready after Initialize; Show prints and answers Finished a frame later.
// - Purchasing (the store and its codeless buy button, IAPButton): every purchase answers unpaid
//   (PaymentDeclined); only a test's own call to StoreAnswersPaid makes it pay.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get { return false; } }
        public string userName { get { return ""; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
        public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public static void ReportProgress(string achievementId, double progress, Action<bool> callback) { callback(false); }
        public static void ShowAchievementsUI() { }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; internal set; }
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady() { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad] an interstitial is shown");
            Host.Later(() => options.resultCallback(ShowResult.Finished));
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    /// <summary>The codeless buy button: its click asks the store for productId.</summary>
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        internal static bool paid;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        /// <summary>For tests only: the store answers paid from now on.</summary>
        public static void StoreAnswersPaid() { paid = true; }

        void Start()
        {
            GetComponent<UI.Button>().onClick.AddListener(() =>
            {
                var product = new Product { definition = new ProductDefinition { id = productId } };
                if (paid) onPurchaseComplete.Invoke(product);
                else onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            });
        }
    }
}
