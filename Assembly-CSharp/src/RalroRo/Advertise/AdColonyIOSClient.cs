using System.Runtime.InteropServices;

namespace RalroRo.Advertise
{
    /// <summary>
    /// Advertise factory for AdColony for ios platform
    /// </summary>
    public class AdColonyIOSClient : IAdColonyFactory
    {
        /// <summary>
        /// Native methods in the ios project for AdColony
        /// </summary>
        [DllImport("__Internal", EntryPoint = AdColony.ShowAdColonyMethodName)]
        public static extern void ShowAdColony();
        /// <summary>
        /// "__Internal" binds to symbols linked statically into the iOS app, so each entry point
        /// must exist there as an exported C function.
        /// </summary>
        [DllImport("__Internal", EntryPoint = AdColony.IsAdColonyAvailableMethodName)]
        public static extern bool IsAdColonyAvailable();

        /// <summary>
        /// Calls into the ios code to show AdColony
        /// </summary>
        public void Show()
        {
            ShowAdColony();
        }

        /// <summary>
        /// Checks with the ios code to see if AdColony is available
        /// </summary>
        public bool IsAvailable()
        {
            return IsAdColonyAvailable();
        }

        /// <summary>
        /// This class doesn't receive a callback when AdColony is finished
        /// </summary>
        public bool ReceivesCallback()
        {
            // false: callers should not wait for OnRewardReceived on iOS.
            return false;
        }
    }
}
