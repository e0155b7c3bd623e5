/*
 * Popup page for the multiplayer quiz, with XAML content bound to its own MultiQuizWaitViewModel.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DravaNia.ViewModels;
using Plugin.FirebasePushNotification;
using DravaNia.Models;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiQuizWaitPopup : PopupPage
    {
        public MultiQuizWaitPopup()
        {
            InitializeComponent();
            // Each popup instance builds a fresh view model, so no state is shared between
            // showings.
            BindingContext = new MultiQuizWaitViewModel();
        }
    }
}
