/*
 * Code-behind for a compiled XAML content view whose constructor only loads its markup.
 */
using DravaNia.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.LifeLineCards {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClaimedCardsPage : ContentView {
		public ClaimedCardsPage() {
			// Builds the XAML-defined child elements; without this call the view renders empty.
			InitializeComponent();
		}
	}
}
