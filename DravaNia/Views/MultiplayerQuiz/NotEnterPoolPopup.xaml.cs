/*
 * Code-behind for a popup page whose constructor only loads its layout from the XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NotEnterPoolPopup : PopupPage
{
    public NotEnterPoolPopup()
    {
        InitializeComponent();
    }
}
