using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DravaNia.Models
{
    public class MatchMakeTimer : INotifyPropertyChanged
    {

        private string timing;

        public string Timing
        {
            get
            {
                return timing;
            }
            set
            {
                timing = value;
                // Passes the name explicitly rather than relying on CallerMemberName, which would
                // give the same "Timing".
                NotifyPropertyChanged("Timing");
            }
        }
        public MatchMakeTimer()
        {
            MatchingTimer();
        }

        /// <summary>
        /// Counts elapsed time upward from when an instance is created and publishes it as "mm:ss"
        /// text in Timing once a second. The constructor starts the count, and the timer stops
        /// itself on reaching two minutes.
        /// </summary>
        public async Task MatchingTimer()
        {
            // The timer lambda captures min and sec, so their values carry over from one tick to
            // the next.
            int min = 0, sec = 0;
            Device.StartTimer(System.TimeSpan.FromSeconds(1), () =>
            {

                sec++;
                if (sec == 60)
                {
                    min++;
                    sec = 0;
                }


                // Pads any part below 10. For example, 1 minute 5 seconds gives "01:05". No branch
                // handles both parts being 10 or more, but min stops at 2, so the min branch
                // covers seconds of 10 and above.
                if (sec < 10 && min < 10)
                {
                    Timing = string.Format("0{0}:0{1}", min, sec);
                }
                else if (sec < 10)
                {
                    Timing = string.Format("{0}:0{1}", min, sec);
                }
                else if (min < 10)
                {
                    Timing = string.Format("0{0}:{1}", min, sec);
                }
                // On the tick that reaches two minutes, Timing is first set to "02:00", and then
                // returning false stops the timer.
                if (min == 2)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            });

        }




        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
