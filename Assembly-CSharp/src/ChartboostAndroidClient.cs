using RalroRo.Advertise;
using RalroRo.Helpers;
using UnityEngine;

/// <summary>
/// ChartboostAndroidFactory contains all the android String identifiers and will call
/// into the android code for ChartBoost
/// </summary>
public class ChartboostAndroidClient : IChartboostFactory
{
    /// <summary>
    /// Strings used to add/remove ChartBoost to project
    /// </summary>
    public const string StartString = "    <!-- Chartboost Start -->";
    public const string EndString = "    <!-- Chartboost End -->";
    /// <summary>
    /// Translucent and excluded from recents, so the impression activity overlays the game without
    /// its own recents entry.
    /// </summary>
    public const string ManifestString = "    <activity android:name=\"com.chartboost.sdk.CBImpressionActivity\" android:excludeFromRecents=\"true\" android:theme=\"@android:style/Theme.Translucent.NoTitleBar\" />";

    /// <summary>
    /// Resource names for the app id and signature, which the create line reads.
    /// </summary>
    public const string AppId = "chartboostAppId";
    public const string AppSignature = "chartboostAppSignature";

    /// <summary>
    /// The chartboost Java class used to Create, start, stop, and Destroy
    /// This is the methon in the interface that is used to init chartboost
    /// </summary>
    public const string CreateMethodName = "com.RalroRo.ChartboostInterface.Create";
    /// <summary>
    /// Both are read as string resources when the activity is created; missing resources stop the
    /// Java from compiling.
    /// </summary>
    public const string CreateMethodInCreate = "\t\t" + CreateMethodName + "(this, getText(R.string." + AppId + ").toString(), getText(R.string." + AppSignature + ").toString());";
    public const string StartMethodName = "com.RalroRo.ChartboostInterface.Start";
    public const string StartMethodInStart = "\t\t" + StartMethodName + "();";
    public const string StopMethodName = "com.RalroRo.ChartboostInterface.Stop";
    public const string StopMethodInStop = "\t\t" + StopMethodName + "();";
    public const string DestroyMethodName = "com.RalroRo.ChartboostInterface.Destroy";
    public const string DestroyMethodInDestroy = "\t\t" + DestroyMethodName + "();";

    /// <summary>
    /// Java native methods to be added
    /// </summary>
    public const string BackPressedMethod = "\n" +
                                         "\t@Override\n" +
                                         "\tpublic void onBackPressed() {\n" +
                                         "\t    if (com.RalroRo.ChartboostInterface.OnBackPressed())\n" +
                                         "\t        return;\n" +
                                         "\t    else\n" +
                                         "\t        super.onBackPressed();\n" +
                                         "\t}";
    /// <summary>
    /// The back-press override above lets Chartboost consume the key first; the default back
    /// handling runs only when OnBackPressed returns false.
    /// </summary>
    public const string ShowChartboostMethod = "\n" +
                                               "    public void ShowChartboost() {\n" +
                                               "        com.RalroRo.ChartboostInterface.ShowChartboost();    \n" +
                                               "    }";
    /// <summary>
    /// These Java method names must match the Chartboost method name constants, because calls are
    /// made by name.
    /// </summary>
    public const string IsChartboostAvailableMethod = "\n" +
                                                      "    public boolean IsChartboostAvailable() {\n" +
                                                      "        return com.RalroRo.ChartboostInterface.IsChartboostAvailable();\n" +
                                                      "    }";
    public const string ChartboostMoreGamesMethod = "\n" +
                                                    "    public void ChartboostMoreGames() {\n" +
                                                    "        com.RalroRo.ChartboostInterface.ChartboostMoreGames();\n" +
                                                    "    }";

    // Permissions needed for chartboost
    public static string[] Permissions =
    {
        "android.permission.INTERNET",
        "android.permission.WRITE_EXTERNAL_STORAGE",
        "android.permission.ACCESS_NETWORK_STATE",
        "android.permission.ACCESS_WIFI_STATE"
    };

    // Java methods that need to be added to call into chartboost
    public static string[] Functions = { CreateMethodName, StartMethodName, StopMethodName, DestroyMethodName };

    /// <summary>
    /// Init chartboost
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// Calls the java method to show chartboost
    /// </summary>
    public void Show()
    {
        // Does not check IsAvailable itself.
        AndroidHelper.Instance.JavaCall(Chartboost.ShowChartboostMethodName);
    }

    /// <summary>
    /// Show the more games for chartboost
    /// </summary>
    public void MoreGames()
    {
        AndroidHelper.Instance.JavaCall(Chartboost.ChartboostMoreGamesMethodName);
    }

    /// <summary>
    /// Returns true if the chartboost dialog is ready to show
    /// </summary>
    /// <returns>True if chartboost is ready to display</returns>
    public bool IsAvailable()
    {
        // Blocks until the Java side reports whether an ad is ready.
        return AndroidHelper.Instance.JavaCall<bool>(Chartboost.IsChartboostAvailableMethodName);
    }
}
