/*
 * Code-behind for a build-time-compiled XAML content view; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountView : ContentView
    {
		public AccountView()
		{
			InitializeComponent();
		}
	}
}
