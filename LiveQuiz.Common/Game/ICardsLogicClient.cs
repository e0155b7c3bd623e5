namespace LiveQuiz.Common.Game
{
    /// <summary>
    /// The lifeline card side of a game client (GameHubClient); nothing calls it through this type.
    /// </summary>
    public interface ICardsLogicClient
    {
    }
}
