/*
 * Keeps a live quiz countdown text in Timing. Construction clears Timing and starts GetTimeData,
 * which asks the server for the remaining seconds and a start-or-end flag, then calls QuizTimer to
 * count that down once a second. When the count reaches zero, it fetches the time again, so the
 * text moves on to the next phase using whatever the server then returns.
 */
using DravaNia.Helpers;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using static DravaNia.Models.Packet;

namespace DravaNia.Models
{
    public class QuizTiming : INotifyPropertyChanged
    {
        private string timing;

        public string Timing
        {
            get { return timing; }
            set { timing = value; NotifyPropertyChanged(); }
        }
        int time { get; set; }

        /// <summary>
        /// Holds the most recent server reply. Every tick reads both RemainingTime and Flag from
        /// it.
        /// </summary>
        TimeResponse timeResponse { get; set; }


        public QuizTiming()
        {
            Timing = "";
            // Not awaited, so the constructor returns with Timing empty until the first tick after
            // the reply arrives.
            GetTimeData();
        }

        public async Task GetTimeData()
        {
            // Passes an empty anonymous object, so the call carries no parameters.
            var response = await StaticApi.ApiClient.CallAPI("/Home/GetRemainingTimeForLiveQuiz", new
            {

            });

            // Replaces the previous reply before QuizTimer starts the next countdown from it.
            timeResponse = await response.Content.ReadAsAsync<TimeResponse>();

            QuizTimer();
        }

        public async Task QuizTimer()
        {
            try
            {

                // Convert.ToInt16 caps the value at 32767 seconds. A larger or unparsable value
                // throws here, and the empty catch leaves Timing unchanged with no timer running.
                // Exceptions raised inside the later ticks are outside this try.
                var timeSpan = TimeSpan.FromSeconds(Convert.ToInt16(timeResponse.RemainingTime));

                Xamarin.Forms.Device.StartTimer(System.TimeSpan.FromSeconds(1), () =>
                {
                    timeSpan = timeSpan.Subtract(TimeSpan.FromSeconds(1));
                    string prefix;
                    // Flag is compared with the exact text "true", so any other value, including
                    // "True", selects the "Ends in: " prefix.
                    if (timeResponse.Flag == "true")
                    {
                        prefix = "Starts in: ";

                    }
                    else
                    {
                        prefix = "Ends in: ";

                    }
                    // Checked after subtracting, so a 3-second reply shows 00:02 and then 00:01,
                    // and the third tick fetches again instead of showing 00:00.
                    if (timeSpan <= TimeSpan.Zero)
                    {
                        // Not awaited: this timer stops, and GetTimeData starts a fresh one once
                        // the new reply is read.
                        GetTimeData();
                        return false;
                    }
                    else
                    {

                        // Pads each part to two digits; the minutes count whole hours too. For example,
                        // 9 minutes and 5 seconds gives "Starts in: 09:05", and 2 hours "Starts in:
                        // 120:00".
                        var minutes = (int)timeSpan.TotalMinutes;
                        if (minutes < 10 && timeSpan.Seconds < 10)
                        {
                            Timing = string.Format(prefix + "0{0}:0{1}", minutes, timeSpan.Seconds);
                        }
                        else if (minutes < 10)
                        {
                            Timing = string.Format(prefix + "0{0}:{1}", minutes, timeSpan.Seconds);
                        }
                        else if (timeSpan.Seconds < 10)
                        {
                            Timing = string.Format(prefix + "{0}:0{1}", minutes, timeSpan.Seconds);
                        }
                        else
                        {
                            Timing = string.Format(prefix + "{0}:{1}", minutes, timeSpan.Seconds);
                        }

                        return true;
                    }
                });
            }
            catch (Exception)
            {


            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
