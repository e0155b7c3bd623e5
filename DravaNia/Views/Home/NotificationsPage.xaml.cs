using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
            // The list loads as soon as the view model is built; more pages follow as the list
            // scrolls.
            BindingContext = new NotificationsViewModel();
        }
    }
}
