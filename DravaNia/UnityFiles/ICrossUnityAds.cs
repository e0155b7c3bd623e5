using System;

namespace DravaNia.UnityFiles
{
    /// <summary>
    /// The ad bridge the Android head implements: the ads to show, and how a shown ad ended as the events.
    /// </summary>
    public interface ICrossUnityAds
    {
        event EventHandler OnAdFailedToLoad;
        event EventHandler OnAdsShowFailed;
        event EventHandler OnAdsShowComplete;
        event EventHandler OnAdsShowInComplete;

        void ShowInterstitialAd();
        void ShowRewardedAd();
        void MakeRecordingNotPossible();
        void MakeRecordingPossible();
    }
}
