// Stand-in for UnityEngine's Social API: no sign-in service exists, so the local user is never authenticated.
namespace UnityEngine
{
    public static class Social
    {
        static readonly SocialPlatforms.ILocalUser s_localUser = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser => s_localUser;

        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated => false;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
