/*
 * Displays a leaderboard page by wrapping the caller's collection of leaderboard entries in a view
 * model that the page's XAML bindings resolve against.
 */
using DravaNia.Models;
using DravaNia.ViewModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DravaNia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaderboardPage : ContentPage
    {
        public LeaderboardPage(ObservableCollection<Leaderboard> data)
        {
            InitializeComponent();
            // The page's XAML bindings resolve against this view model, not against the raw
            // collection.
            BindingContext = new LeaderboardViewModel(data);
        }
    }
}
