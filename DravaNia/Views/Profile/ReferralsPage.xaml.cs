/*
 * Shows the referrals screen, shares the embedded view's binding context, can open on the second
 * tab, and sends its two buttons to a warning popup or a details page.
 */
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using DravaNia.Resources;
using DravaNia.ViewModels.Profile;
using DravaNia.Views.Popups;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferralsPage : ContentPage
    {
        public ReferralsPage(bool IsDirect = true)
        {
            InitializeComponent();
            // The page takes the binding context already set on MainView, so page bindings and the
            // embedded view use the same object.
            BindingContext = MainView.BindingContext;
            if (!IsDirect)
            {
                // Index 1 is the second tab; the default IsDirect of true keeps the tab MainView
                // selects itself.
                MainView.MainTab.SelectedIndex = 1;
            }
        }

        

        private async void Refer_Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new ReferralWarningPopup());
        }

        private async void KnowMore_Button_Clicked(object sender, EventArgs e)
        {
            await NavigationHelper.PushAsync(new KnowMorePage());
        }
    }
}
