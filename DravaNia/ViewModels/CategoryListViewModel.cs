/*
 * Loads quiz categories from the server one page at a time and opens a quiz for the category the
 * user picks, after an interstitial ad. GetData uses the last loaded category's DocId as a cursor
 * and appends each returned page to Categories; ThresholdReachedCommand calls it again for further
 * pages. Picking a category only stores it and shows the ad. The push to QuizPage happens in the
 * ad event handler, so Subscribe must be called before the ad ends, and UnSubscribe should balance
 * it.
 */
using CommonXF.XForms.Views;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Services;
using DravaNia.UnityFiles;
using DravaNia.Views.Quiz;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class CategoryListViewModel : BaseViewModel
    {
        #region Backing Fields

        bool isActivityLoading;
        string selectedCountry;
        Category SelectedCategory;

        #endregion

        #region Properties

        public bool IsActivityLoading
        {
            get
            {
                return isActivityLoading;
            }
            set
            {
                isActivityLoading = value;
                NotifyPropertyChanged(nameof(IsActivityLoading));
            }
        }
        public string SelectedCountry
        {
            get
            {
                return selectedCountry;
            }
            set
            {
                selectedCountry = value;
                NotifyPropertyChanged(nameof(SelectedCountry));
            }
        }
        public ObservableCollection<Category> Categories { get; set; }
        public Command GoToQuiz { get; }
        public AsyncCommand ThresholdReachedCommand { get; set; }
        /// <summary>
        /// Cursor of the last request sent. It starts at "-1" so the first call, whose cursor is
        /// the empty string, is not taken for a repeat.
        /// </summary>
        public String CalledIndex { get; set; } = "-1";
        #endregion

        #region Constructor
        public CategoryListViewModel()
        {
            Categories = new ObservableCollection<Category>();
            GoToQuiz = new Command(async parameter => await GoToQuizPage(parameter));
            // Sent as the index field of every category request.
            SelectedCountry = "India";
            ThresholdReachedCommand = new AsyncCommand(ThresholdReached);
        }
        #endregion

        #region Methods

        async Task ThresholdReached()
        {
            // The flag brackets the fetch so a busy indicator can show while a further page loads.
            IsActivityLoading = true;
            await GetData();
            IsActivityLoading = false;
        }

        public async Task GetData()
        {
            string index;
            // An empty list asks for the first page; otherwise the last item's DocId marks where
            // the next page starts.
            if (Categories.Count == 0)
            {
                index = "";
            }
            else
            {
                index = Categories[Categories.Count - 1].DocId;
            }
            // Blocks a second request for the same cursor. If the threshold fires twice while the
            // last item has DocId "x", the first call sets CalledIndex to "x"; the second sees
            // equal values and only updates the state.
            if (CalledIndex != index)
            {
                CalledIndex = index;
                var response = await StaticApi.ApiClient.CallAPI("/NormalQuiz/ReadCategories", new { index = SelectedCountry, docId = index });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    List<Category> list = await response.Content.ReadAsAsync<List<Category>>();
                    for (int i = 0; i < list.Count; i++)
                    {
                        Categories.Add(list[i]);
                    }
                }
                else
                {
                    // Resetting the cursor lets the same page be requested again on the next call.
                    CalledIndex = "-1";
                }
            }
            // The state reflects everything loaded so far, not whether this call fetched anything.
            if (Categories.Count != 0)
            {
                CurrentState = LayoutState.Success;
            }
            else
            {
                CurrentState = LayoutState.Empty;
            }
        }

        public async Task GoToQuizPage(object parameter)
        {
            // Kept in a field because the push happens later, in the ad event handler.
            SelectedCategory = (Category)parameter;
            IsEnabled = false;
            UnityAdsHelper.CrossUnityAds.ShowInterstitialAd();
            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// Each call adds the handler once more, so a second Subscribe without UnSubscribe pushes
        /// the quiz page once per subscription.
        /// </summary>
        public void Subscribe()
        {
            UnityAdsHelper.CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoadOrCompleted;
            UnityAdsHelper.CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdFailedToLoadOrCompleted;
            UnityAdsHelper.CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdFailedToLoadOrCompleted;
            UnityAdsHelper.CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdFailedToLoadOrCompleted;
        }

        /// <summary>
        /// Every ad outcome, whether the ad failed, completed or ended early, leads to the quiz.
        /// </summary>
        private async void CrossUnityAds_OnAdFailedToLoadOrCompleted(object sender, EventArgs e)
        {
            IsEnabled = false;
            await NavigationHelper.PushAsync(new QuizPage(SelectedCategory));
            CurrentState = LayoutState.Success;
        }

        public void UnSubscribe()
        {
            UnityAdsHelper.CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoadOrCompleted;
            UnityAdsHelper.CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdFailedToLoadOrCompleted;
            UnityAdsHelper.CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdFailedToLoadOrCompleted;
            UnityAdsHelper.CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdFailedToLoadOrCompleted;
        }
        #endregion
    }
}
