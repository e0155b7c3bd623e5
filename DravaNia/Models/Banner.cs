/*
 * Plain property bag for one banner: an active flag, a name, an image, a link and an index string.
 */
namespace DravaNia.Models
{
    public class Banner
    {
        public bool Active { get; set; }
        public string BannerName { get; set; }
        public string Image { get; set; }
        public string Url { get; set; }
        public string index { get; set; }
    }
}
