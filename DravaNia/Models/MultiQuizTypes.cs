/*
 * Describes one multiplayer quiz type by its name, type, entry value, win value and image address.
 */
namespace DravaNia.Models
{
    public class MultiQuizTypes
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string WinValue { get; set; }
        public string ImgUrl { get; set; }
    }
}
