using System.Threading.Tasks;
using DravaNia.Models;
using DravaNia.Views.MultiplayerQuiz;
using LiveQuiz.Common.Game;
using LiveQuiz.Common.Models;

namespace DravaNia.Helpers
{
    /// <summary>
    /// The live quiz's shared state: the countdown to the next quiz, the matchmaking timer, and
    /// the start of a game.
    /// </summary>
    public static class StaticHelper
    {
        private static QuizTiming timing;

        /// <summary>
        /// The countdown to the live quiz; it starts on first use, as it asks the server, which
        /// answers only a signed-in user.
        /// </summary>
        public static QuizTiming quizTiming => timing ?? (timing = new QuizTiming());

        public static MatchMakeTimer MatchMakingTiming { get; set; }

        /// <summary>
        /// A new timer counts from 00:00 for each matchmaking.
        /// </summary>
        public static void QuizMatchingInit()
        {
            MatchMakingTiming = new MatchMakeTimer();
        }

        /// <summary>
        /// Connects the player to the game hub, closes the instruction popup and opens the
        /// matchmaking page.
        /// </summary>
        public static async Task Init(Player player)
        {
            GameHubClient client = new GameHubClient(player, StaticApi.ServerAddress + "gamepoint");
            // The page's handlers are attached before the hub can answer EnterGame.
            QuizMatchingPage page = new QuizMatchingPage(client);
            await NavigationHelper.PopAllPopupAsync();
            await NavigationHelper.PushAsync(page);
        }
    }
}
