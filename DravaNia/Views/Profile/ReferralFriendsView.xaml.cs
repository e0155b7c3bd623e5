/*
 * Builds the XAML view, binds it to a new ReferralFriendsViewModel, and exposes its named tab view
 * through a public field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferralFriendsView : ContentView
    {
        public Xamarin.CommunityToolkit.UI.Views.TabView MainTab;
        public ReferralFriendsView()
        {
            InitializeComponent();
            BindingContext = new ViewModels.ReferralFriendsViewModel();
            // This must follow InitializeComponent, which assigns MainTV; earlier it would still
            // be null.
            MainTab = MainTV;
        }
    }
}
