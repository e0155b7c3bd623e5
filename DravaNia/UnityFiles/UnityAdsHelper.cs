/*
 * Static front for the platform ad bridge: every event and call goes to the ICrossUnityAds
 * instance in CrossUnityAds.Current. No handler list is kept here, so subscribers live on that
 * instance.
 */
using System;

namespace DravaNia.UnityFiles
{
    public static class UnityAdsHelper
    {
        /// <summary>
        /// Static access to the head's ad bridge: the events and calls go to Current, which
        /// MainActivity hands over at start.
        /// </summary>
        public static class CrossUnityAds
        {
            /// <summary>
            /// Must be set before any member here is used, because each accessor and call
            /// dereferences it and throws NullReferenceException while it is null.
            /// </summary>
            public static ICrossUnityAds Current { get; set; }

            public static event EventHandler OnAdFailedToLoad
            {
                // The handler is added on the bridge object itself, so replacing Current later
                // leaves handlers attached to the old instance unless they are removed before the
                // swap.
                add { Current.OnAdFailedToLoad += value; }
                remove { Current.OnAdFailedToLoad -= value; }
            }

            public static event EventHandler OnAdsShowFailed
            {
                add { Current.OnAdsShowFailed += value; }
                remove { Current.OnAdsShowFailed -= value; }
            }

            public static event EventHandler OnAdsShowComplete
            {
                add { Current.OnAdsShowComplete += value; }
                remove { Current.OnAdsShowComplete -= value; }
            }

            public static event EventHandler OnAdsShowInComplete
            {
                add { Current.OnAdsShowInComplete += value; }
                remove { Current.OnAdsShowInComplete -= value; }
            }

            public static void ShowRewardedAd()
            {
                Current.ShowRewardedAd();
            }

            public static void ShowInterstitialAd()
            {
                Current.ShowInterstitialAd();
            }

            public static void MakeRecordingNotPossible()
            {
                Current.MakeRecordingNotPossible();
            }

            public static void MakeRecordingPossible()
            {
                Current.MakeRecordingPossible();
            }
        }
    }
}
