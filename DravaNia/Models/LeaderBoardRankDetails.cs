/*
 * Holds one leaderboard entry's display values: name, rank, points kept as text, type and image
 * link. Setting any of them raises PropertyChanged so a bound view refreshes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DravaNia.Models
{
    public class LeaderBoardRankDetails : INotifyPropertyChanged
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged(); }
        }

        private int rankNumber;

        public int RankNumber
        {
            get { return rankNumber; }
            set { rankNumber = value; NotifyPropertyChanged(); }
        }


        /// <summary>
        /// Points is stored as a string rather than a number, so whoever sets it decides how it is
        /// formatted.
        /// </summary>
        private string points;

        public string Points
        {
            get { return points; }
            set { points = value; NotifyPropertyChanged(); }
        }

        private string type;

        public string Type
        {
            get { return type; }
            set { type = value; NotifyPropertyChanged(); }
        }
        private string imageUrl;

        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; NotifyPropertyChanged(); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling setter's property name. The event fires on every
        /// set, even when the new value equals the old one.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
