/*
 * Describes one lucky draw slot with its type, cost, win limits, result and remaining count, and
 * builds a display line from its name.
 */
namespace DravaNia.Models
{
    public class LuckyDrawItem 
    {
        public string SlotType { get; set; }
        public string SlotCost { get; set; }
        public string Name { get; set; }
        public string SlotWinUpto { get; set; }
        public bool ExperienceType { get; set; }
        /// <summary>
        /// Only these four text fields start as empty strings; AdType, WinUpto, ImageUrl, Result,
        /// Date and RemainingSlots stay null until set.
        /// </summary>
        public LuckyDrawItem()
        {
            SlotCost = "";
            SlotType = "";
            Name = "";
            SlotWinUpto = "";
        }
        public string AdType { get; set; }
        public string WinUpto { get; set; }
        public string ImageUrl { get; set; }
        public string Result { get; set; }
        public string Date { get; set; }
        public string RemainingSlots { get; set; }
        /// <summary>
        /// For Name "Gold" and RemainingSlots "3" this gives "Gold slots remaining : 3"; a null
        /// part adds nothing to the text.
        /// </summary>
        public string RemainingDrawString { get { return Name + " slots remaining : " + RemainingSlots; } }

    }


}
