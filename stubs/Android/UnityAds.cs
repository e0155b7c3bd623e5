// Stands in for the Unity Ads binding (Com.Unity3d.Ads, Com.Unity3d.Services.Banners). An ad is "shown" as a
// screen-log line. The DRAVANIA_ADS setting (read only here) is the outcome of the ads: "completed" (the default,
// a shown ad is watched to the end, so its show completes with COMPLETED), "skipped" (closed before its end, so
// its show completes with SKIPPED) or "not-loaded" (no ad to load: every load, banners too, fails with NO_FILL).
// The placements are those of the app's Unity dashboard; a placement must be loaded before it is shown, and
// nothing loads or shows before initialisation has completed. Listeners are called on the UI thread.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Com.Unity3d.Ads
{
    public interface IUnityAdsInitializationListener
    {
        void OnInitializationComplete();
        void OnInitializationFailed(UnityAds.UnityAdsInitializationError error, string message);
    }

    public interface IUnityAdsLoadListener
    {
        void OnUnityAdsAdLoaded(string placementId);
        void OnUnityAdsFailedToLoad(string placementId, UnityAds.UnityAdsLoadError error, string message);
    }

    public interface IUnityAdsShowListener
    {
        void OnUnityAdsShowFailure(string placementId, UnityAds.UnityAdsShowError error, string message);
        void OnUnityAdsShowStart(string placementId);
        void OnUnityAdsShowClick(string placementId);
        void OnUnityAdsShowComplete(string placementId, UnityAds.UnityAdsShowCompletionState state);
    }

    public static class UnityAds
    {
        public enum UnityAdsInitializationError { InternalError, InvalidArgument, AdBlockerDetected }
        public enum UnityAdsLoadError { Initialize_failed, InternalError, InvalidArgument, NoFill, Timeout }
        public enum UnityAdsShowError { NotInitialized, NotReady, VideoPlayerError, InvalidArgument, NoConnection, AlreadyShowing, InternalError }
        public enum UnityAdsShowCompletionState { Skipped, Completed }

        /// <summary>The ad unit type of each placement on the dashboard.</summary>
        internal static readonly Dictionary<string, string> Placements = new Dictionary<string, string>
        {
            ["Interstitial_Android"] = "interstitial",
            ["Rewarded_Android"] = "rewarded",
            ["banner"] = "banner",
        };

        static readonly HashSet<string> loaded = new HashSet<string>();

        internal static readonly string Outcome = Environment.GetEnvironmentVariable("DRAVANIA_ADS");

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The context and testMode arguments are ignored in this stub, while in Unity Ads test
        /// mode makes the SDK serve test ads instead of live ones.
        /// </summary>
        public static void Initialize(Context context, string gameId, bool testMode, IUnityAdsInitializationListener listener)
        {
            Looper.MainLooper.Post(() =>
            {
                if (string.IsNullOrEmpty(gameId))
                {
                    listener?.OnInitializationFailed(UnityAdsInitializationError.InvalidArgument, "Game ID is empty");
                    return;
                }
                IsInitialized = true;
                listener?.OnInitializationComplete();
            });
        }

        public static void Load(string placementId, IUnityAdsLoadListener listener)
        {
            Looper.MainLooper.Post(() =>
            {
                if (!IsInitialized)
                    listener?.OnUnityAdsFailedToLoad(placementId, UnityAdsLoadError.Initialize_failed, "Unity Ads is not initialized");
                else if (placementId == null || !Placements.ContainsKey(placementId) || Placements[placementId] == "banner")
                    listener?.OnUnityAdsFailedToLoad(placementId, UnityAdsLoadError.InvalidArgument, "Placement " + placementId + " is not a full-screen ad placement");
                else if (Outcome == "not-loaded")
                    listener?.OnUnityAdsFailedToLoad(placementId, UnityAdsLoadError.NoFill, "No ad to show for " + placementId);
                else
                {
                    loaded.Add(placementId);
                    listener?.OnUnityAdsAdLoaded(placementId);
                }
            });
        }

        public static void Show(Activity activity, string placementId, IUnityAdsShowListener listener)
        {
            Looper.MainLooper.Post(() =>
            {
                if (!IsInitialized)
                {
                    listener?.OnUnityAdsShowFailure(placementId, UnityAdsShowError.NotInitialized, "Unity Ads is not initialized");
                    return;
                }
                if (placementId == null || !loaded.Remove(placementId))
                {
                    listener?.OnUnityAdsShowFailure(placementId, UnityAdsShowError.NotReady, "Placement " + placementId + " is not ready");
                    return;
                }
                // The stub starts and completes the show at once and ignores the activity, so
                // OnUnityAdsShowClick is never called; in Unity Ads the ad plays full screen from
                // that activity, and a tap on it raises that callback.
                listener?.OnUnityAdsShowStart(placementId);
                bool skipped = Outcome == "skipped";
                Console.WriteLine("[log] ad shown: " + Placements[placementId] + " " + placementId + (skipped ? " (skipped)" : ""));
                listener?.OnUnityAdsShowComplete(placementId, skipped ? UnityAdsShowCompletionState.Skipped : UnityAdsShowCompletionState.Completed);
            });
        }
    }
}

namespace Com.Unity3d.Services.Banners
{
    public class BannerErrorInfo
    {
    }

    public class UnityBannerSize
    {
        public UnityBannerSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        /// <summary>The standard banner for the screen: 320x50 on a phone.</summary>
        public static UnityBannerSize GetDynamicSize(Context context) => new UnityBannerSize(320, 50);
    }

    public class BannerView : Android.Views.View
    {
        public interface IListener
        {
            void OnBannerLoaded(BannerView bannerAdView);
            void OnBannerFailedToLoad(BannerView bannerAdView, BannerErrorInfo errorInfo);
            void OnBannerClick(BannerView bannerAdView);
            void OnBannerLeftApplication(BannerView bannerAdView);
        }

        public class Listener : IListener
        {
            public virtual void OnBannerLoaded(BannerView bannerAdView) { }
            public virtual void OnBannerFailedToLoad(BannerView bannerAdView, BannerErrorInfo errorInfo) { }
            public virtual void OnBannerClick(BannerView bannerAdView) { }
            public virtual void OnBannerLeftApplication(BannerView bannerAdView) { }
        }

        IListener listener;

        /// <summary>
        /// The size is ignored in this stub, unlike Unity Ads, which lays the banner out at the
        /// given size.
        /// </summary>
        public BannerView(Activity activity, string placementId, UnityBannerSize size) : base(activity)
        {
            PlacementId = placementId;
        }

        public string PlacementId { get; }

        public void SetListener(IListener listener)
        {
            this.listener = listener;
        }

        public void Load()
        {
            Looper.MainLooper.Post(() =>
            {
                // This stub never raises OnBannerClick or OnBannerLeftApplication, which Unity Ads
                // raises when the user taps the banner.
                if (!Com.Unity3d.Ads.UnityAds.IsInitialized || PlacementId == null || !Com.Unity3d.Ads.UnityAds.Placements.TryGetValue(PlacementId, out var type)
                    || type != "banner" || Com.Unity3d.Ads.UnityAds.Outcome == "not-loaded")
                    listener?.OnBannerFailedToLoad(this, new BannerErrorInfo());
                else
                {
                    Console.WriteLine("[log] ad shown: banner " + PlacementId);
                    listener?.OnBannerLoaded(this);
                }
            });
        }
    }
}
