/*
 * Shows a lucky draw as ten slots that the user fills one at a time; each entry is gated by an ad
 * or, for experience draws, by a quiz page. GetData loads the slot details for the draw's slot
 * type and the current user, then rebuilds Slots. It makes the first unused slot current and
 * starts its countdown. WatchAd either opens the quiz or shows the current slot's ad. The ad
 * events wired by Subscribe call EnterSlot, which posts the entry and moves the current slot and
 * countdown to the next one. GetData and EnterSlot both rewrite Slots, SlotDetails and slot.
 */
using CommonXF.XForms.Views;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Services;
using DravaNia.UnityFiles;
using DravaNia.Views.Popups;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using System.Linq;

namespace DravaNia.ViewModels
{
    public class DailyDrawViewModel : BaseViewModel
    {
        #region Backing Fields
        int slotCount;
        #endregion

        #region Properties
        public LuckyDrawItem luckyDrawItem { get; set; }
        public SlotDetails SlotDetails { get; set; }
        public int SlotCount
        {
            get { return slotCount; }
            set { slotCount = value; NotifyPropertyChanged(nameof(SlotCount)); }
        }
        public ObservableCollection<Slot> Slots { get; set; }
        /// <summary>
        /// The current slot, the one at SlotDetails.UsedSlotLength, which WatchAd and EnterSlot act
        /// on.
        /// </summary>
        public Slot slot { get; set; }
        public Command EnterSlotCommand { get; }
        public Command BackCommand { get; }
        /// <summary>
        /// Limits the instructions popup to the first GetData call on this instance.
        /// </summary>
        bool IsFirst = true;
        #endregion

        #region Constructor
        public DailyDrawViewModel(LuckyDrawItem luckyDrawItem)
        {
            this.luckyDrawItem = luckyDrawItem;
            Slots = new ObservableCollection<Slot>();
            EnterSlotCommand = new Command(() => WatchAd());
            BackCommand = new Command(() => GoBack());
        }
        
