/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DesignerPage : ContentPage
    {
        public DesignerPage()
        {
            // Builds the XAML-defined controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
