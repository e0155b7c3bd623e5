/*
 * Loads and shows the outcome of the live quiz game held by the hub client, and lets the player
 * redeem a golden lifeline card after a rewarded ad. The constructor sets Loading and starts
 * GetResult without waiting for it; GetResult replaces Result, sets Success or Error, refreshes
 * the profile and plays a winner or loser sound. AvailGoldenLifelineCard only sets Loading and
 * shows the ad, and the ad events then decide the next step. A completed ad, an ad that fails to
 * load and an ad that fails to show all lead to the redeem call. The ad handlers fire only between
 * Subscribe and Unsubscribe.
 */
using LiveQuiz.Common.Game;
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.Views.Popups;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;

namespace DravaNia.ViewModels
{
    public class MultiplayerResultViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to true in the constructor and set to false only when the redeem call returns
        /// exactly "true".
        /// </summary>
        bool isGoldenCardEnabled;
        public AsyncCommand InfoCommand { get; }
        public AsyncCommand HomeCommand { get; }
        public AsyncCommand BackCommand { get; }

        public AsyncCommand AvailGoldenLifelineCardCommand { get; }
        /// <summary>
        /// Kept only so the info popup can be given the same hub client.
        /// </summary>
        GameHubClient gameHub { get; set; }
        public SingleGame Game { get; set; }
        /// <summary>
        /// Starts as an empty MultiplayerResult so bindings have an object until GetResult replaces
        /// it.
        /// </summary>
        MultiplayerResult result;
        public MultiplayerResult Result { get => result; set { result = value; NotifyPropertyChanged(nameof(Result)); } }

        public bool IsGoldenCardEnabled
        {
            get => isGoldenCardEnabled; set
            {
                isGoldenCardEnabled = value;
                NotifyPropertyChanged(nameof(IsGoldenCardEnabled));
            }
        }

        public MultiplayerResultViewModel(GameHubClient gameHubClient)
        {
            // Set before GetResult starts, so the view stays in Loading until GetResult sets
            // Success or Error.
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            gameHub = gameHubClient;
            Game = gameHubClient.Game;
            Result = new MultiplayerResult();
            // GetResult reads Game.GameId before its first await, so Game must already be assigned
            // on the line above.
            _ = GetResult();
            InfoCommand = new AsyncCommand(GameInfo);
            HomeCommand = new AsyncCommand(GoHome);
            BackCommand = new AsyncCommand(BackTapped);
            AvailGoldenLifelineCardCommand = new AsyncCommand(AvailGoldenLifelineCard);
            IsGoldenCardEnabled = true;
        }

        /// <summary>
        /// Each call adds another handler to the ad events, so calling it twice without Unsubscribe
        /// would run the redeem call twice for one ad.
        /// </summary>
        public void Subscribe()
        {
            CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdsShowInComplete;
            CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdsShowFailed;
        }

        public void Unsubscribe()
        {
            CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdsShowInComplete;
            CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdsShowFailed;
        }

        /// <summary>
        /// Does the same as a completed ad: it ends Loading and runs the redeem call.
        /// </summary>
        void CrossUnityAds_OnAdsShowFailed(object sender, EventArgs e)
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            CallApiForAvailGoldenLifelineCard();
        }

        void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            CallApiForAvailGoldenLifelineCard();
        }

        /// <summary>
        /// Shows a popup only, leaving CurrentState unchanged and skipping the redeem call.
        /// </summary>
        async void CrossUnityAds_OnAdsShowInComplete(object sender, EventArgs e)
        {
            await NavigationHelper.PushPopupAsync(new InCompleteAdPopUp());
        }

        void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            CallApiForAvailGoldenLifelineCard();
        }

        /// <summary>
        /// The result arrives later through the ad event handlers, not from this method.
        /// </summary>
        async Task AvailGoldenLifelineCard()
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            CrossUnityAds.ShowRewardedAd();
        }

        /// <summary>
        /// Only a 200 response whose body is exactly "true" disables the card. Any other body or
        /// status, or an exception, is only logged and leaves IsGoldenCardEnabled true.
        /// </summary>
        async Task CallApiForAvailGoldenLifelineCard()
        {
            try
            {
                var values = new { gameId = Game.GameId };
                var response = await StaticApi.ApiClient.CallAPI($"UserCards/RedeemGoldAfterLiveQuiz", values);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var responseStr = await response.Content.ReadAsStringAsync();
                    // The check is exact and case-sensitive, so a body such as "True" leaves the
                    // card enabled.
                    if (responseStr.Equals("true"))
                    {
                        IsGoldenCardEnabled = false;
                    }

                    Console.WriteLine(responseStr);
                }
                else
                {
                    Console.WriteLine(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Only a 200 response moves CurrentState to Success; any other status, or an exception,
        /// ends the loading in Error.
        /// </summary>
        async Task GetResult()
        {
            try
            {
                var values = new { gameId = Game.GameId };
                var response = await StaticApi.ApiClient.CallAPI($"LiveQuiz/GetLastLiveQuizData", values);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var responseStr = await response.Content.ReadAsStringAsync();
                    Result = await response.Content.ReadAsAsync<MultiplayerResult>();
                    CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
                    // The balances now hold the entry and the win.
                    StaticApi.profileService.GetProfileData();
                    // The Loser flag of the loaded result chooses which of the two sounds plays.
                    if (Result.Loser)
                    {
                        StaticApi.SoundManagerObj.PlaySoundForLiveQuizLoserAns();
                    }
                    else
                    {
                        StaticApi.SoundManagerObj.PlaySoundForLiveQuizWinnerAns();
                    }
                }
                else
                {
                    CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

        /// <summary>
        /// Back and Home run the same navigation, a pop to the root page.
        /// </summary>
        async Task BackTapped()
        {
            await NavigationHelper.PopToRootAsync(false);
        }

        async Task GoHome()
        {
            await NavigationHelper.PopToRootAsync(false);
        }

        async Task GameInfo()
        {
            // The popup gets the current Result, which is still the empty placeholder if it opens
            // before GetResult finishes.
            await NavigationHelper.PushPopupAsync(new MultiplayerResultInfoPopup(gameHub, Result));
        }
    }
}
