/*
 * Popup page with no logic of its own; its constructor only builds the layout declared in its
 * compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CouldntLoadAdPopup : PopupPage {
        public CouldntLoadAdPopup() {
            InitializeComponent();
        }
    }
}
