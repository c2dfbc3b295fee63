using System;
using UnityEngine;

namespace RalroRo.Settings.Component
{
    /// <summary>
    /// Which shared components this build runs, and where the game server is; the asset of the same
    /// name in Resources.
    /// </summary>
    public class ComponentSettings : ScriptableObject
    {
        [Serializable]
        public class TargetSettings
        {
            public bool LanguageManager;
            public bool GameSettingsManager;
            public bool LeaderBoard;
            public bool Session;
            public bool Analytics;
            public bool BuildProVersion;
            public string SharedBundleIdentifier;
        }

        private static ComponentSettings instance;

        public string BaseGamesURL;

        public TargetSettings Target = new TargetSettings();

        public static ComponentSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load("ComponentSettings") as ComponentSettings;
                }

                return instance;
            }
        }
    }
}
