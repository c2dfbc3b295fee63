using System;
using RalroRo.Attributes;
using UnityEngine;

namespace RalroRo.Advertise
{
    /// <summary>
    /// Ad Colony factory. This class calls into the native code to make the calls to display an ad
    /// </summary>
    [RalroRoSingleton(DontDestroyOnLoad = true)]
    public class AdColony : RalroRoSingleton<AdColony>
    {
        // Add our methods to the function list
        public static string[] Functions = {ShowAdColonyMethodName, IsAdColonyAvailableMethodName};

        // The factory that we use to show the ad
        private static readonly IAdColonyFactory factory = new AdColonyAndroidClient();

        /// <summary>
        /// These names are the Android Java method names and the iOS native entry points, so
        /// renaming one breaks both platforms.
        /// </summary>
        public const string ShowAdColonyMethodName = "ShowAdColony";
        public const string IsAdColonyAvailableMethodName = "IsAdColonyAvailable";

        // Callback interface for Ad Colony to Ad Colony factories
        public static event Action<string> OnRewardReceived = (a) => { };

        // Callback interface for Ad Colony native code to call back
        public void RewardReceived(string value)
        {
            // Native code calls RewardReceived by name on this object; the empty default handler
            // lets the event fire with no subscribers.
            OnRewardReceived(value);
        }

        /// <summary>
        /// Show AdColony
        /// </summary>
        public static void Show()
        {
            // factory is always the Android client here, so the iOS and Win8 clients are never
            // reached through this class.
            factory.Show();
        }

        /// <summary>
        /// Checks to see if AdColony is ready to be shown
        /// </summary>
        /// <returns></returns>
        public static bool IsAvailable()
        {
            return factory.IsAvailable();
        }

        /// <summary>
        /// Does this factory's platform support callback rewards
        /// </summary>
        public static bool ReceivesCallback()
        {
            return factory.ReceivesCallback();
        }
    }
}
