using RalroRo.Advertise;
using UnityEngine;

namespace RalroRo.Advertise
{
    /// <summary>
    /// Chartboost wrapper
    /// </summary>
    public class Chartboost
    {
        // Chartboost method names
        public const string IsChartboostAvailableMethodName = "IsChartboostAvailable";
        /// <summary>
        /// These equal the Java method names in ChartboostAndroidClient, and calls are made by
        /// these names.
        /// </summary>
        public const string ShowChartboostMethodName = "ShowChartboost";
        public const string InitChartboostMethodName = "InitChartboost";
        public const string ChartboostMoreGamesMethodName = "ChartboostMoreGames";

        // Give for java methods that will be added
        public static string[] Functions =
        {
            IsChartboostAvailableMethodName,
            ShowChartboostMethodName,
            InitChartboostMethodName,
            ChartboostMoreGamesMethodName
        };

        // Factory that gets used to show Chartboost
        private static readonly IChartboostFactory factory = new ChartboostAndroidClient();

        /// <summary>
        /// Initialize Chartboost
        /// </summary>
        public static void Init()
        {
            // Don't init it if it isn't needed
            if (IsAdFree())
                return;

            // Init and Show check ad-free first. IsAvailable and MoreGames do not, so more games
            // still opens for ad-free users.
            factory.Init();
        }

        /// <summary>
        /// Show Chartboost
        /// </summary>
        public static void Show()
        {
            if (IsAdFree())
                return;

            // factory is always the Android client.
            factory.Show();
        }

        /// <summary>
        /// Check if Chartboost is available to show
        /// </summary>
        /// <returns>True if Chartboost is available and ready to show</returns>
        public static bool IsAvailable()
        {
            return factory.IsAvailable();
        }

        /// <summary>
        /// Show more games
        /// </summary>
        public static void MoreGames()
        {
            factory.MoreGames();
        }

        public static bool IsAdFree()
        {
            // Reads only AdFree, whereas AdHandler.IsAdFree also counts Pro and a pro build.
            return UserData.Instance.AdFree;
        }
    }
}
