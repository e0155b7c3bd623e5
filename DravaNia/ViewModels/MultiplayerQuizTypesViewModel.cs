/*
 * Runs the multiplayer quiz list, where a rewarded ad stands between tapping a quiz and seeing its
 * rules popup. The constructor loads the banners and the quiz list. OpenQuiz records the chosen
 * quiz, raises IsAdLoading and shows the ad; the ad events then check the balance and open the
 * popup. IsAdLoading is the shared flag that links an ad event back to a tap on this page.
 * Subscribe must have been called before the ad is shown, or these events never reach this view
 * model.
 */
using DravaNia.Helpers;
using DravaNia.Models;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.Views.Popups;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace DravaNia.ViewModels
{
    public class MultiplayerQuizTypesViewModel : BaseViewModel
    {

        bool isAdLoading;

        public bool IsAdLoading
        {
            get { return isAdLoading; }
            set
            {
                isAdLoading = value;
                NotifyPropertyChanged("IsAdLoading");
            }
        }
        /// <summary>
        /// Banners and MultiTypes are plain auto-properties, so GetBanners raises their change
        /// notices itself after replacing them.
        /// </summary>
        public List<Banner> Banners { get; set; }

        public ObservableCollection<MultiQuizTypes> MultiTypes { get; set; }

        public Command OpenQuizCommand { get; set; }

        public LiveQuizTypeDetailItem SelectedQuiz { get; set; }

        public Command OpenSiteCommand { get; set; }

        public MultiplayerQuizTypesViewModel()
        {
            IsAdLoading = false;
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            SelectedQuiz = new LiveQuizTypeDetailItem();
            MultiTypes = new ObservableCollection<MultiQuizTypes>();
            Banners = new List<Banner>();
            // GetBanners is not awaited, so the page stays in Loading until the quiz list response
            // arrives.
            GetBanners();
            OpenSiteCommand = new Command(async (object param) =>
            {
                await OpenSite((string)param);
            });
            OpenQuizCommand = new Command(async (parameter) => { await OpenQuiz(parameter); });
        }
        async Task OpenSite(string url)
        {
            await Xamarin.Essentials.Browser.OpenAsync(url);
        }

        public async Task LoadAd()
        {
             #region unity code
            CrossUnityAds.ShowRewardedAd();
            #endregion
        }

        public  void Subscribe()
        {
            CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoad;
            // A failed show is handled exactly like a failed load: both events run the same
            // handler and still go on to the balance check.
            CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdsShowInComplete;
        }

        /// <summary>
        /// An ad the player did not finish opens no quiz; the list shows again.
        /// </summary>
        private void CrossUnityAds_OnAdsShowInComplete(object sender, EventArgs e)
        {
            IsAdLoading = false;
        }

        private async void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            // Only the ad this page started: the rules popup's own ad reaches these events too.
            if (!IsAdLoading)
                return;
            // The balance is checked for the quiz stored by OpenQuiz; only an OK status opens its
            // rules popup.
            var response = await StaticApi.ApiClient.CallAPI("Home/CheckBalance",
                    new
                    {
                        Type = SelectedQuiz.Type,
                        Value = SelectedQuiz.Value
                    });

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                await NavigationHelper.PushPopupAsync(new MultiQuizInstructionPopup(SelectedQuiz));
            }
            // The flag is cleared whatever the response, so a later ad event that no new tap
            // started is ignored.
            IsAdLoading = false;
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
        }

        /// <summary>
        /// A player whose ad fails to load or to show is not blocked: this path runs the same
        /// balance check and popup as a completed ad.
        /// </summary>
        private async void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {
            if (!IsAdLoading)
                return;
            var response = await StaticApi.ApiClient.CallAPI("Home/CheckBalance",
                    new
                    {
                        Type = SelectedQuiz.Type,
                        Value = SelectedQuiz.Value
                    });

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                await NavigationHelper.PushPopupAsync(new MultiQuizInstructionPopup(SelectedQuiz));
            }
            IsAdLoading = false;
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
        }

        public void UnSubscribe()
        {
            // These lines must mirror Subscribe handler for handler, including the failed-show
            // event that shares the failed-load handler.
            CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdsShowInComplete;
        }

        async Task OpenQuiz(object data)
        {
            var type = (MultiQuizTypes)data;
            // Only Type, Value and WinValue are carried over from the tapped list item; this
            // object is what the balance check and the rules popup receive.
            SelectedQuiz = new LiveQuizTypeDetailItem { Type = type.Type, Value = type.Value, WinValue = type.WinValue };
            // Setting the flag before the ad starts lets the ad handlers recognise the ad as this
            // page's.
            IsAdLoading = true;

            await LoadAd();
        }

        async Task GetBanners()
        {
            // The app's current version is sent under the name OS; a failed banner request is
            // skipped, and the quiz list is still requested.
            var bannersResponse = await StaticApi.ApiClient.CallAPI("/Profile/ReadBanners", new { OS = VersionTracking.CurrentVersion });
            if (bannersResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var resDt = await bannersResponse.Content.ReadAsStringAsync();

                Banners = await bannersResponse.Content.ReadAsAsync<List<Banner>>();
                NotifyPropertyChanged("Banners");
            }
            var quizListResponse = await StaticApi.ApiClient.CallAPI("Home/LiveQuizList", new { });

            // Only the quiz list result sets CurrentState, so a banner failure alone never shows
            // the error layout.
            if (quizListResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                MultiTypes = await quizListResponse.Content.ReadAsAsync<ObservableCollection<MultiQuizTypes>>();
                NotifyPropertyChanged("MultiTypes");
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            }
            else
            {
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

    }
}
