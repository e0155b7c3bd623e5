using System;
using DravaNia.Models;
using DravaNia.Services;
using Plugin.FirebaseAuth;

namespace DravaNia.Helpers
{
    /// <summary>
    /// The app-wide services: the API client, the profile, the sounds. Init runs once, before any
    /// view model is built.
    /// </summary>
    public static class StaticApi
    {
        /// <summary>
        /// The game server's base address, ending in "/"; the REST paths and the hub's "gamepoint"
        /// are appended to it.
        /// </summary>
        public static string ServerAddress { get; private set; }
        public static ApiHelper ApiClient { get; private set; }
        public static ProfileService profileService { get; private set; }
        public static SoundManager SoundManagerObj { get; private set; }

        /// <summary>
        /// "Rewarded" plays a rewarded ad after a normal quiz; any other value an interstitial.
        /// </summary>
        public static string AdTypeForNormalQuiz { get; set; } = "Interstitial";

        public static void Init()
        {
            string server = Environment.GetEnvironmentVariable("DRAVANIA_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                server = "http://127.0.0.1:5080/";
            }
            if (!server.EndsWith("/"))
            {
                server += "/";
            }
            ServerAddress = server;
            ApiClient = new ApiHelper(ServerAddress);
            profileService = new ProfileService();
            SoundManagerObj = new SoundManager();
            if (CrossFirebaseAuth.Current.Instance.CurrentUser != null)
            {
                // A user already signed in gets the live quiz countdown going from the start, so
                // the coin and diamond popups find it running.
                _ = StaticHelper.quizTiming;
            }
        }
    }
}
