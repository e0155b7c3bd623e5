/*
 * Loads the rank list for the rank-details popup. The constructor sets the layout to Loading and
 * starts the request, and the request moves the layout to Success or Error when it ends.
 */
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    public class RankListPopUpViewModel : BaseViewModel
    {
        private List<Rank> rankList;
        public List<Rank> RankList
        {
            get { return rankList; }
            set { rankList = value; this.NotifyPropertyChanged("RankList"); }
        }

        public RankListPopUpViewModel()
        {
            CurrentState = LayoutState.Loading;
            GetRankDetails();

        }

        /// <summary>
        /// Posts an empty object to the ranks endpoint. RankList is replaced only on a 200, and any
        /// exception, including one raised while reading the body, is written to the console.
        /// </summary>
        public async Task GetRankDetails()
        {
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/ExperiencePoints/ListRanks", new { });

                // Only a 200 moves to Success; any other status, or an exception, ends the loading
                // in Error.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    RankList = await response.Content.ReadAsAsync<List<Rank>>();
                    CurrentState = LayoutState.Success;
                }
                else
                {
                    CurrentState = LayoutState.Error;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                CurrentState = LayoutState.Error;
            }
        }
    }
}
