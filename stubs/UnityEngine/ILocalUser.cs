// Stand-in for UnityEngine.SocialPlatforms.ILocalUser: the members the scripts use.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
