/*
 * Offers two sign-in paths. The phone path pushes an OTP verification page with the referral ID.
 * The Google path signs in with the Google client, turns its ID and access tokens into a Firebase
 * credential and signs in to Firebase. After a Firebase sign-in, CheckFirstTimer stores the user's
 * name and email as JSON in the application properties, posts a login-complete flag to
 * Profile/LoginLimiting and replaces the main page with a MainShell built from the referral ID.
 */
using DravaNia.Views;
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using DravaNia.Models.Responses;
using DravaNia.Helpers;
using Plugin.FirebaseAuth;
using Lottie.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using DravaNia.Views.AuthPages;
using DravaNia.Views.Dashboard;
using DravaNia.Views.Popups;
using Plugin.GoogleClient.Shared;
using Plugin.GoogleClient;

namespace DravaNia.ViewModels
{
    public class EmailSigninViewModel : BaseViewModel
    {
        public UserCred user { get; set; }
        /// <summary>
        /// Referral ID given by the caller; it is forwarded to the OTP page, stored on the user and
        /// used to build MainShell.
        /// </summary>
        public string RefID = "";


        public AsyncCommand GoogleLoginCommand { get; set; }

        public AsyncCommand PhoneLoginCommand { get; set; }

        public EmailSigninViewModel(string refID)
        {
            CurrentState = LayoutState.Success;
            user = new UserCred();
            RefID = refID;
            GoogleLoginCommand = new AsyncCommand(GoogleLogin);
            PhoneLoginCommand = new AsyncCommand(PhoneLogin);
        }

        async Task PhoneLogin()
        {
            await NavigationHelper.PushAsync(new OtpVerifyPage(RefID));
        }

        private async Task GoogleLogin()
        {
            CurrentState = LayoutState.Loading;
            try
            {
                await CrossGoogleClient.Current.LoginAsync();
                // Built from the tokens the Google client holds once LoginAsync has completed.
                var credential = CrossFirebaseAuth.Current.GoogleAuthProvider.GetCredential(CrossGoogleClient.Current.IdToken, CrossGoogleClient.Current.AccessToken);
                var result = await CrossFirebaseAuth.Current.Instance.SignInWithCredentialAsync(credential);
                if (result != null)
                {
                    user.Name = CrossFirebaseAuth.Current.Instance.CurrentUser.DisplayName;
                    user.EmailId = CrossFirebaseAuth.Current.Instance.CurrentUser.Email;
                    user.ReferralCode = RefID;
                    await CheckFirstTimer();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Could not complete sign in. Please try again", "OK");
                }
            }
            catch (GoogleClientSignInNetworkErrorException ex)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Could not complete sign in. Please make sure your internet connection is working and try again", "OK");
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Could not complete sign in. Please try again", "OK");
            }
            // Reset after every outcome, including caught exceptions.
            CurrentState = LayoutState.Success;
        }
        public async Task CheckFirstTimer()
        {
            // Any exception from reading the Firebase user, the LoginLimiting call or navigation
            // is caught and discarded, leaving the current page with no alert.
            try
            {
                user.Name = CrossFirebaseAuth.Current.Instance.CurrentUser.DisplayName;
                user.EmailId = CrossFirebaseAuth.Current.Instance.CurrentUser.Email;
                Application.Current.Properties["UserCred"] = JsonConvert.SerializeObject(user);
                await StaticApi.ApiClient.CallAPI("Profile/LoginLimiting", new { LoginComplete = true });
                Application.Current.MainPage = new MainShell(RefID);
                await Application.Current.MainPage.Navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {

            }

        }
    }
}
