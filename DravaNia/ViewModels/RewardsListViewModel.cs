/*
 * Lists the user's rewards one page at a time, using the DocId of the last loaded offer as the
 * cursor for the next request. It also opens an offer's detail page or the offers tab on command.
 * The constructor loads the first page, and the threshold command loads further pages through the
 * same method.
 */
using DravaNia.Models;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using DravaNia.Helpers;
using System;
using Newtonsoft.Json;

namespace DravaNia.ViewModels
{
    public class RewardsListViewModel : BaseViewModel
    {
        public string Country { get; set; }
        public ObservableCollection<Offer> OfferList { get; set; }
        public Command OfferSelected { get; set; }
        public AsyncCommand ThresholdReachedCommand { get; set; }
        public AsyncCommand OffersListCommand { get; set; }
        /// <summary>
        /// Cursor of the last request; a failed request resets it to "-1" so the same page can be
        /// requested again.
        /// </summary>
        public string CalledIndex { get; set; } = "-1";
        public RewardsListViewModel()
        {
            OfferList = new ObservableCollection<Offer>();
            GetData("");
            ThresholdReachedCommand = new AsyncCommand(ThresholdReached, allowsMultipleExecutions: false);
            OffersListCommand = new AsyncCommand(ShellNav, allowsMultipleExecutions: false);

            OfferSelected = new Command((parameter) =>
            {
                NavOfferSelected(parameter);
            });
        }

        private async Task ShellNav()
        {
            // The // prefix makes this an absolute Shell route to OffersTab.
            await Shell.Current.GoToAsync("//OffersTab");
        }

        private async Task ThresholdReached()
        {

            GetData("");
        }

        private async Task NavOfferSelected(Object data)
        {
            await NavigationHelper.PushAsync(new Views.Offers.OfferDetailPage(data as Offer, true));
        }


        /// <summary>
        /// The docid argument is overwritten by the cursor taken from OfferList, so the value
        /// passed in has no effect. A repeated cursor skips the request, and afterwards the layout
        /// is Success when any offers are loaded and Empty otherwise.
        /// </summary>
        public async Task GetData(string docid)
        {
            if (OfferList.Count == 0)
                docid = "";
            else
                docid = OfferList[OfferList.Count - 1].DocId;

            if (CalledIndex != docid)
            {
                CalledIndex = docid;
                CurrentState = LayoutState.Loading;
                var response = await StaticApi.ApiClient.CallAPI("/Offer/ReadRewards", new { docid });

                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    var data = await response.Content.ReadAsAsync<List<Offer>>();
                    for (var i = 0; i < data.Count; i++)
                    {
                        OfferList.Add(data[i]);
                    }
                }
                else
                    CalledIndex = "-1";
            }
            if (OfferList.Count != 0)
            {
                CurrentState = LayoutState.Success;
            }
            else
            {
                CurrentState = LayoutState.Empty; ;
            }
        }
    }
}
