/*
 * Backs a confirm-exit popup for a running match. No only closes the popup. Yes either ends the
 * game, when IsForfiet is false, or forfeits it through the GameHubClient, then closes the popup
 * and pops to the root page.
 */
using DravaNia.Views;
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using DravaNia.Models.Responses;
using DravaNia.Helpers;
using Plugin.FirebaseAuth;
using Lottie.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using DravaNia.Views.AuthPages;
using DravaNia.Views.Popups;
using LiveQuiz.Common.Game;
using DravaNia.Views.Dashboard;

namespace DravaNia.ViewModels
{
    public class ExitViewModel : BaseViewModel
    {
        public AsyncCommand YesCommand { get; }
        public AsyncCommand NoCommand { get; }
        /// <summary>
        /// Set once in the constructor; it picks which hub call the Yes command makes.
        /// </summary>
        public bool IsForfiet { set; get; }
        public GameHubClient gameHubClient { get; set; }

        public ExitViewModel(bool isForfiet, GameHubClient gameClient)
        {
            gameHubClient = gameClient;
            IsForfiet = isForfiet;
            YesCommand = new AsyncCommand(ExitMatch);
            NoCommand = new AsyncCommand(Resume);
        }
        async Task Resume()
        {
            await NavigationHelper.PopPopupAsync();
        }
        async Task ExitMatch()
        {
            if (!IsForfiet)
            {             
                gameHubClient.EndGame(null);
            }
            else
            {
                gameHubClient.ForfietGame();
            }
            // Closes this popup before unwinding the navigation stack to the root page.
            await NavigationHelper.PopPopupAsync();
            await NavigationHelper.PopToRootAsync(false);

        }
    }
}
