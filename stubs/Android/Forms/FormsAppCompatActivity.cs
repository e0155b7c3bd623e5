// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: hosts the Forms application on the
// headless screen, runs its lifecycle (start, sleep when the activity pauses, resume) and the back button.
using System;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool paused;

        protected void LoadApplication(Application application)
        {
            if (!Forms.IsInitialized)
                throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before LoadApplication.");
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.SendStart();
            // The app is shown on the stub's text screen rather than set as Android content views,
            // as the library's activity does.
            Screen.Show(application);
        }

        protected override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused && application != null)
            {
                paused = false;
                Application.SetCurrentApplication(application);
                application.SendResume();
            }
        }

        public override void OnBackPressed()
        {
            if (!Screen.BackPressed())
                base.OnBackPressed();
        }
    }
}
