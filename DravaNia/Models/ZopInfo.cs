/*
 * Pairs content data, made of an API string, image address and link, with instruction pop-up data.
 */
namespace DravaNia.Models
{
    public class ZopInfo
    {
        public ZopContentInfo ZopData { get; set; }
        public InstructionPopUpInfo PopUpData { get; set; }
    }
    public class ZopContentInfo
    {
        public string API { get; set; }
        public string ImageUrl { get; set; }
        public string Link { get; set; }
    }
}
