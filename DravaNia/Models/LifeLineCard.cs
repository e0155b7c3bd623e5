/*
 * Describes one lifeline card. The fixed details, from name through maximum allowed, are plain
 * auto-properties that never notify. The status, count and enabled flag raise PropertyChanged when
 * set, so bound UI follows them as they change.
 */
using DravaNia.Helpers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DravaNia.Models
{
    public class LifeLineCard : INotifyPropertyChanged
    {

        /// <summary>
        /// The parameterless constructor does nothing, so an instance starts with defaults until
        /// its properties are filled in one by one.
        /// </summary>
        public LifeLineCard()
        {

        }
        public string Name { get; set; }
        public int Duration { get; set; }
        public bool Limit { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string DocId { get; set; }
        public int MaximumAllowed { get; set; }

        private string lifeLineCardStatus;
        public string LifeLineCardStatus
        {
            get { return lifeLineCardStatus; }
            set
            {
                lifeLineCardStatus = value; NotifyPropertyChanged();
            }
        }

        private int count;

        public int Count
        {
            get { return count; }
            set { count = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// Colour does not notify, so changing it after the card is bound leaves the view showing
        /// the old value.
        /// </summary>
        public string Colour { get; set; }
        private bool isLifelineCardEnabled;

        /// <summary>
        /// Every set raises PropertyChanged, including when the flag is set to the value it already
        /// has.
        /// </summary>
        public bool IsLifelineCardEnabled
        {
            get { return isLifelineCardEnabled; }
            set { isLifelineCardEnabled = value; NotifyPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
