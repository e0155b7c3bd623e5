/*
 * Launcher activity that initializes Firebase. On each resume it runs startup work off the UI
 * thread that looks for a Firebase dynamic link in the launching intent, stores the link in the
 * static DeepLink, and then opens MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Extensions;
using System.Threading.Tasks;
using Firebase;
using Firebase.DynamicLinks;
using Xamarin.Essentials;

namespace DravaNia.Droid
{
    [Activity(Label = "DravaNia", MainLauncher = true, NoHistory = true, Icon = "@drawable/logo", Theme = "@style/MyTheme.Splash")]
    public class SplashActivity : Activity
    {
        public static string DeepLink { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Runs before OnResume starts the link lookup, so Firebase is initialized when
            // GetDynamicLink is called.
            FirebaseApp.InitializeApp(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Task startupWork = new Task(() => { SimulateStartup(); });
            startupWork.Start();
        }

        async void SimulateStartup()
        {
            var manufacturer = DeviceInfo.Manufacturer;
            // On these manufacturers the link lookup is skipped entirely and the main screen opens
            // with no link stored; a failed lookup opens it with no link too.
            if (manufacturer != "OPPO" && manufacturer != "Microsoft Corporation")
            {
                try
                {
                    var pendingDynamicLinkData = (await FirebaseDynamicLinks.Instance.GetDynamicLink(this.Intent)) as PendingDynamicLinkData;
                    // If no link data comes back, DeepLink keeps whatever value it already held.
                    if (pendingDynamicLinkData != null)
                    {
                        DeepLink = pendingDynamicLinkData.Link.ToString();
                    }
                }
                catch (System.Exception)
                {
                }
            }

            // MainActivity starts whether or not a link was found; NoHistory keeps this splash
            // screen off the back stack.
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }

    }
}