        public async void GoBack()
        {
            Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1]);
        }

        public void Subscribe()
        {
            UnityAdsHelper.CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoad;
            UnityAdsHelper.CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdFailedToLoad;
            // Only a completed ad or a failed one leads to an entry; an incomplete show just ends
            // the loading.
            UnityAdsHelper.CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdsShowComplete;
            UnityAdsHelper.CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdsShowInComplete;
        }

        private void CrossUnityAds_OnAdsShowInComplete(object sender, EventArgs e)
        {
            CurrentState = LayoutState.Success;
        }

        private void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            EnterSlot();
        }

        private void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {
            EnterSlot();
            // EnterSlot returns at its first await, so this Success is set while the entry request
            // may still be running. EnterSlot sets Success again when it ends.
            CurrentState = LayoutState.Success;
        }

        public void UnSubscribe()
        {
            UnityAdsHelper.CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoad;
            UnityAdsHelper.CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdFailedToLoad;
            UnityAdsHelper.CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdsShowComplete;
            UnityAdsHelper.CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdsShowInComplete;
        }

        public async void WatchAd()
        {
            // Experience draws skip both the ad and the countdown check, and open a quiz page for
            // the current slot.
            if(luckyDrawItem.ExperienceType)
            {
                try
                {
                    CurrentState = LayoutState.Loading;
                    await NavigationHelper.PushAsync(new Views.Draw.ExperiencePointsQuizPage(slot, luckyDrawItem));
                    CurrentState = LayoutState.Success;
                }
                catch(Exception ex)
                {
                }
            }
            else
            {
                try
                {
                    CurrentState = LayoutState.Loading;
                    // A nonzero TotalSeconds means the current slot's countdown has not run out,
                    // so no ad is shown and no entry can follow.
                    if(slot.TotalSeconds != 0)
                    {
                        await NavigationHelper.PushPopupAsync(new NoEntryPopup());
                        CurrentState = LayoutState.Success;
                        return;
                    }
                    // The ad's result reaches EnterSlot only through the events wired in
                    // Subscribe.
                    if (slot.AdType.Equals("Rewarded"))
                    {
                        UnityAdsHelper.CrossUnityAds.ShowRewardedAd();
                    }
                    else
                    {
                        UnityAdsHelper.CrossUnityAds.ShowInterstitialAd();
                    }
                }
                catch (Exception ex)
                {
                    // No slot to enter (none loaded, or no ad type): the slots show again.
                    CurrentState = LayoutState.Success;
                }
            }
            

        }

        public async void EnterSlot()
        {
            try
            {
                CurrentState = LayoutState.Loading;
                // An entered slot is not posted again. After the tenth entry, slot stays on that
                // entered slot, so further calls only reset the state.
                if (!slot.Entered)
                {
                    var response = await StaticApi.ApiClient.CallAPI("/LuckyDraw/EntryInALuckyDraw", new { slotType = luckyDrawItem.SlotType, isFirst = true });
                    var result = response.Content.ReadAsStringAsync();
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var data = await response.Content.ReadAsStringAsync();
                        slot.Entered = true;
                        // Slots[UsedSlotLength] is the slot just entered, so its countdown text is
                        // cleared before the index moves on.
                        Slots[SlotDetails.UsedSlotLength].TimeLeft = "";
                        SlotDetails.UsedSlotLength++;
                        // Example: with UsedSlotLength 3 and a body of "600", slot 4 is cleared
                        // and UsedSlotLength becomes 4. Slot 5 then starts a 600-second countdown
                        // and becomes current. After the tenth entry the index equals Slots.Count,
                        // so no slot follows.
                        if (SlotDetails.UsedSlotLength < Slots.Count)
                        {
                            // The response body is the next slot's wait in seconds. A body that is
                            // not a whole number in -32768..32767 throws here, and the catch ends
                            // the method with the slot already counted as entered.
                            Slots[SlotDetails.UsedSlotLength].TotalSeconds = Convert.ToInt16(data);
                            Slots[SlotDetails.UsedSlotLength].BeginCountDown();
                            slot = Slots[SlotDetails.UsedSlotLength];
                        }
                        StaticApi.profileService.GetProfileData();
                        await NavigationHelper.PushPopupAsync(new SlotConfirmedPopup());
                    }
                }
                CurrentState = LayoutState.Success;
            }
            catch (Exception ex)
            {
            }
            CurrentState = LayoutState.Success;
        }

        public async Task GetData()
        {
            try
            {
                CurrentState = LayoutState.Loading;
                // If CurrentUser is null, reading Uid throws. The catch then just shows the page.
                var response = await StaticApi.ApiClient.CallAPI("/LuckyDraw/ListSlotData", new { slotType = luckyDrawItem.SlotType, userId = Plugin.FirebaseAuth.CrossFirebaseAuth.Current.Instance.CurrentUser.Uid });
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    SlotDetails = await response.Content.ReadAsAsync<SlotDetails>();
                    NotifyPropertyChanged(nameof(SlotDetails));
                    Slots.Clear();
                    // Exactly ten slots are built, so SlotData needs at least ten entries. The
                    // first UsedSlotLength slots are marked entered; for example, UsedSlotLength 3
                    // marks slots 1 to 3.
                    for (int i = 0; i < 10; i++)
                    {
                        Boolean entered = false;
                        if (i < SlotDetails.UsedSlotLength)
                        {
                            entered = true;
                        }
                        Slots.Add(new Slot(i + 1, SlotDetails.SlotCost, SlotDetails.SlotData[i].AdType, entered, SlotDetails.SlotData[i].WinString, SlotDetails.SlotData[i].WinType));
                        Slots[i].SlotTextColor = "Gray";
                    }
                    // The first unused slot becomes current: it gets the server's remaining time
                    // as its countdown and black text, while the others stay gray. A
                    // UsedSlotLength of 10 or more indexes past the list, and the catch shows the
                    // page with no new current slot.
                    Slots[SlotDetails.UsedSlotLength].TotalSeconds = SlotDetails.RemainingTime;
                    Slots[SlotDetails.UsedSlotLength].BeginCountDown();
                    SlotCount = Slots.Count;
                    Slots[SlotDetails.UsedSlotLength].SlotTextColor = "Black";
                    slot = Slots[SlotDetails.UsedSlotLength];
                    if (IsFirst && SlotDetails.ShowPopUp)
                    {
                        await NavigationHelper.PushPopupAsync(new InstructionsPopUp("luckydrawtask", SlotDetails));
                    }
                }
                CurrentState = LayoutState.Success;
            }
            catch (Exception ex)
            {
                CurrentState = LayoutState.Success;
            }
            // Cleared even after a failed load, so a later refresh does not show the instructions
            // popup.
            IsFirst = false;
        }
        #endregion
    }
}
