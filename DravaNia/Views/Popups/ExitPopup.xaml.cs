/*
 * Popup page that loads its compiled XAML and binds it to an ExitViewModel built from the
 * constructor's arguments.
 */
using Rg.Plugins.Popup.Pages;
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExitPopup : PopupPage
    {
        public ExitPopup(bool isForfiet, LiveQuiz.Common.Game.GameHubClient gameClient)
        {
            InitializeComponent();
            // The page keeps neither argument itself and only passes both to the view model.
            BindingContext = new ExitViewModel(isForfiet, gameClient);
        }
    }
}
