/*
 * Shows the diamonds won in a quiz, plays an ad when the page appears, and can double the reward
 * after a second, rewarded ad. The state of MainLayout drives the flow between ad events: Empty
 * while the opening ad runs, Loading once results show, Saving while a doubling ad runs, and
 * Success once doubling ends. The ad handlers are attached on appearing and detached on
 * disappearing. Because both ads raise the same events, each handler picks its branch from that
 * state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using DravaNia.ViewModels;
using DravaNia.Views.Draw;
using DravaNia.Views.Popups;
using static DravaNia.UnityFiles.UnityAdsHelper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Quiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizResultPage : ContentPage
    {
        public string QuizId { get; set; }
        public int DiamondsCollected { get; set; }
        public QuizResultPage(int diamondsCollected, string quizId)
        {
            InitializeComponent();
            // Empty must be set before OnAppearing starts the opening ad, because the ad handlers
            // read it to tell that ad apart from a doubling ad.
            Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Empty);
            QuizId = quizId;
            DiamondsCollected = diamondsCollected;
            BindingContext = new BaseViewModel();
            // All three labels get the same count, so 15 shows as "15" in each; only
            // DiamondCollectedLabel1 changes later, when the reward is doubled.
            DiamondCollectedLabel.Text = diamondsCollected.ToString();
            DiamondCollectedLabel2.Text = diamondsCollected.ToString();
            DiamondCollectedLabel1.Text = diamondsCollected.ToString();
            // A count of zero or below gets "Try Again"; one or more diamonds gets "CONGRATS".
            if (diamondsCollected > 0)
            {
                CLabel2.Text = "CONGRATS";
                CLabel1.Text = "CONGRATS";
                CLabel.Text = "CONGRATS";
            }
            else
            {
                CLabel2.Text = "Try Again";
                CLabel1.Text = "Try Again";
                CLabel.Text = "Try Again";
            }
        }
        protected override void OnAppearing()
        {
            CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoad;
            // A failure to show an ad goes to the same handler as a failure to load one, so both
            // end the same way.
            CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdsShowInComplete;
            // Any value other than exactly "Rewarded", including a different casing, shows an
            // interstitial ad.
            if (StaticApi.AdTypeForNormalQuiz.Equals("Rewarded"))
            {
                CrossUnityAds.ShowRewardedAd();
            }
            else
            {
                CrossUnityAds.ShowInterstitialAd();
            }

            base.OnAppearing();
        }
        /// <summary>
        /// Empty means the opening ad just ended, so the results appear; Saving means the doubling
        /// ad ended.
        /// </summary>
        private async void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            if (Xamarin.CommunityToolkit.UI.Views.StateLayout.GetCurrentState(MainLayout).Equals(Xamarin.CommunityToolkit.UI.Views.LayoutState.Empty))
            {
                Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading);
                StaticApi.SoundManagerObj.PlaySoundForLiveQuizWinnerAns();
            }
            else if (Xamarin.CommunityToolkit.UI.Views.StateLayout.GetCurrentState(MainLayout).Equals(Xamarin.CommunityToolkit.UI.Views.LayoutState.Saving))
            {
                // The server is asked to double this quiz's diamonds. On an OK reply the profile
                // is reloaded and the label shows twice the won count, so 15 becomes 30. Any other
                // status leaves the label at the won count.
                var response = await StaticApi.ApiClient.CallAPI("/NormalQuiz/DoubleDiamonds", new SingleItem<string>(QuizId));
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    StaticApi.profileService.GetProfileData();
                    DiamondCollectedLabel1.Text = (DiamondsCollected * 2).ToString();
                }

                // Success is set whatever the status code, so the doubling flow ends even when the
                // server refused.
                Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Success);
            }
        }

        /// <summary>
        /// An opening ad closed early still leads to the results; a doubling ad closed early
        /// doubles nothing and leaves the count as won.
        /// </summary>
        private void CrossUnityAds_OnAdsShowInComplete(object sender, EventArgs e)
        {
            if (Xamarin.CommunityToolkit.UI.Views.StateLayout.GetCurrentState(MainLayout).Equals(Xamarin.CommunityToolkit.UI.Views.LayoutState.Saving))
            {
                Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Success);
            }
            else
            {
                // Outside Saving this runs the completion path, which moves Empty to Loading and
                // does nothing in Loading or Success.
                CrossUnityAds_OnAdsShowComplete(sender, e);
            }
        }

        private async void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {
            // The popup is awaited before the state is read, so the results, or the end of
            // doubling, come after it.
            await Navigation.PushPopupAsync(new CouldntLoadAdPopup());
            if (Xamarin.CommunityToolkit.UI.Views.StateLayout.GetCurrentState(MainLayout).Equals(Xamarin.CommunityToolkit.UI.Views.LayoutState.Empty))
            {
                Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading);
                StaticApi.SoundManagerObj.PlaySoundForLiveQuizWinnerAns();
            }
            else if (Xamarin.CommunityToolkit.UI.Views.StateLayout.GetCurrentState(MainLayout).Equals(Xamarin.CommunityToolkit.UI.Views.LayoutState.Saving))
            {
                // A failed doubling ad makes no server call, so the count stays as won.
                Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Success);
            }
        }

        protected override void OnDisappearing()
        {
            // The events are static, so detaching here keeps ads shown on other pages from
            // changing this page's state, and a later appearance doesn't attach the handlers
            // twice.
            CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdsShowInComplete;
            base.OnDisappearing();
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // This page is removed before the draw page is pushed, so going back from the draw
            // page skips the results.
            Application.Current.MainPage.Navigation.RemovePage(this);
            await Application.Current.MainPage.Navigation.PushAsync(new LuckyDrawPage());
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void DoubleButton_Clicked(object sender, EventArgs e)
        {
            // Saving is set before the ad starts so the handlers treat its outcome as the doubling
            // ad. This ad is always rewarded, whatever AdTypeForNormalQuiz holds.
            Xamarin.CommunityToolkit.UI.Views.StateLayout.SetCurrentState(MainLayout, Xamarin.CommunityToolkit.UI.Views.LayoutState.Saving);
            CrossUnityAds.ShowRewardedAd();
        }
    }
}
