/*
 * Sets up the Xamarin.Forms app by cutting an incoming deep link down to its last slash-separated
 * segment, making the Android window resize for the soft keyboard and initializing shared
 * services. It then picks the first page by whether a Firebase user is signed in, and hands the
 * trimmed link to that page. The unhandled-exception alert handler is attached last, so it does
 * not cover anything thrown earlier in the constructor.
 */
using System;
using Plugin.FirebaseAuth;
using DravaNia.Helpers;
using DravaNia.Views;
using DravaNia.Views.WelcomePages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia
{
    public partial class App : Xamarin.Forms.Application
    {
        public App(string deeplink)
        {
            void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
            {
                Exception exception = (Exception)args.ExceptionObject;
                Xamarin.Forms.Application.Current.MainPage?.DisplayAlert("Unknown", exception.Message, "ok");
            }

            try
            {
                string[] parts = new string[0];
                // A null link leaves the array empty, which falls through to an empty string
                // below.
                if (deeplink != null)
                {
                    parts = deeplink.Split("/", StringSplitOptions.None);
                }
                if (parts.Length != 0)
                {
                    // For example, "app/invite/abc" becomes "abc", and a trailing slash leaves an
                    // empty segment.
                    deeplink = parts[parts.Length - 1];
                }
                else
                {
                    deeplink = "";
                }
            }
            catch (Exception)
            {
                deeplink = "";
            }

            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(),
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            InitializeComponent();
            StaticApi.Init();

            if (CrossFirebaseAuth.Current.Instance.CurrentUser != null)
            {
                // Signed-in users have their profile data requested before the shell is built.
                StaticApi.profileService.GetProfileData();
                MainPage = new MainShell(deeplink);
            }
            else
            {
                MainPage = new NavigationPage(new WelcomePage(deeplink));
            }

            NavigationHelper.Init();
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        protected override void OnStart()
        {
            // Each start turns sound on again if it is currently disabled.
            if (!StaticApi.SoundManagerObj.CheckAudioEnabled())
            {
                StaticApi.SoundManagerObj.EnableOrDisableSound(true);
            }
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
