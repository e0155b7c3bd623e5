// Stands in for Xamarin.AndroidX.Browser (custom tabs) and Plugin.CurrentActivity. A custom tab opening is a
// screen-log line; the current activity is the one the device has resumed.
using System;
using Android.App;
using Android.Content;

namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabColorSchemeParams
    {
        public class Builder
        {
            public Builder SetToolbarColor(int color) => this;

            public CustomTabColorSchemeParams Build() => new CustomTabColorSchemeParams();
        }
    }

    public class CustomTabsIntent
    {
        public Intent Intent { get; } = new Intent(Intent.ActionView);

        /// <summary>Opens the URL in a browser tab over the app (Chrome, when the intent is pinned to it).</summary>
        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            Intent.Data = url;
            Console.WriteLine("[log] custom tab: " + url);
        }

        public class Builder
        {
            public Builder SetDefaultColorSchemeParams(CustomTabColorSchemeParams colorSchemeParams) => this;

            public CustomTabsIntent Build() => new CustomTabsIntent();
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity => Android.App.Activity.Current;
        }
    }
}
