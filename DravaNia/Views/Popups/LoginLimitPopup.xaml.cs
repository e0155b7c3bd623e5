/*
 * Popup page that shows an optional caller-supplied detail text in its label and cannot be closed
 * with the hardware back button.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginLimitPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LoginLimitPopup()
        {
            InitializeComponent();
        }
        public LoginLimitPopup(string Detail)
        {
            InitializeComponent();
            DetailLabel.Text = Detail;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }
    }
}
