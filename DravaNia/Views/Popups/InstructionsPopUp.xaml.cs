/*
 * Popup page that passes its instruction type and optional object to a new view model, which
 * becomes the binding context for its XAML layout.
 */
using CommonXF.Logger;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using DravaNia.Models;
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionsPopUp : PopupPage
    {
        public InstructionsPopUp( string InstructionType, object obj = null)
        {
            InitializeComponent();
            // Set after InitializeComponent, once the XAML elements and their bindings exist.
            BindingContext = new InstructionsPopUpViewModel(InstructionType, obj);
        }
    }
}
