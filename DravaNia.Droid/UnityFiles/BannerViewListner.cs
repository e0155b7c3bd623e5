/*
 * Passes Unity Ads banner callbacks on to the shared UnityBannerAdView given to the constructor.
 * Each override first calls the view's matching method, with this listener as sender and no event
 * data, and then runs the base listener's handling.
 */
using Com.Unity3d.Services.Banners;
using DravaNia.UnityFiles;

namespace DravaNia.Droid.UnityFiles
{
    public class BannerViewListner : BannerView.Listener
    {
        UnityBannerAdView unityBannerAdView;
        public BannerViewListner(UnityBannerAdView view)
        {
            this.unityBannerAdView = view;
        }
        public override void OnBannerLoaded(BannerView bannerAdView)
        {
            unityBannerAdView.AdLoaded(this, null);
            base.OnBannerLoaded(bannerAdView);
        }
        public override void OnBannerFailedToLoad(BannerView bannerAdView, BannerErrorInfo errorInfo)
        {
            // The details in errorInfo are not passed on, so the view only learns that loading
            // failed.
            unityBannerAdView.AdFailedToLoad(this, null);
            base.OnBannerFailedToLoad(bannerAdView, errorInfo);
        }
        public override void OnBannerClick(BannerView bannerAdView)
        {
            unityBannerAdView.AdClicked(this, null);
            base.OnBannerClick(bannerAdView);
        }
        public override void OnBannerLeftApplication(BannerView bannerAdView)
        {
            unityBannerAdView.AdLeftApplication(this, null);
            base.OnBannerLeftApplication(bannerAdView);
        }
    }
}
