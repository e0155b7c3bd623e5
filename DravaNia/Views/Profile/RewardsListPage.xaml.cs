/*
 * Xamarin.Forms page that loads its compiled XAML layout and binds it to a RewardsListViewModel.
 */
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsListPage : ContentPage
    {
        public RewardsListPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model.
            BindingContext = new RewardsListViewModel();
        }
    }
}
