/*
 * Holds a leaderboard collection handed in by its caller and exposes that same instance for
 * binding; it fetches nothing itself.
 */
using System.Collections.ObjectModel;
using static DravaNia.Helpers.StaticApi;
using DravaNia.Models;
using Newtonsoft.Json;

namespace DravaNia.ViewModels
{
    public class LeaderboardViewModel : BaseViewModel
    {
        public ObservableCollection<Leaderboard> LeaderboardData { get; set; }

        public LeaderboardViewModel(ObservableCollection<Leaderboard> data)
        {
            LeaderboardData = data;
        }

    }
}
