using DravaNia.ViewModels;
using System;
using Xamarin.Forms;

namespace DravaNia.Views.Draw
{
    public partial class ExperiencePointsQuizPage : ContentPage
    {
        ExperiencePointsQuizViewModel _mainAdsViewModel;
        ExperiencePointsQuizViewModel _viewModel;
        public ExperiencePointsQuizPage()
        {
            // Construction errors are reported, not rethrown, so the page can still open without a
            // binding context.
            try
            {
                InitializeComponent();

                _viewModel = new ExperiencePointsQuizViewModel();
                BindingContext = _viewModel;
                // The banner ad gets its own view model instance, so its bindings share no state
                // with the quiz shown by the page.
                _mainAdsViewModel = new ExperiencePointsQuizViewModel();
                MainAdsView.BindingContext = _mainAdsViewModel;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

    }
}
