/*
 * Pages through the user's direct and indirect referrals, keeping two lists that grow as the view
 * asks for more, each with its own layout state. Each loader uses the DocId of its list's last
 * item as the cursor for the next request and records the cursor it last requested, so a repeat
 * request for the same page is skipped. A failed request resets that record to "-1" so the page
 * can be requested again. The constructor starts both loads, and the threshold commands fetch
 * further pages.
 */
using LiveQuiz.Common.Service;
using DravaNia.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    public class ReferralFriendsViewModel : BaseViewModel
    {
        public ObservableCollection<UserCred> DirectList { get; set; }
        public ObservableCollection<UserCred> InDirectList { get; set; }
        public AsyncCommand DirectThresholdReachedCommand { get; set; }
        public AsyncCommand InDirectThresholdReachedCommand { get; set; }

        /// <summary>
        /// Hold the cursor of the last request for each list; the starting value "-1" differs from
        /// the empty first cursor, so the first load goes ahead.
        /// </summary>
        public string CalledDirectIndex { get; set; } = "-1";
        public string CalledIndirectIndex { get; set; } = "-1";

        private LayoutState directState;
        public LayoutState DirectState
        {
            get { return directState; }
            set { directState = value; this.NotifyPropertyChanged("DirectState"); }
        }

        private LayoutState indirectState;
        public LayoutState IndirectState
        {
            get { return indirectState; }
            set { indirectState = value; this.NotifyPropertyChanged("IndirectState"); }
        }

        public ReferralFriendsViewModel()
        {
            CurrentState = LayoutState.Loading;
            CurrentState = LayoutState.Loading;
            DirectList = new ObservableCollection<UserCred>();
            InDirectList = new ObservableCollection<UserCred>();
            DirectThresholdReachedCommand = new AsyncCommand(GetDirectData, allowsMultipleExecutions: false);
            InDirectThresholdReachedCommand = new AsyncCommand(GetIndirectData, allowsMultipleExecutions: false);
            GetDirectData();
            GetIndirectData();
        }
        /// <summary>
        /// Example: the first call sends "" and loads a page; if its last item has DocId X, the
        /// next call requests the page after X. If that request returns no items, the cursor stays
        /// X and equals CalledDirectIndex, so later calls send nothing more.
        /// </summary>
        public async Task GetDirectData()
        {
            string docid;
            if (DirectList.Count == 0)
                docid = "";
            else
                docid = DirectList[DirectList.Count- 1].DocId;

            if (CalledDirectIndex != docid)
            {
                // Recorded before the await, so a call that arrives while this request is pending
                // sees the same cursor and does not repeat the request.
                CalledDirectIndex = docid;
                try
                {
                    var response = await Helpers.StaticApi.ApiClient.CallAPI("/HomePage/GetDirectReferrals", new { docid });
                    var result = response.Content.ReadAsStringAsync();
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var data =await response.Content.ReadAsAsync<List<UserCred>>();
                        for (var i = 0; i < data.Count; i++)
                        {
                            DirectList.Add(data[i]);
                        }
                    }
                    else
                        CalledDirectIndex = "-1";
                }
                catch (System.Exception)
                {
                    CalledDirectIndex = "-1";
                }
            }

            if (DirectList.Count == 0)
            {
                DirectState = LayoutState.Empty;
            }
            else
            {
                DirectState = LayoutState.Success;
            }
            // Only the direct loader ends the page-wide Loading state; the indirect loader sets
            // only IndirectState.
            CurrentState = LayoutState.Success;
        }

        public async Task GetIndirectData()
        {
            string docid;
            if (InDirectList.Count == 0)
                docid = "";
            else
                docid = InDirectList[InDirectList.Count- 1].DocId;

            if (CalledIndirectIndex != docid)
            {
                CalledIndirectIndex = docid;
                try
                {
                    var response = await Helpers.StaticApi.ApiClient.CallAPI("/HomePage/GetInDirectReferrals", new { docid });

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var data = await response.Content.ReadAsAsync<List<UserCred>>();
                        for (var i = 0; i < data.Count; i++)
                        {
                            InDirectList.Add(data[i]);
                        }
                    }
                    else
                        CalledIndirectIndex = "-1";
                }
                catch (System.Exception)
                {
                    CalledIndirectIndex = "-1";
                }
            }

            if (InDirectList.Count == 0)
            {
                IndirectState = LayoutState.Empty;
            }
            else
            {
                IndirectState = LayoutState.Success;
            }
        }
    }
}
