using System.Collections.Generic;
using LiveQuiz.Common.Models;

namespace LiveQuiz.Common.Game
{
    /// <summary>
    /// The lifeline card side of a game client: what the server asks it to apply, and its own use of a card.
    /// </summary>
    public interface ICardsLogicClient
    {
        void UseFiftyFiftyCard(List<string> wrongOptions, string playerId);
        void UseGoldenCard(string answer, string playerId);
        void UseNoMinusCard(string playerId);
        bool CanUseCard(LifeLineCard card, string playerId);
        void MaxCardsUsageReached(string playerId);
        void UseCard(LifeLineCard card, string playerId = "");
        void CardNotUsed(LifeLineCard card, string playerId);
        void CardUsed(LifeLineCard card, string playerId);
    }
}
