/*
 * Offers three follow-up destinations from one popup: a spinner popup, a quiz category page, and a
 * multiplayer quiz branch that depends on the shared quiz timing text.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDiamondPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public AddDiamondPopup()
        {
            InitializeComponent();
        }

        async void SpinAndWinButton_Clicked(object sender, EventArgs e)
        {
            // Clears the whole popup stack, this popup included, before the spinner popup is
            // pushed.
            await Navigation.PopAllPopupAsync();
            await Navigation.PushPopupAsync(new Spinner.SpinnerTestPage());
        }

        async void QuizButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAllPopupAsync();
            await Helpers.NavigationHelper.PushAsync(new Home.CategoryListPage());
        }

        async void MultiQuizButton_Clicked(object sender, EventArgs e)
        {
            // An empty Timing string makes this tap do nothing.
            if (Helpers.StaticHelper.quizTiming.Timing != "")
            {
                // Only Timing text containing "Ends" leads to the types page; other non-empty text
                // shows the wait popup above this one, which stays open.
                if (Helpers.StaticHelper.quizTiming.Timing.Contains("Ends"))
                {
                    await Navigation.PopAllPopupAsync();
                    await Helpers.NavigationHelper.PushAsync(new MultiplayerQuiz.MultiplayerQuizTypesPage());

                }
                else
                    await Helpers.NavigationHelper.PushPopupAsync(new MultiplayerQuiz.MultiQuizWaitPopup());
            }
        }
    }
}
