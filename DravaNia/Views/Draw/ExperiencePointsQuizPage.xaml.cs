/*
 * A quiz page that passes the slot and draw item to its view model, switches the view model's
 * visibility flag and subscriptions as the page appears and disappears, hides the ad banner when
 * loading fails, and pops through the navigation helper on back.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DravaNia.ViewModels;
using DravaNia.Models;

namespace DravaNia.Views.Draw
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExperiencePointsQuizPage : ContentPage
	{
		public LuckyDrawItem luckyDrawItem { get; set; }
		public ExperiencePointsQuizPage(Slot slot, LuckyDrawItem luckyDrawItem)
		{
			this.luckyDrawItem = luckyDrawItem;
			// Any exception here is only logged, so BindingContext may stay unset.
			try
			{
				InitializeComponent();
				BindingContext = new ExperiencePointsQuizViewModel(slot, luckyDrawItem);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}

		protected override void OnAppearing()
		{
			(BindingContext as ExperiencePointsQuizViewModel).IsPageVisible = true;
			(BindingContext as ExperiencePointsQuizViewModel).Subscribe();
			base.OnAppearing();
		}
		protected override void OnDisappearing()
		{
			(BindingContext as ExperiencePointsQuizViewModel).IsPageVisible = false;
			(BindingContext as ExperiencePointsQuizViewModel).UnSubscribe();
			base.OnDisappearing();
		}
		private void MainAdsView_AdsFailedToLoad(object sender, EventArgs e)
		{
			MainAdsView.IsVisible = false;
		}

		protected override bool OnBackButtonPressed()
		{
			Helpers.NavigationHelper.PopAsync();
			// Returning true suppresses the default back handling, leaving only the helper's pop.
			return true;
		}
	}
}
