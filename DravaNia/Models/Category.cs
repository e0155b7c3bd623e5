/*
 * Plain property bag for one category: its document id, its name and its image.
 */
namespace DravaNia.Models
{
    public class Category
    {
        public string DocId { get; set; }
        public string CategoryName { get; set; }
        public string Image { get; set; }
    }
}
