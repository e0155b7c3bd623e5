/*
 * Runs one experience-point quiz from loading to the result. The constructor starts GetQuestions,
 * which fetches the questions, shows the first through UpdateQuestion and starts a one-second
 * timer that calls ReduceTime. CheckAnswer posts the tapped option and marks the options.
 * UpdateQuestion, run from the next button or a timeout, moves on, or after the last question sets
 * finished and starts the ad. The ad's end events, attached by Subscribe, lead to ShowResult, so
 * the page must subscribe before the ad ends.
 */
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.UnityFiles;
using DravaNia.Views.Draw;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using static DravaNia.Helpers.NavigationHelper;
using static DravaNia.Helpers.StaticApi;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Runs the timed quiz that enters an experience-type lucky draw slot: 16 seconds per
    /// question, answers checked by the server, points summed from its replies. After the last
    /// question the slot's ad plays, then the result page shows the points.
    /// </summary>
    public class ExperiencePointsQuizViewModel : BaseViewModel
    {
        /// <summary>
        /// Null until GetQuestions succeeds; its QuizId goes with every answer and to the result
        /// page.
        /// </summary>
        private QuestionItems Questions;
        private QuestionResult questionResult;
        private readonly Slot slot;
        private readonly LuckyDrawItem luckyDrawItem;
        /// <summary>
        /// Index of the next question to show, not the current one: once question 0 is on screen it
        /// is 1.
        /// </summary>
        private int questionIndex = 0;
        /// <summary>
        /// Set once the last question is passed and never cleared; it stops the timer, blocks
        /// UpdateQuestion and lets ad end events show the result.
        /// </summary>
        private bool finished;

        private ICommand triggerAnimationCommand;
        /// <summary>
        /// Set by the view; it runs on each tick of the last five seconds and is skipped while
        /// null.
        /// </summary>
        public ICommand TriggerAnimationCommand
        {
            get { return triggerAnimationCommand; }
            set { SetProperty(ref triggerAnimationCommand, value); }
        }

        private QuestionItem currentQuestion;
        public QuestionItem CurrentQuestion
        {
            get { return currentQuestion; }
            set
            {
                currentQuestion = value;
                this.NotifyPropertyChanged("CurrentQuestion");
            }
        }

        private int pointsCollected = 0;
        public int PointsCollected
        {
            get { return pointsCollected; }
            set
            {
                pointsCollected = value;
                this.NotifyPropertyChanged("PointsCollected");
            }
        }

        /// <summary>
        /// True from a tap until the next question is shown; while it is true the countdown pauses
        /// and further taps are ignored.
        /// </summary>
        private bool answered;
        public bool Answered
        {
            get { return answered; }
            set { answered = value; this.NotifyPropertyChanged("Answered"); }
        }

        private bool isRight;
        public bool IsRight
        {
            get { return isRight; }
            set
            {
                isRight = value;
                this.NotifyPropertyChanged("IsRight");
            }
        }

        private string currentAnswer;
        public string CurrentAnswer
        {
            get { return currentAnswer; }
            set { currentAnswer = value; this.NotifyPropertyChanged("CurrentAnswer"); }
        }

        /// <summary>
        /// Each option's mark: 0 plain, 1 the right answer, 2 a wrong pick; all four go back to 0
        /// for every question.
        /// </summary>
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

        private int time;
        public int Time
        {
            get { return time; }
            set { time = value; this.NotifyPropertyChanged("Time"); }
        }

        private string quizHeading;
        public string QuizHeading
        {
            get { return quizHeading; }
            set { quizHeading = value; this.NotifyPropertyChanged("QuizHeading"); }
        }

        /// <summary>
        /// The next button opens once the current question is answered.
        /// </summary>
        private bool enableNextQtnBtn;
        public bool EnableNextQtnBtn
        {
            get { return enableNextQtnBtn; }
            set { enableNextQtnBtn = value; this.NotifyPropertyChanged("EnableNextQtnBtn"); }
        }

        private string nextQtnBtnText = "Next Question";
        public string NextQtnBtnText
        {
            get { return nextQtnBtnText; }
            set { nextQtnBtnText = value; this.NotifyPropertyChanged("NextQtnBtnText"); }
        }

        public AsyncCommand NextQuestion { get; }
        public Command CheckAnswerCommand { get; }
        /// <summary>
        /// A plain field set from outside, with no notification. Once it is false, the next tick
        /// returns false and stops the timer, which nothing in this class starts again, and
        /// UpdateQuestion does nothing.
        /// </summary>
        public bool IsPageVisible = true;

        public ExperiencePointsQuizViewModel(Slot slot, LuckyDrawItem luckyDrawItem)
        {
            this.slot = slot;
            this.luckyDrawItem = luckyDrawItem;
            QuizHeading = luckyDrawItem.Name;
            Time = 16;
            // Empty shows the plain loading view until the questions arrive; Loading later dims the
            // question while an answer is checked.
            CurrentState = LayoutState.Empty;

            // Started without awaiting; the timer starts when the questions have arrived.
            GetQuestions();
            NextQuestion = new AsyncCommand(() => GoToNextQuestion(), allowsMultipleExecutions: true);
            CheckAnswerCommand = new Command((parameter) =>
            {
                // The parameter is the tapped option's text; CheckAnswer casts it to string to
                // find its position.
                CheckAnswer(parameter);
            });
        }

        public async Task GoToNextQuestion()
        {
            await UpdateQuestion();
        }

        /// <summary>
        /// Handing out the questions enters the slot on the server, so the slot is marked entered
        /// once they arrive. A refusal (e.g. the slot is not open yet) shows the server's message
        /// and leaves the page.
        /// </summary>
        private async void GetQuestions()
        {
            try
            {
                var response = await ApiClient.CallAPI("/ExperiencePoints/GetQuestionsForXPQuiz", new { slotType = luckyDrawItem.SlotType });
                // ApiHelper turns an unreachable server into a 503 response, so this branch covers
                // that case too.
                if (response == null || !response.IsSuccessStatusCode)
                {
                    string message = "Please try again";
                    try
                    {
                        // A body that is not a ServerMessage, or that has no Message, keeps the
                        // default text.
                        message = (await response.Content.ReadAsAsync<ServerMessage>())?.Message ?? message;
                    }
                    catch (Exception)
                    {
                    }
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", message, "ok");
                    // PopAsync does nothing when this page is the navigation root.
                    await PopAsync();
                    return;
                }
                Questions = await response.Content.ReadAsAsync<QuestionItems>();
                // The view model may be built without a slot, and then nothing is marked.
                if (slot != null)
                {
                    slot.Entered = true;
                }
                // The first question is shown before the timer starts, so the first tick counts
                // down from 16.
                await UpdateQuestion();
                // The one-second timer keeps firing while ReduceTime returns true, so leaving the
                // page or finishing the quiz stops it.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    return ReduceTime();
                });
            }
            catch (Exception ex)
            {
                // Covers a body that cannot be read as QuestionItems as well as other failures.
                Console.WriteLine(ex.ToString());
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Please try again", "ok");
                await PopAsync();
            }
        }

        /// <summary>
        /// The timer callback: true keeps the timer going and false ends it. Unanswered from 16,
        /// the eleventh tick reaches 5 and plays the warning sound and animation, and the ticks at
        /// 4 to 1 animate. The tick that reaches 0 moves on without sending any answer, so that
        /// question scores nothing.
        /// </summary>
        public bool ReduceTime()
        {
            if (!IsPageVisible || finished)
            {
                return false;
            }
            if (!Answered)
            {
                Time--;

                if (Time == 0)
                {
                    // Not awaited; the next question resets Time to 16 after its 200 ms delay,
                    // before the next tick.
                    UpdateQuestion();
                }
                else if (Time == 5)
                {
                    StaticApi.SoundManagerObj.PlaySoundForQuizLastFiveSeconds();
                    TriggerAnimationCommand?.Execute(null);
                }
                else if (Time < 6)
                {
                    TriggerAnimationCommand?.Execute(null);
                }
            }
            return true;
        }

        public async void CheckAnswer(object answer)
        {
            // Answered is set before the first await, so a second tap during the server round trip
            // is ignored.
            if (!Answered && CurrentQuestion != null)
            {
                try
                {
                    Answered = true;
                    CurrentState = LayoutState.Loading;
                    var AnswerObj = new
                    {
                        DocId = CurrentQuestion.DocId,
                        Answer = answer,
                        QuizId = Questions.QuizId,
                    };
                    var response = await ApiClient.CallAPI("/ExperiencePoints/CheckXPQuizAnswerAndAddPoints", AnswerObj);
                    // A reply that cannot be read as a QuestionResult lands in the catch below,
                    // with no points added and Answered left true, so only the next button moves
                    // on.
                    questionResult = await response.Content.ReadAsAsync<QuestionResult>();
                    IsRight = questionResult.Result;

                    if (IsRight)
                    {
                        StaticApi.profileService.GetProfileData();
                        StaticApi.SoundManagerObj.PlaySoundForCorrectAns();
                    }
                    else
                    {
                        StaticApi.SoundManagerObj.PlaySoundForWrongAns();
                    }
                    CurrentAnswer = questionResult.Answer;
                    PointsCollected = PointsCollected + questionResult.PointsAccumulated;
                    // The pick is marked 2, then the right option 1, so a right pick ends up 1.
                    SetChoice(CurrentQuestion.Options.IndexOf((string)answer), 2);
                    // IndexOf gives -1 for text that is not among the options, and SetChoice
                    // ignores it. For example, picking index 1 when the answer is index 3 leaves B
                    // at 2 and D at 1.
                    SetChoice(CurrentQuestion.Options.IndexOf(CurrentAnswer), 1);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                // Runs after success or failure, so the page leaves the loading state and can move
                // on.
                EnableNextQtnBtn = true;
                CurrentState = LayoutState.Success;
            }
        }

        /// <summary>
        /// Maps 0 to 3 onto options A to D; any other index, -1 included, changes nothing.
        /// </summary>
        private void SetChoice(int index, int state)
        {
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

        public async Task UpdateQuestion()
        {
            if (IsPageVisible && !finished)
            {
                // Empty on the first call, before any question is shown, and Loading between
                // questions; the state stays up for 200 ms before the content changes.
                CurrentState = CurrentQuestion == null ? LayoutState.Empty : LayoutState.Loading;

                await Task.Delay(200);

                ChoiceA = ChoiceB = ChoiceC = ChoiceD = 0;
                CurrentAnswer = "";
                // With three questions, calls one to three show them as questionIndex goes to 1,
                // 2, 3 and the button reads Next, Next, Finish; the fourth call ends the quiz.
                if (Questions.Quiz.Count > questionIndex)
                {
                    Answered = false;
                    EnableNextQtnBtn = false;
                    CurrentQuestion = Questions.Quiz[questionIndex];
                    questionIndex++;
                    NextQtnBtnText = questionIndex < Questions.Quiz.Count ? "Next Question" : "Finish";
                    Time = 16;
                    StaticApi.SoundManagerObj.PlaySoundForNextQuestion();
                    CurrentState = LayoutState.Success;
                }
                else
                {
                    // Set first so the timer stops and a late tick or tap cannot finish twice.
                    finished = true;
                    // GetProfileData is called again as the quiz ends, and then the ad starts.
                    StaticApi.profileService.GetProfileData();
                    ShowAd();
                }
            }
        }

        /// <summary>
        /// The slot's ad plays between the quiz and its result: a rewarded ad when the slot asks
        /// for one, else an interstitial. However the ad ends, the result follows.
        /// </summary>
        private void ShowAd()
        {
            try
            {
                // The match is exact and case-sensitive; with no slot, an interstitial plays.
                if (slot != null && "Rewarded".Equals(slot.AdType))
                {
                    UnityAdsHelper.CrossUnityAds.ShowRewardedAd();
                }
                else
                {
                    UnityAdsHelper.CrossUnityAds.ShowInterstitialAd();
                }
            }
            catch (Exception ex)
            {
                // If the ad cannot be started, for example while the bridge is not set, the result
                // shows at once.
                Console.WriteLine(ex.ToString());
                ShowResult();
            }
        }

        /// <summary>
        /// Guards ShowResult, which can be reached from several ad events and from ShowAd's catch,
        /// so the result page is pushed once.
        /// </summary>
        private bool resultShown;

        /// <summary>
        /// The quiz page leaves the stack under the result page, so back from the result goes to
        /// the draw.
        /// </summary>
        private async void ShowResult()
        {
            if (resultShown)
            {
                return;
            }
            resultShown = true;
            // The quiz page is found before the push, as the last page on the stack bound to this
            // view model.
            var navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;
            var quizPage = navigation.NavigationStack.LastOrDefault(p => p?.BindingContext == this);
            await NavigationHelper.PushAsync(new ExperiencePointsQuizResultPage(Questions.QuizId, luckyDrawItem, PointsCollected));
            if (quizPage != null)
            {
                // Removed only after the result page is on top, so the quiz page is no longer the
                // one shown.
                navigation.RemovePage(quizPage);
            }
            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// Pair every call with UnSubscribe; the ad events are static.
        /// </summary>
        public void Subscribe()
        {
            // One handler serves all four endings. The accessors add it on the bridge in Current,
            // so Current must already be set.
            UnityAdsHelper.CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_AdEnded;
            UnityAdsHelper.CrossUnityAds.OnAdsShowFailed += CrossUnityAds_AdEnded;
            UnityAdsHelper.CrossUnityAds.OnAdsShowComplete += CrossUnityAds_AdEnded;
            UnityAdsHelper.CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_AdEnded;
        }

        public void UnSubscribe()
        {
            UnityAdsHelper.CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_AdEnded;
            UnityAdsHelper.CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_AdEnded;
            UnityAdsHelper.CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_AdEnded;
            UnityAdsHelper.CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_AdEnded;
        }

        /// <summary>
        /// Only the ad played at the end of the quiz leads on to the result.
        /// </summary>
        private void CrossUnityAds_AdEnded(object sender, EventArgs e)
        {
            // Ad events raised before the quiz ends are ignored.
            if (finished)
            {
                // Queued on the main thread because ShowResult navigates, whatever thread raised
                // the event.
                Device.BeginInvokeOnMainThread(ShowResult);
            }
        }
    }
}
