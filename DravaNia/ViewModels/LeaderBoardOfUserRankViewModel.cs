/*
 * Fetches the ranking list of one leaderboard, named by the string given to the constructor, and
 * exposes it as LeaderBoardData with change notification. The constructor sets Loading and an
 * empty list, then starts GetData without awaiting it; GetData later sets None or Error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DravaNia.Helpers;
using static DravaNia.Helpers.StaticApi;
using DravaNia.Models;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    public class LeaderBoardOfUserRankViewModel : BaseViewModel
    {
        List<LeaderBoardRankDetails> leaderBoardData;
        public List<LeaderBoardRankDetails> LeaderBoardData
        {
            get
            {
                return leaderBoardData;
            }
            set
            {
                leaderBoardData = value;
                NotifyPropertyChanged(@"LeaderBoardData");
            }
        }
        /// <summary>
        /// Private and set once in the constructor; GetData sends it as param.
        /// </summary>
        string LeaderBoardName { get; set; }

        public LeaderBoardOfUserRankViewModel(string leaderboardtype)
        {
            CurrentState = LayoutState.Loading;
            // An empty list, not null, is what bindings see until the response arrives.
            LeaderBoardData = new List<LeaderBoardRankDetails>();
            LeaderBoardName = leaderboardtype;
            GetData();

        }

        public async Task GetData()
        {
            try
            {
                var reqResponse = await StaticApi.ApiClient.CallAPI("HomePage/ListLeaderBoard",
                   new { param = LeaderBoardName });
                // Only an OK response fills the board; any other status or an exception ends the
                // loading in Error, and the exception is only written to the console.
                if (reqResponse.StatusCode == HttpStatusCode.OK)
                {
                    // The whole list is replaced, so the setter raises one notification rather
                    // than one per entry.
                    LeaderBoardData = await reqResponse.Content.ReadAsAsync<List<LeaderBoardRankDetails>>();

                    CurrentState = LayoutState.None;
                }
                else
                {
                    CurrentState = LayoutState.Error;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                CurrentState = LayoutState.Error;
            }

        }
    }
}
