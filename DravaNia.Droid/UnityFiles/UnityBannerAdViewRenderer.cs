/*
 * Renders the shared UnityBannerAdView as a native Unity Ads BannerView on Android. When an
 * element arrives and no native control exists yet, it builds one banner with the element's ad id.
 * It attaches a BannerViewListner that reports load, failure, click and leave-app callbacks back
 * to the element, starts loading, and hands the banner to Xamarin.Forms as the control.
 */
using System;
using Android.Content;
using Com.Unity3d.Services.Banners;
using DravaNia.UnityFiles;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(UnityBannerAdView), typeof(DravaNia.Droid.UnityFiles.UnityBannerAdViewRenderer))]

namespace DravaNia.Droid.UnityFiles
{
    public class UnityBannerAdViewRenderer : ViewRenderer<UnityBannerAdView, BannerView>
    {
        private BannerView bannerView;
        private BannerView.IListener listener;
        private string bannerUnitId = "banner";
        public UnityBannerAdViewRenderer(Context context) : base(context)
        {
        }
        private void CreateNativeControl(UnityBannerAdView crossView, string AdUnitId)
        {
            // Returning early keeps the renderer to one banner, so a repeat call does not create
            // or load a second ad.
            if (bannerView != null)
            {
                return;
            }

            // A missing id is only logged; loading goes ahead with the fixed bannerUnitId in its
            // place.
            if (string.IsNullOrEmpty(AdUnitId))
            {
                Console.WriteLine("You must set the adsID before using it");
            }
            listener = new BannerViewListner(crossView);
            bannerView = new BannerView(this.Context.GetActivity(), string.IsNullOrEmpty(AdUnitId) ? bannerUnitId : AdUnitId, UnityBannerSize.GetDynamicSize(Context));
            bannerView.SetListener(listener);
            bannerView.Load();
        }
        protected override void OnElementChanged(ElementChangedEventArgs<UnityBannerAdView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                CreateNativeControl(e.NewElement, e.NewElement.AdsId);
                SetNativeControl(bannerView);
            }
        }
        UnityBannerSize GetAdSize()
        {
            DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
            double screenWidthPixels = displayInfo.Width;
            double density = displayInfo.Density;

            // Converts the screen width from pixels to density-independent units, so 1080 pixels
            // at density 2.75 gives 392. The next lines scale the dynamic size's height by that
            // width to keep its aspect ratio.
            int adWidth = (int)(screenWidthPixels / density);
            var size = UnityBannerSize.GetDynamicSize(Context);
            double adHeight = ((double)size.Height / size.Width) * adWidth;

            return new UnityBannerSize(adWidth, (int)adHeight);
        }
    }
}
