using DravaNia.Helpers;
using static DravaNia.Helpers.StaticApi;
using DravaNia.ViewModels;
using Plugin.FirebaseAuth;
using Plugin.FirebasePushNotification;
using Plugin.GoogleClient;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.Views.AuthPages;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileDetailPage : ContentPage
    {
        public ProfileDetailPage()
        {
            InitializeComponent();

            BindingContext = new ProfileDetailViewModel();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EditProfilePage());
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void LogoutButton_Clicked(object sender, EventArgs e)
        {
            // True only when "yes" is chosen.
            var answer = await DisplayAlert("Confirm", "Are you sure you want to logout? Only 4 logouts are available in a day.", "yes", "no");
            if (answer)
            {
                CrossFirebasePushNotification.Current.UnsubscribeAll();
                Application.Current.Properties.Clear();
                // Google sign-out can throw, for example when no Google session exists; the error
                // is ignored so the remaining sign-out steps still run.
                try
                {
                    CrossGoogleClient.Current.Logout();
                }
                catch (System.Exception)
                {
                }

                // Overwrites the API token with a placeholder so the previous user's token is no
                // longer set on the client.
                ApiClient.SetToken("wrong");
                StaticApi.profileService.User.Username = "";
                CrossFirebaseAuth.Current.Instance.SignOut();
                // A new navigation root replaces the whole stack, so Back cannot return to
                // signed-in pages.
                Application.Current.MainPage = new NavigationPage(new EmailSigninPage(""));
                await Navigation.PopToRootAsync();
            }
        }

        private void MusicSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            SoundManagerObj.EnableOrDisableSound(e.Value);
        }
    }
}
