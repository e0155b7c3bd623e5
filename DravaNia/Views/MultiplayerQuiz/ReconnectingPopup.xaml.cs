/*
 * Popup page bound to its own new ReconnectingViewModel that the user cannot dismiss with the back
 * button.
 */
namespace DravaNia.Views.MultiplayerQuiz;

using Rg.Plugins.Popup.Pages;
using DravaNia.ViewModels;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ReconnectingPopup : PopupPage
{
    public ReconnectingPopup()
    {
        this.InitializeComponent();
        this.BindingContext = new ReconnectingViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the press as handled, so the default back action that would close
        // the popup does not run.
        return true;
    }
}
