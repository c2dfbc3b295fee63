using UnityEngine;

namespace RalroRo.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// The writable folder of the player's files.
        /// </summary>
        public static string Documents
        {
            get { return Application.persistentDataPath; }
        }
    }
}
