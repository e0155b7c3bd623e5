namespace LiveQuiz.Common.Game
{
    /// <summary>
    /// The game a client plays (SingleGame); nothing calls it through this type.
    /// </summary>
    public interface ISingleGame
    {
    }
}
