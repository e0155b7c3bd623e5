using DravaNia.Helpers;
using DravaNia.Views.MultiplayerQuiz;
using DravaNia.Views.Popups;
using LiveQuiz.Common.Game;
using LiveQuiz.Common.Game.CutomEventArgs;
using LiveQuiz.Common.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Plays a live 1v1 match on the hub client: tells the hub the player is ready, sends one
    /// answer per question (or a skip when its time runs out), uses lifeline cards, and shows the
    /// result page when the match ends. Hub events arrive on SignalR threads, so each handler
    /// does its work on the UI thread.
    /// </summary>
    public class MultiplayerQuizViewModel : BaseViewModel
    {
        // Option states, bound by the option buttons' triggers.
        private const int Right = 1, Wrong = 2, Removed = 3, Chosen = 4;

        private SingleGame game;
        public SingleGame Game
        {
            get { return game; }
            set { game = value; this.NotifyPropertyChanged("Game"); }
        }

        public GameHubClient GameHub { get; set; }

        private UserCardDetail usersCardDetail;
        public UserCardDetail UsersCardDetail
        {
            get { return usersCardDetail; }
            set { usersCardDetail = value; this.NotifyPropertyChanged("UsersCardDetail"); }
        }

        /// <summary>
        /// Set once the current question is closed for the player: answered, skipped, or its
        /// answer shown. The page's timer then stops warning.
        /// </summary>
        private bool questionClosed;
        public bool QuestionClosed
        {
            get { return questionClosed; }
            set { questionClosed = value; this.NotifyPropertyChanged("QuestionClosed"); }
        }

        private int choiceA = 0;
        public int ChoiceA
        {
            get { return choiceA; }
            set { choiceA = value; this.NotifyPropertyChanged("ChoiceA"); }
        }

        private int choiceB = 0;
        public int ChoiceB
        {
            get { return choiceB; }
            set { choiceB = value; this.NotifyPropertyChanged("ChoiceB"); }
        }

        private int choiceC = 0;
        public int ChoiceC
        {
            get { return choiceC; }
            set { choiceC = value; this.NotifyPropertyChanged("ChoiceC"); }
        }

        private int choiceD = 0;
        public int ChoiceD
        {
            get { return choiceD; }
            set { choiceD = value; this.NotifyPropertyChanged("ChoiceD"); }
        }

        /// <summary>
        /// A card note for the current question, e.g. that the other player used a card.
        /// </summary>
        private string cardMessage = "";
        public string CardMessage
        {
            get { return cardMessage; }
            set { cardMessage = value; this.NotifyPropertyChanged("CardMessage"); }
        }

        public AsyncCommand BackPopupCommand { get; }
        public AsyncCommand LifeLinesCommand { get; }
        public Command AnswerCommand { get; }
        public Command UseCardCommand { get; }

        private bool answered;
        private string choosenAnswer = "";
        private bool matchEnded;
        private PopupPage lifeLinesPopup;
        private PopupPage reconnectingPopup;

        public MultiplayerQuizViewModel(GameHubClient gameHubClient)
        {
            GameHub = gameHubClient;
            Game = GameHub.Game;
            UsersCardDetail = GameHub.CurrentPlayer.CardDetails;

            BackPopupCommand = new AsyncCommand(() => NavigationHelper.PushPopupAsync(new ExitPopup(true, GameHub)), allowsMultipleExecutions: false);
            LifeLinesCommand = new AsyncCommand(OpenLifeLines, allowsMultipleExecutions: false);
            AnswerCommand = new Command((parameter) => ChooseAnswer(parameter as string));
            UseCardCommand = new Command((parameter) => UseCard(parameter as LifeLineCard));

            Game.PropertyChanged += Game_PropertyChanged;
            GameHub.QuestionUpdated += GameHub_QuestionUpdated;
            GameHub.CurrentAnswerUpdated += GameHub_CurrentAnswerUpdated;
            GameHub.FiftyFiftyCardUsedEvent += GameHub_FiftyFiftyCardUsedEvent;
            GameHub.GoldenCardUsedEvent += GameHub_GoldenCardUsedEvent;
            GameHub.NoMinusCardUsedEvent += GameHub_NoMinusCardUsedEvent;
            GameHub.CardUsedEvent += GameHub_CardUsedEvent;
            GameHub.CardNotUsedEvent += GameHub_CardNotUsedEvent;
            GameHub.MaxcardsUsedEvent += GameHub_MaxcardsUsedEvent;
            GameHub.OppossitePlayerUsedCardEvent += GameHub_OppossitePlayerUsedCardEvent;
            GameHub.DisconnectedEvent += GameHub_DisconnectedEvent;
            GameHub.ConnectedEvent += GameHub_ConnectedEvent;
            GameHub.MatchResumedEvent += GameHub_MatchResumedEvent;
            GameHub.MatchEndEvent += GameHub_MatchEndEvent;

            // The questions start once both players are ready; until the first one arrives the
            // page shows the waiting state.
            CurrentState = LayoutState.Loading;
            GameHub.IamReady();
        }

        private void Detach()
        {
            Game.PropertyChanged -= Game_PropertyChanged;
            GameHub.QuestionUpdated -= GameHub_QuestionUpdated;
            GameHub.CurrentAnswerUpdated -= GameHub_CurrentAnswerUpdated;
            GameHub.FiftyFiftyCardUsedEvent -= GameHub_FiftyFiftyCardUsedEvent;
            GameHub.GoldenCardUsedEvent -= GameHub_GoldenCardUsedEvent;
            GameHub.NoMinusCardUsedEvent -= GameHub_NoMinusCardUsedEvent;
            GameHub.CardUsedEvent -= GameHub_CardUsedEvent;
            GameHub.CardNotUsedEvent -= GameHub_CardNotUsedEvent;
            GameHub.MaxcardsUsedEvent -= GameHub_MaxcardsUsedEvent;
            GameHub.OppossitePlayerUsedCardEvent -= GameHub_OppossitePlayerUsedCardEvent;
            GameHub.DisconnectedEvent -= GameHub_DisconnectedEvent;
            GameHub.ConnectedEvent -= GameHub_ConnectedEvent;
            GameHub.MatchResumedEvent -= GameHub_MatchResumedEvent;
            GameHub.MatchEndEvent -= GameHub_MatchEndEvent;
        }

        /// <summary>
        /// A question is open while its 15 seconds run (TotalSeconds 0 to 15).
        /// </summary>
        private bool IsQuestionOpen()
        {
            return Game.CurrentQuestion != null && Game.TotalSeconds <= 15 && !answered;
        }

        private void ChooseAnswer(string option)
        {
            if (option == null || !IsQuestionOpen())
                return;
            answered = true;
            QuestionClosed = true;
            choosenAnswer = option;
            SetChoice(Game.CurrentQuestion.Options.IndexOf(option), Chosen);
            GameHub.AnswerChoosed(option, false);
        }

        private async Task OpenLifeLines()
        {
            lifeLinesPopup = new LifeLineCardsPopup(this);
            await NavigationHelper.PushPopupAsync(lifeLinesPopup);
        }

        private async void UseCard(LifeLineCard card)
        {
            if (card == null)
                return;
            // A golden card answers for the player, so cards are for open, unanswered questions.
            if (!IsQuestionOpen())
            {
                await CloseLifeLines();
                await Application.Current.MainPage.DisplayAlert("Lifeline", "A card can be used only on a question you have not answered yet", "ok");
                return;
            }
            GameHub.UseCard(card);
        }

        private async Task CloseLifeLines()
        {
            var popup = lifeLinesPopup;
            lifeLinesPopup = null;
            await ClosePopup(popup);
        }

        private static async Task ClosePopup(PopupPage popup)
        {
            if (popup != null && PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                await PopupNavigation.Instance.RemovePageAsync(popup);
            }
        }

        private void SetChoice(int index, int state)
        {
            // A trigger puts back the colour it found when its value is left; going straight from one mark to
            // another would keep the first mark's colour for the next question, so the old mark is cleared first.
            if (state != 0)
                SetChoice(index, 0);
            switch (index)
            {
                case 0:
                    ChoiceA = state;
                    break;
                case 1:
                    ChoiceB = state;
                    break;
                case 2:
                    ChoiceC = state;
                    break;
                case 3:
                    ChoiceD = state;
                    break;
            }
        }

        /// <summary>
        /// The hub sets TotalSeconds before DisplaySeconds. A question's time is up when
        /// DisplaySeconds reaches 0 within its first 15 seconds; an unanswered question is then
        /// skipped.
        /// </summary>
        private void Game_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var current = (SingleGame)sender;
            int totalSeconds = current.TotalSeconds;
            int displaySeconds = current.DisplaySeconds;
            if (e.PropertyName == nameof(SingleGame.TotalSeconds) && totalSeconds > 15)
            {
                Device.BeginInvokeOnMainThread(() => QuestionClosed = true);
            }
            else if (e.PropertyName == nameof(SingleGame.DisplaySeconds) && displaySeconds == 0 && totalSeconds <= 15)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (IsQuestionOpen())
                    {
                        answered = true;
                        QuestionClosed = true;
                        GameHub.AnswerSkipped();
                    }
                });
            }
        }

        private void GameHub_QuestionUpdated(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                answered = false;
                choosenAnswer = "";
                QuestionClosed = false;
                CardMessage = "";
                ChoiceA = ChoiceB = ChoiceC = ChoiceD = 0;
                CurrentState = LayoutState.Success;
                StaticApi.SoundManagerObj.PlaySoundForNextQuestion();
            });
        }

        /// <summary>
        /// Marks the player's pick wrong, then the right option right, so a right pick ends up
        /// marked right.
        /// </summary>
        private void GameHub_CurrentAnswerUpdated(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                QuestionClosed = true;
                var question = Game.CurrentQuestion;
                if (question?.Options == null)
                    return;
                if (choosenAnswer != "")
                {
                    SetChoice(question.Options.IndexOf(choosenAnswer), Wrong);
                }
                SetChoice(question.Options.IndexOf(question.Answer), Right);
                if (choosenAnswer != "")
                {
                    if (choosenAnswer == question.Answer)
                        StaticApi.SoundManagerObj.PlaySoundForCorrectAns();
                    else
                        StaticApi.SoundManagerObj.PlaySoundForWrongAns();
                }
            });
        }

        private void GameHub_FiftyFiftyCardUsedEvent(object sender, EventArgs e)
        {
            var wrongOptions = (e as FiftyFiftyEventArgs)?.WrongOptions;
            Device.BeginInvokeOnMainThread(() =>
            {
                var options = Game.CurrentQuestion?.Options;
                if (wrongOptions == null || options == null)
                    return;
                foreach (var option in wrongOptions)
                {
                    SetChoice(options.IndexOf(option), Removed);
                }
            });
        }

        /// <summary>
        /// The hub client has already sent the golden answer; it is shown as the player's pick.
        /// </summary>
        private void GameHub_GoldenCardUsedEvent(object sender, EventArgs e)
        {
            var answer = (e as GoldenEventArgs)?.Answer;
            Device.BeginInvokeOnMainThread(() =>
            {
                answered = true;
                QuestionClosed = true;
                choosenAnswer = answer ?? "";
                var options = Game.CurrentQuestion?.Options;
                if (answer != null && options != null)
                {
                    SetChoice(options.IndexOf(answer), Chosen);
                }
            });
        }

        private void GameHub_NoMinusCardUsedEvent(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => CardMessage = "No Minus Card: a wrong answer costs you no points");
        }

        private void GameHub_OppossitePlayerUsedCardEvent(object sender, EventArgs e)
        {
            var cardName = (e as OppossitePlayerUsedCardEventArgs)?.CardName;
            Device.BeginInvokeOnMainThread(() =>
            {
                var opponent = Game.Players?.FirstOrDefault(p => p.FirebaseUserId != GameHub.CurrentPlayer.FirebaseUserId);
                CardMessage = $"{opponent?.Name ?? "Your opponent"} used {cardName}";
            });
        }

        private void GameHub_CardUsedEvent(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => await CloseLifeLines());
        }

        /// <summary>
        /// Cards are used from the lifelines popup; one message per tap, as the hub client may
        /// report a refusal twice.
        /// </summary>
        private void GameHub_CardNotUsedEvent(object sender, EventArgs e) => CardRefused("The card could not be used, please try again");

        private void GameHub_MaxcardsUsedEvent(object sender, EventArgs e) => CardRefused("You can't use this card: no uses of it or no more cards left in this match");

        private void CardRefused(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (lifeLinesPopup == null)
                    return;
                await CloseLifeLines();
                await Application.Current.MainPage.DisplayAlert("Lifeline", message, "ok");
            });
        }

        /// <summary>
        /// The hub client also reports a disconnect when it closes the connection itself, at the
        /// end of a match or on a forfeit; then the match is over or this page is gone, and no
        /// popup is shown.
        /// </summary>
        private void GameHub_DisconnectedEvent(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (matchEnded || reconnectingPopup != null || !IsShown())
                    return;
                reconnectingPopup = new ReconnectingPopup();
                await NavigationHelper.PushPopupAsync(reconnectingPopup);
            });
        }

        private void GameHub_ConnectedEvent(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => await CloseReconnecting());
        }

        /// <summary>
        /// The hub client holds a new game object after a resume, so the page follows it.
        /// </summary>
        private void GameHub_MatchResumedEvent(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                Game.PropertyChanged -= Game_PropertyChanged;
                Game = GameHub.Game;
                Game.PropertyChanged += Game_PropertyChanged;
                await CloseReconnecting();
            });
        }

        private async Task CloseReconnecting()
        {
            var popup = reconnectingPopup;
            reconnectingPopup = null;
            await ClosePopup(popup);
        }

        private void GameHub_MatchEndEvent(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (matchEnded)
                    return;
                matchEnded = true;
                Detach();
                if (!IsShown())
                    return;
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await NavigationHelper.PopAllPopupAsync();
                }
                await NavigationHelper.PushAsync(new MultiplayerResultPage(GameHub));
            });
        }

        /// <summary>
        /// Whether this view model's page is still on the navigation stack (the shell's current
        /// tab, or the main page's).
        /// </summary>
        private bool IsShown()
        {
            Page page = Application.Current.MainPage;
            INavigation navigation = page is Shell shell && shell.CurrentItem?.CurrentItem != null
                ? shell.CurrentItem.CurrentItem.Navigation
                : page?.Navigation;
            return navigation != null && navigation.NavigationStack.Any(p => p?.BindingContext == this);
        }
    }
}
