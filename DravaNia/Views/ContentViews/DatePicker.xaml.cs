using System;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.Models;

namespace DravaNia.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePicker : Popup
    {
        public ObservableCollection<SingleItem> Dates { get; set; }
        public DatePicker()
        {
            InitializeComponent();
            // DateTesterView exists only after InitializeComponent, so its date button can be
            // hooked up only here; a click closes the popup.
            DateTesterView.DateButtonRef.Clicked += Button_Clicked;
            // Each dismissal sets the embedded view's Closed flag.
            Dismissed += (s, e) => DateTesterView.Closed = true;
        }
        void Button_Clicked(object sender, EventArgs e)
        {
            // The view's SelectedDate becomes the popup's result.
            Dismiss(DateTesterView.SelectedDate);
        }
    }
}
