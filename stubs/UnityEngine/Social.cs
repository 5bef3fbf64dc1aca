// Stand-in for UnityEngine's Social API: no sign-in service exists, so the local user is never authenticated.
using System;

namespace UnityEngine
{
    public static class Social
    {
        static readonly SocialPlatforms.ILocalUser s_localUser = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser => s_localUser;

        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }

        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated => false;
            public string userName => "";
            public string id => "0";
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}
