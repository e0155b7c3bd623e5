using CommunityToolkit.Mvvm.ComponentModel;

/*This class acts as SmartCards in the lifelinetrackerscreen and
 * stores attributes of Specific LifeLine
 */

namespace LiveQuiz.Common.Models
{
    [ObservableObject]
    public partial class LifeLineCard
    {
        public int WaitingTime { get; set; }
        public string Description { get; set; }
        //total number of a specific lifeline na allowed
        //to a player
        public int MaximumAllowed { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public int Priority { get; set; }
        public string Colour { get; set; }
        public string DocId { get; set; }
        public int Duration { get; set; }
        public bool Limit { get; set; }

        /// <summary>
        /// Only count raises change notifications; the toolkit generates a public Count property
        /// from this field, so bind to Count, not count.
        /// </summary>
        [ObservableProperty]
        int count;

    }
}
