/*
 * Popup page whose refer button opens the platform share sheet with an invitation text built from
 * the current user's referral code and link, both read from the shared profile service.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.Helpers;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace DravaNia.Views.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReferralWarningPopup : PopupPage
    {

        public ReferralWarningPopup()
        {
            InitializeComponent();
        }
        async void ReferButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await ShareFile(StaticApi.profileService.User.MyCode);
        }

        public async Task ShareFile(string Referal)
        {
            // The code passed in is joined with the link read straight from the profile service,
            // so a caller passing another code still shares this user's link.
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = $"Play DravaNia & win hand full of surprising rewards. Learn & Earn for free. Join as my Direct Referral. Use my referral code : " + Referal + " " + StaticApi.profileService.User.MyLink,
                Title = "Copy the referal ID"

            });
        }
    }
}
