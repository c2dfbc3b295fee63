using RalroRo.Settings.Component;

namespace RalroRo.Extensions
{
    public static class URLHelper
    {
        /// <summary>
        /// The game server's address for this game, without a trailing slash.
        /// </summary>
        public static string BaseGamesURLWithBundle
        {
            get { return ComponentSettings.Instance.BaseGamesURL + "/" + ComponentSettings.Instance.Target.SharedBundleIdentifier; }
        }
    }
}
