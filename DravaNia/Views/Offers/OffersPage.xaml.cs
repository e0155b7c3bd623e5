/*
 * Shows offers through an OffersViewModel it creates itself, loading data into MainCollectionView
 * whenever the page appears and refreshing it when a country is picked.
 */
using System;
using DravaNia.Models;
using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Offers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffersPage : ContentPage
    {
        public OffersPage()
        {
            InitializeComponent();
            BindingContext = new OffersViewModel();
        }

        private async void CountryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker's selected item is read as a Country, and its name and document id are
            // copied to the view model with CalledIndex reset to "-1" before Refresh is awaited.
            Country country = (sender as Picker).SelectedItem as Country;
            (BindingContext as OffersViewModel).Country = country.CountryName;
            (BindingContext as OffersViewModel).CountryDocID = country.DocId;
            (BindingContext as OffersViewModel).CalledIndex = "-1";
            await (BindingContext as OffersViewModel).Refresh();
        }

        protected async override void OnAppearing()
        {
            // GetData is awaited with an empty string and the page's collection view before
            // base.OnAppearing runs.
            await (BindingContext as OffersViewModel).GetData("", MainCollectionView);
            base.OnAppearing();
        }
    }
}
