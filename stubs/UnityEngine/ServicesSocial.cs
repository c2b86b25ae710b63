// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (sign-in service stand-in: the local user is not signed in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    // The platform in force until a plug-in sets Social.Active: sign-in always answers false.
    public class LocalSocialPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        }

        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalSocialPlatform();

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
