// Part of the engine stand-in, not a Unity API: the phone's Java side, as the game's activity and
// its plug-in classes answer the method names the scripts send. Billing answers unpaid: the store
// starts and finds the products, and a purchase fails, unless a test's own call accepts payments;
// each answer is a UnitySendMessage to the handler object, delivered on the next frame. Ads are
// active as the app's resources say and keep their banner state; no ad is ever cached, so
// interstitials and videos are never available. Shared texts are only recorded.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class UnityPlayerActivity
    {
        private const string UnityPlayer = "com.unity3d.player.UnityPlayer";

        private static readonly string[] AdClasses = { "com.RalroRo.AmazonAdInterface", "com.RalroRo.AdMobAdInterface" };

        private static readonly AndroidJavaObject activity = new AndroidJavaObject();

        private static string storeHandler;

        private static readonly List<System.Action> messages = new List<System.Action>();

        private static bool paying;

        /// <summary>
        /// Every call that reached the Java side, in order: "Method(arg, ...)", static ones as
        /// "class.Method(arg, ...)".
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// The banner of each ad class that has made one: true while it is shown.
        /// </summary>
        public static readonly Dictionary<string, bool> Banners = new Dictionary<string, bool>();

        /// <summary>
        /// The app's resources admobId, admobActive and AmazonAdActive.
        /// </summary>
        public static string AdMobId;

        public static bool AdMobActive;

        public static bool AmazonAdActive;

        static UnityPlayerActivity()
        {
            Reset();
        }

        internal static void Reset()
        {
            Calls.Clear();
            Banners.Clear();
            messages.Clear();
            storeHandler = null;
            paying = false;
            AdMobId = "ca-app-pub-0000000000000000/0000000000";
            AdMobActive = true;
            AmazonAdActive = true;
        }

        /// <summary>
        /// Test hook: from now on a purchase is paid (false: purchases fail again).
        /// </summary>
        public static void TestAcceptPayments(bool accept)
        {
            paying = accept;
        }

        internal static object Call(string method, object[] args)
        {
            Record(method, args);

            switch (method)
            {
                case "IAPSetCallbackHandlerName":
                    storeHandler = (string)args[0];
                    return null;
                case "IAPInit":
                    SendMessage(storeHandler, "OnInitSuccess", "");
                    return null;
                case "IAPQueryProducts":
                    SendMessage(storeHandler, "OnQueryProductsSuccess", (string)args[0]);
                    return null;
                case "IAPBuy":
                    SendMessage(storeHandler, paying ? "OnPurchaseSuccess" : "OnPurchaseFailed", (string)JObject.Parse((string)args[0])["ID"]);
                    return null;
                case "IAPCancel":
                    SendMessage(storeHandler, "OnIAPCancelled", "");
                    return null;
                case "GetAdMobId":
                    return AdMobId;
                case "GetAdMobActive":
                    return AdMobActive;
                case "GetAmazonAdActive":
                    return AmazonAdActive;
                case "IsChartboostAvailable":
                case "IsAdColonyAvailable":
                    return false;
                case "ShowChartboost":
                case "ChartboostMoreGames":
                case "ShowAdColony":
                case "PostToTwitter":
                    return null;
            }

            throw new UnityException("java.lang.NoSuchMethodError: " + method);
        }

        internal static void CallStatic(string className, string method, object[] args)
        {
            Record(className + "." + method, args);

            if (AdClasses.Contains(className))
            {
                switch (method)
                {
                    case "CreateBannerView":
                        Banners[className] = false;
                        return;
                    case "ShowBannerView":
                    case "HideBannerView":
                        if (Banners.ContainsKey(className))
                        {
                            Banners[className] = method == "ShowBannerView";
                        }

                        return;
                    case "SetCallbackHandlerName":
                    case "RequestBannerAd":
                        return;
                }
            }

            throw new UnityException("java.lang.NoSuchMethodError: " + className + "." + method);
        }

        internal static object GetStatic(string className, string field)
        {
            if (className == UnityPlayer && field == "currentActivity")
            {
                return activity;
            }

            throw new UnityException("java.lang.NoSuchFieldError: " + className + "." + field);
        }

        private static void Record(string method, object[] args)
        {
            Calls.Add(method + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// As UnitySendMessage: the named object's scripts get the message on the next frame.
        /// </summary>
        private static void SendMessage(string objectName, string method, string arg)
        {
            messages.Add(() =>
            {
                GameObject target = objectName == null ? null : GameObject.Find(objectName);

                if (target == null)
                {
                    Debug.Log("UnitySendMessage: object " + objectName + " not found");
                    return;
                }

                target.SendMessage(method, arg);
            });
        }

        internal static void DeliverMessages()
        {
            List<System.Action> due = new List<System.Action>(messages);

            messages.Clear();
            due.ForEach(m => m());
        }
    }
}
