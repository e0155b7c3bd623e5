/*
 * Popup page offering two follow-up choices; each button handler first closes every open popup,
 * then shows either the spinner page as a new popup or the lucky draw page.
 */
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using DravaNia.Views.Spinner;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SorryCoinPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SorryCoinPopup()
        {
            InitializeComponent();
        }

        private async void SpinAndWinButton_Clicked(object sender, EventArgs e)
        {
            // Popups are cleared before the spinner is pushed, so it doesn't stack on top of this
            // one.
            await Navigation.PopAllPopupAsync();
            await Navigation.PushPopupAsync(new SpinnerTestPage());
        }

        private async void QuizButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAllPopupAsync();
            // The draw page goes through NavigationHelper rather than being pushed as a popup.
            await NavigationHelper.PushAsync(new Draw.LuckyDrawPage());
        }
    }
}
