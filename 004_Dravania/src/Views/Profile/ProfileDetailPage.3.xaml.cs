using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileDetailPage : ContentPage
    {
        public ProfileDetailPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns the XAML-named fields
            // UserProfilePic, MusicSwitch and LogoutButton; before that call they are null.
            BuildLayout();
        }

        private void BuildLayout()
        {
            // Paths resolve against the page's inherited BindingContext; a mistyped path does not
            // throw, it only leaves the value unset.
            UserProfilePic.SetBinding(Image.SourceProperty, "profileService.User.ImageUrl");
            UserProfilePic.GestureRecognizers.Add(CommandTap("RankDetailsPopUpCommand"));

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, "profileService.User.Name");
            nameLabel.GestureRecognizers.Add(CommandTap("RankDetailsPopUpCommand"));

            var directReferralsLabel = new Label();
            directReferralsLabel.GestureRecognizers.Add(CommandTap("DRCommand"));
            directReferralsLabel.SetBinding(Label.TextProperty, "profileService.User.DirectReferralsCount");

            var indirectReferralsLabel = new Label();
            indirectReferralsLabel.GestureRecognizers.Add(CommandTap("IRCommand"));
            indirectReferralsLabel.SetBinding(Label.TextProperty, "profileService.User.InDirectReferralsCount");

            // Assigning Content replaces the whole XAML-built tree, so the XAML-named views are
            // moved into this layout instead of being recreated.
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        Detached(UserProfilePic),
                        nameLabel,
                        directReferralsLabel,
                        indirectReferralsLabel,
                        CommandButton("Share", "ShareCommand"),
                        CommandButton("Know More", "KnowMoreCommand"),
                        CommandButton("Rewards", "RewardsCommand"),
                        CommandButton("Edit Account", "EditAccountCommand"),
                        CommandButton("About", "AboutCommand"),
                        CommandButton("Help", "HelpCommand"),
                        Detached(MusicSwitch),
                        Detached(LogoutButton)
                    }
                }
            };
        }

        private static TapGestureRecognizer CommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static Button CommandButton(string text, string commandPath)
        {
            var button = new Button { Text = text };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        /// <summary>
        /// A view can have only one parent, so it leaves its current layout before joining another.
        /// It returns the same instance so it can be used inline in a collection initializer.
        /// </summary>
        private static View Detached(View view)
        {
            if (view.Parent is Layout<View> parent)
                parent.Children.Remove(view);
            return view;
        }
    }
}
