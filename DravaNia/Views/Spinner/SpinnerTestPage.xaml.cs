/*
 * Shows a popup page for testing a spinning wheel. The page builds its view model from the wheel
 * grid and itself, subscribes it when shown, and unsubscribes it when hidden. Button handlers spin
 * the grid, switch the layout state to Success, or close popups.
 */
using CommonXF.Constants;
using CommonXF.Extensions;
using CommonXF.Helpers;
using LiveQuiz.Common.Enums;
using LiveQuiz.Common.Models.Spin;
using LiveQuiz.Common.Models.Theme;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using DravaNia.ViewModels;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Spinner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpinnerTestPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SpinnerTestPage()
        {
            InitializeComponent();
            // The casts in the other handlers rely on BindingContext remaining this view-model
            // type.
            BindingContext = new SpinnerTestViewModel(RotateGrid, this) { };
        }
        protected override void OnAppearing()
        {
            ((SpinnerTestViewModel)BindingContext).Subscribe();
            // Subscribe and UnSubscribe are paired across appearing and disappearing, so each
            // showing of the page subscribes once.
            base.OnAppearing();
        }

       

        protected override void OnDisappearing()
        {
            ((SpinnerTestViewModel)BindingContext).UnSubscribe();
            base.OnDisappearing();
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {

            // Targets are absolute angles, so the wheel slows down across three full turns and ends
            // at 1224°. That is 3 × 360 + 144, which is four 36° segments past the start.
            await RotateGrid.RotateTo(360, 500);
            await RotateGrid.RotateTo(720, 500);
            // 60 × 18 is 1080, one more full turn that takes twice as long as the previous turn.
            await RotateGrid.RotateTo(60 * 18, 1000);
            await RotateGrid.RotateTo(1224, 2000);
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // This closes only the topmost popup.
            await Navigation.PopPopupAsync();
        }

        

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            ((SpinnerTestViewModel)BindingContext).CurrentState = LayoutState.Success;
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // This closes every popup on the popup stack, not just this one.
            await Navigation.PopAllPopupAsync();
        }

        private void AdButton_Clicked(object sender, EventArgs e)
        {
        }
    }
}
