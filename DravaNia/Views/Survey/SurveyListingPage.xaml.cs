/*
 * Shows the list of active surveys: each time the page appears it fetches them from the API and
 * moves its view model's layout state from Loading to Success or Error. Every step casts
 * BindingContext to SurveyListingViewModel, so the page depends on the view model it sets itself.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace DravaNia.Views.Survey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListingPage : ContentPage
    {
        public SurveyListingPage()
        {
            InitializeComponent ();

            // OnAppearing casts to this type, so assigning any other BindingContext would make the
            // cast fail.
            BindingContext = new SurveyListingViewModel
            {
            };
        }

        protected override async void OnAppearing()
        {
            ((SurveyListingViewModel) BindingContext).CurrentState = LayoutState.Loading;
            try
            {
                // Called with an empty argument object.
                var response = await Helpers.StaticApi.ApiClient.CallAPI("Survey/ListActiveSurveys", new { });

                // Only a 200 response moves the layout to Success; any other ends the loading in
                // Error.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    ((SurveyListingViewModel) BindingContext).SurveyList = await response.Content.ReadAsAsync<List<Models.Survey>>();

                    // An empty list still ends in Success, with IsViewEmpty set so the view can
                    // show its empty case.
                    if (((SurveyListingViewModel) BindingContext).SurveyList.Count == 0)
                    {
                        ((SurveyListingViewModel) BindingContext).IsViewEmpty = true;
                    }

                    ((SurveyListingViewModel) BindingContext).CurrentState = LayoutState.Success;
                }
                else
                {
                    ((SurveyListingViewModel) BindingContext).CurrentState = LayoutState.Error;
                }
            }
            catch (Exception e)
            {
                // Network or deserialization failures are only logged by message and shown as
                // Error.
                Console.WriteLine(e.Message);
                ((SurveyListingViewModel) BindingContext).CurrentState = LayoutState.Error;
            }

            // Runs only after the load has finished or failed.
            base.OnAppearing();
        }
    }
}
