/*
 * Popup page that plays the spin-wheel result sound through the shared sound manager each time it
 * appears.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.Helpers;

namespace DravaNia.Views.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SlotConfirmedPopup : PopupPage
    {

        public SlotConfirmedPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The sound starts before the base appearing logic runs.
            StaticApi.SoundManagerObj.PlaySoundForSpinWheelResultPopUp();
            base.OnAppearing();
        }
	}
}
