/*
 * Loads the questions for one survey into that survey object and runs CopyOptions on each before
 * marking the view ready. CurrentState is redeclared with new, so setting it through a
 * BaseViewModel reference changes the base property, not this one.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    public class SurveyQuestionsViewModel : BaseViewModel
    {
        LayoutState currentState;
        public new LayoutState CurrentState
        {
            get => currentState;
            set
            {
                currentState = value;
                NotifyPropertyChanged(nameof(CurrentState));
            }
        }
        public Survey SurveyObj { get; set; }
        public AsyncCommand BackButtonPressedCommand { get; set; }
        public SurveyQuestionsViewModel(Survey survey)
        {
            SurveyObj = survey;
            BackButtonPressedCommand = new AsyncCommand(BackButtonPressed);
        }
        /// <summary>
        /// Not called by the constructor. A non-200 status leaves the state unchanged, and an
        /// exception is written to the console.
        /// </summary>
        public async Task GetData()
        {
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/Survey/GetQuestionsInSurvey", new { SurveyId = SurveyObj.SurveyId });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var data = response.Content.ReadAsStringAsync();
                    // Replaces Questions on the survey passed in, so any holder of that same
                    // object sees the new list.
                    var content = SurveyObj.Questions = await response.Content.ReadAsAsync<ObservableCollection<SurveyQuestion>>();
                    foreach (var item in SurveyObj.Questions)
                    {
                        // Every question is prepared before the state turns Success.
                        item.CopyOptions();
                    }
                    CurrentState = LayoutState.Success;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public async Task BackButtonPressed()
        {
            await NavigationHelper.PopAsync();
        }

    }
}
