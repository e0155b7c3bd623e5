/*
 * Implements the shared ICrossUnityAds interface on Android. It exposes ad and initialization
 * events, which other code raises through the public Invoke methods. It also forwards show
 * requests and screen-capture settings to the MainActivity it holds. Each Invoke method raises its
 * event with this object as sender and null event args, and does nothing when no handler is
 * attached. The show and capture methods all use the stored activity, so they need an instance
 * built with the MainActivity constructor.
 */
using System;
using Android.Views;
using DravaNia.UnityFiles;

namespace DravaNia.Droid.UnityFiles
{
    public class CrossUnityAds : ICrossUnityAds
    {
        private MainActivity mainActivity;

        public CrossUnityAds() { }
        public CrossUnityAds(MainActivity mainActivity)
        {
            this.mainActivity = mainActivity;
        }

        public event EventHandler OnAdLoaded;
        public event EventHandler OnAdFailedToLoad;
        public event EventHandler OnInitializationComplete;
        public event EventHandler OnInitializationFailed;
        public event EventHandler OnAdsShowClick;
        public event EventHandler OnAdsShowComplete;
        public event EventHandler OnAdsShowInComplete;
        public event EventHandler OnAdsShowFailed;
        public event EventHandler OnAdsShowStarted;

        public void InvokeOnAdLoaded()
        {
            OnAdLoaded?.Invoke(this, null);
        }
        public void InvokeOnAdFailedToLoad()
        {
            OnAdFailedToLoad?.Invoke(this, null);
        }
        public void InvokeOnInitializationComplete()
        {
            OnInitializationComplete?.Invoke(this, null);
        }
        public void InvokeOnInitializationFailed()
        {
            OnInitializationFailed?.Invoke(this, null);
        }
        public void InvokeOnAdsShowClick()
        {
            OnAdsShowClick?.Invoke(this, null);
        }
        public void InvokeOnAdsShowComplete()
        {
            OnAdsShowComplete?.Invoke(this, null);
        }
        public void InvokeOnAdsShowInComplete()
        {
            OnAdsShowInComplete?.Invoke(this, null);
        }
        public void InvokeOnAdsShowFailed()
        {
            OnAdsShowFailed?.Invoke(this, null);
        }
        public void InvokeOnAdsShowStarted()
        {
            OnAdsShowStarted?.Invoke(this, null);
        }
        public void ShowInterstitialAd()
        {
            mainActivity.ShowInterstitialAd();
        }

        public void ShowRewardedAd()
        {
            mainActivity.ShowVideoAd();
        }

        public void MakeRecordingNotPossible()
        {
            Window window = mainActivity.Window;

            // FLAG_SECURE makes Android block screenshots and show the window blank in recordings
            // and on non-secure displays. The second argument is the mask, and it limits the
            // change to that one flag.
            window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
        }

        public void MakeRecordingPossible()
        {
            Window window = mainActivity.Window;

            // Clearing only the Secure flag leaves the window's other flags as they are.
            window.ClearFlags(WindowManagerFlags.Secure);
        }
    }
}
