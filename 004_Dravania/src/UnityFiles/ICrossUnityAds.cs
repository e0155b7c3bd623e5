using System;

namespace DravaNia.UnityFiles
{
    /// <summary>
    /// The ad bridge the Android head implements: Unity's callbacks come in through the Invoke
    /// methods and go out as the events.
    /// </summary>
    public interface ICrossUnityAds
    {
        event EventHandler OnAdLoaded;
        event EventHandler OnAdFailedToLoad;
        event EventHandler OnInitializationComplete;
        event EventHandler OnInitializationFailed;
        event EventHandler OnAdsShowClick;
        event EventHandler OnAdsShowComplete;
        event EventHandler OnAdsShowInComplete;
        event EventHandler OnAdsShowFailed;
        event EventHandler OnAdsShowStarted;

        void InvokeOnAdLoaded();
        void InvokeOnAdFailedToLoad();
        void InvokeOnInitializationComplete();
        void InvokeOnInitializationFailed();
        void InvokeOnAdsShowClick();
        void InvokeOnAdsShowComplete();
        void InvokeOnAdsShowInComplete();
        void InvokeOnAdsShowFailed();
        void InvokeOnAdsShowStarted();

        void ShowInterstitialAd();
        void ShowRewardedAd();
        void MakeRecordingNotPossible();
        void MakeRecordingPossible();
    }
}
