/*
 * Code-behind for a page with three panels, each given its own SingleDateViewModel built from a
 * period label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.ViewModels;

namespace DravaNia.Views.Draw
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyDrawResultsPage : ContentPage
    {
        private SingleDateViewModel DailyModel;
        private SingleDateViewModel WeeklyModel;
        private SingleDateViewModel MonthlyModel;

        public DailyDrawResultsPage()
        {
            InitializeComponent();

            DailyModel = new SingleDateViewModel("Daily");
            WeeklyModel = new SingleDateViewModel("Weekly");
            MonthlyModel = new SingleDateViewModel("Monthly");

            // DailyView, WeeklyView and MonthlyView are created by InitializeComponent from the
            // XAML, so binding must come after that call.
            DailyView.BindingContext = DailyModel;
            WeeklyView.BindingContext = WeeklyModel;
            MonthlyView.BindingContext = MonthlyModel;

            // The daily model keeps its default IsDateEnabled value.
            WeeklyModel.IsDateEnabled = false;
            MonthlyModel.IsDateEnabled = false;
        }

        void MainView_BindingContextChanged(object sender, EventArgs e)
        {

        }
    }
}
