/*
 * Carries one survey's display and ad data along with its question list. Title, the two list
 * descriptions, SurveyId and CurrentQuestion raise PropertyChanged when set. The rest are plain
 * auto-properties, so changing them after binding does not update the view. CurrentQuestion is
 * stored separately from Questions and is not checked against it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DravaNia.Models
{
    public class Survey : INotifyPropertyChanged
    {
        private string title;

        public bool Unlocked { get; set; }
        public string Title
        {
            get { return title; }
            set { title = value; NotifyPropertyChanged(); }
        }

        public string ImageUrl { get; set; }

        public string TabBorderColor { get; set; }

        private string listDescription;

        public string ListDescription
        {
            get { return listDescription; }
            set { listDescription = value; NotifyPropertyChanged(); }
        }

        private string listDescription1;

        public string ListDescription1
        {
            get { return listDescription1; }
            set { listDescription1 = value; NotifyPropertyChanged(); }
        }


        public string Reward { get; set; }

        public string AdType { get; set; }
        public string AdImageUrl { get; set; }
        public string ClickUrl { get; set; }
        public bool CanDouble { get; set; }

        public string UnityAdType { get; set; }

        private string surveyId;

        public string SurveyId
        {
            get { return surveyId; }
            set { surveyId = value; NotifyPropertyChanged(); }
        }

        public InstructionPopUpInfo PopUpData { get; set; }

        /// <summary>
        /// Nothing here creates the collection, so it stays null until assigned. Adding or removing
        /// items is reported by the collection itself, but assigning a new collection raises no
        /// notification.
        /// </summary>
        public ObservableCollection<SurveyQuestion> Questions { get; set; }

        private SurveyQuestion surveyQuestion;

        public SurveyQuestion CurrentQuestion
        {
            get { return surveyQuestion; }
            set { surveyQuestion = value; NotifyPropertyChanged(); }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
