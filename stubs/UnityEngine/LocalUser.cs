// Stand-in for Unity's local user of the social platform: sign-in is always refused.
using System;

namespace UnityEngine.SocialPlatforms
{
    internal class LocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
