using DravaNia.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Survey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyQuestionsPage : ContentPage
    {
        SurveyQuestionsViewModel viewModel;

        /// <summary>
        /// Both callers pass false; the flag changes nothing on this page.
        /// </summary>
        public SurveyQuestionsPage(Models.Survey survey, bool v)
        {
            InitializeComponent();
            viewModel = new SurveyQuestionsViewModel(survey);
            // The view model's own state starts at None; the loader shows until the questions
            // arrive.
            viewModel.CurrentState = LayoutState.Loading;
            BindingContext = viewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loaded once: coming back to the page keeps the options already picked.
            if (viewModel.SurveyObj.Questions == null)
            {
                await viewModel.GetData();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            viewModel.BackButtonPressedCommand.Execute(null);
            return true;
        }
    }
}
