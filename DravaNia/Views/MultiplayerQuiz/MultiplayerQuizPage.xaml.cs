/*
 * Runs one multiplayer quiz round on a Xamarin.Forms page. The GameHubClient passed in is kept for
 * the exit popup and wrapped in a new view model that becomes the binding context. A label's
 * property-change handler reads the view model's countdown and turns the timer frame red and
 * pulses it in the closing seconds. Appearing and disappearing switch the ads recording flag and
 * stop any playing sound.
 */
using LiveQuiz.Common.Game;
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.ViewModels;
using DravaNia.Views.Popups;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiplayerQuizPage : ContentPage
    {
        /// <summary>
        /// Resting scale that each pulse animates back to.
        /// </summary>
        private double _scale;

        public GameHubClient GameHub { get; set; }


        public MultiplayerQuizPage(GameHubClient game)
        {
            InitializeComponent();
            GameHub = game;
            // Read after InitializeComponent, because TimeFrame exists only once the XAML has
            // loaded, and before any pulse can change it.
            _scale = TimeFrame.Scale;
            BindingContext = new MultiplayerQuizViewModel(game);
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PushPopupAsync(new ExitPopup(true,GameHub));
            // Returning true suppresses the default back navigation, so the page stays while the
            // exit popup shows.
            return true;
        }

        private async void Label_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                var secondsLeft = Convert.ToInt64((BindingContext as MultiplayerQuizViewModel).Game.DisplaySeconds);
                // At exactly 4 seconds the warning sound plays along with the pulse. Other values
                // from 5 down only pulse. Values above 5, or any value while QuestionClosed is set, restore
                // the normal colour.
                if (secondsLeft == 4 && !(BindingContext as MultiplayerQuizViewModel).QuestionClosed)
                {
                    StaticApi.SoundManagerObj.PlaySoundForQuizLastFiveSeconds();
                    TimeFrame.BackgroundColor = Color.FromHex("#EC1818");
                    // Grows to 1.5 times the resting scale over 500 ms, then shrinks back over
                    // another 500 ms, one second in all.
                    await TimeFrame.ScaleTo(_scale * 1.5, 500);
                    await TimeFrame.ScaleTo(_scale, 500);
                }

                else if (secondsLeft <= 5 && !(BindingContext as MultiplayerQuizViewModel).QuestionClosed)
                {
                    TimeFrame.BackgroundColor = Color.FromHex("#EC1818");
                    await TimeFrame.ScaleTo(_scale * 1.5, 500);
                    await TimeFrame.ScaleTo(_scale, 500);
                }
                else TimeFrame.BackgroundColor = Color.FromHex("#242F41");


            }
            catch (Exception ex)
            {


            }
        }
        protected override void OnAppearing()
        {
            // Recording stays blocked while this page is visible and is allowed again in
            // OnDisappearing.
            CrossUnityAds.MakeRecordingNotPossible();
            try
            {
                StaticApi.SoundManagerObj.StopSound();
            }
            catch (Exception ex)
            {
                // A failure to stop the sound is only logged, so base.OnAppearing still runs.
                Console.WriteLine(ex.ToString());
            }
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            CrossUnityAds.MakeRecordingPossible();
            StaticApi.SoundManagerObj.StopSound();
            base.OnDisappearing();
        }
    }
}
