/*
 * Popup page whose two buttons each close every open popup and then open another page: a spinner
 * page as a new popup, or a category list page through NavigationHelper.
 */
using DravaNia.Helpers;
using DravaNia.Views.Home;
using DravaNia.Views.Spinner;
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SorryDiamondPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SorryDiamondPopup()
        {
            InitializeComponent();
        }


        private async void SpinAndWinButton_Clicked(object sender, EventArgs e)
        {
            // Clearing the whole popup stack first, this popup included, leaves the spinner as the
            // only popup on screen.
            await Navigation.PopAllPopupAsync();
            await Navigation.PushPopupAsync(new SpinnerTestPage());
        }

        private async void QuizButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAllPopupAsync();
            await NavigationHelper.PushAsync(new CategoryListPage());
        }
    }
}
