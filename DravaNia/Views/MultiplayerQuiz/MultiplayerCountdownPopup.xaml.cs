/*
 * Popup that shows the game from the given hub client while playing a countdown sound, which it
 * stops when hidden; the back button cannot close it.
 */
using Rg.Plugins.Popup.Pages;
using System;
using LiveQuiz.Common.Game;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CommonXF.Services.Factory.Auth;
using CommonXF.Services.Factory.Data;
using CommonXF.Services.Abstraction.Data;
using CommonXF.Services.Abstraction.Auth;
using CommonXF.Services.Geolocation.Abstraction;
using CommonXF.Services.Geolocation.Factory;
using CommonXF.Services.Abstraction.Localization;
using CommonXF.Services.Factory.Localization;
using CommonXF.Models;
using CommonXF.Services.Session.Abstraction;
using LiveQuiz.Common.IPlayModels.Game;
using CommonXF.Helpers;
using DravaNia.Helpers;
using Xamarin.Essentials;

namespace DravaNia.Views.MultiplayerQuiz
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultiplayerCountdownPopup : PopupPage
	{
		private GameHubClient GameClient;

		public MultiplayerCountdownPopup(GameHubClient gameHubClient)
		{
			InitializeComponent();

			GameClient = gameHubClient;
			// Set once, so XAML bindings keep the game object held at construction even if the
			// client's Game later changes.
			BindingContext = GameClient.Game;
		}
		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the back press as handled, so it never dismisses the popup.
			return true;
		}
		protected override void OnAppearing()
		{
			// Stops any sound already playing so it does not overlap the countdown; a failure is
			// only logged, so the countdown still starts.
			try
			{
				StaticApi.SoundManagerObj.StopSound();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

			StaticApi.SoundManagerObj.PlaySoundForCountdownBeforeStartingLiveQuiz();

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			// Ends the countdown sound once the popup closes.
			StaticApi.SoundManagerObj.StopSound();
			base.OnDisappearing();
		}
	}
}
