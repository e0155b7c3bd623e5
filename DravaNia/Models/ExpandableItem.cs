/*
 * Holds one heading together with its paragraph of text, as a plain data pair.
 */
namespace DravaNia.Models
{
    public class ExpandableItem
    {
        public string Paragraph { get; set; }
        public string Heading { get; set; }
    }
}
