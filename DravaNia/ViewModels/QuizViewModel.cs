/*
 * Runs a single-player quiz for one category: it fetches the question set from the API, shows one
 * question at a time with a 16-second countdown driven by a one-second Device timer, and sends
 * each chosen answer to the API to be scored. Answered gates both the countdown and repeat
 * answers. The check result marks the picked and correct options through ChoiceA to ChoiceD and
 * adds the awarded diamonds. UpdateQuestion moves through Questions.Quiz and, past the last
 * question, stops the timer through IsPageVisible and replaces the quiz page with the result page.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views;
using DravaNia.Views.MultiplayerQuiz;
using DravaNia.Views.Popups;
using DravaNia.Views.Profile;
using DravaNia.Views.Quiz;
using System;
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
    public class QuizViewModel : BaseViewModel
    {
        private System.Threading.Timer watch;
        /// <summary>
        /// Null until GetQuestions reads the response; holds the question list and the QuizId sent
        /// with each answer and passed to the result page.
        /// </summary>
        private QuestionItems Questions;

        private ICommand triggerAnimationCommand;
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
        private QuestionResult questionResult;

        /// <summary>
        /// Serves as both the 1-based number of the question on screen and the index of the next
        /// question to load. Example: UpdateQuestion reads Quiz[0] and then raises QuestionNumber
        /// to 1.
        /// </summary>
        private int questionNumber = 0;
        public int QuestionNumber
        {
            get { return questionNumber; }
            set
            {
                questionNumber = value;
                this.NotifyPropertyChanged("QuestionNumber");
            }
        }

        private int diamondsCollected = 0;
        public int DiamondsCollected
        {
            get { return diamondsCollected; }
            set
            {
                diamondsCollected = value;
                this.NotifyPropertyChanged("DiamondsCollected");
            }
        }

        /// <summary>
        /// True from the moment an answer is sent until the next question loads; while it is true
        /// the countdown is paused and further answers are ignored.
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
        /// ChoiceA to ChoiceD mark options A to D: 0 after each reset, 2 for the picked option and
        /// 1 for the correct one.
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

        /// <summary>
        /// Seconds left on the current question; it is reset to 16 for each question, and the first
        /// tick shows 15.
        /// </summary>
        private int time;
        public int Time
        {
            get { return time; }
            set { time = value; this.NotifyPropertyChanged("Time"); }
        }


        public AsyncCommand NextQuestion { get; }
        public Command CheckAnswerCommand { get; }
        public string SelectedCat { get; set; }
        /// <summary>
        /// Returned by ReduceTime, so setting it to false stops the Device timer at its next tick;
        /// UpdateQuestion also does nothing while it is false.
        /// </summary>
        public bool IsPageVisible = true;

        public QuizViewModel(Category category)
        {
            SelectedCat = category.CategoryName;
            Time = 16;

            // Starts before the questions are requested and keeps ticking while ReduceTime returns
            // true.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                return ReduceTime();
            });


            GetQuestions(category);
            // One execution at a time, so a quick double tap advances one question.
            NextQuestion = new AsyncCommand(() => GoToNextQuestion(), allowsMultipleExecutions: false);
            CheckAnswerCommand = new Command((parameter) =>
            {
                CheckAnswer(parameter);
            });

        }

        public async Task GoToNextQuestion()
        {
            await UpdateQuestion();
        }

        private async void GetQuestions(Category category)
        {
            try
            {
                var response = await ApiClient.CallAPI("/NormalQuiz/GetQuestionsForNormalQuiz", new { category.DocId });
                // A null or non-success response shows an error and pops the quiz page instead of
                // loading questions.
                if (response == null || !response.IsSuccessStatusCode)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Please try again", "ok");
                    await PopAsync();
                    return;
                }
                var result = await response.Content.ReadAsStringAsync();
                Questions = await response.Content.ReadAsAsync<QuestionItems>();
                await UpdateQuestion();
                CurrentState = LayoutState.Success;
            }

            catch (Exception)
            {
                // Questions that can't be read are no questions either.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Please try again", "ok");
                await PopAsync();
            }
            // Set again after the try, however it ended, so the loading view is cleared.
            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// Called once per second and counts down only while the question is unanswered. Example:
        /// starting from 16, the eleventh tick reaches 5, which plays the last-five-seconds sound
        /// and triggers the animation; the ticks at 4 to 1 only trigger the animation; the tick at
        /// 0 moves to the next question without sending any answer.
        /// </summary>
        public bool ReduceTime()
        {
            if (!Answered)
            {
                Time--;

                if (Time == 0)
                {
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
            return IsPageVisible;
        }

        public async void CheckAnswer(object answer)
        {
            if (!Answered)
            {
                try
                {
                    // Set before the request, so a second tap during the call is ignored and the
                    // countdown stops.
                    Answered = true;
                    CurrentState = LayoutState.Loading;
                    var AnswerObj = new
                    {
                        DocId = CurrentQuestion.DocId,
                        Answer = answer,
                        QuizId = Questions.QuizId,
                    };
                    var response = await ApiClient.CallAPI("/NormalQuiz/CheckNormalQuizAnswerAndAddDiamonds", AnswerObj);
                    questionResult = await response.Content.ReadAsAsync<QuestionResult>();
                    IsRight = questionResult.Result;

                    if (IsRight)
                    {
                        // Starts a profile refresh without awaiting it, so the sound plays at
                        // once.
                        StaticApi.profileService.GetProfileData();
                        StaticApi.SoundManagerObj.PlaySoundForCorrectAns();
                    }
                    else
                    {
                        StaticApi.SoundManagerObj.PlaySoundForWrongAns();

                    }
                    CurrentAnswer = questionResult.Answer;
                    // Example: 10 diamonds so far plus 5 awarded gives 15.
                    DiamondsCollected = DiamondsCollected + questionResult.PointsAccumulated;
                    // The picked option is marked 2 first; IndexOf returns -1 for an answer that
                    // is not in Options, and then no option is marked.
                    var AnswerIndex = CurrentQuestion.Options.IndexOf((string)answer);
                    switch (AnswerIndex)
                    {
                        case 0:
                            {
                                ChoiceA = 2;
                                break;
                            }
                        case 1:
                            {
                                ChoiceB = 2;
                                break;
                            }
                        case 2:
                            {
                                ChoiceC = 2;
                                break;
                            }
                        case 3:
                            {
                                ChoiceD = 2;
                                break;
                            }
                    }

                    // The correct option is marked 1 after the picked one, so a right answer ends
                    // at 1. Example: picking B when D is correct gives ChoiceB 2 and ChoiceD 1;
                    // picking D when D is correct gives ChoiceD 2 and then 1.
                    var RightAnswerIndex = CurrentQuestion.Options.IndexOf(CurrentAnswer);

                    switch (RightAnswerIndex)
                    {
                        case 0:
                            {
                                ChoiceA = 1;
                                break;
                            }
                        case 1:
                            {
                                ChoiceB = 1;
                                break;
                            }
                        case 2:
                            {
                                ChoiceC = 1;
                                break;
                            }
                        case 3:
                            {
                                ChoiceD = 1;
                                break;
                            }
                    }
                    CurrentState = LayoutState.Success;

                }
                catch (Exception)
                {
                    // The answer was not checked: the question waits for an answer again.
                    Answered = false;
                    CurrentState = LayoutState.Success;
                }
            }
        }


        /// <summary>
        /// Clears the marks and either loads the next question or, past the last one, ends the
        /// quiz. Example: with 10 questions, the call made when QuestionNumber is 10 takes the else
        /// branch.
        /// </summary>
        public async Task UpdateQuestion()
        {
            if (IsPageVisible)
            {
                CurrentState = LayoutState.Loading;

                // Waits 200 ms in the Loading state before the marks are cleared and the next
                // question is shown.
                await Task.Delay(200);

                ChoiceA = ChoiceB = ChoiceC = ChoiceD = 0;
                CurrentAnswer = "";
                if (Questions.Quiz.Count > QuestionNumber)
                {
                    Answered = false;
                    CurrentQuestion = Questions.Quiz[QuestionNumber];
                    QuestionNumber++;
                    Time = 16;
                }
                else
                {
                    // Cleared first, so the timer stops and any later call to this method returns
                    // at once.
                    IsPageVisible = false;
                    StaticApi.profileService.GetProfileData();
                    // Removes the top page of the main page's navigation stack, then pushes the
                    // result page with the total diamonds and the QuizId.
                    Xamarin.Forms.Application.Current.MainPage.Navigation.RemovePage(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count - 1]);
                    await NavigationHelper.PushAsync(new QuizResultPage(DiamondsCollected, Questions.QuizId));
                }
                CurrentState = LayoutState.Success;

            }
        }
    }
}
