/*
 * A Xamarin.Forms page showing multiplayer results through a view model built on the given game
 * hub client; the view model is subscribed while the page is visible and unsubscribed when it
 * hides, and the back button returns to the navigation root.
 */
using LiveQuiz.Common.Game;
using DravaNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiplayerResultPage : ContentPage
    {
        public MultiplayerResultPage(GameHubClient gameHubClient)
        {
            try
            {
                InitializeComponent();
                BindingContext = new MultiplayerResultViewModel(gameHubClient);
            }
            catch (Exception)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopToRootAsync(animated: false);
            // Returning true marks the press as handled, so the default single-page pop doesn't
            // also run.
            return true;
        }

        protected override void OnAppearing()
        {
            ((MultiplayerResultViewModel)BindingContext).Subscribe();
            base.OnAppearing();
        }

        /// <summary>
        /// Pairs with the subscription in OnAppearing, so each appearance adds one subscription
        /// that this removes.
        /// </summary>
        protected override void OnDisappearing()
        {
            ((MultiplayerResultViewModel)BindingContext).Unsubscribe();
            base.OnDisappearing();
        }
    }
}
