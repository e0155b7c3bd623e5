/*
 * Carries the outcome of a multiplayer round: result type and value, a message, loser and golden
 * card flags, and the player list.
 */
using LiveQuiz.Common.Models;
using System.Collections.ObjectModel;

namespace DravaNia.Models
{
    public class MultiplayerResult
    {
        public string Type { get; set; }
        public string Value { get; set; }
        public string Message { get; set; }
        public bool Loser { get; set; }
        public bool GetGoldenCard { get; set; }
        public ObservableCollection<PlayerInfo> Players { get; set; }
        /// <summary>
        /// Players starts as an empty collection, so callers can add entries without a null check.
        /// </summary>
        public MultiplayerResult()
        {
            Players = new ObservableCollection<PlayerInfo>();
        }
    }
}
