/*
 * Builds its own view model, binds the page to it, and hands the back-button click off to
 * NavigationHelper.PopAsync.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using DravaNia.Models;
using DravaNia.Helpers;
using DravaNia.ViewModels;

namespace DravaNia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnowMorePage : ContentPage
    {
        KnowMoreViewModel ViewModel;

        public KnowMorePage()
        {
            InitializeComponent();

            ViewModel = new KnowMoreViewModel();

            // Bindings declared in XAML resolve against this view model once it is set as the
            // context.
            BindingContext = ViewModel;
        }

        /// <summary>
        /// Event handlers must return void, so this method awaits the pop inside itself.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationHelper.PopAsync();
        }
    }
}
