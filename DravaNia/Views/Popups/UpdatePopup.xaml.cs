/*
 * Popup prompting an app update: its button opens the app's store page, while back presses and the
 * hidden close button keep it from being dismissed those ways.
 */
using Plugin.LatestVersion;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePopup : PopupPage
    {
        public UpdatePopup()
        {
            InitializeComponent();
            CloseButton.IsVisible = false;
        }

        private async void UpdateButton_Clicked(object sender, EventArgs e)
        {
            await CrossLatestVersion.Current.OpenAppInStore();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so it does not close the popup.
            return true;
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
