/*
 * Code-behind for a page that binds to an MQuizTypesPageViewModel and reloads its data each time
 * the page appears.
 */
using DravaNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz.Listings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MQuizTypesListPage : ContentPage
    {
        public MQuizTypesListPage()
        {
            BindingContext = new MQuizTypesPageViewModel();

            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // BindingContext must still be an MQuizTypesPageViewModel here, or the cast yields
            // null; base.OnAppearing runs only after GetData finishes.
            await (BindingContext as MQuizTypesPageViewModel).GetData();
            base.OnAppearing();
        }

        
    }
}
