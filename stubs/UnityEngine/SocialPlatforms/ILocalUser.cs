// Stand-in for Unity's UnityEngine.SocialPlatforms.ILocalUser: the signed-in player of a social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public partial interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string id { get; }
        bool underage { get; }
    }
}
