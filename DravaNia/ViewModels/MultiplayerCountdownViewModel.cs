/*
 * Declares a view model for the multiplayer countdown that adds no state, commands or setup beyond
 * what its base class provides.
 */
using LiveQuiz.Common;
using LiveQuiz.Common.Game;

using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Resources;
using DravaNia.ViewModels;


using Xamarin.CommunityToolkit.ObjectModel;

namespace Dravania.ViewModels
{
    public class MultiplayerCountdownViewModel : BaseViewModel
    {
        public MultiplayerCountdownViewModel() { }
    }
}
