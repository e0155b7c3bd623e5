using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.Draw;
using DravaNia.Views.LuckyDraw;
using DravaNia.Views.Spinner;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Lists lucky draws and loads the spin-wheel prize data; both loads start from the constructor
    /// and start again whenever internet access comes back.
    /// </summary>
    public class LuckyDrawViewModel : BaseViewModel
    {
        public LuckyDrawViewModel()
        {
            Categories = new ObservableCollection<LuckyDrawItem>();
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            // Subscribed here and never removed, so each instance of this view model keeps
            // reloading on every connectivity change for as long as it is referenced.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            // Not awaited: the constructor returns while both requests are still running, and the
            // page first shows the Loading state set just above.
            GetData();
            GoToDrawCommand = new Command((parameter) => { GoToDraw(parameter); });
            SpinAndWinCommand = new AsyncCommand(NavSW);
            
        }

        private async Task NavSW()
        {
            await NavigationHelper.PushPopupAsync(new SpinnerTestPage());
        }

        private async void GoToDraw(object parameter)
        {
            await NavigationHelper.PushAsync(new DailyDrawPage((LuckyDrawItem)parameter));
        }

        /// <summary>
        /// Any change that leaves internet access reloads both sources; any other access level
        /// switches the layout to Error without calling the API.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                await GetData();
            }
            else
            {
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

        /// <summary>
        /// Both requests share one CurrentState, so whichever finishes last decides what the page
        /// shows, and each sets Loading first when it starts.
        /// </summary>
        public async Task GetData()
        {
            var apitask = GetSpinData();
            var drawtask = GetDrawData();
            // Only GetDrawData catches exceptions; if GetSpinData throws, WhenAll rethrows it to
            // the caller.
            await Task.WhenAll(apitask, drawtask);
        }
        public async Task GetDrawData()
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            try
            {
                var response = await StaticApi.ApiClient.CallAPI($"/LuckyDraw/GetLuckyDrawData_V2",
                    new
                    {
                    });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var strdata = await response.Content.ReadAsStringAsync();
                    var requests = await response.Content.ReadAsAsync<List<LuckyDrawItem>>();
                    // Items are appended and the list is never cleared, so a reload after
                    // reconnecting adds the same draws again.
                    foreach (var item in requests)
                    {
                        Categories.Add(item);
                    }
                    NotifyPropertyChanged("Categories");
                    CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
                }
                else
                {
                    CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
                }
            }
            catch (Exception e)
            {
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

        public AsyncCommand SpinAndWinCommand { get; set; }
        public Command GoToDrawCommand { get;  }
        public ObservableCollection<LuckyDrawItem> Categories { get; set; }

        SpinDialData data;

        public SpinDialData Data
        {
            get { return data; }
            set
            {
                data = value;
                NotifyPropertyChanged("Data");
            }
        }
        public async Task GetSpinData()
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            // Gives bindings an empty object while the request runs, so they never see null.
            Data = new SpinDialData();
            var response = await StaticApi.ApiClient.CallAPI("/Home/SpinDialData", new { });

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Data = await response.Content.ReadAsAsync<SpinDialData>();
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            }
            else
            {
                // Any non-OK status is reported as a connection problem and closes every open
                // popup.
                await Application.Current.MainPage.DisplayAlert("No Internet", "Please check your internet connection and try again", "ok");
                await NavigationHelper.PopAllPopupAsync();
            }
        }
    }
}
