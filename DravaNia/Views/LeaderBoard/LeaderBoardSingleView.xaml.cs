/*
 * Code-behind for a Xamarin.Forms view whose content is defined only in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.LeaderBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaderBoardSingleView : ContentView
    {
        public LeaderBoardSingleView()
        {
            // Loads the compiled XAML layout into this view.
            InitializeComponent();
        }
    }
}
