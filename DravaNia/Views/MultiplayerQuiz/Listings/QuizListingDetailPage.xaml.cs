using DravaNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.MultiplayerQuiz.Listings
{
    /// <summary>
    /// The rooms of one live quiz category; a room tap checks the balance and opens its rules.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizListingDetailPage : ContentPage
    {
        public QuizListingDetailPage(string docId)
        {
            // Set before InitializeComponent so the XAML bindings resolve against the view model.
            BindingContext = new MQuizTypesDetailPageViewModel(docId);

            InitializeComponent();
        }

        /// <summary>
        /// The room tiles' image height follows the page width.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            (BindingContext as MQuizTypesDetailPageViewModel).CalculateHeight(width);
        }
    }
}
