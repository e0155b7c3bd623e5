/*
 * Backs the detail page of one live-quiz type. GetData lists that type's rooms by document id into
 * LiveQuizDetailTypes, and CalculateHeight sizes the room images from the page width. OpenQuiz
 * checks the player's balance for a tapped room before showing its rules popup. IsAdLoading and
 * CurrentState are raised around that balance check and lowered after it, whether or not the popup
 * opens.
 */
using DravaNia.Helpers;
using DravaNia.Models;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.Views.Popups;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace DravaNia.ViewModels
{
    public class MQuizTypesDetailPageViewModel : BaseViewModel
    {

        ObservableCollection<LiveQuizTypeDetailItem> liveQuizDetailTypes = new ObservableCollection<LiveQuizTypeDetailItem>();

        public ObservableCollection<LiveQuizTypeDetailItem>  LiveQuizDetailTypes
        {
            get { return liveQuizDetailTypes; }
            set
            {
                liveQuizDetailTypes = value;
                NotifyPropertyChanged("LiveQuizDetailTypes");
            }
        }

        public async Task GetData(string id)
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            // Swapping in an empty collection first clears the old rooms from the view while the
            // new list loads.
            LiveQuizDetailTypes = new ObservableCollection<LiveQuizTypeDetailItem>();
            var response = await StaticApi.ApiClient.CallAPI("/LiveQuiz/ListLiveQuizRooms", new { docId = id });
            if(response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                LiveQuizDetailTypes= await response.Content.ReadAsAsync<ObservableCollection<LiveQuizTypeDetailItem>>();
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            }
            else
            {
                // On a non-OK status the page stays in Loading, an alert is shown and all popups
                // are closed.
                await Application.Current.MainPage.DisplayAlert("No Internet", "Please check your internet connection and try again", "ok");
                await NavigationHelper.PopAllPopupAsync();
            }
        }

        bool isAdLoading;
        double imageHeight;

        public bool IsAdLoading
        {
            get { return isAdLoading; }
            set
            {
                isAdLoading = value;
                NotifyPropertyChanged("IsAdLoading");
            }
        }

        public double ImageHeight
        {
            get { return imageHeight; }
            set
            {
                imageHeight = value;
                NotifyPropertyChanged("ImageHeight");
            }
        }

        public ObservableCollection<LiveQuizTypeDetailItem> MultiTypes { get; set; }

        public Command OpenQuizCommand { get; set; }

        public LiveQuizTypeDetailItem SelectedQuiz { get; set; }

        public Command OpenSiteCommand { get; set; }

        internal void CalculateHeight(double width)
        {
            // The height is half the width less 25, times 0.65: a width of 400 gives (200 - 25) *
            // 0.65 = 113.75.
            ImageHeight = ((width / 2) - 25)  * 0.65;
        }

        public MQuizTypesDetailPageViewModel(string id)
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            // GetData runs without being awaited, so the fields below are assigned before the room
            // list arrives.
            GetData(id);
            IsAdLoading = false;
            SelectedQuiz = new LiveQuizTypeDetailItem();
            MultiTypes = new ObservableCollection<LiveQuizTypeDetailItem>();
            OpenSiteCommand = new Command(async (object param) =>
            {
                await OpenSite((string)param);
            });
            OpenQuizCommand = new Command(async (parameter) => { await OpenQuiz(parameter); });
        }
        async Task OpenSite(string url)
        {
            await Xamarin.Essentials.Browser.OpenAsync(url);
        }

        async Task OpenQuiz(object data)
        {
            // A parameter that is not a LiveQuizTypeDetailItem becomes null here, and reading
            // CanEnter then throws; rooms whose CanEnter is false do nothing.
            SelectedQuiz = data as LiveQuizTypeDetailItem;
            if (SelectedQuiz.CanEnter)
            {
                IsAdLoading = true;
                // The state change is posted to the main thread so the layout update runs on the
                // UI thread.
                Device.BeginInvokeOnMainThread(()=> CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading);
                // The room's Type and Value go to Home/CheckBalance; only an OK status opens the
                // rules popup, and any other status just restores the page.
                var response = await StaticApi.ApiClient.CallAPI("Home/CheckBalance",
                    new
                    {
                        Type = SelectedQuiz.Type, 
                        Value = SelectedQuiz.Value
                    });

                if (response.StatusCode ==System.Net.HttpStatusCode.OK)
                {
                    await NavigationHelper.PushPopupAsync(new MultiQuizInstructionPopup(SelectedQuiz));
                }
                // Both flags are reset after the popup is pushed or skipped, so the page leaves
                // its loading look either way.
                IsAdLoading = false;
                Device.BeginInvokeOnMainThread(() => CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success);
            }
        }
    }
}
