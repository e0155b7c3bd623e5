/*
 * Page code-behind that gives itself a fresh CategoryListViewModel, reloads the categories
 * whenever the country picker selection changes, and pairs the view model's Subscribe and
 * UnSubscribe calls with the page appearing and disappearing.
 */
namespace DravaNia.Views.Home
{
    using DravaNia.ViewModels;
    using System;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryListPage : ContentPage
    {
        public CategoryListPage()
        {
            InitializeComponent();
            // Each page instance owns its own view model, so no category state is shared between
            // pages.
            BindingContext = new CategoryListViewModel();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Loading state, the cleared list and the reset index are all set before GetData is
        /// awaited, so the previous country's categories never show while new data loads.
        /// </summary>
        private async void CountryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            (BindingContext as CategoryListViewModel).CurrentState = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            (BindingContext as CategoryListViewModel).Categories.Clear();
            (BindingContext as CategoryListViewModel).CalledIndex = "-1";
            await (BindingContext as CategoryListViewModel).GetData();
        }
        protected override void OnAppearing()
        {
            ((CategoryListViewModel)BindingContext).Subscribe();
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            ((CategoryListViewModel)BindingContext).UnSubscribe();
            base.OnDisappearing();
        }
    }
}
