/*
 * Shows the instructions popup for a chosen live quiz, whose view model subscribes while the page
 * is visible and unsubscribes when it goes away.
 */
using DravaNia.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiQuizInstructionPopup : PopupPage
    {
        public MultiQuizInstructionPopup(Models.LiveQuizTypeDetailItem selectedQuiz)
        {
            InitializeComponent();
            // The appearing and disappearing handlers cast BindingContext back to this view model
            // type.
            this.BindingContext = new MultiQuizInstructionViewModel(selectedQuiz);
        }

        protected override bool OnBackButtonPressed()
        {
            // Reporting the back press as handled keeps the hardware back button from closing the
            // popup.
            return true;
        }

        protected override void OnAppearing()
        {
            ((MultiQuizInstructionViewModel)this.BindingContext).Subscribe();

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((MultiQuizInstructionViewModel)this.BindingContext).UnSubscribe();

            base.OnDisappearing();
        }
    }
}
