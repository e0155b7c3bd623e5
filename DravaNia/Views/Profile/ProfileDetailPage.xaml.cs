/*
 * Builds the profile screen in code: a header with picture, name, rank and points, two referral
 * count rows, share and details buttons, and a settings card with a music switch and menu rows.
 * Controls bind by string path, so paths such as profileService.User.Name or ShareCommand must
 * exist on ProfileDetailViewModel, which the constructor sets only after the tree is built. Logout
 * asks for confirmation and then ends push, Google and Firebase sessions before swapping the main
 * page for the sign-in page. Small static factories build the repeated rows, tap gestures and
 * lines, and read styles and colors from the application resources.
 */
using DravaNia.Helpers;
using static DravaNia.Helpers.StaticApi;
using DravaNia.ViewModels;
using Plugin.FirebaseAuth;
using Plugin.FirebasePushNotification;
using Plugin.GoogleClient;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.Views.AuthPages;
using DravaNia.Views.ContentViews;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileDetailPage : ContentPage
    {
        // The page has no XAML: InitializeComponent below builds it in code and sets these.
        private ProfileDetailPage ProfileDetailPageObject;
        /// <summary>
        /// These hold controls that InitializeComponent creates, so they stay null until the
        /// constructor has run it.
        /// </summary>
        private Image UserProfilePic;
        private ImageButton LogoutButton;
        private Switch MusicSwitch;

        public ProfileDetailPage()
        {
            InitializeComponent();

            // Setting the context here passes it down to every child view, so the bindings already
            // attached in the tree now find their values and commands.
            BindingContext = new ProfileDetailViewModel();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Uses the parameterless constructor, which opens EditProfileViewModel with true.
            await Navigation.PushAsync(new EditProfilePage());
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void LogoutButton_Clicked(object sender, EventArgs e)
        {
            // True only when "yes" is chosen.
            var answer = await DisplayAlert("Confirm", "Are you sure you want to logout? Only 4 logouts are available in a day.", "yes", "no");
            if (answer)
            {
                // This also drops the per-user topic that HomePage subscribes to with the user's
                // Uid.
                CrossFirebasePushNotification.Current.UnsubscribeAll();
                // Removes every value the app has saved in Application.Current.Properties, not
                // only those of the signed-in user.
                Application.Current.Properties.Clear();
                // Google sign-out can throw, for example when no Google session exists; the error
                // is ignored so the remaining sign-out steps still run.
                try
                {
                    CrossGoogleClient.Current.Logout();
                }
                catch (System.Exception)
                {
                }

                // Overwrites the API token with a placeholder so the previous user's token is no
                // longer set on the client.
                ApiClient.SetToken("wrong");
                // The profile service is static and lives beyond this page, so its user is cleared
                // here.
                StaticApi.profileService.User.Username = "";
                CrossFirebaseAuth.Current.Instance.SignOut();
                // A new navigation root replaces the whole stack, so Back cannot return to
                // signed-in pages.
                Application.Current.MainPage = new NavigationPage(new EmailSigninPage(""));
                await Navigation.PopToRootAsync();
            }
        }

        private void MusicSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // e.Value is the switch's new state. Because IsToggled is bound to MusicButtonStatus,
            // a change coming from the view model also raises Toggled and reaches this call.
            SoundManagerObj.EnableOrDisableSound(e.Value);
        }

        /// <summary>
        /// Builds the whole view tree in code; the string binding paths resolve once the page's
        /// BindingContext is set.
        /// </summary>
        private void InitializeComponent()
        {
            ProfileDetailPageObject = this;

            Resources = new ResourceDictionary
            {
                new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#181D27") }
                    }
                }
            };
            BackgroundColor = Color.FromHex("#F0F4FD");

            // Navigation bar
            var navBar = new StackLayout { Style = GetStaticResource<Style>("NavBarStyle") };
            navBar.Children.Add(new Label
            {
                Style = GetStaticResource<Style>("NavLabelStyle"),
                Text = "Profile"
            });

            // Profile header
            UserProfilePic = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 100
            };
            UserProfilePic.SetBinding(Image.SourceProperty, "profileService.User.ImageUrl");
            UserProfilePic.GestureRecognizers.Add(CreateTapGesture("RankDetailsPopUpCommand"));

            var nameLabel = new Label
            {
                FontFamily = "Bold",
                FontSize = 16,
                TextColor = Color.FromHex("#181D27"),
                VerticalOptions = LayoutOptions.End
            };
            nameLabel.SetBinding(Label.TextProperty, "profileService.User.Name");
            nameLabel.GestureRecognizers.Add(CreateTapGesture("RankDetailsPopUpCommand"));

            var summaryLayout = new StackLayout { Spacing = 0 };
            summaryLayout.Children.Add(CreateSummaryLabel("Rank : ", "profileService.User.RankTitle"));
            summaryLayout.Children.Add(CreateSummaryLabel("Points : ", "profileService.User.ExperiencePoints"));

            var knowMoreLabel = new Label
            {
                FontFamily = "Bold",
                Text = "Know more..",
                TextColor = Color.FromHex("#F64C66")
            };
            knowMoreLabel.GestureRecognizers.Add(CreateTapGesture("RankDetailsPopUpCommand"));

            var userInfoLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            userInfoLayout.Children.Add(nameLabel);
            userInfoLayout.Children.Add(summaryLayout);
            userInfoLayout.Children.Add(knowMoreLabel);

            LogoutButton = new ImageButton
            {
                Padding = new Thickness(8),
                BackgroundColor = Color.White,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "logout.png",
                WidthRequest = 40
            };
            LogoutButton.Clicked += LogoutButton_Clicked;

            var headerLayout = new StackLayout
            {
                Padding = new Thickness(20, 0),
                Orientation = StackOrientation.Horizontal
            };
            headerLayout.Children.Add(UserProfilePic);
            headerLayout.Children.Add(userInfoLayout);
            headerLayout.Children.Add(LogoutButton);

            // Referrals
            var referralsTitle = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(25, 20, 25, 0),
                FontFamily = "Bold",
                FontSize = 16,
                Text = "Your Referrals",
                TextColor = Color.FromHex("#545454")
            };

            var earnLabel = new Label
            {
                FontFamily = "Bold",
                FontSize = 12,
                Text = "Add friends and Earn ",
                TextColor = GetStaticResource<Color>("ThemeColor")
            };
            var earnLayout = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };
            earnLayout.Children.Add(earnLabel);
            earnLayout.Children.Add(new Image
            {
                HeightRequest = 12,
                Source = "coin.png",
                WidthRequest = 12
            });

            var referButton = new Button
            {
                Background = new SolidColorBrush(Color.FromHex("#11C300")),
                BackgroundColor = Color.FromHex("#11C300"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetStaticResource<Style>("ThemeButton"),
                Text = "Refer a friend"
            };
            referButton.SetBinding(Button.CommandProperty, "ShareCommand");
            Grid.SetColumn(referButton, 0);

            var detailsButton = new Button
            {
                Background = new SolidColorBrush(Color.White),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#11C300"),
                BorderWidth = 1,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetStaticResource<Style>("ThemeButton"),
                Text = "Details",
                TextColor = Color.FromHex("#11C300")
            };
            detailsButton.SetBinding(Button.CommandProperty, "KnowMoreCommand");
            Grid.SetColumn(detailsButton, 1);

            var buttonsGrid = new Grid
            {
                Padding = new Thickness(20, 10, 20, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            buttonsGrid.Children.Add(referButton);
            buttonsGrid.Children.Add(detailsButton);

            var profileLayout = new StackLayout();
            profileLayout.Children.Add(headerLayout);
            profileLayout.Children.Add(referralsTitle);
            profileLayout.Children.Add(CreateLine());
            profileLayout.Children.Add(CreateReferralRow("DRCommand", "Total DR", "profileService.User.DirectReferralsCount", new Thickness(25, 5)));
            profileLayout.Children.Add(CreateLine());
            profileLayout.Children.Add(CreateReferralRow("IRCommand", "Total IR", "profileService.User.InDirectReferralsCount", new Thickness(25, 5, 25, 20)));
            profileLayout.Children.Add(earnLayout);
            profileLayout.Children.Add(buttonsGrid);

            // Settings
            MusicSwitch = new Switch();
            MusicSwitch.SetBinding(Switch.IsToggledProperty, new Binding("BindingContext.MusicButtonStatus", source: this));
            MusicSwitch.Toggled += MusicSwitch_Toggled;

            var onState = new VisualState
            {
                Name = "On",
                Setters =
                {
                    new Setter { Property = Switch.ThumbColorProperty, Value = Color.FromHex("#FF6E31") },
                    new Setter { Property = Switch.OnColorProperty, Value = Color.FromHex("#FAAB78") }
                }
            };
            var offState = new VisualState
            {
                Name = "Off",
                Setters =
                {
                    new Setter { Property = Switch.ThumbColorProperty, Value = Color.FromHex("#878787") },
                    new Setter { Property = Switch.OnColorProperty, Value = Color.FromHex("#E1E1E1") }
                }
            };
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(onState);
            commonStates.States.Add(offState);
            VisualStateManager.GetVisualStateGroups(MusicSwitch).Add(commonStates);

            var musicLayout = new StackLayout
            {
                Padding = new Thickness(0, 15),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            musicLayout.Children.Add(MusicSwitch);
            musicLayout.Children.Add(new Label
            {
                FontFamily = "Bold",
                FontSize = 16,
                Text = "Music Off/On",
                TextColor = Color.Black
            });

            var menuLayout = new StackLayout();
            menuLayout.Children.Add(musicLayout);
            menuLayout.Children.Add(CreateMenuRow("RewardsCommand", new Image { HeightRequest = 35, Source = "star.png" }, "Rewards"));
            menuLayout.Children.Add(CreateMenuRow("EditAccountCommand", new Image { HeightRequest = 35, Source = "edit.png" }, "Edit Account Details"));
            menuLayout.Children.Add(CreateMenuRow("AboutCommand", new Image { Aspect = Aspect.AspectFill, HeightRequest = 35, Source = "About.png", WidthRequest = 35 }, "About"));
            menuLayout.Children.Add(CreateMenuRow("HelpCommand", new Image { HeightRequest = 35, Source = "headphone.png" }, "Help"));

            var menuFrame = new Frame
            {
                Margin = new Thickness(10),
                Padding = new Thickness(20),
                CornerRadius = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = menuLayout
            };

            var settingsLayout = new StackLayout
            {
                Background = new SolidColorBrush(Color.FromHex("#F0F4FD")),
                BackgroundColor = Color.FromHex("#F0F4FD"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            settingsLayout.Children.Add(menuFrame);

            var contentLayout = new StackLayout();
            contentLayout.Children.Add(profileLayout);
            contentLayout.Children.Add(settingsLayout);

            var contentFrame = new Frame
            {
                Padding = new Thickness(0, 20, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentLayout
            };

            var rootLayout = new StackLayout { Spacing = 0 };
            rootLayout.Children.Add(navBar);
            rootLayout.Children.Add(new CoinView());
            rootLayout.Children.Add(contentFrame);

            Content = new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = rootLayout
            };
        }

        /// <summary>
        /// Serves both styles and colors, for example GetStaticResource&lt;Color&gt;("ThemeColor")
        /// for the earn label.
        /// </summary>
        private static T GetStaticResource<T>(string key)
        {
            // Throws if the key is absent from the application-level resources or holds another
            // type, so every key used here must exist there before the page is built.
            return (T)Application.Current.Resources[key];
        }

        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The path resolves against the binding context the recognizer inherits from the view
            // it is attached to, so the command must live on the page's binding context.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tapGesture;
        }

        /// <summary>
        /// For example, ("Points : ", "profileService.User.ExperiencePoints") shows the fixed
        /// caption followed by the bound points value in bold spans.
        /// </summary>
        private static Label CreateSummaryLabel(string caption, string valuePath)
        {
            var valueSpan = new Span { FontFamily = "Bold" };
            // Only the value is bound; the caption span stays fixed so "Rank : " and the value
            // render in one label.
            valueSpan.SetBinding(Span.TextProperty, valuePath);

            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = caption });
            formattedText.Spans.Add(valueSpan);

            return new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = Color.FromHex("#6B6B77"),
                VerticalOptions = LayoutOptions.Start,
                FormattedText = formattedText
            };
        }

        /// <summary>
        /// Its look comes only from the application's LineStyle resource, plus 10 units of space
        /// above and below.
        /// </summary>
        private static BoxView CreateLine()
        {
            return new BoxView
            {
                Margin = new Thickness(0, 10),
                Style = GetStaticResource<Style>("LineStyle")
            };
        }

        /// <summary>
        /// The two referral rows differ only in command, caption, count path and padding; the IR
        /// row passes 20 bottom padding to leave room before the earn line.
        /// </summary>
        private static StackLayout CreateReferralRow(string commandPath, string caption, string countPath, Thickness padding)
        {
            var row = new StackLayout
            {
                Padding = padding,
                Orientation = StackOrientation.Horizontal
            };
            // The row has no command of its own; TouchEffect supplies the tap, and 0.98 shrinks it
            // by 2% while pressed as feedback.
            row.SetBinding(TouchEffect.CommandProperty, commandPath);
            TouchEffect.SetPressedScale(row, 0.98);

            row.Children.Add(new Label
            {
                FontFamily = "Bold",
                FontSize = 16,
                Text = caption,
                TextColor = Color.FromHex("#6B6B77")
            });

            var countLabel = new Label
            {
                FontFamily = "Bold",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.FromHex("#F64561")
            };
            // The count sits at the right edge because EndAndExpand takes up the row's remaining
            // width.
            countLabel.SetBinding(Label.TextProperty, countPath);
            row.Children.Add(countLabel);

            return row;
        }

        /// <summary>
        /// The caller builds the icon, so each menu row can size its image differently, such as the
        /// About icon with its fixed width and AspectFill.
        /// </summary>
        private static StackLayout CreateMenuRow(string commandPath, Image icon, string text)
        {
            var row = new StackLayout
            {
                Padding = new Thickness(0, 15),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Start
            };
            row.SetBinding(TouchEffect.CommandProperty, commandPath);
            TouchEffect.SetPressedScale(row, 0.98);

            // Children are laid out left to right: icon, caption, then the arrow pushed to the
            // end.
            row.Children.Add(icon);
            row.Children.Add(new Label
            {
                FontFamily = "Bold",
                FontSize = 16,
                Text = text,
                TextColor = Color.FromHex("#6B6B77"),
                VerticalOptions = LayoutOptions.Center
            });

            // Rotating 180 degrees turns the back arrow into a forward-pointing chevron.
            var arrow = new Image
            {
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Rotation = 180,
                Source = "backarrow.png",
                VerticalOptions = LayoutOptions.Center
            };
            IconTintColorEffect.SetTintColor(arrow, Color.FromHex("#ABABAB"));
            // The tint color set above has no visible effect until this router effect is attached.
            arrow.Effects.Add(new IconTintColorEffectRouter());
            // The arrow is added last so EndAndExpand places it at the far right of the row.
            row.Children.Add(arrow);

            return row;
        }
    }
}
