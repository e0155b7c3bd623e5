using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.Draw;
using DravaNia.Views.Home;
using DravaNia.Views.MultiplayerQuiz.Listings;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// The home tab: the banner carousel (CurrentState) and the tiles with the home page data
    /// (CurrentStateOfMainContent). The data also tells which ad the normal quiz result shows.
    /// </summary>
    public class HomeViewModel : BaseViewModel
    {
        LayoutState currentStateOfMainContent;
        bool isWelcome;
        HomePageData homeData;

        public List<Banner> Banners { get; set; }

        public HomePageData HomeData
        {
            get => homeData;
            set
            {
                homeData = value;
                NotifyPropertyChanged(nameof(HomeData));
            }
        }

        public LayoutState CurrentStateOfMainContent
        {
            get => currentStateOfMainContent;
            set
            {
                currentStateOfMainContent = value;
                NotifyPropertyChanged(nameof(CurrentStateOfMainContent));
            }
        }

        /// <summary>
        /// Set by the shell built right after the first profile is completed; the home page then
        /// greets the new player until the greeting is closed.
        /// </summary>
        public bool IsWelcome
        {
            get => isWelcome;
            set
            {
                isWelcome = value;
                NotifyPropertyChanged(nameof(IsWelcome));
            }
        }

        public Command OpenSiteCommand { get; set; }
        public AsyncCommand QuizCommand { get; }
        public AsyncCommand MQuizCommand { get; }
        public AsyncCommand LuckyDrawCommand { get; }
        public Command CloseWelcomeCommand { get; }

        public HomeViewModel()
        {
            CurrentState = LayoutState.Loading;
            CurrentStateOfMainContent = LayoutState.Loading;
            Banners = new List<Banner>();
            HomeData = new HomePageData();
            OpenSiteCommand = new Command(async (object param) =>
            {
                await OpenSite((string)param);
            });
            QuizCommand = new AsyncCommand(() => NavigationHelper.PushAsync(new CategoryListPage()), allowsMultipleExecutions: false);
            MQuizCommand = new AsyncCommand(() => NavigationHelper.PushAsync(new MQuizTypesListPage()), allowsMultipleExecutions: false);
            LuckyDrawCommand = new AsyncCommand(() => NavigationHelper.PushAsync(new LuckyDrawPage()), allowsMultipleExecutions: false);
            CloseWelcomeCommand = new Command(() => IsWelcome = false);
            // Not awaited, like the sibling list models; the home data itself is read each time
            // the page appears.
            GetBanners();
        }

        async Task OpenSite(string url)
        {
            // A banner without a link opens nothing.
            if (!string.IsNullOrEmpty(url))
            {
                await Browser.OpenAsync(url);
            }
        }

        public async Task GetBanners()
        {
            try
            {
                // The app version string is sent as the OS value, as on the live quiz list.
                var response = await StaticApi.ApiClient.CallAPI("/Profile/ReadBanners", new { OS = VersionTracking.CurrentVersion });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Banners = await response.Content.ReadAsAsync<List<Banner>>();
                    NotifyPropertyChanged(nameof(Banners));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // The banner area shows Empty when there is nothing to show, loaded or not.
            CurrentState = Banners.Count > 0 ? LayoutState.Success : LayoutState.Empty;
        }

        public async Task GetHomePageData()
        {
            // A retry after a failure shows the loader again; a reload over shown tiles keeps them.
            if (CurrentStateOfMainContent == LayoutState.Error)
            {
                CurrentStateOfMainContent = LayoutState.Loading;
            }
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/Home/GetHomePageData", new { });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    HomeData = await response.Content.ReadAsAsync<HomePageData>();
                    // The quiz result page reads this to pick a rewarded or an interstitial ad.
                    StaticApi.AdTypeForNormalQuiz = HomeData.AdTypeInNormalQuiz;
                    CurrentStateOfMainContent = LayoutState.Success;
                }
                else
                {
                    CurrentStateOfMainContent = LayoutState.Error;
                }
            }
            catch (Exception ex)
            {
                // The Error view holds the retry button.
                Console.WriteLine(ex.Message);
                CurrentStateOfMainContent = LayoutState.Error;
            }
        }
    }
}
