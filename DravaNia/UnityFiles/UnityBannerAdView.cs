using System;
using Xamarin.Forms;

namespace DravaNia.UnityFiles
{
    /// <summary>
    /// A Unity banner; the head's renderer loads it and reports back through the four handlers.
    /// </summary>
    public class UnityBannerAdView : View
    {
        public string AdsId { get; set; }

        public EventHandler AdLoaded { get; set; }
        public EventHandler AdFailedToLoad { get; set; }
        public EventHandler AdClicked { get; set; }
        public EventHandler AdLeftApplication { get; set; }

        public event EventHandler AdsFailedToLoad;

        public UnityBannerAdView()
        {
            AdLoaded = delegate { };
            AdFailedToLoad = (sender, e) => AdsFailedToLoad?.Invoke(this, EventArgs.Empty);
            AdClicked = delegate { };
            AdLeftApplication = delegate { };
        }
    }
}
