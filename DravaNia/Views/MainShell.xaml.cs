using System;
using DravaNia.Models;
using DravaNia.ViewModels;
using DravaNia.Views.AuthPages;
using DravaNia.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.Helpers;
using System.Threading.Tasks;

namespace DravaNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainShell : Shell
    {
        /// <summary>
        /// Referral identifier from the deep link, handed to LoginPage when the user is not logged
        /// in. Only the string constructor sets it, so after the bool constructor it stays null.
        /// </summary>
        private string RefId { get; set; }
        /// <summary>
        /// CheckLoginAndProfile is started here without being awaited, so the constructor returns
        /// before the check finishes, and the check may later replace this shell as the
        /// application's MainPage.
        /// </summary>
        public MainShell(string deeplink)
        {
            InitializeComponent();
            RefId = deeplink;
            CheckLoginAndProfile();
        }
        /// <summary>
        /// The value of First is never read; this overload only switches the home view model into
        /// its welcome state before running the same check.
        /// </summary>
        public MainShell(bool First)
        {
            InitializeComponent();
            ((HomeViewModel)HomeView.BindingContext).IsWelcome = true;
            CheckLoginAndProfile();
        }
        /// <summary>
        /// Profile data is fetched before base.OnAppearing runs, and because the method is async
        /// void, whoever shows the shell does not wait for that fetch.
        /// </summary>
        protected async override void OnAppearing()
        {
            await StaticApi.profileService.GetProfileData();
            base.OnAppearing();
        }

        /// <summary>
        /// Decides where the user lands: login when not logged in, profile editing when required
        /// details are missing, otherwise the shell stays as the main page.
        /// </summary>
        private async Task CheckLoginAndProfile()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                if (!(await StaticApi.profileService.CheckAndReadProfile()).CheckAlreadyLoggedIn)
                {
                    // Replacing MainPage discards this shell entirely; the lines after it still
                    // run against the old HomeView binding context.
                    Application.Current.MainPage = new NavigationPage(new LoginPage(RefId));
                    await Application.Current.MainPage.Navigation.PopToRootAsync();
                    ((HomeViewModel)HomeView.BindingContext).IsWelcome = true;
                    await StaticApi.profileService.GetProfileData();
                }
                else
                {
                    // A failed call or unreadable response is swallowed here, so the profile
                    // completeness check below still runs.
                    try
                    {
                        var loginLimit = await (await StaticApi.ApiClient.CallAPI("Profile/LoginLimiting", new { Login = false })).Content.ReadAsAsync<LoginLimit>();
                        // The server's flag is compared as text, so only the exact string "false"
                        // shows the limit popup.
                        if (loginLimit.Flag == "false")
                        {
                            await NavigationHelper.PushPopupAsync(new LoginLimitPopup());
                        }
                    }
                    catch (Exception) { }
                    // For users in India, State, City and isoCode must also be filled; other
                    // countries skip these fields.
                    bool CheckCountry = false;
                    if (StaticApi.profileService.User.Country == "India")
                    {
                        if (string.IsNullOrEmpty(StaticApi.profileService.User.State) ||
                            string.IsNullOrEmpty(StaticApi.profileService.User.City) ||
                            string.IsNullOrEmpty(StaticApi.profileService.User.isoCode))
                        {
                            CheckCountry = true;
                        }
                    }
                    // FieldOfStudy is required only for these three degree levels, for example a
                    // Bachelor's holder with an empty FieldOfStudy is sent to editing.
                    bool CheckEducation = false;
                    if (StaticApi.profileService.User.Education == "Bachelor's or Equivalent" ||
                        StaticApi.profileService.User.Education == "Master's or Equivalent Level" ||
                        StaticApi.profileService.User.Education == "Doctoral or Equivalent Level")
                    {
                        if (string.IsNullOrEmpty(StaticApi.profileService.User.FieldOfStudy))
                        {
                            CheckEducation = true;
                        }
                    }
                    if (string.IsNullOrEmpty(StaticApi.profileService.User.Name) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.EmailId) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.Pincode) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.Country) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.countryCode) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.DOB) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.Gender) ||
                        string.IsNullOrEmpty(StaticApi.profileService.User.Education) ||
                        CheckCountry ||
                        CheckEducation)
                    {
                        // The false argument is passed through to EditProfilePage unchanged.
                        Application.Current.MainPage = new NavigationPage(new Profile.EditProfilePage(false));
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                    }
                }
            }
            else
            {
                // Without internet access, the method waits one second and calls itself again,
                // repeating until NetworkAccess reports Internet.
                await Task.Delay(1000);
                await CheckLoginAndProfile();
            }
        }
    }
}
