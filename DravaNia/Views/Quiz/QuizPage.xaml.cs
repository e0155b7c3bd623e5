/*
 * Shows a quiz for one category, with a QuizViewModel as binding context; the page marks the view
 * model visible or hidden as it appears and disappears, and hides the ad view if an ad fails to
 * load.
 */
using DravaNia.UnityFiles;
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Quiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizPage : ContentPage
    {
        public QuizPage(Models.Category category)
        {
            InitializeComponent();
            BindingContext = new QuizViewModel(category);

        }

        protected override void OnAppearing()
        {
            var viewModel = BindingContext as QuizViewModel;
            // Requires BindingContext to still be the QuizViewModel set in the constructor, since
            // the cast would otherwise give null.
            viewModel.IsPageVisible = true;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            var viewModel = BindingContext as QuizViewModel;
            viewModel.IsPageVisible = false;
            base.OnDisappearing();
        }

        private void MainAdsView_AdsFailedToLoad(object sender, System.EventArgs e)
        {
            // A hidden view takes no layout space, so a failed ad leaves no empty gap.
            this.MainAdsView.IsVisible = false;
        }
    }
}
