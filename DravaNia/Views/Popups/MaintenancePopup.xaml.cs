/*
 * Popup page that displays a server message by binding its own XAML to itself.
 */
using DravaNia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenancePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ServerMessage Message { get; set; }
        public MaintenancePopup(ServerMessage serverMessage)
        {
            InitializeComponent();
            Message = serverMessage;
            // Message must be set first: the property raises no change notification, so bindings
            // read it only when the context is assigned.
            BindingContext = this;
        }
    }
}
