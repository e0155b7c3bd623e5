/*
 * Shows a Xamarin.Forms page for picking a location in profile editing. Each constructor builds
 * the XAML view and binds it to a LocationViewModel that wraps the caller's EditProfileViewModel.
 * The image button closes the page.
 */
using DravaNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPopup : ContentPage
    {
        public LocationPopup(EditProfileViewModel editProfileViewModel)
        {
            InitializeComponent();
            this.BindingContext = new LocationViewModel(editProfileViewModel);
        }
        /// <summary>
        /// Same as the first constructor, but also hands the ISO code to the view model.
        /// </summary>
        public LocationPopup(EditProfileViewModel editProfileViewModel, string isoCode)
        {
            InitializeComponent();

            this.BindingContext = new LocationViewModel(editProfileViewModel,isoCode);
        }

        public LocationPopup(EditProfileViewModel editProfileViewModel, string CountryCode,string isoCode)
        {
            InitializeComponent();
            // Both codes pass through unchanged, so the view model decides how they are used.
            this.BindingContext = new LocationViewModel(editProfileViewModel, CountryCode, isoCode);
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Closes the page by popping it off the navigation stack. The handler is async void
            // because event handlers must return void.
            await Navigation.PopAsync();
        }
    }
}
