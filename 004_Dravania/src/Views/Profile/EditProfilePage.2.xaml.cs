using Rg.Plugins.Popup.Extensions;
using DravaNia.Popups;
using DravaNia.ViewModels;
using DravaNia.ViewModels.BaseViewModels;
using DravaNia.Views.Account;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        public EditProfilePage()
        {
            // Builds the page from its compiled XAML; named controls stay null until this runs.
            InitializeComponent();       
        }
    }
}
