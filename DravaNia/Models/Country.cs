/*
 * Plain property bag for one country; unlike Banner, Active and index are both strings here.
 */
namespace DravaNia.Models
{
    public class Country
    {
        public string countryCode { get; set; }
        public string isoCode { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string DocId { get; set; }
        public string CountryName { get; set; }
        public string index { get; set; }
        public string Active { get; set; }
    }

}
