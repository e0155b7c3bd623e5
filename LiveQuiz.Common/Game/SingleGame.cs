/*
 * Holds one game's state; the toolkit's source generator turns each underscored field into a
 * public property that raises change notifications, so bound views refresh when players, question,
 * timer or loading state change.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using LiveQuiz.Common.Models;

namespace LiveQuiz.Common.Game;


[ObservableObject]
public partial class SingleGame : ISingleGame
{
    public string GameId { get; set; }
    public string ConnectionId { get; set; }
    public int PlayersCount { get; set; } = 2;

    [ObservableProperty] private ObservableCollection<Player> _players;

    [ObservableProperty] private Question _currentQuestion;

    [ObservableProperty] private int _totalSeconds;

    [ObservableProperty] private int _displaySeconds;

    [ObservableProperty] private bool _isLoading;

    public SingleGame()
    {
    }

    public SingleGame(ObservableCollection<Player> players)
    {
        // Assigning through the generated property raises the change notification, and the
        // caller's collection is kept by reference.
        Players = players;
    }
}
