/*
 * Backs the profile screen with one command per action, each wrapping a single navigation push,
 * popup push or browser open, and stores the result of CheckAudioEnabled once at construction.
 * Every command is built with allowsMultipleExecutions false, so a command cannot start again
 * while its previous run is still awaiting. The two referral commands share NavRefs and differ
 * only in the flag passed to ReferralsPage. The help command opens the URL held on the loaded
 * profile user, and ShareFile builds its text from the given code and the user's own link.
 */
using DravaNia.Helpers;
using DravaNia.Views.Popups;
using DravaNia.Views.Profile;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class ProfileDetailViewModel : BaseViewModel
    {
        public AsyncCommand RewardsCommand { get; }
        public AsyncCommand EditAccountCommand { get; }
        public AsyncCommand HelpCommand { get; }
        public AsyncCommand KnowMoreCommand { get; }
        public AsyncCommand ShareCommand { get; }
        public AsyncCommand DRCommand { get; }
        public AsyncCommand IRCommand { get; }
        public AsyncCommand AboutCommand { get; }
        public AsyncCommand RankDetailsPopUpCommand { get; }

        /// <summary>
        /// Set once in the constructor and raises no change notification, so later audio changes do
        /// not reach the view unless the property is set again.
        /// </summary>
        public bool MusicButtonStatus { get; set; }

        public ProfileDetailViewModel()
        {
            RewardsCommand = new AsyncCommand(() => NavRewards(), allowsMultipleExecutions: false);
            ShareCommand = new AsyncCommand(() => ShareButton(), allowsMultipleExecutions: false);
            DRCommand = new AsyncCommand(() => NavRefs(true), allowsMultipleExecutions: false);
            IRCommand = new AsyncCommand(() => NavRefs(false), allowsMultipleExecutions: false);
            EditAccountCommand = new AsyncCommand(() => NavAccount(), allowsMultipleExecutions: false);
            HelpCommand = new AsyncCommand(() => OpenSite(), allowsMultipleExecutions: false);
            KnowMoreCommand = new AsyncCommand(() => KnowMore(), allowsMultipleExecutions: false);
            AboutCommand = new AsyncCommand(() => NavAbout(), allowsMultipleExecutions: false);
            RankDetailsPopUpCommand = new AsyncCommand(() => GoToRankDetailsPopUp(), allowsMultipleExecutions: false);

            MusicButtonStatus = StaticApi.SoundManagerObj.CheckAudioEnabled();
        }

        public async Task GoToRankDetailsPopUp()
        {
            await NavigationHelper.PushPopupAsync(new RankListPopUp());
        }

        private async Task NavAbout()
        {
            await NavigationHelper.PushAsync(new AboutPage());
        }

        private async Task KnowMore()
        {
            await NavigationHelper.PushAsync(new KnowMorePage());
        }

        private async Task OpenSite()
        {
            await Browser.OpenAsync(StaticApi.profileService.User.Url);
        }

        private async Task NavAccount()
        {
            await NavigationHelper.PushAsync(new EditProfilePage());
        }

        /// <summary>
        /// Wraps the profile fetch in the Loading and Success states; the state reaches Success
        /// only if GetProfileData completes without throwing.
        /// </summary>
        private async Task GetData()
        {
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            await StaticApi.profileService.GetProfileData();
            CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
        }

        private async Task NavRewards()
        {
            await NavigationHelper.PushAsync(new Views.Profile.RewardsListPage());
        }


        private async Task NavRefs(bool IsDR)
        {
            await NavigationHelper.PushAsync(new Views.Profile.ReferralsPage(IsDR));
        }

        private async Task ShareButton()
        {
            await NavigationHelper.PushPopupAsync(new ReferralWarningPopup());
        }


        /// <summary>
        /// Opens the platform share sheet with a message that embeds the given referral code
        /// followed by the current user's MyLink.
        /// </summary>
        public async Task ShareFile(string Referal)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = $"Play DravaNia & win hand full of surprising rewards. Learn & Earn for free. Join as my Direct Referral. Use my referral code : {Referal} {StaticApi.profileService.User.MyLink}",
                Title = "Copy the referal ID"
            });
        }
    }
}
