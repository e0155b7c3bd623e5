/*
 * Loads the dates for a date model, then pages two lists of winners for the selected date from one
 * endpoint, split by an IsFriend flag. Choosing a date runs Refresh, which clears both lists and
 * fetches the first page of each. Later calls fetch the next page, keyed by the DocId of the last
 * item held. CalledFriendsIndex and CalledWinnersIndex remember the last key sent, so the same
 * page is not requested twice, and "-1" marks that nothing was sent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class SingleDateViewModel : BaseViewModel
    {
        bool isDateEnabled = true;
        /// <summary>
        /// "-1" differs from the empty key of an empty list, so after a reset the first page is
        /// requested again.
        /// </summary>
        public string CalledFriendsIndex { get; set; } = "-1";
        public string CalledWinnersIndex { get; set; } = "-1";

        public bool IsDateEnabled
        {
            get => isDateEnabled;
            set
            {
                isDateEnabled = value;
                NotifyPropertyChanged(nameof(IsDateEnabled));
            }
        }
        public string DateModel { get; set; }
        public ObservableCollection<Winner> Winners { get; set; }
        public ObservableCollection<Winner> Friends { get; set; }
        public ObservableCollection<string> Dates { get; set; }
        string selectedDate;
        public string SelectedDate
        {
            get => selectedDate;
            set
            {
                // Null is ignored. Any other value, including the current one or "", notifies and
                // calls Refresh, which does nothing for an empty date.
                if (value != null)
                {
                    selectedDate = value;
                    NotifyPropertyChanged(nameof(SelectedDate));
                    Refresh();
                }
            }
        }
        public AsyncCommand GetFriendsDataCommand { get; set; }
        public AsyncCommand GetWinnersDataCommand { get; set; }
        public SingleDateViewModel(string dateModel)
        {
            DateModel = dateModel;
            GetFriendsDataCommand = new AsyncCommand(() => GetFriendsData());
            GetWinnersDataCommand = new AsyncCommand(() => GetWinnersData());
            Winners = new ObservableCollection<Winner>();
            Friends = new ObservableCollection<Winner>();
            Dates = new ObservableCollection<string>();
            // Goes through the setter, but Refresh skips the empty date, so no winners are
            // requested here.
            SelectedDate = "";
            IsEnabled = true;
            // GetDates is async void, so the constructor returns before the dates arrive.
            GetDates();
        }

        public async Task GetFriendsData()
        {
            // Paging key: "" for the first page, else the last friend's DocId. For example, with
            // 20 friends whose last DocId is "x", the request carries "x" as indexDocId.
            var indexDocId = Friends.Count == 0 ? "" : Friends[Friends.Count - 1].DocId;
            if (CalledFriendsIndex != indexDocId)
            {
                // Set before the await, so a second call made while this request is pending sees
                // the same key and returns.
                CalledFriendsIndex = indexDocId;
                IsEnabled = true;
                // Captured before the await, so the reply can be checked against the date that is
                // selected when it arrives.
                var date = SelectedDate;
                var response = await StaticApi.ApiClient.CallAPI("/Winners/ListWinners", new { SelectedDate, DateModel, IsFriend = true, indexDocId });
                if (response.IsSuccessStatusCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    var content = await response.Content.ReadAsAsync<List<Winner>>();
                    // A reply for a date no longer selected is dropped.
                    foreach (var item in date == SelectedDate ? content : new List<Winner>())
                    {
                        Friends.Add(item);
                    }
                }
                else
                {
                    // Resetting to "-1" lets the same key be sent again on the next call.
                    CalledFriendsIndex = "-1";
                }
                // Unlike GetWinnersData, IsEnabled is cleared here only when a request was made.
                IsEnabled = false;
            }
        }
        public async Task GetWinnersData()
        {
            // Same paging scheme as GetFriendsData, but with IsFriend false and the winners list.
            var indexDocId = Winners.Count == 0 ? "" : Winners[Winners.Count - 1].DocId;
            if (CalledWinnersIndex != indexDocId)
            {
                IsEnabled = true;
                CalledWinnersIndex = indexDocId;
                var date = SelectedDate;
                var response = await StaticApi.ApiClient.CallAPI("/Winners/ListWinners", new { SelectedDate, DateModel, IsFriend = false, indexDocId });
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsAsync<List<Winner>>();
                    foreach (var item in date == SelectedDate ? content : new List<Winner>())
                    {
                        Winners.Add(item);
                    }
                }
                else
                {
                    CalledWinnersIndex = "-1";
                }
            }
            // Runs even when the key was already sent, so a skipped call still clears IsEnabled.
            IsEnabled = false;
        }
        /// <summary>
        /// Selecting the last date triggers Refresh through the SelectedDate setter. An empty list
        /// throws on index -1, and the catch leaves the selection at ""; a failed request leaves
        /// it there too.
        /// </summary>
        public async void GetDates()
        {
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/Winners/DatesInWinners", new { DateModel });
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsAsync<List<string>>();
                    // Dates are appended to any already held. GetDateModelData clears this list
                    // but does not reload it.
                    foreach (var item in content)
                    {
                        Dates.Add(item);
                    }
                    try
                    {
                        SelectedDate = Dates[Dates.Count - 1];
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Async void, started by the SelectedDate setter without being awaited. Clearing both
        /// lists and resetting both keys to "-1" makes the next fetches use key "" and keeps them
        /// from being skipped. Both first pages are requested together.
        /// </summary>
        public async void Refresh()
        {
            if (SelectedDate != "" && SelectedDate != null)
            {
                CurrentState = LayoutState.Loading;
                Winners.Clear();
                Friends.Clear();
                NotifyPropertyChanged("Winners");
                NotifyPropertyChanged("Friends");
                CalledFriendsIndex = "-1";
                CalledWinnersIndex = "-1";
                try
                {
                    await Task.WhenAll(GetFriendsData(), GetWinnersData());
                }
                catch (System.Exception)
                {
                    // As after a non-OK answer, the same pages can be asked for again.
                    CalledFriendsIndex = "-1";
                    CalledWinnersIndex = "-1";
                }
                // Reached after success or failure alike, so an error still ends the loading view.
                CurrentState = LayoutState.Success;
            }
        }
        /// <summary>
        /// Switches the date model, clears the lists and dates, and starts first-page fetches for
        /// the current SelectedDate without awaiting them. Dates for the new model are not fetched
        /// here.
        /// </summary>
        public void GetDateModelData(string model)
        {
            DateModel = model;
            Winners.Clear();
            Friends.Clear();
            Dates.Clear();
            NotifyPropertyChanged("Winners");
            NotifyPropertyChanged("Friends");
            CalledFriendsIndex = "-1";
            CalledWinnersIndex = "-1";
            GetFriendsData();
            GetWinnersData();
        }
    }
}
