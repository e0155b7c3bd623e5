/*
 * Creates one view model per page instance and makes it the binding context, then subscribes it
 * each time the page appears and unsubscribes it each time the page disappears.
 */
using System;

using DravaNia.Models;
using DravaNia.ViewModels;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.LifeLineCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LifeLineCardsPage : ContentPage
    {
        LifeLineCardsViewModel lifeLineCardsViewModel;

        public LifeLineCardsPage()
        {
            InitializeComponent();

            lifeLineCardsViewModel = new LifeLineCardsViewModel();
            BindingContext = lifeLineCardsViewModel;
        }

        /// <summary>
        /// Pairs with OnDisappearing, so subscriptions last only while the page is visible.
        /// </summary>
        protected override void OnAppearing()
        {
            ((LifeLineCardsViewModel)BindingContext).Subscribe();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((LifeLineCardsViewModel)BindingContext).Unsubscribe();
            base.OnDisappearing();
        }
    }
}
