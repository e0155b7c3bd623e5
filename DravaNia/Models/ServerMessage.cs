/*
 * Holds a heading and a message, both plain settable strings.
 */
namespace DravaNia.Models
{
    public class ServerMessage
    {
        public string Heading { get; set; }
        public string Message { get; set; }
    }
}
