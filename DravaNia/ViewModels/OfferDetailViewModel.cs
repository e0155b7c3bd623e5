using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.Offers;
using DravaNia.Views.Popups;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// One offer: image, name, subtitle, date and conditions. An offer from the offers list can
    /// be claimed for its coins; a reward (an offer already claimed) shows its coupon instead.
    /// </summary>
    public class OfferDetailViewModel : BaseViewModel
    {
        public Offer OfferData { get; set; }
        public bool IsClaimable { get; set; }
        public AsyncCommand ClaimCommand { get; }

        /// <summary>
        /// From the offers list: claimable unless the player has claimed it already.
        /// </summary>
        public OfferDetailViewModel(Offer offer) : this(offer, offer.ClaimStatus)
        {
        }

        public OfferDetailViewModel(Offer offer, bool isReward)
        {
            OfferData = offer;
            IsClaimable = !isReward;
            ClaimCommand = new AsyncCommand(Claim, allowsMultipleExecutions: false);
            CurrentState = LayoutState.Success;
        }

        private async Task Claim()
        {
            CurrentState = LayoutState.Loading;
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("/Offer/ClaimOffer", new { docId = OfferData.DocId });
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The reply is the claimed offer with its coupon code and pin.
                    var claimed = await response.Content.ReadAsAsync<Offer>();
                    // The offers list's offer opens as claimed from now on.
                    OfferData.ClaimStatus = true;
                    await profileService.GetProfileData();
                    // This page gives way to the reward's page, which shows the coupon and pin.
                    await NavigationHelper.PopAsync();
                    await NavigationHelper.PushAsync(new OfferDetailPage(claimed, true));
                    await NavigationHelper.PushPopupAsync(new CongratsPopup());
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // The server refuses when the coins are short.
                    await Application.Current.MainPage.DisplayAlert("Alert", "Claim failed: you do not have enough coins", "OK");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Claim failed. Please try again", "OK");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                await Application.Current.MainPage.DisplayAlert("Alert", "Claim failed. Please try again", "OK");
            }
            CurrentState = LayoutState.Success;
        }
    }
}
