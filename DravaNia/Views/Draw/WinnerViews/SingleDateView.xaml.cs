/*
 * Code-behind that shows the winners list only on the second sub-tab and passes the draw date
 * chosen in the picker to the bound SingleDateViewModel.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Draw.WinnerViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleDateView : ContentView
    {
        public SingleDateView()
        {
            InitializeComponent();
        }
        private void SubTabView_SelectionChanged(object sender, Xamarin.CommunityToolkit.UI.Views.TabSelectionChangedEventArgs e)
        {
            // Only tab positions 0 and 1 change visibility; any other position leaves WinnersView
            // as it was.
            if (e.NewPosition==0)
                WinnersView.IsVisible = false;
            else if (e.NewPosition == 1)
                WinnersView.IsVisible = true;
        }

        private void DrawDatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selected = ((Picker)sender).SelectedItem as string;
            // The as-cast yields null when nothing is selected or the item is not a string, so the
            // view model's SelectedDate keeps its last value.
            if (selected != null)
                (BindingContext as ViewModels.SingleDateViewModel).SelectedDate = selected;
        }
    }
}
