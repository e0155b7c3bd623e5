/*
 * Holds values for the home page. SurveyNumber and CardNumber raise PropertyChanged on every set,
 * so bound views refresh when they change. AdTimeGap, NewUser and the two ad-type strings are
 * plain auto-properties that raise no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DravaNia.Models
{
    public class HomePageData : INotifyPropertyChanged
    {
        private int surveyNumber;
        public int SurveyNumber
        {
            get => surveyNumber;
            set { surveyNumber = value; NotifyPropertyChanged(); }
        }
        private int cardNumber;
        public int CardNumber
        {
            get => cardNumber;
            set { cardNumber = value; NotifyPropertyChanged(); }
        }
        public int AdTimeGap { get; set; }
        public bool NewUser { get; set; }

        public string AdTypeInSurveys { get; set; }
        public string AdTypeInNormalQuiz { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling setter's name, so each setter raises its own
        /// property's name without passing it.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
