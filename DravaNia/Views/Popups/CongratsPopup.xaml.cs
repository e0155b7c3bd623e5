/*
 * Popup page that shows a reward count with a coin or diamond image, or an offer message, and
 * plays a sound each time it appears.
 */
using Rg.Plugins.Popup.Pages;
using DravaNia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CongratsPopup : PopupPage
    {
        public CongratsPopup(string Count, bool IsSaltCoin)
        {
            InitializeComponent();
            CountLabel.Text = Count;
            // Any false IsSaltCoin replaces the XAML coin image with the diamond.
            if (!IsSaltCoin)
            {
                CoinImage.Source = "Diamond.png";
            }
        }

        public CongratsPopup() 
        {

            InitializeComponent();
            // This constructor leaves the count label untouched and only reveals the offer.
            OfferLabel.IsVisible = true;

        }

        protected override void OnAppearing()
        {
            StaticApi.SoundManagerObj.PlaySoundForSpinWheelResultPopUp();

            base.OnAppearing();
        }
    }
}
