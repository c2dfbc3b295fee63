using System;
using UnityEngine;

namespace RalroRo.Advertise
{
    /// <summary>
    /// AdMob banner, as AmazonAd is for Amazon: each call goes to a static method of the AdMob Java
    /// class, which sends its callbacks to this object by name.
    /// </summary>
    public class AdMob : MonoBehaviour
    {
        // Java Class
        private const string AdMobJavaClass = "com.RalroRo.AdMobAdInterface";

        private static AndroidJavaClass adMobJava;

        private static AndroidJavaClass AdMobJava
        {
            get
            {
                if (adMobJava == null)
                    adMobJava = new AndroidJavaClass(AdMobJavaClass);

                return adMobJava;
            }
        }

        // Callbacks that will get called when a state changes
        public static event Action ReceivedAd = () => { };
        public static event Action<string> FailedToReceiveAd = s => { };

        private void Awake()
        {
            AdMobJava.CallStatic("SetCallbackHandlerName", gameObject.name);
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Create/init AdMob banner view
        /// </summary>
        /// <param name="adUnitId">AdMob ad unit id</param>
        /// <param name="adSize">AdMob ad size name, such as "SMART_BANNER"</param>
        /// <param name="top">At the top of the screen, else at the bottom</param>
        public static void CreateBannerView(string adUnitId, string adSize, bool top)
        {
            AdMobJava.CallStatic("CreateBannerView", adUnitId, adSize, top);
        }

        public static void ShowBannerView()
        {
            AdMobJava.CallStatic("ShowBannerView");
        }

        public static void HideBannerView()
        {
            AdMobJava.CallStatic("HideBannerView");
        }

        /// <summary>
        /// Request AdMob banner ad
        /// </summary>
        /// <param name="testing">Ask for a test ad</param>
        public static void RequestBannerAd(bool testing)
        {
            AdMobJava.CallStatic("RequestBannerAd", testing);
        }

        /// <summary>
        /// Callback method when the banner view was received
        /// </summary>
        public void OnAdLoaded(string unusedMessage)
        {
            ReceivedAd();
        }

        /// <summary>
        /// Callback method when the banner view failed to be received
        /// </summary>
        public void OnAdFailedToLoad(string message)
        {
            FailedToReceiveAd(message);
        }
    }
}
