/*
 * Android activity that starts the Forms app and owns the Unity Ads session. OnCreate sets up
 * Forms, creates the bridge and makes it the shared code's static Current, starts Unity Ads, and
 * only then loads the App. Show requests only load a placement, and the load callback shows it.
 * Each Unity callback is passed to the matching bridge Invoke method.
 */
using Android.App;
using Android.OS;
using Com.Unity3d.Ads;
using DravaNia.Droid.UnityFiles;
using Xamarin.Forms.Platform.Android;

namespace DravaNia.Droid
{
    /// <summary>
    /// The main screen that SplashActivity opens: starts Forms with the stored deep link, hands the ad bridge to
    /// the shared code, and shows Unity ads, relaying Unity's callbacks to the bridge.
    /// </summary>
    [Activity(Label = "DravaNia", Icon = "@drawable/logo", Theme = "@style/MainTheme")]
    public class MainActivity : FormsAppCompatActivity, IUnityAdsInitializationListener, IUnityAdsLoadListener, IUnityAdsShowListener
    {
        const string UnityGameId = "YOUR_UNITY_GAME_ID";
        const string InterstitialPlacementId = "Interstitial_Android";
        const string RewardedPlacementId = "Rewarded_Android";

        CrossUnityAds crossUnityAds;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Forms.Init(this, savedInstanceState);
            // Created before UnityAds.Initialize because the initialization callbacks call into
            // this field.
            crossUnityAds = new CrossUnityAds(this);
            // Set before LoadApplication because the static event accessors dereference Current,
            // so a view model that subscribed while it was unset would throw.
            DravaNia.UnityFiles.UnityAdsHelper.CrossUnityAds.Current = crossUnityAds;
            // false turns off Unity's test mode, and this activity is the initialization listener.
            UnityAds.Initialize(this, UnityGameId, false, this);

            LoadApplication(new App(SplashActivity.DeepLink));
        }

        // An ad is shown once its placement has loaded (OnUnityAdsAdLoaded).
        public void ShowInterstitialAd()
        {
            UnityAds.Load(InterstitialPlacementId, this);
        }

        public void ShowVideoAd()
        {
            UnityAds.Load(RewardedPlacementId, this);
        }

        public void OnInitializationComplete()
        {
            crossUnityAds.InvokeOnInitializationComplete();
        }

        public void OnInitializationFailed(UnityAds.UnityAdsInitializationError error, string message)
        {
            // The error and message are dropped, so the bridge only learns that initialization
            // failed.
            crossUnityAds.InvokeOnInitializationFailed();
        }

        public void OnUnityAdsAdLoaded(string placementId)
        {
            crossUnityAds.InvokeOnAdLoaded();
            // Shows whichever placement just loaded, with this activity listening for how the show
            // goes.
            UnityAds.Show(this, placementId, this);
        }

        public void OnUnityAdsFailedToLoad(string placementId, UnityAds.UnityAdsLoadError error, string message)
        {
            crossUnityAds.InvokeOnAdFailedToLoad();
        }

        public void OnUnityAdsShowFailure(string placementId, UnityAds.UnityAdsShowError error, string message)
        {
            crossUnityAds.InvokeOnAdsShowFailed();
        }

        public void OnUnityAdsShowStart(string placementId)
        {
            crossUnityAds.InvokeOnAdsShowStarted();
        }

        public void OnUnityAdsShowClick(string placementId)
        {
            crossUnityAds.InvokeOnAdsShowClick();
        }

        public void OnUnityAdsShowComplete(string placementId, UnityAds.UnityAdsShowCompletionState state)
        {
            // Only a fully watched ad counts as complete; any other end state, such as a skip,
            // raises the incomplete event.
            if (state == UnityAds.UnityAdsShowCompletionState.Completed)
                crossUnityAds.InvokeOnAdsShowComplete();
            else
                crossUnityAds.InvokeOnAdsShowInComplete();
        }
    }
}
