using System;
using UnityEngine;

namespace RalroRo.Helpers
{
    public static class UUIDHelper
    {
        private const string Key = "UUID";

        /// <summary>
        /// This device's id: made once and kept in PlayerPrefs.
        /// </summary>
        public static string ID
        {
            get
            {
                if (string.IsNullOrEmpty(PlayerPrefs.GetString(Key)))
                {
                    PlayerPrefs.SetString(Key, Guid.NewGuid().ToString("N"));
                }

                return PlayerPrefs.GetString(Key);
            }
        }
    }
}
