/*
 * Holds one welcome screen's image address, header and two description texts.
 */
namespace DravaNia.Models
{
    public class WelcomeModel
    {
        public string ImgUrl { get; set; }
        public string Header { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
    }
}
