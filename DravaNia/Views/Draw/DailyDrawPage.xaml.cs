/*
 * Shows one lucky draw item's daily draw through a view model; it subscribes and reloads data
 * whenever the page appears and unsubscribes when it leaves, so subscriptions don't outlive the
 * visible page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Draw;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DailyDrawPage : ContentPage
{
    public DailyDrawPage(Models.LuckyDrawItem luckyDrawItem)
    {
        InitializeComponent();
        // The casts in the lifecycle methods rely on this binding context staying a
        // DailyDrawViewModel.
        this.BindingContext = new ViewModels.DailyDrawViewModel(luckyDrawItem);
    }
    
    async void Button_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new Draw.DailyDrawResultsPage());
    }
    
    async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushPopupAsync(new Popups.ErrorPopup());
    }
    
    protected override void OnAppearing()
    {
        ((ViewModels.DailyDrawViewModel)BindingContext).Subscribe();
        ((ViewModels.DailyDrawViewModel)BindingContext).GetData();
        base.OnAppearing();
    }
    
    protected override void OnDisappearing()
    {
        ((ViewModels.DailyDrawViewModel)BindingContext).UnSubscribe();
        base.OnDisappearing();
    }
    
    protected override bool OnBackButtonPressed()
    {
        Helpers.NavigationHelper.PopAsync();
        // Returning true stops the default back handling, so the helper's pop is the only one.
        return true;
    }
}
