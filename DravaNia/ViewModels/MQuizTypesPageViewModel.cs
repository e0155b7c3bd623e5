/*
 * Lists the live-quiz types and routes taps on them. GetData loads the list from the server and
 * hands each item the reload method. DetailCommand opens the room listing of a tapped type, and
 * LifeLinesCommand opens the lifeline cards page. The constructor only builds the commands, so the
 * list stays empty until GetData is called.
 */
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.LifeLineCards;
using DravaNia.Views.MultiplayerQuiz.Listings;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;


namespace DravaNia.ViewModels
{
    public class MQuizTypesPageViewModel : BaseViewModel
    {
        public MQuizTypesPageViewModel()
        {
            LifeLinesCommand = new AsyncCommand(NavLifeLines);
            DetailCommand = new Command(async (object data)=> 
            { 
                // The tapped object must be a LiveQuizType for this cast to succeed.
                await NavQuizTypeDetailPage((LiveQuizType)data); 
            });
        }

        ObservableCollection<LiveQuizType> liveQuizTypes = new ObservableCollection<LiveQuizType>();

        public ObservableCollection<LiveQuizType> LiveQuizTypes
        {
            get { return liveQuizTypes; }
             set
            {
                liveQuizTypes = value;
                NotifyPropertyChanged("LiveQuizTypes");
            }  
        }

        public async Task GetData()
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            // Swapping in an empty collection clears the previous types from the view before the
            // request.
            LiveQuizTypes = new ObservableCollection<LiveQuizType>();
            var response = await StaticApi.ApiClient.CallAPI("/LiveQuiz/ListLiveQuiz", new { });
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                LiveQuizTypes = await response.Content.ReadAsAsync<ObservableCollection<LiveQuizType>>();
                foreach (var item in LiveQuizTypes)
                {
                    // Each item is given this same GetData as a callback, so any call back through
                    // it reloads the whole list and hands the callback on to the new items.
                    item.InitTimer(GetData);
                }
                CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("No Internet", "Please check your internet connection and try again", "ok");
                await NavigationHelper.PopAllPopupAsync();
            }
        }

        public AsyncCommand LifeLinesCommand { get; set; }
        public Command DetailCommand { get; set; }

        async Task NavLifeLines()
        {
            await NavigationHelper.PushAsync(new LifeLineCardsPage());
        }

        async Task NavQuizTypeDetailPage(LiveQuizType type)
        {
            // Types whose Flag is set are not opened; the others open their room listing by DocId.
            if (!type.Flag)
            {
                await NavigationHelper.PushAsync(new QuizListingDetailPage(type.DocId));
            }
        }
    }
}
