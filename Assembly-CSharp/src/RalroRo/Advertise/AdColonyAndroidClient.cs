using RalroRo.Helpers;
using UnityEngine;

namespace RalroRo.Advertise
{
    /// <summary>
    /// Advertise factory for AdColony for android platform
    /// </summary>
    public class AdColonyAndroidClient : IAdColonyFactory
    {
        public static string CurrentVersion = "2.0.7";

        // Strings used to add/remove AdColony to project
        public const string StartString = "    <!-- AdColony Start -->";
        /// <summary>
        /// Paired with StartString to bracket the AdColony manifest block; the leading four spaces
        /// are part of the text.
        /// </summary>
        public const string EndString = "    <!-- AdColony End -->";
        /// <summary>
        /// configChanges lets each ad activity handle rotation, keyboard and screen-size changes
        /// instead of being recreated.
        /// </summary>
        public const string ManifestString = "    <activity android:name=\"com.jirbo.adcolony.AdColonyOverlay\" android:configChanges=\"keyboardHidden|orientation|screenSize\" android:theme=\"@android:style/Theme.Black.NoTitleBar.Fullscreen\" />\n" +
                                                "    <activity android:name=\"com.jirbo.adcolony.AdColonyFullscreen\" android:configChanges=\"keyboardHidden|orientation|screenSize\" android:theme=\"@android:style/Theme.Black.NoTitleBar.Fullscreen\" />\n" +
                                                "    <activity android:name=\"com.jirbo.adcolony.AdColonyBrowser\" android:configChanges=\"keyboardHidden|orientation|screenSize\" android:theme=\"@android:style/Theme.Black.NoTitleBar.Fullscreen\" />";

        /// <summary>
        /// Keys for AdColony settings; AppStoreValue is the value stored under AppStore.
        /// </summary>
        public const string AppId = "adcolonyAppId";
        public const string ZoneId = "adcolonyZoneId";
        public const string AppStore = "adcolonyAppStore";
        public const string AppStoreValue = "store:google";

        // The AdColony Java class used to init, pause, and resume
        public const string CreateMethodName = "AdColonyInterface.Create";
        /// <summary>
        /// Tab-indented Java statement text for the activity's create method; it passes the
        /// activity itself.
        /// </summary>
        public const string CreateMethodInCreate = "\t\t" + CreateMethodName + "(this);";
        public const string ResumeMethodName = "AdColonyInterface.Resume";
        public const string ResumeMethodInResume = "\t\t" + ResumeMethodName + "();";
        public const string PauseMethodName = "AdColonyInterface.Pause";
        public const string PauseMethodInPause = "\t\t" + PauseMethodName + "();";

        // Permissions needed for AdColony
        public static string[] Permissions =
        {
            "android.permission.INTERNET",
            "android.permission.WRITE_EXTERNAL_STORAGE",
            "android.permission.ACCESS_NETWORK_STATE",
            "android.permission.READ_PHONE_STATE"
        };

        /// <summary>
        /// Java native methods to be added
        /// </summary>
        public const string ShowAdColonyMethod = "\n" +
                                                 "\tpublic void ShowAdColony() {\n" +
                                                 "\t\tAdColonyInterface.Show();\n" +
                                                 "\t}";
        /// <summary>
        /// The Java method names here must equal ShowAdColonyMethodName and
        /// IsAdColonyAvailableMethodName, because Show and IsAvailable call them by those names.
        /// </summary>
        public const string IsAdColonyAvailableMethod = "\n" +
                                                        "\tpublic boolean IsAdColonyAvailable() {\n" +
                                                        "\t\treturn AdColonyInterface.IsAvailable();\n" +
                                                        "\t}";

        // Java methods that need to be added to call into AdColony code
        public static string[] Functions = { CreateMethodName, ResumeMethodName, PauseMethodName };

        /// <summary>
        /// Calls into the android code to show AdColony
        /// </summary>
        public void Show()
        {
            AndroidHelper.Instance.JavaCall(AdColony.ShowAdColonyMethodName);
        }

        /// <summary>
        /// Checks with the Java code to see if AdColony is available
        /// </summary>
        public bool IsAvailable()
        {
            // Blocks until the Java method returns its boolean.
            return AndroidHelper.Instance.JavaCall<bool>(AdColony.IsAdColonyAvailableMethodName);
        }

        /// <summary>
        /// This class receives a callback when AdColony is finished
        /// </summary>
        public bool ReceivesCallback()
        {
            // true tells callers to expect AdColony.OnRewardReceived on this platform.
            return true;
        }
    }
}
