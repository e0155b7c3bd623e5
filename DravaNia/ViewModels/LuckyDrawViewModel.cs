/*
 * Feeds the lucky-draw page by starting two requests at once: one fills Categories with the draw
 * list and the other fills Data with the spin-dial prizes. Both requests write the shared
 * CurrentState, so whichever finishes last decides which layout the page shows. GoToDrawCommand
 * opens a draw's page with the tapped item, and SpinAndWinCommand opens the spinner popup.
 * Subscribe and UnSubscribe attach and detach the connectivity handler that reruns GetData.
 */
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
    /// and start again whenever internet access comes back while the page is shown.
    /// </summary>
    public class LuckyDrawViewModel : BaseViewModel
    {
        public LuckyDrawViewModel()
        {
            Categories = new ObservableCollection<LuckyDrawItem>();
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            // GetData is started but not awaited, so the constructor returns while both requests
            // are still running and the page stays in the Loading state set just above.
            GetData();
            GoToDrawCommand = new Command((parameter) => { GoToDraw(parameter); });
            SpinAndWinCommand = new AsyncCommand(NavSW);
            
        }

        /// <summary>
        /// The page subscribes while it is shown and unsubscribes when it is left, so a page that
        /// is gone no longer reloads on connectivity changes.
        /// </summary>
        public void Subscribe()
        {
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public void UnSubscribe()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private async Task NavSW()
        {
            await NavigationHelper.PushPopupAsync(new SpinnerTestPage());
        }

        private async void GoToDraw(object parameter)
        {
            // The command parameter must be a LuckyDrawItem, or this cast throws.
            await NavigationHelper.PushAsync(new DailyDrawPage((LuckyDrawItem)parameter));
        }

        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Only full internet access reloads the page; any other access level, including
            // constrained, local-only or none, switches it to the error layout.
            if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                await GetData();
            }
            else
            {
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

        public async Task GetData()
        {
            // Both tasks are created before either is awaited, so the two requests run side by
            // side.
            var apitask = GetSpinData();
            var drawtask = GetDrawData();
            // Both catch their exceptions, so nothing is rethrown to the caller.
            await Task.WhenAll(apitask, drawtask);
        }
        public async Task GetDrawData()
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            try
            {
                // The empty anonymous object sends the request with no parameters.
                var response = await StaticApi.ApiClient.CallAPI($"/LuckyDraw/GetLuckyDrawData_V2",
                    new
                    {
                    });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var strdata = await response.Content.ReadAsStringAsync();
                    var requests = await response.Content.ReadAsAsync<List<LuckyDrawItem>>();
                    // A reload after reconnecting replaces the draws shown.
                    Categories.Clear();
                    foreach (var item in requests)
                    {
                        Categories.Add(item);
                    }
                    // Clear and Add already raise collection-change events; this extra notice also
                    // refreshes bindings that read the Categories property itself.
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
                // An exception from the call or from reading the body happens before
                // Categories.Clear, so the previous list is kept while the error layout shows.
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }

        public AsyncCommand SpinAndWinCommand { get; set; }
        public Command GoToDrawCommand { get;  }
        public ObservableCollection<LuckyDrawItem> Categories { get; set; }

        SpinDialData data;

        /// <summary>
        /// Each assignment raises a change notice, so the dial rebinds both when the empty
        /// placeholder is set and when the server's data replaces it.
        /// </summary>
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
            // A fresh empty SpinDialData replaces the previous one first, so the dial is bound to
            // an empty object rather than to old prizes during the request and after an exception.
            Data = new SpinDialData();
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/Home/SpinDialData", new { });

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Data = await response.Content.ReadAsAsync<SpinDialData>();
                    CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
                }
                else
                {
                    // A non-OK status leaves CurrentState at Loading from this method, shows an
                    // alert and closes every open popup; the draw request may still set the final
                    // state.
                    await Application.Current.MainPage.DisplayAlert("No Internet", "Please check your internet connection and try again", "ok");
                    await NavigationHelper.PopAllPopupAsync();
                }
            }
            catch (Exception)
            {
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Error;
            }
        }
    }
}
