// Stand-in for the local user of Unity's default social platform: no social platform here: sign-in fails.
using System;

namespace UnityEngine.SocialPlatforms
{
    internal sealed partial class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { callback(false); }
        public string id { get { return "0"; } }
        public bool underage { get { return true; } }
    }
}
