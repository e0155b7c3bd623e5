using LiveQuiz.Common.Game;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.MultiplayerQuiz;
using DravaNia.Views.Popups;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
	/// <summary>
	/// Waits for a live opponent, then hands the hub client to the countdown popup.
	/// </summary>
	public class QuizMatchingViewModel : BaseViewModel
	{
		//Visiblity
		private bool isTimerVisible;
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
            // The helper is initialised before its timing object is read on the next line.
            StaticHelper.QuizMatchingInit();
            MatchTiming = StaticHelper.MatchMakingTiming;
			Game = gameHubClient.Game;
			gameClient = gameHubClient;
			UserName = StaticApi.profileService.User.Name;
			UserImageUrl = StaticApi.profileService.User.ImageUrl;
			CancelCommand = new AsyncCommand(NavPop, allowsMultipleExecutions: false);
			BackPopupCommand = new AsyncCommand(NavBack, allowsMultipleExecutions: false);
			StartCommand = new AsyncCommand(NavMultiQuiz, allowsMultipleExecutions: false);
			// The handler stays attached to the hub client for the life of that client, since
			// nothing here removes it.
			gameClient.MatchMadeEvent += MatchMade;
		}

		/// <summary>
		/// async void because it is an event handler; exceptions after the first await are not
		/// returned to the caller.
		/// </summary>
		public async void MatchMade(object sender, EventArgs k)
        {
            Game = gameClient.Game;
            IsTimerVisible = false;
            // Picks the first player whose id differs from ours; if no such player exists,
            // FirstOrDefault gives null and reading ImageUrl throws.
            OppossiteUserImageUrl = Game.Players.Where(p => p.FirebaseUserId != StaticApi.profileService.User.UserId).FirstOrDefault().ImageUrl;
            CurrentState = LayoutState.Success;
            // Stopping the matchmaking sound may fail, and that failure must not block the
            // connected sound and the countdown.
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
		}
        
		private async Task NavMultiQuiz()
		{
		}

		/// <summary>
		/// Back and Cancel both open the same exit popup, so leaving matchmaking always goes
		/// through a confirmation.
		/// </summary>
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
