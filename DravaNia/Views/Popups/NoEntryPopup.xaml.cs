/*
 * Defines a popup page with no logic beyond loading its compiled XAML layout.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoEntryPopup : PopupPage
    {
        public NoEntryPopup()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
