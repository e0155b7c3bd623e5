using LiveQuiz.Common.Models;

namespace LiveQuiz.Common.Game.DTO
{
    /// <summary>
    /// A player sent with the game it is ready in.
    /// </summary>
    public class PlayerWithGameCID : Player
    {
        public PlayerWithGameCID()
        {
        }

        public PlayerWithGameCID(Player player) : base(player)
        {
        }

        public string GameConnectionID { get; set; }
        public string GameId { get; set; }
    }
}
