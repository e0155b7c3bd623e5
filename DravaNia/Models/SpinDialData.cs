/*
 * Holds the spin wheel's segment list along with cost, spin permission, pending spins, an ad flag
 * and remaining time.
 */
using System.Collections.Generic;

namespace DravaNia.Models
{
    public class SpinDialData 
    {
        public List<SpinDialItem> DialData { get; set; }
        public double SlotCost { get; set; }
        public bool CanSpin { get; set; }
        public string PendingSpins { get; set; }
        public bool Ads { get; set; }
        public int RemainingTime { get; set; }
        /// <summary>
        /// DialData starts as an empty list so callers can add segments directly.
        /// </summary>
        public SpinDialData()
        {
            DialData = new List<SpinDialItem>();
        }
    }
}
