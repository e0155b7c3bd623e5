/*
 * Popup that passes its game hub client to its view model, plays the no-live-user sound while
 * shown and stops it when hidden; the back button closes all popups and returns to the root page.
 */
using LiveQuiz.Common.Game;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

using DravaNia.Helpers;
using DravaNia.ViewModels;

using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SorryQuizPopup : PopupPage
    {
        public GameHubClient gameClient { get; set; }

        public SorryQuizPopup(GameHubClient gameHubClient)
        {
            InitializeComponent();

            gameClient = gameHubClient;
            BindingContext = new SorryQuizViewModel(gameHubClient);
        }

        protected override bool OnBackButtonPressed()
        {
            // The navigation calls are not awaited, so the empty catch only sees exceptions thrown
            // synchronously.
            try
            {
                Navigation.PopAllPopupAsync();
                Navigation.PopToRootAsync();
            }
            catch (System.Exception)
            {

            }
            // Returning true marks the back press as handled, so the default back navigation does
            // not run.
            return true;
        }

        protected override void OnAppearing()
        {
            try
            {
                // A failure while stopping earlier sound is only logged, so the popup's own sound
                // still plays.
                StaticApi.SoundManagerObj.StopSound();
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            StaticApi.SoundManagerObj.PlaySoundForNoLiveUserFound();

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            StaticApi.SoundManagerObj.StopSound();

            base.OnDisappearing();
        }
    }
}
