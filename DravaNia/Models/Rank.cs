/*
 * Describes a rank by its title, image address and a text showing its points range.
 */
namespace DravaNia.Models
{
    public class Rank
    {
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public string PointsRangeString { get; set; }
    }
}
