using RalroRo.Helpers;
using UnityEngine;

public static class AdMobAndroidClient
{
    /// <summary>
    /// Java native method names
    /// </summary>
    public const string GetAdMobIdMethodName = "GetAdMobId";
    /// <summary>
    /// These must match the Java method names in GetAdMobIdMethod and GetAdMobActiveMethod below.
    /// </summary>
    public const string GetAdMobActiveMethodName = "GetAdMobActive";

    /// <summary>
    /// Strings used to add/remove AdMob to project
    /// </summary>
    public const string StartString = "    <!-- AdMob Start -->";
    public const string EndString = "    <!-- AdMob End -->";

    /// <summary>
    /// Declares the Play services version meta-data and AdActivity. configChanges keeps the ad
    /// activity alive across rotation and keyboard changes.
    /// </summary>
    public const string ManifestString = "    <meta-data android:name=\"com.google.android.gms.version\" android:value=\"@integer/google_play_services_version\" />\n" +
                                          "    <activity android:name=\"com.google.android.gms.ads.AdActivity\" android:configChanges=\"keyboard|keyboardHidden|orientation|screenLayout|uiMode|screenSize|smallestScreenSize\" />";

    /// <summary>
    /// String resource names that the generated Java reads as R.string.admobId and
    /// R.string.admobActive.
    /// </summary>
    public const string AdMobId = "admobId";
    public const string AdMobActive = "admobActive";

    public const string GetAdMobIdMethod = "\n" +
                                           "\tpublic String GetAdMobId() {\n" +
                                           "        return getText(R.string.admobId).toString();\n" +
                                           "    }";
    /// <summary>
    /// Boolean.parseBoolean is true only for "true" in any case, so any other resource text means
    /// inactive.
    /// </summary>
    public const string GetAdMobActiveMethod = "\n" +
                                               "\tpublic boolean GetAdMobActive() {\n" +
                                               "        return Boolean.parseBoolean(getText(R.string.admobActive).toString());\n" +
                                               "    }";

    /// <summary>
    /// The AdMob Java class used to Create, Stop, and Destroy
    /// </summary>
    public const string CreateMethodName = "com.RalroRo.AdMobAdInterface.Create";
    /// <summary>
    /// Also passes the close drawable R.drawable.close_x, which must exist in the Android resources
    /// or the Java will not compile.
    /// </summary>
    public const string CreateMethodInCreate = "\t\t" + CreateMethodName + "(this, R.drawable.close_x);";
    public const string StopMethodName = "com.RalroRo.AdMobAdInterface.Stop";
    public const string StopMethodInStop = "\t\t" + StopMethodName + "();";
    public const string DestroyMethodName = "com.RalroRo.AdMobAdInterface.Destroy";
    public const string DestroyMethodInDestroy = "\t\t" + DestroyMethodName + "();";

    /// <summary>
    /// Java methods that need to be added to call into AdMob code
    /// </summary>
    public static string[] Functions = { GetAdMobIdMethodName, GetAdMobActiveMethodName };

    /// <summary>
    /// Calls into the andoid code for AdMob to get the admob id
    /// </summary>
    /// <returns>AdMob Id</returns>
    public static string GetAdMobId()
    {
        // AdHandlerAndroidClient reaches this through its cached AdmobId property.
        return AndroidHelper.Instance.JavaCall<string>(GetAdMobIdMethodName);
    }

    /// <summary>
    /// Calls into the android code for AdMob to get if admob is active or not
    /// </summary>
    /// <returns>Whether Admob is active</returns>
    public static bool GetAdMobActive()
    {
        return AndroidHelper.Instance.JavaCall<bool>(GetAdMobActiveMethodName);
    }
}
