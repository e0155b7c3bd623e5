/*
 * Code-behind for a page showing one offer. Both constructors build the view model from the offer,
 * and the two-argument one also fills the coupon and pin labels, which the copy handlers later put
 * on the clipboard.
 */
using DravaNia.Models;
using DravaNia.ViewModels;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Offers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferDetailPage : ContentPage
    {
        public OfferDetailPage(Offer offer)
        {
            InitializeComponent();
            BindingContext = new OfferDetailViewModel(offer);
            // This form never writes CouponLabel.Text in code, and it hides the coupon copy
            // button.
            CopyCouponButton.IsVisible = false;
        }
        public OfferDetailPage(Offer offer,bool isclaimable)
        {
            InitializeComponent();
            CouponLabel.Text = offer.Coupon;
            // The pin frame is made visible only when the offer has a pin.
            if(offer.Pin != null)
            {
                PinFrame.IsVisible = true;
                PinLabel.Text = offer.Pin;
            }
            BindingContext = new OfferDetailViewModel(offer,isclaimable);
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
           
        }
        private async void CopyCouponButton_Clicked(object sender, EventArgs e)
        {
            // Copies the label text set by the two-argument constructor.
            await Clipboard.SetTextAsync(CouponLabel.Text);
        }
        private async void CopyPinButton_Clicked(object sender, EventArgs e)
        {
            await Clipboard.SetTextAsync(PinLabel.Text);
            // Only the pin copy shows a confirmation, a two-second snack bar on the app's main
            // page.
            await Application.Current.MainPage.DisplaySnackBarAsync(
             "Code Copied",
             "ok",
             null,
             TimeSpan.FromSeconds(2));
        }
    }
}
