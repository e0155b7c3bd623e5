/*
 * Popup page that displays a survey, which is also its binding context, and either closes on skip
 * or closes and pushes a SurveyQuestionsPage for the same survey. The constructor's survey is kept
 * for that hand-off.
 */
using Rg.Plugins.Popup.Extensions;
using DravaNia.Models;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Survey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakeSurveyPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Public
        Models.Survey Survey { get; set; }
        #endregion

        #region Constructors
        public TakeSurveyPopup(Models.Survey survey)
        {
            InitializeComponent();
            this.Survey = survey;
            BindingContext = survey;
        }
        #endregion

        #region Command
        async void Skip_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from closing the popup is caught and ignored, so this handler
                // never throws.
                await Navigation.PopPopupAsync();
            }
            catch (System.Exception)
            {
            }
        }
        async void Take_Survey_Tapped(object sender, System.EventArgs e)
        {
            Navigation.PopPopupAsync();
            await Navigation.PushAsync(new SurveyQuestionsPage(this.Survey, false));
        }
        #endregion
    }
}
