using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Loads the XAML and binds every handler below by name, so renaming a handler means
            // renaming it in the XAML too.
            InitializeComponent();
        }
        /// <summary>
        /// Bound to the tap on the "Powered by" label, not to a button. It is async void, so the
        /// catch keeps a failed launch from escaping onto the UI thread.
        /// </summary>
        async void WebButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // SystemPreferred opens the page in an in-app browser view where the platform
                // offers one.
                await Browser.OpenAsync("https://studio.example/", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                // An unexpected error occurred. No browser may be installed on the device.
            }
        }
        async void FbButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://m.facebook.com/examplequizapp/", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                // An unexpected error occurred. No browser may be installed on the device.
            }
        }

        async void YoutubeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://www.youtube.com/channel/YOUR_CHANNEL_ID/featured", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                // An unexpected error occurred. No browser may be installed on the device.
            }
        }

        /// <summary>
        /// Opens the privacy page from the "Terms of Service" row.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://quizapp.example/privacy", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                // An unexpected error occurred. No browser may be installed on the device.
            }
        }

        /// <summary>
        /// Bound to both the designer row and the label inside it.
        /// </summary>
        async void ZenriLiaWeb_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://design.example/", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                // An unexpected error occurred. No browser may be installed on the device.
            }
        }

        async void ZenriLiaMail_Tapped(object sender, EventArgs e)
        {
            // FeatureNotSupportedException must be caught before Exception, or the compiler
            // rejects the later clause as unreachable.
            try
            {
                var message = new EmailMessage
                {
                    Subject = "Enquiry",
                    Body = "",
                    To = new List<string>() { "info@design.example" },
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsException)
            {
                // Email is not supported on this device
            }
            catch (Exception ex)
            {
                // Some other exception occurred
            }
        }
        /// <summary>
        /// Handles the nav bar back button by popping this page off the navigation stack.
        /// </summary>
        async void ImageButton_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        async void SaltWeb_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://quizapp.example/", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                // An unexpected error occurred. No browser may be installed on the device.
            }
        }
        async void SaltMail_Tapped(object sender, EventArgs e)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = "Enquiry",
                    Body = "",
                    To = new List<string>() { "contact@quizapp.example" },
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsException)
            {
                // Email is not supported on this device
            }
            catch (Exception ex)
            {
                // Some other exception occurred
            }
        }
       
    }
}
