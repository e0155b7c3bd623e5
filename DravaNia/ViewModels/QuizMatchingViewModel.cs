/*
 * Drives the matchmaking screen for a given GameHubClient, showing the player's name and image
 * with a timer while it waits and reacting to three hub events on the UI thread. When a match is
 * made it shows the opponent's image, plays the connected sound, pushes the countdown popup and
 * watches the game's TotalSeconds. Once the countdown ends, StartCommand clears the popups and
 * pushes the multiplayer quiz page. Not finding a match and not entering the pool each push their
 * own popup, and both back and cancel push the same exit popup.
 */
using LiveQuiz.Common.Game;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.MultiplayerQuiz;
using DravaNia.Views.Popups;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
	public class QuizMatchingViewModel : BaseViewModel
	{
		//Visiblity
		private bool isTimerVisible;
		/// <summary>
		/// Raises the notification on every set, even when the value is unchanged; MatchMade hides
		/// the timer once an opponent is found.
		/// </summary>
		public bool IsTimerVisible
        {
			get { return isTimerVisible; }
			set { isTimerVisible = value; this.NotifyPropertyChanged("IsTimerVisible"); }
        }
		
		//Binded
		public string UserName { get; set; } = "Player1.png";
		
		private string userImageUrl;
		public string UserImageUrl
		{
			get { return userImageUrl; }
			set { userImageUrl = value; this.NotifyPropertyChanged("UserImageUrl"); }
		}

		private string oppossiteUserImageUrl = "man.png";
		public string OppossiteUserImageUrl
		{
			get { return oppossiteUserImageUrl; }
			set { oppossiteUserImageUrl = value; this.NotifyPropertyChanged("OppossiteUserImageUrl"); }
		}

		//Commands
		public AsyncCommand CancelCommand { get; }
		public AsyncCommand BackPopupCommand { get; }
		public AsyncCommand StartCommand { get; }

		//Objects
		public SingleGame Game { get; set; }
		public GameHubClient gameClient { get; set; }

		public MatchMakeTimer MatchTiming { get; set; }
    
		public QuizMatchingViewModel(GameHubClient gameHubClient)
		{
            IsTimerVisible = true;
            StaticHelper.QuizMatchingInit();
            MatchTiming = StaticHelper.MatchMakingTiming;
			Game = gameHubClient.Game;
			gameClient = gameHubClient;
			UserName = StaticApi.profileService.User.Name;
			UserImageUrl = StaticApi.profileService.User.ImageUrl;
			CancelCommand = new AsyncCommand(NavPop, allowsMultipleExecutions: false);
			BackPopupCommand = new AsyncCommand(NavBack, allowsMultipleExecutions: false);
			StartCommand = new AsyncCommand(NavMultiQuiz, allowsMultipleExecutions: false);
			// Hub events arrive on SignalR threads; the handlers run on the UI thread.
			gameClient.MatchMadeEvent += (s, e) => Device.BeginInvokeOnMainThread(() => MatchMade(s, e));
			gameClient.MatchNotFoundEvent += (s, e) => Device.BeginInvokeOnMainThread(async () => await NavigationHelper.PushPopupAsync(new SorryQuizPopup(gameClient)));
			gameClient.NotEnteredPoolEvent += (s, e) => Device.BeginInvokeOnMainThread(async () => await NavigationHelper.PushPopupAsync(new NotEnterPoolPopup()));
		}

		public async void MatchMade(object sender, EventArgs e)
        {
            Game = gameClient.Game;
            IsTimerVisible = false;
            // Takes the first player whose FirebaseUserId differs from the signed-in user's UserId
            // as the opponent.
            OppossiteUserImageUrl = Game.Players.Where(p => p.FirebaseUserId != StaticApi.profileService.User.UserId).FirstOrDefault().ImageUrl;
            CurrentState = LayoutState.Success;
            // A failure in StopSound is only logged, so the connected sound still plays.
            try
            {
                StaticApi.SoundManagerObj.StopSound();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            StaticApi.SoundManagerObj.PlaySoundForLiveUserConnected();
            await NavigationHelper.PushPopupAsync(new MultiplayerCountdownPopup(gameClient));
            // Subscribed only after the countdown popup has been pushed; CountdownEnded removes
            // itself, so StartCommand runs once per match.
            Game.PropertyChanged += CountdownEnded;
		}

		/// <summary>
		/// The countdown ends at TotalSeconds 15 (DisplaySeconds 0); then the hub waits for the
		/// players to be ready, which the quiz page tells it.
		/// </summary>
		private void CountdownEnded(object sender, PropertyChangedEventArgs e)
		{
			// Using >= rather than == still fires if a change skips past 15.
			if (e.PropertyName == nameof(SingleGame.TotalSeconds) && ((SingleGame)sender).TotalSeconds >= 15)
			{
				((SingleGame)sender).PropertyChanged -= CountdownEnded;
				Device.BeginInvokeOnMainThread(() => StartCommand.Execute(null));
			}
		}
        
		private async Task NavMultiQuiz()
		{
			// Closes the countdown popup, and any others, before the quiz page is pushed.
			await NavigationHelper.PopAllPopupAsync();
			await NavigationHelper.PushAsync(new MultiplayerQuizPage(gameClient));
		}

		private async Task NavBack()
		{
			await NavigationHelper.PushPopupAsync(new ExitPopup(false ,gameClient));
		}
		private async Task NavPop()
		{
			await NavigationHelper.PushPopupAsync(new ExitPopup(false, gameClient));
		}
	}
}
