using System.Collections.ObjectModel;
using LiveQuiz.Common.Models;

namespace LiveQuiz.Common.Game
{
    public interface ISingleGame
    {
        string GameId { get; set; }
        string ConnectionId { get; set; }
        int PlayersCount { get; set; }
        ObservableCollection<Player> Players { get; set; }
        Question CurrentQuestion { get; set; }
        int TotalSeconds { get; set; }
        int DisplaySeconds { get; set; }
        bool IsLoading { get; set; }
    }
}
