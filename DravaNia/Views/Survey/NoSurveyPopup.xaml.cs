/*
 * Popup page built on the Rg.Plugins.Popup library; callers can hide its XAML-declared activity
 * indicator through HideLoader.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Survey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoSurveyPopup : PopupPage
    {
        public NoSurveyPopup()
        {
            // Loads the XAML that declares MainActivityIndicator, so HideLoader works only after
            // this constructor runs.
            InitializeComponent();
        }

        public void HideLoader()
        {
            MainActivityIndicator.IsVisible = false;
        }
    }
}
