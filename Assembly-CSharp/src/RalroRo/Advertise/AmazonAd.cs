using System;
using RalroRo.Helpers;
using UnityEngine;

namespace RalroRo.Advertise
{
    public class AmazonAd : MonoBehaviour
    {
        // Java Class
        private const string AmazonJavaClass = "com.RalroRo.AmazonAdInterface";
        /// <summary>
        /// Created on first use and cached statically, so every AmazonAd call shares one Java class
        /// handle.
        /// </summary>
        private static AndroidJavaClass amazonJava;
        private static AndroidJavaClass Amazon
        {
            get
            {
                if (amazonJava == null)
                {
                    amazonJava = new AndroidJavaClass(AmazonJavaClass);
                    if (amazonJava == null)
                        throw new MissingReferenceException(
                            string.Format("Amazon failed to load {0} class", AmazonJavaClass));
                }

                return amazonJava;
            }
        }

        /// <summary>
        /// Strings used to remove AmazonAd from project
        /// </summary>
        public const string AmazonAppId = "AmazonAppId";
        public const string AmazonAdActive = "AmazonAdActive";

        public const string StartString = "    <!-- Amazon Start -->";
        public const string EndString = "    <!-- Amazon End -->";

        /// <summary>
        /// configChanges keeps the Amazon ad activity from being recreated on rotation or keyboard
        /// changes.
        /// </summary>
        public const string ManifestString = "    <activity android:name=\"com.amazon.device.ads.AdActivity\" android:configChanges=\"keyboardHidden|orientation|screenSize\"/>";

        // The Amazon Java class used to Create, Stop, and Destroy
        public const string CreateMethodName = AmazonJavaClass + ".Create";
        /// <summary>
        /// At create time, reads the app id from the string resource named by AmazonAppId and
        /// passes the close drawable.
        /// </summary>
        public const string CreateMethodInCreate = "\t\t" + CreateMethodName + "(this, getText(R.string." + AmazonAppId + ").toString(), R.drawable.close_x);";
        public const string StopMethodName = AmazonJavaClass + ".Stop";
        public const string StopMethodInStop = "\t\t" + StopMethodName + "();";
        public const string DestroyMethodName = AmazonJavaClass + ".Destroy";
        public const string DestroyMethodInDestroy = "\t\t" + DestroyMethodName + "();";
        public const string GetAmazonAdActiveMethodName = "GetAmazonAdActive";
        /// <summary>
        /// parseBoolean: only the resource text "true", in any case, enables Amazon.
        /// </summary>
        public const string GetAmazonAdActiveMethod = "\n" +
                                                      "\tpublic boolean GetAmazonAdActive() {\n" +
                                                      "        return Boolean.parseBoolean(getText(R.string." + AmazonAdActive + ").toString());\n" +
                                                      "    }";

        // Permissions needed for AmazonAd
        public static string[] Permissions =
        {
            "android.permission.INTERNET",
            "android.permission.ACCESS_FINE_LOCATION",
            "android.permission.ACCESS_COARSE_LOCATION",
            "android.permission.ACCESS_NETWORK_STATE",
            "android.permission.ACCESS_WIFI_STATE"
        };

        // Java methods that need to be added to call into AmazonAd code
        public static string[] Functions = {GetAmazonAdActiveMethodName};

        public static bool EnableLogging = false;

        // Callbacks that will get called when a state changes
        public static event Action ReceivedAd = () => { };
        /// <summary>
        /// Empty default handlers let each event be raised with no subscribers.
        /// </summary>
        public static event Action<string> FailedToReceiveAd = s => { };
        public static event Action ExpandedOverlay = () => { };
        public static event Action CollapsedOverlay = () => { };
        public static event Action DismissedOverlay = () => { };

        // Repeat time if possible, so we don't just try it repeatedly
        public const float RepeatTime = 5.0f;

        /// <summary>
        /// Calls the andoid code to see if amazon ad is active
        /// </summary>
        /// <returns>AmazonAd active</returns>
        public static bool GetAmazonAdActive()
        {
            return AndroidHelper.Instance.JavaCall<bool>(GetAmazonAdActiveMethodName);
        }

        private void Awake()
        {
            // Java sends callbacks to this game object by name, so the name should identify it
            // uniquely. DontDestroyOnLoad keeps the receiver across scene loads.
            SetCallbackHandlerName(gameObject.name);
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Create/init Amazon banner view
        /// </summary>
        /// <param name="layoutPosition">Layout position in android</param>
        public static void CreateBannerView(int layoutPosition = 0x00000009)
        {
            // The default of 9 equals AdHandler.LayoutEnum.BottomCenter.
            Amazon.CallStatic("CreateBannerView", layoutPosition);
        }

        /// <summary>
        /// Sets the callback name for calling back into unity
        /// </summary>
        /// <param name="callbackHandlerName">Name of game object to send messages to</param>
        public static void SetCallbackHandlerName(string callbackHandlerName)
        {
            Amazon.CallStatic("SetCallbackHandlerName", callbackHandlerName);
        }

        /// <summary>
        /// Hide Amazon banner ad
        /// </summary>
        public static void HideBannerView()
        {
            if (EnableLogging)
                Debug.Log("Amazon HideBannerView");

            // Every call goes to a static Java method; the first call creates the class handle.
            Amazon.CallStatic("HideBannerView");
        }

        /// <summary>
        /// Show Amazon banner ad
        /// </summary>
        public static void ShowBannerView()
        {
            if (EnableLogging)
                Debug.Log("Amazon ShowBannerView");

            Amazon.CallStatic("ShowBannerView");
        }

        /// <summary>
        /// Request amazon banner ad
        /// </summary>
        public static void RequestBannerAd()
        {
            if (EnableLogging)
                Debug.Log("Amazon RequestBannerAd");

            Amazon.CallStatic("RequestBannerAd");
        }

        /// <summary>
        /// Callback method when the banner view was received
        /// </summary>
// ReSharper disable once UnusedParameter.Global
        public void OnAdLoaded(string unusedMessage)
        {
            // This method name and its single string parameter must match the message the Java
            // side sends, or the callback is dropped.
            if (EnableLogging)
                Debug.Log("Amazon OnAdLoaded");

            // Arrives through a Unity message, so subscribers run on the main thread.
            ReceivedAd();
        }

        /// <summary>
        /// Callback method when the banner view failed to be received
        /// </summary>
        public void OnAdFailedToLoad(string message)
        {
            if (EnableLogging)
                Debug.Log("Amazon OnAdFailedToLoad");

            // The failure text is passed on unchanged to subscribers.
            FailedToReceiveAd(message);
        }

        /// <summary>
        /// Callback method when the banner view is expanded
        /// </summary>
// ReSharper disable once UnusedParameter.Global
        public void OnAdExpanded(string unusedMessage)
        {
            if (EnableLogging)
                Debug.Log("Amazon OnAdExpanded");

            ExpandedOverlay();
        }

        /// <summary>
        /// Callback method when the banner view is collapsed
        /// </summary>
// ReSharper disable once UnusedParameter.Global
        public void OnAdCollapsed(string unusedMessage)
        {
            if (EnableLogging)
                Debug.Log("Amazon OnAdCollapsed");

            CollapsedOverlay();
        }

        /// <summary>
        /// Callback method when the banner view is dismissed
        /// </summary>
// ReSharper disable once UnusedParameter.Global
        public void OnAdDismissed(string unusedMessage)
        {
            if (EnableLogging)
                Debug.Log("Amazon OnAdDismissed");

            DismissedOverlay();
        }
    }
}
