/*
 * Pairs a flag string with a message string, both plain settable text.
 */
namespace DravaNia.Models
{
    public class LoginLimit
    {
        public string Flag { get; set; }
        public string Message { get; set; }
    }
}
