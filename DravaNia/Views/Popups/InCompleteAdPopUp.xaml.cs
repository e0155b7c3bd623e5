/*
 * Popup page, built on Rg.Plugins.Popup, whose button handler closes the popup through
 * NavigationHelper.
 */
using Rg.Plugins.Popup.Pages;
using DravaNia.Helpers;
using System;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InCompleteAdPopUp : PopupPage
    {
        public InCompleteAdPopUp()
        {
            // Loads the compiled XAML layout for this popup.
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            NavigationHelper.PopPopupAsync();
        }
    }
}
