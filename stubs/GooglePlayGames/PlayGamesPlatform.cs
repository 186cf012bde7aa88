// Stand-in for Google Play Games' PlayGamesPlatform and PlayGamesLocalUser: no sign-in service
// here, so the user is never authenticated and has no email.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static bool DebugLogEnabled { get; set; }
        public static void InitializeInstance(PlayGamesClientConfiguration config) { }
        public static PlayGamesPlatform Activate() { Social.Active = instance; return instance; }
        public ILocalUser localUser { get { return user; } }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string Email { get { return ""; } }
        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform: no sign-in service here; sign-in fails");
            callback(false);
        }
    }
}
