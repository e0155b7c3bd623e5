/*
 * Drives a prize wheel popup. GetData loads the wheel segments and spin state, then either starts
 * a countdown or, when the remaining time is negative, shows a rewarded ad. ActualSpin turns the
 * wheel grid while SpinMethod asks the server for the result, then rotates to the winning segment
 * and shows a congratulations popup. Subscribe and UnSubscribe belong together: Subscribe reloads
 * data and attaches ad handlers that end the loading state, and UnSubscribe detaches them and
 * stops the countdown on its next tick.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DravaNia.Helpers;
using DravaNia.Models;
using static DravaNia.UnityFiles.UnityAdsHelper;
using DravaNia.Views.Popups;
using DravaNia.Views.Spinner;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class SpinnerTestViewModel : BaseViewModel
    {
        double remainingSpins;
        bool spinned;
        bool spinning;
        /// <summary>
        /// Shown until the countdown first ticks.
        /// </summary>
        string timeleft = "--:--";
        public double RemainingSpins
        {
            get => remainingSpins;
            set
            {
                remainingSpins = value;
                NotifyPropertyChanged(nameof(RemainingSpins));
            }
        }
        public SpinDialData Data { get; set; }
        public List<string> SegmentColors { get; set; }
        public AsyncCommand SpinCommand { get; }
        public AsyncCommand WatchAdCommand { get; }
        Grid RotateGrid { get; set; }
        SpinnerTestPage SpinnerTestPage { get; set; }
        /// <summary>
        /// Seconds left on the countdown; GetData replaces the default with the server's
        /// RemainingTime.
        /// </summary>
        public int TotalSeconds { get; set; } = 300;
        public string TimeLeft
        {
            get => timeleft;
            set
            {
                timeleft = value;
                NotifyPropertyChanged(nameof(TimeLeft));
            }
        }

        /// <summary>
        /// Ticks once a second. For example, TotalSeconds 125 shows "2:05" and drops to 124. At 0
        /// the callback starts an ad, shows the loading view and stops the timer.
        /// </summary>
        public void BeginCountDown()
        {
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (TotalSeconds > 0)
                {
                    int seconds = TotalSeconds % 60;
                    // Pads one-digit seconds: 65 gives seconds 5, shown as "1:05".
                    if (seconds.ToString().Length == 1)
                    {
                        TimeLeft = string.Format("{0}:0{1}", TotalSeconds / 60, seconds);
                    }
                    else
                    {
                        TimeLeft = string.Format("{0}:{1}", TotalSeconds / 60, seconds);
                    }
                    TotalSeconds--;
                    // The timer repeats only while OnPage is true, so UnSubscribe ends it on the
                    // next tick.
                    return OnPage;
                }
                else
                {
                    LoadAd();
                    CurrentState = LayoutState.Loading;
                    TimeLeft = "Watch Ad to Activate";
                    return false;
                }
            });
        }
        public bool OnPage { get; set; } = true;

        public SpinnerTestViewModel(Grid grid, SpinnerTestPage spinnerTestPage)
        {
            RotateGrid = grid;
            SpinnerTestPage = spinnerTestPage;
            // One colour per segment index, alternating. GetData indexes this list by segment
            // position, so more than ten segments would throw out of range.
            SegmentColors = new List<string>
            {
                 "#334f7c", "#9b9a9a" ,"#334f7c" ,"#9b9a9a" ,"#334f7c" ,
                 "#9b9a9a" ,"#334f7c" ,"#9b9a9a" ,"#334f7c" ,"#9b9a9a"
            };
            SpinCommand = new AsyncCommand(() => ActualSpin());
            WatchAdCommand = new AsyncCommand(() => LoadAd());
        }
        /// <summary>
        /// Shows the loading view and asks the ad plugin for a rewarded ad. The ad event handlers
        /// subscribed in Subscribe set the state back to Success.
        /// </summary>
        public async Task LoadAd()
        {
            CurrentState = LayoutState.Loading;
            CrossUnityAds.ShowRewardedAd();
        }
        /// <summary>
        /// The first animation turns the grid once a second and resets to 0 after each turn,
        /// repeating while Animate is true. With a result, that animation is aborted and the grid
        /// turns to minus the segment's angle; segment 3 at 108 degrees ends at -108. Profile data
        /// is then refreshed and the prize popup shown. Without a result, this popup page itself is
        /// removed.
        /// </summary>
        public async Task<bool> ActualSpin()
        {
            StaticApi.SoundManagerObj.PlaySoundForSpinWheel();
            Spinning = true;
            bool Animate = true;
            new Animation((v) => RotateGrid.Rotation = v, 0, -360).Commit(RotateGrid, "SimpleAnimation", 16, 1000, Easing.Linear,
                (v, c) => RotateGrid.Rotation = 0,
               () => Animate);

            // The wheel turns for two full cycles before the server is asked for the result.
            await Task.Delay(2000);
            var selectedItem = await SpinMethod();
            if (selectedItem != null)
            {
                await Task.Delay(500);
                var anim = new Animation((v) => RotateGrid.Rotation = v, 0, -selectedItem.Rotation);
                RotateGrid.AbortAnimation("SimpleAnimation");
                Animate = false;
                // The repeat callback returns false, so this final turn runs once and the grid
                // stays at the winning angle.
                anim.Commit(RotateGrid, "SimpleAnimation2", 16, 1000, Easing.Linear, (v, c) => selectedItem.Rotation = selectedItem.Rotation, () => false);
                // The 1100 ms wait outlasts the 1000 ms animation before it is aborted.
                await Task.Delay(1100);
                RotateGrid.AbortAnimation("SimpleAnimation2");
                StaticApi.profileService.GetProfileData();
                await NavigationHelper.PushPopupAsync(new CongratsPopup(selectedItem.Number.ToString(), selectedItem.IsSaltCoin));
                return true;
            }
            else
            {
                RotateGrid.AbortAnimation("SimpleAnimation");
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(SpinnerTestPage);
                return false;
            }
        }

        /// <summary>
        /// Sets OnPage before GetData so a countdown started there keeps running. GetData is not
        /// awaited. Load and show failures share one handler, and complete and incomplete shows
        /// share another.
        /// </summary>
        public void Subscribe()
        {
            OnPage = true;
            GetData();
            CrossUnityAds.OnAdFailedToLoad += CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed += CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete += CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete += CrossUnityAds_OnAdsShowComplete;
        }

        /// <summary>
        /// Ends the loading view and re-raises Cost; nothing is reloaded.
        /// </summary>
        private void CrossUnityAds_OnAdsShowComplete(object sender, EventArgs e)
        {
            CurrentState = LayoutState.Success;
            NotifyPropertyChanged(nameof(Cost));
        }

        /// <summary>
        /// Same effect as the completion handler, in the reverse order.
        /// </summary>
        private async void CrossUnityAds_OnAdFailedToLoad(object sender, EventArgs e)
        {

            NotifyPropertyChanged(nameof(Cost));
            CurrentState = LayoutState.Success;
        }

        public void UnSubscribe()
        {
            OnPage = false;
            CrossUnityAds.OnAdFailedToLoad -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowFailed -= CrossUnityAds_OnAdFailedToLoad;
            CrossUnityAds.OnAdsShowComplete -= CrossUnityAds_OnAdsShowComplete;
            CrossUnityAds.OnAdsShowInComplete -= CrossUnityAds_OnAdsShowComplete;
        }

        /// <summary>
        /// Reads Data.SlotCost, and Data is null until GetData assigns it, so this getter needs
        /// GetData to have started.
        /// </summary>
        public string Cost { get => "Spin Using " + Data.SlotCost.ToString() + " Diamonds"; }
        public bool Spinned
        {
            get => spinned;
            set
            {
                spinned = value;
                NotifyPropertyChanged(nameof(Spinned));
            }
        }
        public bool Spinning
        {
            get => spinning;
            set
            {
                spinning = value;
                NotifyPropertyChanged(nameof(Spinning));
            }
        }
        /// <summary>
        /// Data is replaced at once with an empty SpinDialData, and segments are added to it only
        /// after a successful reply.
        /// </summary>
        public async Task GetData()
        {
            CurrentState = LayoutState.Loading;
            Data = new SpinDialData();
            var response = await StaticApi.ApiClient.CallAPI("/Home/SpinDialData", new { });
            // Only 200 OK counts as success. Any other status shows an alert and closes every
            // popup.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var data = await response.Content.ReadAsStringAsync();
                var content = await response.Content.ReadAsAsync<SpinDialData>();
                RemainingSpins = Convert.ToDouble(content.PendingSpins);
                // When spinning isn't allowed, the error view shows and the method returns before
                // any segments are added.
                if (!content.CanSpin)
                {
                    CurrentState = LayoutState.Error;
                    return;
                }
                else
                {
                    // Zero or more seconds starts the countdown, and zero triggers the ad on the
                    // first tick. A negative value shows the ad at once.
                    if (content.RemainingTime > 0 || content.RemainingTime == 0)
                    {
                        TotalSeconds = content.RemainingTime;
                        BeginCountDown();
                        CurrentState = LayoutState.Saving;
                    }
                    else
                    {
                        CurrentState = LayoutState.Loading;
                        await LoadAd();
                    }
                }
                for (var i = 0; i < content.DialData.Count; i++)
                {
                    // The angle step is fixed at 36 degrees (360 / 10): index 0 gives 0 degrees
                    // and index 4 gives 144.
                    content.DialData[i].Rotation = (int)((360f / 10f) * i);
                    content.DialData[i].Color = new SolidColorBrush(Color.FromHex(SegmentColors[i]));
                    Data.DialData.Add(content.DialData[i]);
                }
                Data.SlotCost = content.SlotCost;
                NotifyPropertyChanged("Data");
                NotifyPropertyChanged("Cost");
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("No Internet", "Please check your internet connection and try again", "ok");
                await NavigationHelper.PopAllPopupAsync();
            }
        }
        public SpinDialItem SelectedItem { get; set; }
        /// <summary>
        /// Sets Spinned whether or not the request succeeds. RemainingSpins drops by one only after
        /// a 200 reply, locally and without reloading.
        /// </summary>
        public async Task<SpinDialItem> SpinMethod()
        {
            Spinning = true;
            var response = await StaticApi.ApiClient.CallAPI("/Home/EnterASpin", new { });
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var data = await response.Content.ReadAsStringAsync();
                var spin = await response.Content.ReadAsAsync<SpinDialItem>();
                // The server's item is matched to a loaded segment by Number and Type, because
                // only the loaded segments carry Rotation.
                var selectedItem = Data.DialData.Find(d => d.Number == spin.Number && d.Type == spin.Type);
                SelectedItem = selectedItem;
                NotifyPropertyChanged(nameof(SelectedItem));
                Spinned = true;
                RemainingSpins -= 1;
                return selectedItem;
            }
            else
            {
                Spinned = true;
                return null;
            }
        }
    }
}
