/*
 * Shows a login screen bound to a LoginViewModel built from the given id; pressing back blanks the
 * signed-in Firebase user's display name before the usual back handling runs.
 */
using Plugin.FirebaseAuth;
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.AuthPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage(string refid)
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(refid);
        }

        protected override bool OnBackButtonPressed()
        {
            // The profile update is started without awaiting it, so the base back handling runs
            // straight after.
            CrossFirebaseAuth.Current.Instance.CurrentUser.UpdateProfileAsync(
                new UserProfileChangeRequest
                {
                    DisplayName = ""
                });
            return base.OnBackButtonPressed();
        }
    }
}
