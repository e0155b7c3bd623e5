/*
 * Binds a new MultiplayerQuizTypesViewModel to the page and calls its Subscribe when the page
 * appears and UnSubscribe when it disappears.
 */
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiplayerQuizTypesPage : ContentPage
    {
        MultiplayerQuizTypesViewModel viewModel;
        public MultiplayerQuizTypesPage()
        {
            InitializeComponent();
            viewModel = new MultiplayerQuizTypesViewModel();
            BindingContext = viewModel;
        }

        /// <summary>
        /// The cast expects BindingContext to still hold the view model set in the constructor; any
        /// other type throws InvalidCastException.
        /// </summary>
        protected override void OnAppearing()
        {
            ((MultiplayerQuizTypesViewModel)BindingContext).Subscribe();
            base.OnAppearing();
        }

        /// <summary>
        /// Pairs with Subscribe in OnAppearing, so each appearance gets a matching UnSubscribe.
        /// </summary>
        protected override void OnDisappearing()
        {
            ((MultiplayerQuizTypesViewModel)BindingContext).UnSubscribe();
            base.OnDisappearing();
        }
    }
}
