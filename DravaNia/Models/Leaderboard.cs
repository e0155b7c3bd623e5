/*
 * Plain property bag for one leaderboard row, with coin count and rank held as strings.
 */
namespace DravaNia.Models
{
    public class Leaderboard
    {
        public string Name { get; set; }
        public string SaltCoin { get; set; }
        public string Rank { get; set; }
    }
}
