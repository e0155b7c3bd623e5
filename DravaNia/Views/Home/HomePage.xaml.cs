/*
 * Runs the home screen. The constructor subscribes to push topics, including one named by the
 * signed-in user's Uid, requests profile data, starts a version check, builds the banner carousel
 * template, binds a HomeViewModel and starts a repeating timer that advances the carousel.
 * OnAppearing reloads home data on each appearance, and RetryBtn_Clicked reloads banners and home
 * data when online or switches the view model to its empty and error states when offline.
 * CheckVersion shows an update popup when the installed version is not in the server's list.
 */
using Plugin.FirebaseAuth;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.ViewModels;
using DravaNia.Views.Popups;
using DravaNia.Views.Spinner;
using DravaNia.Views.Survey;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private HomeViewModel viewModel;
        public HomePage()
        {            
            CrossFirebasePushNotification.Current.Subscribe(new string[] { "pushNotifications", CrossFirebaseAuth.Current.Instance.CurrentUser.Uid });
            StaticApi.profileService.GetProfileData();
            CheckVersion();
            InitializeComponent();
            MainCV.ItemTemplate = CreateBannerTemplate();
            viewModel = new HomeViewModel();
            BindingContext = viewModel;
            // Returning true keeps the timer running every 3 seconds. With 3 banners the position
            // goes 0, 1, 2, then wraps to 0. Nothing moves while the list is empty.
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                if(viewModel.Banners.Count > 0)
                {
                    if (MainCV.Position < viewModel.Banners.Count - 1)
                    {
                        MainCV.Position++;
                    }
                    else
                    {
                        MainCV.Position = 0;
                    }
                }                
                return true;
            });
        }
        protected override void OnAppearing()
        {
            // The returned task is not awaited, so base.OnAppearing runs without waiting for the
            // load.
            viewModel.GetHomePageData();

            base.OnAppearing();
        }

        /// <summary>
        /// Async void, so the constructor continues before the server answers. Any exception,
        /// including a failed call, is swallowed and no popup is shown. A non-OK status is also
        /// ignored.
        /// </summary>
        public async void CheckVersion()
        {
            try
            {
                HttpResponseMessage versionResponse = await StaticApi.ApiClient.CallAPI("/Profile/Verision", HttpMethod.Get);
                if (versionResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Stays 0 only if no entry equals the current version, using an ordinal,
                    // case-sensitive comparison.
                    int matched = 0;
                    List<string> versions = await versionResponse.Content.ReadAsAsync<List<string>>();
                    string verNo = VersionTracking.CurrentVersion;

                    foreach (string item in versions)
                    {
                        if (verNo.Equals(item))
                        {
                            matched = 1;
                        }
                    }

                    if(matched == 0)
                    {
                        await Navigation.PushPopupAsync(new UpdatePopup());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new SpinnerTestPage());
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await NavigationHelper.PushPopupAsync(new SorryCoinPopup());
            await NavigationHelper.PushPopupAsync(new SorryDiamondPopup());
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new CongratsPopup());
        }

        private async void Button_Clicked_2(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new CongratsPopup("5",true));
        }

        private async void Button_Clicked_3(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new CongratsPopup("6",false));
        }

        private async void Take_Survey_Tapped(object sender, EventArgs e)
        {
            await NavigationHelper.PushAsync(new SurveyListingPage());
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Each tile height is half the page width minus 37. For example, a width of 400 gives
            // 163.
            double size = width / 2 - 37;           
            QuizImage.HeightRequest = size;
            MQuizImage.HeightRequest = size;
            LuckyImage.HeightRequest = size;
            SurveyImage.HeightRequest = size;
        }

        private async void RetryBtn_Clicked(object sender, EventArgs e)
        {
            // When online, banners load before the home data.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                await viewModel.GetBanners();
                await viewModel.GetHomePageData();
            }
            else
            {
                viewModel.CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Empty;
                viewModel.CurrentStateOfMainContent = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

        private DataTemplate CreateBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.AspectFill,
                    BackgroundColor = Color.White
                };
                image.SetBinding(Image.SourceProperty, nameof(Banner.Image));

                var frame = new Frame
                {
                    CornerRadius = 10f,
                    Content = image
                };
                // The template's BindingContext is a Banner, so the command is resolved through
                // the HomeObject element's BindingContext. That is the page's view model, which
                // holds OpenSiteCommand, and the banner's Url is passed as the parameter.
                frame.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenSiteCommand", source: HomeObject));
                frame.SetBinding(TouchEffect.CommandParameterProperty, nameof(Banner.Url));
                frame.SetValue(TouchEffect.PressedScaleProperty, 0.98);
                // The effect is added so the attached command and press-scale values take effect
                // on the frame.
                frame.Effects.Add(new TouchEffect());

                return frame;
            });
        }
    }
}
