/*
 * Code-behind for the OTP page: the view model is built from the passed string, which is also kept
 * so ChangeNumber can build a fresh page from it. The button handlers replace the app's main page,
 * and a back press first closes the country selector if it is open.
 */
using Newtonsoft.Json;
using DravaNia.Models;
using DravaNia.Services.APIRequest;
using DravaNia.Utils;
using DravaNia.ViewModels;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;

namespace DravaNia.Views.AuthPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtpVerifyPage : ContentPage
    {
        private string Refid;

        public OtpVerifyPage(string deplink)
        {
            InitializeComponent();

            this.BindingContext = new OtpVerifyViewModel(deplink);
            Refid = deplink;
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {

            Application.Current.MainPage = new MainShell(true);

           await Navigation.PopToRootAsync(); 

        }

        async void ChangeNumber(System.Object sender, System.EventArgs e)
        {

            // Replaces the root with a new page instance, so the current view model state is
            // discarded.
            Application.Current.MainPage = new NavigationPage(new OtpVerifyPage(Refid));

            await Navigation.PopToRootAsync();

        }

        protected override bool OnBackButtonPressed()
        {

            // Returning true consumes the press, so it only hides the country selector, and a
            // later press navigates normally.
            if ((this.BindingContext as OtpVerifyViewModel).IsCountryEnabled)
            {
                (this.BindingContext as OtpVerifyViewModel).IsCountryEnabled = false;
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
