/*
 * Lists the active surveys fetched from the server and opens the one chosen. An unlocked survey
 * goes to its questions page and a locked one to an instructions popup. The state starts at
 * Loading and becomes Success only after a 200 reply. Any other status leaves it loading, and so
 * does an exception, which is written to the console.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.Popups;
using DravaNia.Views.Survey;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class SurveyListingViewModel : BaseViewModel
    {
        List<Survey> surveyList;
        /// <summary>
        /// Holds the survey last chosen through GoToSurvey.
        /// </summary>
        public Survey Survey;
        bool isViewEmpty;
        public List<Survey> SurveyList
        {
            get => surveyList;
            set
            {
                surveyList = value;
                NotifyPropertyChanged(nameof(SurveyList));
            }
        }
        public AsyncCommand BackCommand { get; set; }
        public Command GoToSurveyCommand { get; }
        public bool IsViewEmpty
        {
            get => isViewEmpty;
            set
            {
                isViewEmpty = value;
                NotifyPropertyChanged(nameof(IsViewEmpty));
            }
        }

        public SurveyListingViewModel()
        {
            SurveyList = new List<Survey>();
            BackCommand = new AsyncCommand(GoBack);
            // The async lambda is not awaited by Command itself, so an exception from GoToSurvey
            // is not caught here.
            GoToSurveyCommand = new Command(async (param) => await GoToSurvey(param));
            CurrentState = LayoutState.Loading;
        }
        public async Task GoToSurvey(object parameter)
        {
            // The parameter must be a Survey: any other type fails the cast, and null fails on
            // Unlocked.
            Survey = (Survey)parameter;
            if (Survey.Unlocked)
            {
                await NavigationHelper.PushAsync(new SurveyQuestionsPage(Survey, false));
            }
            else
            {
                await NavigationHelper.PushPopupAsync(new InstructionsPopUp("survey", Survey));
            }
        }
        public async Task GoBack()
        {
            await NavigationHelper.PopAsync();
        }
        /// <summary>
        /// Not called by the constructor, so the owner must start it.
        /// </summary>
        public async Task GetSurveyListdata()
        {
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("Survey/ListActiveSurveys", new { });
                if(response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    SurveyList = await response.Content.ReadAsAsync<List<Survey>>();
                    // Nothing sets IsViewEmpty back to false.
                    if (SurveyList.Count == 0)
                    {
                        // An empty list shows the empty view, and the state still moves to
                        // Success.
                        IsViewEmpty = true;
                    } 
                    CurrentState = LayoutState.Success;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
