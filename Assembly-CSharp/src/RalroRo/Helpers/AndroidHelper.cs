/*
 * Keeps one lazily made instance that caches the current Unity activity and forwards JavaCall by
 * method name with its arguments, with or without a return value.
 */
using UnityEngine;

namespace RalroRo.Helpers
{
    /// <summary>
    /// Calls methods of the game's Java activity by name.
    /// </summary>
    public class AndroidHelper
    {
        private static AndroidHelper instance;

        private AndroidJavaObject activity;

        public static AndroidHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AndroidHelper();
                }

                return instance;
            }
        }

        private AndroidJavaObject Activity
        {
            get
            {
                if (activity == null)
                {
                    // The activity is read once from UnityPlayer's currentActivity static field
                    // and reused on every later call.
                    activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                }

                return activity;
            }
        }

        public void JavaCall(string method, params object[] args)
        {
            Activity.Call(method, args);
        }

        /// <summary>
        /// T is the Java return value as a C# type, such as int or string. Call errors are not
        /// caught here.
        /// </summary>
        public T JavaCall<T>(string method, params object[] args)
        {
            return Activity.Call<T>(method, args);
        }
    }
}
