/*
 * Loads the instructions for a chosen live-quiz room and gates entry behind a rewarded ad. The
 * constructor starts GetData without awaiting it. On a successful response, GetData replaces
 * Instructions and switches the layout to Success. EnterCommand only shows the ad. The ad events
 * attached by Subscribe decide the outcome. A load failure, a show failure or a completed show
 * runs NavQuizWait, which refreshes the profile, gets a fresh Firebase token and initialises the
 * player through StaticHelper.Init. An incomplete show just resets the layout. Subscribe must run
 * before Enter is pressed, or nothing follows the ad.
 */
using LiveQuiz.Common.Models;
using Plugin.FirebaseAuth;
using DravaNia.Helpers;
using DravaNia.Models;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class MultiQuizInstructionViewModel : BaseViewModel
    {
        private bool isAdLoading;
        public bool IsAdLoading
        {
            get => isAdLoading;
            set
            {
                isAdLoading = value;
                NotifyPropertyChanged("IsAdLoading");
            }
        }

        private bool isLoading;
        public bool IsLoading
        {
            get => isLoading; set
            {
                isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private bool isButtonEnabled;
        public bool IsButtonEnabled
        {
            get => isButtonEnabled; set
            {
                isButtonEnabled = value;
                NotifyPropertyChanged("IsButtonEnabled");
            }
        }

        public AsyncCommand BackPopupCommand { get; }
        public AsyncCommand EnterCommand { get; }

        public DravaNia.Models.LiveQuizTypeDetailItem SelectedQuiz { get; set; }
        public List<string> Instructions { get; set; }
        public MultiQuizInstructionViewModel(DravaNia.Models.LiveQuizTypeDetailItem selectedQuiz)
        {
            Instructions = new List<string>();
            SelectedQuiz = selectedQuiz;
            IsLoading = false;
            IsButtonEnabled = true;

            BackPopupCommand = new AsyncCommand(NavBack); ;
            EnterCommand = new AsyncCommand(LoadAd); ;

            // The constructor returns before the instructions arrive. A non-success response
            // leaves Instructions empty and CurrentState unchanged.
            GetData();
        }

        private async Task GetData()
        {
            var response = await StaticApi.ApiClient.CallAPI($"LiveQuiz/LiveQuizInstructions", new { RoomId = SelectedQuiz.RoomId, Type = SelectedQuiz.Type, Value = SelectedQuiz.Value, WinValue = SelectedQuiz.WinValue });
            if (response.IsSuccessStatusCode)
            {
                Instructions = await response.Content.ReadAsAsync<List<string>>();
                NotifyPropertyChanged("Instructions");
                CurrentState = LayoutState.Success;
            }
        }

        private async Task LoadAd()
        {
            CurrentState = LayoutState.Loading;
            // The ad result arrives only through CrossUnityAds events, so the layout stays Loading
            // until one of the handlers below runs.
            CrossUnityAds.ShowRewardedAd();
        }

        private async Task NavQuizWait()
        {
            CurrentState = LayoutState.Loading;
            IsLoading = true;
            IsButtonEnabled = false;
            // The profile is reloaded first so that the user id, name and image URL passed to
            // Player are current.
            await StaticApi.profileService.GetProfileData();
            string name = profileService.User.Name;
            // Passing true forces Firebase to issue a refreshed ID token instead of returning a
            // cached one.
            string token = await CrossFirebaseAuth.Current.Instance.CurrentUser.GetIdTokenAsync(true);
            int val = Convert.ToInt32(SelectedQuiz.Value);
            StaticHelper.Init(new Player(profileService.User.UserId, name, val, SelectedQuiz.Type, token, profileService.User.ImageUrl, SelectedQuiz.RoomId,
                SelectedQuiz.MatchableRoomId, SelectedQuiz.BotWinProbability, SelectedQuiz.MatchWithBot, SelectedQuiz.MinimumWaitingTimeForBot, 2));
            CurrentState = LayoutState.Success;
        }

        private async Task NavBack()
        {
            await NavigationHelper.PopPopupAsync();
        }
        public void Subscribe()
        {
            CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoad;
            // A show failure shares the load-failure handler, so a failed ad still lets the player
            // continue into the quiz.
            CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdsShowInComplete;
        }

        /// <summary>
        /// Each Subscribe call adds another copy of every handler. Pair it with one UnSubscribe, or
        /// NavQuizWait would run more than once per ad event.
        /// </summary>
        public void UnSubscribe()
        {
            CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdsShowInComplete;
        }

        private async void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {
            await NavQuizWait();
            IsAdLoading = false;
            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// This handler does not call NavQuizWait, so the player stays on this popup and can press
        /// Enter to watch the ad again.
        /// </summary>
        private void CrossUnityAds_OnAdsShowInComplete(object sender, EventArgs e)
        {
            IsAdLoading = false;
            CurrentState = LayoutState.Success;
        }

        private async void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            await NavQuizWait();
            IsAdLoading = false;
            CurrentState = LayoutState.Success;
        }
    }
}
