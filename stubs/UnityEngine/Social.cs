// Stand-in for Unity's UnityEngine.Social: the social platform; no sign-in, progress is not reported.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public partial class Social
    {
        static readonly ILocalUser s_User = new LocalUser();
        public static ILocalUser localUser { get { return s_User; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public static void ShowAchievementsUI() { }
    }
}
