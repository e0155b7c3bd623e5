/*
 * Shows a popup page whose XAML controls bind to a new RankListPopUpViewModel.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DravaNia.ViewModels;


namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankListPopUp : PopupPage
    {
        public RankListPopUp()
        {
            InitializeComponent();
            // Each popup instance creates its own view model, so no state carries over between
            // openings.
            BindingContext = new RankListPopUpViewModel();
        }
    }
}
