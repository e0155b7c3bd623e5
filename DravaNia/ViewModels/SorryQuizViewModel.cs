/*
 * Keeps the game hub client it is given and offers one exit command, which closes every open popup
 * and then returns to the root page.
 */
using System.Threading.Tasks;
using LiveQuiz.Common.Game;
using Xamarin.CommunityToolkit.ObjectModel;
using DravaNia.Helpers;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Backs the popup shown when no opponent is found for a live quiz.
    /// </summary>
    public class SorryQuizViewModel : BaseViewModel
    {
        public AsyncCommand ExitCommand { get; }

        public GameHubClient gameClient { get; set; }
        public SorryQuizViewModel(GameHubClient gameHubClient)
        {
            gameClient = gameHubClient;
            ExitCommand = new AsyncCommand(Exit);
        }
        async Task Exit()
        {
            try
            {
                await NavigationHelper.PopAllPopupAsync();
                await NavigationHelper.PopToRootAsync();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
