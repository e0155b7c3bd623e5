/*
 * Shows a live-quiz matchmaking screen where six rings pulse outward in a staggered loop while a
 * searching sound plays. The binding context is a view model built from the same hub client, and
 * its layout state decides whether the sound starts. The constructor builds the ring animations
 * once. OnAppearing commits them one second apart, and OnDisappearing stops the sound and aborts
 * every ring by name. Because starting takes several seconds of awaited delays, the isShown flag
 * lets OnAppearing abort rings it committed after the page already left.
 */
using LiveQuiz.Common.Game;
using LiveQuiz.Common.Game.DTO;
using DravaNia.Helpers;
using DravaNia.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizMatchingPage : ContentPage
    {
        double _scale3;

        /// <summary>
        /// Each parent animation pairs one ring's scale and fade tweens. StartAnimation commits
        /// them under the names MainAnimation to MainAnimation6, and StopAnimation relies on those
        /// exact names to abort them.
        /// </summary>
        private Animation ParentAnimation { get; set; }
        private Animation ParentAnimation2 { get; set; }
        private Animation ParentAnimation3 { get; set; }
        private Animation ParentAnimation4 { get; set; }
        private Animation ParentAnimation5 { get; set; }
        private Animation ParentAnimation6 { get; set; }

        private GameHubClient GameClient { get; set; }

        /// <summary>
        /// True from OnAppearing to OnDisappearing: the searching sound starts only while the page
        /// is still shown.
        /// </summary>
        private bool isShown;

        public QuizMatchingPage(GameHubClient gameHubClient)
        {
            InitializeComponent();

            GameClient = gameHubClient;

            _scale3 = Circle3.Scale;

            // Builds the animation objects once so every later appearance reuses them instead of
            // creating new ones.
            CreateAnimation();

            BindingContext = new QuizMatchingViewModel(gameHubClient);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so leaving the page goes through the exit
            // popup rather than plain back navigation.
            NavigationHelper.PushPopupAsync(new Popups.ExitPopup(false, this.GameClient));

            return true;
        }

        protected async override void OnAppearing()
        {
            isShown = true;
            // This await returns only after four one-second delays, and the page may have
            // disappeared by then.
            await StartAnimation();

            // Left meanwhile: the rings started after OnDisappearing stop too.
            if (!isShown)
            {
                StopAnimation();
            }
            else if (!((QuizMatchingViewModel)this.BindingContext).CurrentState.Equals(LayoutState.Success))
            {
                // The sound is skipped when the view model is already in the Success state.
                StaticApi.SoundManagerObj.PlaySoundForSearchingForLiveUser();
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            isShown = false;
            StaticApi.SoundManagerObj.StopSound();
            StopAnimation();
            base.OnDisappearing();
        }

        /// <summary>
        /// Aborts the endlessly repeating rings; OnAppearing starts them again.
        /// </summary>
        private void StopAnimation()
        {
            // The names must match the ones passed to Commit in StartAnimation, or that ring keeps
            // looping after the page is gone.
            foreach (var name in new[] { "MainAnimation", "MainAnimation2", "MainAnimation3", "MainAnimation4", "MainAnimation5", "MainAnimation6" })
            {
                this.AbortAnimation(name);
            }
        }

        public async Task StartAnimation()
        {
            // Every pulse shares these settings: one tick every 16 ms, a 3000 ms cycle, and a
            // repeat callback that always returns true, so it loops until StopAnimation aborts it.
            ParentAnimation.Commit(this, "MainAnimation", 16, 3000, null, (v, c) => 
            { 
                // The ring is reset to scale 1 and full opacity, the start values of its tweens,
                // once its loop ends.
                Circle3.Scale = 1; Circle3.Opacity = 1;
            },
            () => 
            {
                return true;
            });

            // The 1000 ms gap against a 3000 ms cycle spaces the three rings of a set a third of a
            // cycle apart, so one ring is always partway through its pulse.
            await Task.Delay(1000);

            ParentAnimation2.Commit(this, "MainAnimation2", 16, 3000, null, (v, c) => 
            {
                Circle2.Scale = 1; Circle2.Opacity = 1;
            }, () => 
            {
                return true; 
            });

            await Task.Delay(1000);

            ParentAnimation3.Commit(this, "MainAnimation3", 16, 3000, null, (v, c) => 
            { 
                Circle1.Scale = 1; Circle1.Opacity = 1;
            }, () => 
            { 
                return true; 
            });

            // Circle33 starts together with Circle1, so each ring of the second circle set runs
            // two seconds behind its twin in the first.
            ParentAnimation4.Commit(this, "MainAnimation4", 16, 3000, null, (v, c) => 
            {
                Circle33.Scale = 1; Circle33.Opacity = 1;
            }, () => 
            { 
                return true; 
            });

            await Task.Delay(1000);

            // Circle22 starts at about 3 s, two seconds after its twin Circle2 at about 1 s.
            ParentAnimation5.Commit(this, "MainAnimation5", 16, 3000, null, (v, c) => 
            {
                Circle22.Scale = 1; Circle22.Opacity = 1;
            }, () => 
            {
                return true;
            });

            await Task.Delay(1000);

            // Circle11 starts at about 4 s, two seconds after Circle1 at about 2 s.
            ParentAnimation6.Commit(this, "MainAnimation6", 16, 3000, null, (v, c) => 
            {
                Circle11.Scale = 1; Circle11.Opacity = 1;
            }, () =>
            {
                return true;
            });
        }

        public void CreateAnimation()
        {
            ParentAnimation = new Animation();
            ParentAnimation2 = new Animation();
            ParentAnimation3 = new Animation();
            ParentAnimation4 = new Animation();
            ParentAnimation5 = new Animation();
            ParentAnimation6 = new Animation();


            // Scale grows linearly from 1 to 5 while opacity eases from 1 to 0. For example, at
            // 1500 ms the ring is at scale 3 and opacity about 0.5.
            var _animation1 = new Animation(v => Circle3.Scale = v, 1, 5, Easing.Linear);
            var _animation2 = new Animation(v => Circle3.Opacity = v, 1, 0, Easing.SinInOut);

            var _animation3 = new Animation(v => Circle2.Scale = v, 1, 5, Easing.Linear);
            var _animation4 = new Animation(v => Circle2.Opacity = v, 1, 0, Easing.SinInOut);

            var _animation5 = new Animation(v => Circle1.Scale = v, 1, 5, Easing.Linear);
            var _animation6 = new Animation(v => Circle1.Opacity = v, 1, 0, Easing.SinInOut);

            var _animation23 = new Animation(v => Circle33.Scale = v, 1, 5, Easing.Linear);
            var _animation26 = new Animation(v => Circle33.Opacity = v, 1, 0, Easing.SinInOut);

            var _animation33 = new Animation(v => Circle22.Scale = v, 1, 5, Easing.Linear);
            var _animation34 = new Animation(v => Circle22.Opacity = v, 1, 0, Easing.SinInOut);

            var _animation43 = new Animation(v => Circle11.Scale = v, 1, 5, Easing.Linear);
            var _animation44 = new Animation(v => Circle11.Opacity = v, 1, 0, Easing.SinInOut);


            // The span 0 to 1 covers the whole parent duration, so scale and fade run in parallel
            // across the full 3000 ms cycle.
            ParentAnimation.Add(0, 1, _animation1);
            ParentAnimation.Add(0, 1, _animation2);

            ParentAnimation2.Add(0, 1, _animation3);
            ParentAnimation2.Add(0, 1, _animation4);

            ParentAnimation3.Add(0, 1, _animation5);
            ParentAnimation3.Add(0, 1, _animation6);

            ParentAnimation4.Add(0, 1, _animation23);
            ParentAnimation4.Add(0, 1, _animation26);

            ParentAnimation5.Add(0, 1, _animation33);
            ParentAnimation5.Add(0, 1, _animation34);

            ParentAnimation6.Add(0, 1, _animation43);
            ParentAnimation6.Add(0, 1, _animation44);
        }
    }
}
