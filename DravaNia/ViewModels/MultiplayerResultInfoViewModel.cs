/*
 * Backs a popup that shows one multiplayer result. It keeps the result passed in and the game read
 * from the hub when it is built, and exposes a command that closes the popup.
 */
using LiveQuiz.Common.Game;

using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.ViewModels;
using System.Threading.Tasks;

using Xamarin.CommunityToolkit.ObjectModel;

namespace Dravania.ViewModels
{
    public class MultiplayerResultInfoViewModel : BaseViewModel
    {
        public AsyncCommand BackPopupCommand { get; }

        public SingleGame Game { get; set; }
        public MultiplayerResult Result { get; set; }

        public MultiplayerResultInfoViewModel(GameHubClient gameHub, MultiplayerResult result)
        {
            Result = result;

            // Read only once, so Game does not follow the hub if the hub later holds a different
            // game.
            Game = gameHub.Game;

            BackPopupCommand = new AsyncCommand(NavBack);
        }

        private async Task NavBack()
        {
            await NavigationHelper.PopPopupAsync();
        }
    }
}
