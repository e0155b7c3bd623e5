/*
 * Popup page without behaviour in code; its constructor only loads the compiled XAML that defines
 * everything it shows.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPopup : PopupPage {
        public ErrorPopup() {
            InitializeComponent();
        }
    }
}
