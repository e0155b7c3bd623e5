/*
 * Describes one winner by name, reward coins as text, document id, earning type and image.
 */
namespace DravaNia.Models
{
    public class Winner
    {
        public string Name { get; set; }
        public string RewardCoins { get; set; }
        public string DocId { get; set; }
        public string EarningType { get; set; }
        public string ImageUrl { get; set; }
    }
}
