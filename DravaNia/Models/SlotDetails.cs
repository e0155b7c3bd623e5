/*
 * Describes slot state: used count, cost, date, time left, an optional pop-up, a result and a list
 * of slot entries, each with win type, win text and ad type.
 */
using System.Collections.Generic;

namespace DravaNia.Models
{
    public class SlotDetails
    {
        /// <summary>
        /// RemainingTime starts at 300 unless set; SlotData, PopUpData, Date and Result stay null.
        /// </summary>
        public SlotDetails()
        {
            RemainingTime = 300;
        }
        public int UsedSlotLength { get; set; }
        public int SlotCost { get; set; }
        public string Date { get; set; }
        public int RemainingTime { get; set; }
        public InstructionPopUpInfo PopUpData { get; set; }
        public bool ShowPopUp { get; set; }
        public List<SlotDataDetails> SlotData { get; set; }
        public string Result { get; set; }
    }

    public class SlotDataDetails
    {
        public string WinType { get; set; }
        public string WinString { get; set; }
        public string AdType { get; set; }
    }
}
