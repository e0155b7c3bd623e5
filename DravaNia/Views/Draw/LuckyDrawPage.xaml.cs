/*
 * Code-behind for a Xamarin.Forms page that owns a LuckyDrawViewModel and pairs its Subscribe and
 * UnSubscribe calls with the page appearing and disappearing.
 */
using DravaNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Draw
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LuckyDrawPage : ContentPage
    {
        public LuckyDrawPage()
        {
            InitializeComponent();

            // Category item templates reach GoToDrawCommand through this page's BindingContext, so
            // it must be LuckyDrawViewModel.
            BindingContext = new LuckyDrawViewModel();
        }

        /// <summary>
        /// Runs on every appearance, so Subscribe can be called many times; each call is balanced
        /// by UnSubscribe in OnDisappearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((LuckyDrawViewModel)BindingContext).Subscribe();
        }

        protected override void OnDisappearing()
        {
            ((LuckyDrawViewModel)BindingContext).UnSubscribe();
            base.OnDisappearing();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
    }
}
