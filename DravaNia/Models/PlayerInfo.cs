/*
 * Extends Player with a win value and win type that raise change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using LiveQuiz.Common.Models;




namespace DravaNia.Models
{
    public partial class PlayerInfo : Player
    {
        /// <summary>
        /// The toolkit generates WinValue and WinType properties from these fields, which is why
        /// the class is partial.
        /// </summary>
        [ObservableProperty]
        string winValue;
        [ObservableProperty]
        string winType;
    }

}
