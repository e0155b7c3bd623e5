using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.Offers;
using DravaNia.Views.Profile;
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
    /// <summary>
    /// Pages through the offers of the chosen country using the last offer's DocId as the cursor.
    /// </summary>
    public class OffersViewModel : BaseViewModel
    {
        bool isActivityLoading;
        string country;
        CollectionView offersView;

        public bool IsActivityLoading
        {
            get => isActivityLoading;
            set
            {
                isActivityLoading = value;
                NotifyPropertyChanged(nameof(IsActivityLoading));
            }
        }
        public string Country
        {
            get => country;
            set
            {
                country = value;
                NotifyPropertyChanged(nameof(Country));
            }
        }
        public string CountryDocID { get; set; }
        /// <summary>
        /// The same choices as the category list: offers are kept per country index.
        /// </summary>
        public ObservableCollection<Country> Countries { get; set; }
        public ObservableCollection<Offer> OfferList { get; set; }
        public Command OfferSelected { get; set; }
        public AsyncCommand ThresholdReachedCommand { get; set; }
        public AsyncCommand RefreshCommand { get; set; }
        public AsyncCommand RewardCommand { get; set; }
        public string CalledIndex { get; set; } = "-1";

        public OffersViewModel()
        {
            CurrentState = LayoutState.Loading;
            Countries = new ObservableCollection<Country>
            {
                new Country { CountryName = "India", DocId = "India" },
                new Country { CountryName = "International", DocId = "International" }
            };
            Country = Countries[0].CountryName;
            CountryDocID = Countries[0].DocId;
            OfferList = new ObservableCollection<Offer>();
            ThresholdReachedCommand = new AsyncCommand(ThresholdReached, allowsMultipleExecutions: false);
            RefreshCommand = new AsyncCommand(Refresh, allowsMultipleExecutions: false);
            RewardCommand = new AsyncCommand(NavRewards, allowsMultipleExecutions: false);
            OfferSelected = new Command(async (parameter) =>
            {
                await NavOfferSelected(parameter);
            });
        }

        private async Task NavRewards()
        {
            await NavigationHelper.PushAsync(new RewardsListPage());
        }

        private async Task NavOfferSelected(object data)
        {
            await NavigationHelper.PushAsync(new OfferDetailPage(data as Offer));
        }

        private async Task ThresholdReached()
        {
            IsActivityLoading = true;
            await GetData("", offersView);
            IsActivityLoading = false;
        }

        /// <summary>
        /// Starts the list again from the first page, for a pull to refresh or a new country.
        /// </summary>
        public async Task Refresh()
        {
            CurrentState = LayoutState.Loading;
            OfferList.Clear();
            CalledIndex = "-1";
            await GetData("", offersView);
        }

        /// <summary>
        /// The cursor is worked out from the list: empty for the first page, otherwise the last
        /// offer's id. The view is the page's list; when it sits in a refresh view, the pull
        /// indicator stops once the page has loaded.
        /// </summary>
        public async Task GetData(string docid, CollectionView view)
        {
            offersView = view;
            if (OfferList.Count == 0)
                docid = "";
            else
                docid = OfferList[OfferList.Count - 1].DocId;

            // The same cursor is never requested twice in a row, so repeated scroll thresholds
            // send one call per page.
            if (CalledIndex != docid)
            {
                CalledIndex = docid;
                try
                {
                    var response = await StaticApi.ApiClient.CallAPI("/Offer/ReadOffers", new { index = Country, docid });
                    if (response.IsSuccessStatusCode)
                    {
                        var data = await response.Content.ReadAsAsync<List<Offer>>();
                        for (var i = 0; i < data.Count; i++)
                        {
                            OfferList.Add(data[i]);
                        }
                    }
                    else
                        CalledIndex = "-1";
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    CalledIndex = "-1";
                }
            }
            if (view?.Parent is RefreshView refreshView)
            {
                refreshView.IsRefreshing = false;
            }
            // Empty shows only when no offers have loaded at all.
            if (OfferList.Count != 0)
            {
                CurrentState = LayoutState.Success;
            }
            else
            {
                CurrentState = LayoutState.Empty;
            }
        }
    }
}
