// Stands in for Xamarin.AndroidX.Browser (custom tabs) and Plugin.CurrentActivity. A custom tab opening is a
// screen-log line; the current activity is the one the device has resumed.
using System;
using Android.App;
using Android.Content;

namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabColorSchemeParams
    {
        public int? ToolbarColor { get; private set; }

        public class Builder
        {
            readonly CustomTabColorSchemeParams built = new CustomTabColorSchemeParams();

            public Builder SetToolbarColor(int color)
            {
                built.ToolbarColor = color;
                return this;
            }

            public CustomTabColorSchemeParams Build() => built;
        }
    }

    public class CustomTabsIntent
    {
        CustomTabsIntent(CustomTabColorSchemeParams colors)
        {
            DefaultColorSchemeParams = colors;
        }

        public Intent Intent { get; } = new Intent(Intent.ActionView);

        public CustomTabColorSchemeParams DefaultColorSchemeParams { get; }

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
            CustomTabColorSchemeParams colors;

            public Builder SetDefaultColorSchemeParams(CustomTabColorSchemeParams colorSchemeParams)
            {
                colors = colorSchemeParams;
                return this;
            }

            public CustomTabsIntent Build() => new CustomTabsIntent(colors);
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
