/*
 * Shows the final score of an experience-points quiz. The constructor fills two labels with the
 * same score and plays the quiz-winner sound, so it plays once per page instance and not on each
 * appearance. Every way out (either button or the hardware back key) removes this page from the
 * navigation stack and then opens a SlotConfirmedPopup.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.FirebaseAuth;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.ModelView;
using DravaNia.Services;
using DravaNia.ViewModels;
using DravaNia.ViewModels.Draw;
using DravaNia.Views.MyTeam;
using DravaNia.Views.Popups;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LiveQuiz.Common.CommonModels;

namespace DravaNia.Views.Draw;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ExperiencePointsQuizResultPage : ContentPage
{
    public string QuizId { get; set; }

    public int PointsCollected { get; set; }

    public LuckyDrawItem luckyDrawItem { get; set; }

    public ExperiencePointsQuizResultPage(string quizId, LuckyDrawItem luckyDrawItem, int FinalPointsCollected)
    {
        InitializeComponent();
        // The layout stays in the Empty state while the fields and labels are filled, then
        // switches to Success.
        StateLayout.SetCurrentState(MainLayout, LayoutState.Empty);

        QuizId = quizId;
        this.luckyDrawItem = luckyDrawItem;
        BindingContext = new BaseViewModel();
        PointsCollected = FinalPointsCollected;

        // Both labels show the same value, for example 120 becomes "120" in each.
        PointsCollectedLabel.Text = FinalPointsCollected.ToString();
        PointsCollectedLabel1.Text = FinalPointsCollected.ToString();

        StateLayout.SetCurrentState(MainLayout, LayoutState.Success);

        StaticApi.SoundManagerObj.PlaySoundForLiveQuizWinnerAns();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();


    }
    async void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
    {

    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    async void Back_Button_Clicked(object sender, EventArgs e)
    {
        // The page is taken off the stack before the popup is pushed, so the popup is not shown
        // above this page.
        Application.Current.MainPage.Navigation.RemovePage(this);
        await NavigationHelper.PushPopupAsync(new SlotConfirmedPopup());
       
    }
    async void ImageButton_Clicked(object sender, EventArgs e)
    {
        Application.Current.MainPage.Navigation.RemovePage(this);
        await NavigationHelper.PushPopupAsync(new SlotConfirmedPopup());
        
    }
    protected override bool OnBackButtonPressed()
    {
        Application.Current.MainPage.Navigation.RemovePage(this);
        // The override cannot await, so the popup task is discarded; returning true cancels the
        // default back navigation.
        _=NavigationHelper.PushPopupAsync(new SlotConfirmedPopup());

        return true;
    }
}
