/*
 * Carries remaining time and a flag, both as text strings.
 */
namespace DravaNia.Models
{
    public class TimeResponse
    {
        public string RemainingTime { get; set; }
        public string Flag { get; set; }
    }
}
