/*
 * Shows two leaderboards on one page, each bound to its own view model built from a different
 * ranking key, and goes back to the previous page when the image button is clicked.
 */
using DravaNia.Helpers;
using DravaNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.LeaderBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaderBoardOfUserRankPage : ContentPage
    {
        LeaderBoardOfUserRankViewModel UserRankViewModel;
        LeaderBoardOfUserRankViewModel SaltCoinsViewModel;

        public LeaderBoardOfUserRankPage()
        {
            InitializeComponent();

            UserRankViewModel = new LeaderBoardOfUserRankViewModel("ExperiencePoints");
            SaltCoinsViewModel = new LeaderBoardOfUserRankViewModel("SaltCoins");

            // UserRankView and SaltCoinsView come from the XAML, so these assignments only work
            // after InitializeComponent has run.
            UserRankView.BindingContext = UserRankViewModel;
            SaltCoinsView.BindingContext = SaltCoinsViewModel;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // The handler is async void to fit the Clicked event signature, so nothing awaits it
            // and nothing here catches an exception from PopAsync.
            await NavigationHelper.PopAsync();
        }
    }
}
