/*
 * Compiled XAML page whose bindings resolve against a view model built from the passed reference
 * ID.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.AuthPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailSigninPage : ContentPage
    {
        public EmailSigninPage(string refID)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the page's bindings attach to this view model.
            this.BindingContext = new ViewModels.EmailSigninViewModel(refID);
        }
    }
}
