/*
 * Popup offering ways to earn coins, where each button closes the open popups before moving on.
 * The multiplayer quiz button depends on the shared quiz timing text: empty text does nothing,
 * text containing "Ends" opens the quiz types page, and any other text stacks a wait popup over
 * this one.
 */
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCoinPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public AddCoinPopup()
        {
            InitializeComponent();
        }

        private async void SpinAndWinButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAllPopupAsync();
            // The popup stack is cleared first, so the spinner is the only popup left open.
            await Navigation.PushPopupAsync(new Spinner.SpinnerTestPage());
        }

        private async void QuizButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAllPopupAsync();
            await NavigationHelper.PushAsync(new Draw.LuckyDrawPage());
        }

        private async void MultiQuizButton_Clicked(object sender, EventArgs e)
        {
            if (StaticHelper.quizTiming.Timing != "")
            {
                // Otherwise this popup stays open, with the wait popup pushed above it.
                if (StaticHelper.quizTiming.Timing.Contains("Ends"))
                {
                    await Navigation.PopAllPopupAsync();
                    await NavigationHelper.PushAsync(new MultiplayerQuiz.MultiplayerQuizTypesPage());
                }

                else
                    await NavigationHelper.PushPopupAsync(new MultiplayerQuiz.MultiQuizWaitPopup());
            }
        }
    }
}
