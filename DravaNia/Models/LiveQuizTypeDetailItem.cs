/*
 * Describes one live quiz option: its room ids, entry value, win value and type, chances left, and
 * whether entry and bot matching apply.
 */
namespace DravaNia.Models
{
    public class LiveQuizTypeDetailItem 
    {
        public string Value { get; set; }
        public string RoomId { get; set; }
        public string MatchableRoomId { get; set; }
        public string Type { get; set; }
        public string WinValue { get; set; }
        public string WinType { get; set; }
        public string DailyChanceLeft { get; set; }
        /// <summary>
        /// CanEnter is set directly and is not worked out here from DailyChanceLeft; the two can
        /// disagree if filled separately.
        /// </summary>
        public bool CanEnter { get; set; }
        public bool MatchWithBot { get; set; }
        public double BotWinProbability { get; set; }
        public int MinimumWaitingTimeForBot { get; set; }
    }
}
