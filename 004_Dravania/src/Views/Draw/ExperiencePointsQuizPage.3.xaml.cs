using DravaNia.UnityFiles;
using DravaNia.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Draw
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExperiencePointsQuizPage : ContentPage
    {
        /// <summary>
        /// Stacks the header row, the state area, then the banner ad at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            var backButton = new Button
            {
                VerticalOptions = LayoutOptions.Center
            };
            backButton.SetBinding(Button.CommandProperty, nameof(ExperiencePointsQuizViewModel.BackCommand));

            var headingLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center
            };
            headingLabel.SetBinding(Label.TextProperty, nameof(ExperiencePointsQuizViewModel.QuizHeading));

            var stateContent = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            stateContent.SetBinding(StateLayout.CurrentStateProperty, nameof(ExperiencePointsQuizViewModel.CurrentState));

            MainAdsView = new UnityBannerAdView();

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { backButton, headingLabel }
                    },
                    stateContent,
                    MainAdsView
                }
            };
        }
    }
}
