/*
 * Shows a view whose two click handlers each open a new popup over the current page, one for
 * AddCoinPopup and one for AddDiamondPopup.
 */
using Rg.Plugins.Popup.Extensions;
using DravaNia.Views.Popups;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoinView : ContentView
    {
        public CoinView()
        {
            InitializeComponent();
        }

        private async void Coin_Clicked(object sender, EventArgs e)
        {
            // PushPopupAsync is the Rg.Plugins.Popup extension on this view's Navigation, so each
            // click pushes a fresh popup.
            await Navigation.PushPopupAsync(new AddCoinPopup());
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new AddDiamondPopup());
        }
    }
}
