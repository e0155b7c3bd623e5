/*
 * Shows a lifeline-card popup bound to the multiplayer quiz view model, first copying the
 * signed-in user's card details from the game's player list when the hub's current player has
 * none.
 */
using LiveQuiz.Common.Models;
using Rg.Plugins.Popup.Pages;
using DravaNia.Helpers;
using DravaNia.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LifeLineCardsPopup : PopupPage
	{
		public LifeLineCardsPopup(MultiplayerQuizViewModel vm)
		{
			if (vm.GameHub.CurrentPlayer.CardDetails == null)
			{
				// Matches on the signed-in user's id; with no match, card details stay null and
				// UsersCardDetail is set to null.
				var player = vm.Game.Players.FirstOrDefault(p => p.FirebaseUserId.Equals(StaticApi.profileService.User.UserId));
				if(player != null)
				{
					vm.GameHub.CurrentPlayer.CardDetails = player.CardDetails;
				}
				vm.UsersCardDetail = vm.GameHub.CurrentPlayer.CardDetails;
			}
			InitializeComponent();
			BindingContext = vm;
		}
	}
}
