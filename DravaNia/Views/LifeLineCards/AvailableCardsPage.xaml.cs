/*
 * A reusable content view whose layout comes entirely from its compiled XAML markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.LifeLineCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableCardsPage : ContentView
    {
        public AvailableCardsPage()
        {
            // Builds the XAML-declared elements, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
