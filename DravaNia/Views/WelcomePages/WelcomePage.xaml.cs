/*
 * Shows a seven-slide onboarding carousel and then sends the user to email sign-in, passing along
 * a deep-link string. The constructor builds the slide list and binds the page to itself. Prev and
 * Next move MainCv.Position within 0 to 6. Next on the last slide, or Skip at any point, replaces
 * the app's main page with a new navigation stack rooted at EmailSigninPage. A position-change
 * handler shows or hides PrevButton2 and playButton depending on whether the first, last or a
 * middle slide is current.
 */
using DravaNia.Models;
using DravaNia.Views.AuthPages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.WelcomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : ContentPage
    {
        /// <summary>
        /// Filled once in the constructor and never changed afterwards.
        /// </summary>
        public List<WelcomeModel> WelcomeModels { get; set; }
        /// <summary>
        /// Holds the constructor's DeepLink argument, which is passed unchanged to EmailSigninPage
        /// whenever this page is left.
        /// </summary>
        string RefId;
        public WelcomePage(string DeepLink)
        {
            InitializeComponent();
            RefId = DeepLink;
            // Seven entries, so the last index is 6; the literal 6 in NextButton_Clicked and
            // MainCv_PositionChanged must change if slides are added or removed.
            WelcomeModels = new List<WelcomeModel>
            {
                new WelcomeModel()
                {
                    Header ="Play Free Quiz and \nEarn Diamonds",
                    Description1="For every correct answer, user will be \nRewarded with a Diamond.",
                    Description2="Diamonds can be used to enter \nLucky Draw or Spin & Win.",
                    ImgUrl="w1.png"
                },
                 new WelcomeModel()
                {
                    Header ="Enter Lucky Draw \nto win Salt Coins ",
                    Description1="Try your luck for free.",
                    Description2="Winners will be Rewarded \nwith Salt Coins.",
                    ImgUrl="w2.png"
                },
                 new WelcomeModel()
                {
                    Header ="Play Live quiz \n and win Unlimited",
                    Description1="Play live with other users",
                    Description2="Win coins and diamonds \nwith your knowledge",
                    ImgUrl="w7.png"
                },
                  new WelcomeModel()
                {
                    Header ="Lucky Draw tasks \nfor User Ranking",
                    Description1="Earn points from Daily tasks.",
                    Description2="Improve user ranking to unlock \nbetter Rewards and Offers.",
                    ImgUrl="rankanddailytask.png"
                },
                  new WelcomeModel()
                {
                    Header ="Redeem Salt Coin to \nyour favourites",
                    Description1="Choose what you want!",
                    Description2="Redeem Salt Coins as your \nfavourite Gift Cards!",
                    ImgUrl="w5.png"
                },
                  new WelcomeModel()
                {
                    Header ="More Referrals \nMore chance to Win",
                    Description1="Whenever your DR or IR win a lucky draw,\nYou earn 50 % Coin as Referral Reward\n(If entered at least one slot in that Draw)",
                    Description2="DR: Direct referral - Referrals added by you \nIR: Indirect referral - Referrals added by DR's",
                    ImgUrl="w4.png"
                },
                  new WelcomeModel()
                {
                    Header ="You can Learn \nYou can Earn",
                    Description1="Boost your knowledge, Try your luck &\nWin Hand full of surprising rewards.",
                    Description2="Wish you Good Luck. Have a Lucky day!",
                    ImgUrl="logo.png"
                },
            };
            // Set after the list is built, so bindings on this page resolve against its own
            // properties, such as WelcomeModels.
            BindingContext = this;
        }

        private void PrevButton_Clicked(object sender, EventArgs e)
        {
            // Keeps the position from going below the first slide.
            if (MainCv.Position > 0)
            {
                MainCv.Position--;
            }
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {

            // For example, a tap at position 5 moves to 6; a tap at 6 leaves for sign-in instead.
            if (MainCv.Position < 6)
            {
                MainCv.Position++;
            }
            else
            {
                // Replacing MainPage discards the current navigation stack, so the new stack
                // starts at sign-in.
                App.Current.MainPage = new NavigationPage(new EmailSigninPage(RefId));
                await Navigation.PopToRootAsync();

            }
        }

        private async void SkipButton_Clicked(object sender, EventArgs e)
        {
            // Uses the same exit as Next on the last slide, but works from any position.
            App.Current.MainPage = new NavigationPage(new EmailSigninPage(RefId));
            await Navigation.PopToRootAsync();
        }

        private async void MainCv_PositionChanged(object sender, PositionChangedEventArgs e)
        {

            // At the first and last slides, visibility changes only after a 200 ms wait, while
            // middle slides hide both buttons at once. For example, moving from 5 to 6 shows
            // playButton after 200 ms.
            if (MainCv.Position == 0)
            {
                await Task.Delay(200);
                PrevButton2.IsVisible = true;
                playButton.IsVisible = false;
            }
            else if (MainCv.Position == 6)
            {
                await Task.Delay(200);
                PrevButton2.IsVisible = false;
                playButton.IsVisible = true;
            }
            else
            {
                PrevButton2.IsVisible = false;
                playButton.IsVisible = false;
            }
        }
    }
}
