/*
 * Loads the platform services asset on the first use of Instance and keeps it in a static field;
 * callers then read the flags in Target.
 */
using System;
using UnityEngine;

namespace RalroRo.Settings.Platform
{
    /// <summary>
    /// Which platform services this build uses; the asset of the same name in Resources.
    /// </summary>
    public class PlatformSettings : ScriptableObject
    {
        [Serializable]
        public class TargetSettings
        {
            public bool GameCenter;
            public bool Billing;
            public bool Chartboost;
            public bool AdColony;
            public bool AdMob;
            public bool AmazonAd;
        }

        private static PlatformSettings instance;

        public TargetSettings Target = new TargetSettings();

        public static PlatformSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    // The field stays null while Resources holds no asset of that name and type,
                    // so each later read tries the load again.
                    instance = Resources.Load("PlatformSettings") as PlatformSettings;
                }

                return instance;
            }
        }
    }
}
