/*
 * Represents one numbered slot with an entry cost, win text and ad type. The constructor fixes
 * those values and sets TimeLeft to empty for an entered slot, or "--:--" otherwise.
 * BeginCountDown then counts TotalSeconds down once a second as "m:ss" text. When the count runs
 * out, it replaces TimeLeft with an ad prompt and stops.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DravaNia.Models
{
    public class Slot : INotifyPropertyChanged
    {
        private bool entered;

        public bool Entered
        {
            get { return entered; }
            set { entered = value; NotifyPropertyChanged(); }
        }

        private bool watchAd;

        private string timeleft;

        public string TimeLeft
        {
            get { return timeleft; }
            set { timeleft = value; NotifyPropertyChanged(); }
        }

        public void BeginCountDown()
        {
            Device.StartTimer(System.TimeSpan.FromSeconds(1), () =>
            {
                // Each tick shows the current value and then decrements it, so from 300 the first
                // tick shows "5:00" and the last shows "0:01". The next tick finds 0 and writes
                // the prompt.
                if (TotalSeconds > 0)
                {
                    int sec = TotalSeconds % 60;
                    // Single-digit seconds get a leading zero, so 65 gives "1:05". Minutes are
                    // never padded, so 600 gives "10:00".
                    if (sec.ToString().Length == 1)
                    {
                        TimeLeft = string.Format("{0}:0{1}", TotalSeconds / 60, sec);
                    }
                    else
                    {
                        TimeLeft = string.Format("{0}:{1}", TotalSeconds / 60, sec);
                    }
                    TotalSeconds--;
                    return true;
                }
                else
                {
                    TimeLeft = "Watch Ad to Enter";
                    return false;
                }
            });

        }
        /// <summary>
        /// Set this before BeginCountDown to change the countdown length. The running countdown
        /// lowers this same value, so it is 0 once the prompt appears.
        /// </summary>
        public int TotalSeconds { get; set; } = 300;


        public Slot(int num, int cost, string adType, bool enter = false, string winString = "", string winType = "")
        {
            Entered = enter;
            // A one-digit number gets three trailing spaces, so 7 becomes "7   ". Numbers with
            // more digits are kept as they are.
            if (num.ToString().Length == 1) { SlotNumber = num.ToString() + "   "; }
            else { SlotNumber = num.ToString(); }
            SlotCost = cost;
            if (enter)
            {
                TimeLeft = "";
            }
            else
            {
                TimeLeft = "--:--";
            }
            WinType = winType;
            WinString = winString;
            AdType = adType;

        }

        public string SlotNumber { get; set; }
        public int SlotCost { get; set; }
        public string WinType { get; set; }
        public string WinString { get; set; }
        public string AdType { get; set; }

        private string slotTextColor;

        /// <summary>
        /// Besides Entered and TimeLeft, this is the only Slot property that raises PropertyChanged
        /// when set.
        /// </summary>
        public string SlotTextColor
        {
            get
            {
                return slotTextColor;
            }
            set
            {
                slotTextColor = value;
                NotifyPropertyChanged();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
