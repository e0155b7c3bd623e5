using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace LiveQuiz.Common.Models
{
    /// <summary>
    /// A player's lifeline cards in a match, filled by the server; the client counts
    /// MaxUsableCount down as cards are used.
    /// </summary>
    [ObservableObject]
    public partial class UserCardDetail
    {
        public List<LifeLineCard> Cards { get; set; } = new List<LifeLineCard>();

        [ObservableProperty]
        int maxUsableCount;

        [ObservableProperty]
        int usedCount;
    }
}
