/*
 * Shows a popup bound to a view model built from the game hub client and a multiplayer result, and
 * sends the back button to the navigation root.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Dravania.ViewModels;
using LiveQuiz.Common.Game;
using DravaNia.Models;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiplayerResultInfoPopup : PopupPage
    {
        public MultiplayerResultInfoPopup(GameHubClient gameHub, MultiplayerResult result)
        {
            InitializeComponent();

            BindingContext = new MultiplayerResultInfoViewModel(gameHub, result);
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopToRootAsync(false);

            // Returning true marks the back press as handled, so the default back handling does
            // not also run.
            return true;
        }
    }
}
