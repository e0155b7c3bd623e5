/*
 * Lists lifeline cards and lets the user claim one by watching a rewarded ad. Loading the cards
 * gives each one a status text and an enabled flag, and starts a one-second countdown for cards
 * that still have a wait. A claim stores the tapped card and shows a Unity rewarded ad. The ad
 * events, received only between Subscribe and Unsubscribe, then call the increment endpoint with
 * that card's DocId, and an OK response reloads the whole list. CurrentState is Loading while an
 * ad or request runs and returns to Success or Fail.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using static DravaNia.Helpers.StaticApi;
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.Views.Popups;
using DravaNia.Helpers;

namespace DravaNia.ViewModels
{
    public class LifeLineCardsViewModel : BaseViewModel
    {
        List<LifeLineCard> lifeLineCards;

        public List<LifeLineCard> LifeLineCards
        {
            get { return lifeLineCards; }
            set
            {
                lifeLineCards = value;
                NotifyPropertyChanged("LifeLineCards");
            }
        }

        /// <summary>
        /// Starts an ad without choosing a card, so a claim that follows uses the card from the
        /// last IncLifeLineCard call, or the blank card set in the constructor.
        /// </summary>
        public AsyncCommand WatchAdCommand { get; }

        public Command IncLifeLineCardCommand { get; }

        public LifeLineCard CurrentLifeLineCard { get; set; }

        public LifeLineCardsViewModel()
        {
            LifeLineCards = new List<LifeLineCard>();
            WatchAdCommand = new AsyncCommand(() => LoadAd());
            IncLifeLineCardCommand = new Command((parameter) => IncLifeLineCard(parameter));
            CurrentLifeLineCard = new LifeLineCard();
            CurrentState = LayoutState.Loading;
            CallApiToGetLifeLineCardsData();
        }

        /// <summary>
        /// async void, so callers cannot await it; a failed request ends in Fail. The same
        /// method also refreshes the cards after a claim.
        /// </summary>
        public async void CallApiToGetLifeLineCardsData() {
            CurrentState = LayoutState.Loading;
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/UserCards/AvailableCards",
                    new { });


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var strResponse = await response.Content.ReadAsStringAsync();
                    LifeLineCards = await response.Content.ReadAsAsync<List<LifeLineCard>>();
                    CurrentState = LayoutState.Success;

                    // Each card takes one of three states: Limit false shows "Max Limit Reached"
                    // and is disabled; a Duration of 0 shows "Claim Now" and is enabled; any other
                    // Duration, in seconds, starts a countdown that sets both on each tick.
                    for (int i = 0; i < LifeLineCards.Count; i++)
                    {

                        if (LifeLineCards[i].Limit == false)
                        {
                            LifeLineCards[i].LifeLineCardStatus = "Max Limit Reached";
                            LifeLineCards[i].IsLifelineCardEnabled = false;
                        }
                        else
                        {
                            if (LifeLineCards[i].Duration == 0)
                            {
                                LifeLineCards[i].LifeLineCardStatus = "Claim Now";
                                LifeLineCards[i].IsLifelineCardEnabled = true;
                            }
                            else
                            {
                                StartTimer(LifeLineCards[i].Duration, i);
                            }
                        }
                    }

                }
                else
                {
                    CurrentState = LayoutState.Fail;
                }
            }
            catch (Exception)
            {
                CurrentState = LayoutState.Fail;
            }
        }

        public async Task IncLifeLineCard(object obj)
        {
            // A parameter that is not a LifeLineCard leaves CurrentLifeLineCard null; the later
            // claim request then throws inside its try and ends in Success with nothing claimed.
            CurrentLifeLineCard = obj as LifeLineCard;
            await LoadAd();
            
        }

        public async Task CallApiToIncLifeLineCard()
        {
            try
            {
                var apiResponse = await StaticApi.ApiClient.CallAPI("/UserCards/IncrementCard",
                    new
                    {
                        param = CurrentLifeLineCard.DocId
                    });

                if (apiResponse.StatusCode == HttpStatusCode.OK)
                {
                    // The reload is not awaited; it sets Loading itself and ends in Success or
                    // Fail, so this method returns without touching the state.
                    CallApiToGetLifeLineCardsData();
                    return;
                }
            }
            catch (Exception)
            {
            }
            // No card was added: the cards show again as they were.
            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// Only shows the ad; the outcome arrives through the CrossUnityAds events, and those
        /// handlers move the state out of Loading.
        /// </summary>
        public async Task LoadAd()
        {
            CurrentState = LayoutState.Loading;
            CrossUnityAds.ShowRewardedAd();
        }

        public void StartTimer(int TimeLeft, int pos)
        {
            // Ticks once a second. For example, 3725 seconds shows "Active in 01:02:05". Returning
            // false at zero stops the timer, as does a refresh that replaces LifeLineCards.
            var cards = LifeLineCards;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // A reload assigns a new list, so a timer from an earlier list stops on its next
                // tick instead of writing by a stale index into the new cards.
                if (cards != LifeLineCards)
                {
                    return false;
                }
                if (TimeLeft != 0)
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(TimeLeft);
                    // Hours come from TotalHours, so waits over a day keep counting up: 90000
                    // seconds shows "25:00:00".
                    string timeRemaining = $"{(int)timeSpan.TotalHours:00}:{timeSpan:mm\\:ss}";
                    LifeLineCards[pos].LifeLineCardStatus = $"Active in {timeRemaining}";
                    LifeLineCards[pos].IsLifelineCardEnabled = false;
                    TimeLeft--;
                    return true;
                }
                else
                {
                    LifeLineCards[pos].LifeLineCardStatus = "Claim Now";
                    LifeLineCards[pos].IsLifelineCardEnabled = true;
                }
                return false;

            });
        }

        /// <summary>
        /// Each call adds every handler once, so a second Subscribe without an Unsubscribe in
        /// between makes one ad result send two claim requests.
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

        #region After Ad Complete Event

        /// <summary>
        /// A failed show or a failed load claims the card just as a completed ad does.
        /// </summary>
        private void CrossUnityAds_OnAdsShowFailed(object sender, EventArgs e)
        {
            CallApiToIncLifeLineCard();

        }
         
        private void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {
            CallApiToIncLifeLineCard();
        }

        /// <summary>
        /// An ad closed early sends no request: the list shows again and a popup is pushed over it.
        /// </summary>
        private async void CrossUnityAds_OnAdsShowInComplete(object sender, EventArgs e)
        {
            CurrentState = LayoutState.Success;
            await NavigationHelper.PushPopupAsync(new InCompleteAdPopUp());
        }

        private void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            CallApiToIncLifeLineCard();
        }

        #endregion
    }
}
