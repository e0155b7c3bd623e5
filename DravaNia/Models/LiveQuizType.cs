/*
 * Models one live quiz entry with a countdown in seconds. Flag means the quiz has not yet started:
 * when it is true, the display strings show a start countdown, and when false an end countdown.
 * InitTimer lowers RemainingTime once a second and notifies both derived strings. At zero it flips
 * Flag, stops the timer and runs the stored callback once.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Helpers;

namespace DravaNia.Models
{
    public class LiveQuizType : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string DocId { get; set; }
        public string Title { get; set; }
        public string Win { get; set; }
        public string Entry { get; set; }
        public string ImageUrl { get; set; }
        public int RemainingTime { get; set; }
        public bool Flag { get; set; }

        /// <summary>
        /// This is true only for the entry whose DocId is exactly the string "2".
        /// </summary>
        public bool IsNew
        {
            get
            {
                if (DocId == "2")
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Formats only the minutes and seconds components. For example, 125 seconds with Flag
        /// false gives "Ends in 02:05", and any hours are not shown.
        /// </summary>
        public string TimeLeftString
        {
            get
            {
                if (Flag)
                {
                    return "Starting Soon";
                }
                else
                {
                    var timeSpan = TimeSpan.FromSeconds(RemainingTime);
                    return "Ends in " + timeSpan.ToString(@"mm\:ss");
                }
            }
        }

        /// <summary>
        /// This mirrors TimeLeftString. With Flag true and 65 seconds it gives "Starts in 01:05",
        /// and otherwise it shows the fixed "Enter".
        /// </summary>
        public string EnterString
        {
            get
            {
                if (Flag)
                {
                    var timeSpan = TimeSpan.FromSeconds(RemainingTime);

                    return "Starts in " + timeSpan.ToString(@"mm\:ss");
                }
                else
                {
                    return "Enter";
                }
            }
        }

        /// <summary>
        /// Set by InitTimer and cleared once the callback has finished, so each InitTimer call runs
        /// at most one callback.
        /// </summary>
        private Func<Task> ZeroReached;

        public void InitTimer(Func<Task> action)
        {
            ZeroReached = action;

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // The value is decremented before notifying, so the strings show the new count.
                // Only an exact zero stops the timer, so RemainingTime must be positive when
                // InitTimer is called.
                RemainingTime--;

                NotifyPropertyChanged(nameof(EnterString));
                NotifyPropertyChanged(nameof(TimeLeftString));


                if (RemainingTime == 0)
                {
                    // Flipping Flag switches between start and end countdowns. RemainingTime stays
                    // at zero, so the caller must set a new value before calling InitTimer again.
                    Flag = !Flag;
                    // Not awaited: the tick returns false at once while the callback carries on
                    // running.
                    InvokeMethod();
                    return false;
                }
                else
                {
                    return true;
                }
            });

        }

        private async Task InvokeMethod()
        {
            await ZeroReached?.Invoke();
            ZeroReached = null;
        }
    }
}
