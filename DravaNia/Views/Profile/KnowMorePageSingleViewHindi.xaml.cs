/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnowMorePageSingleViewHindi : ContentView
    {
        public KnowMorePageSingleViewHindi()
        {
            // Builds the XAML-declared controls; named elements remain null until this call.
            InitializeComponent();
        }
    }
}
