/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnowMorePageSingleView : ContentView
    {
        public KnowMorePageSingleView()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
