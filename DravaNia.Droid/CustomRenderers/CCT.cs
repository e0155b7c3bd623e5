/*
 * Opens a link in a Chrome Custom Tab and registers itself with the Xamarin.Forms
 * DependencyService as the Android implementation of ICCT. It tints the tab's toolbar with a fixed
 * hex color, ties the intent to the Chrome package, and launches the URL from the current
 * activity.
 */
using System;
using Android.Graphics;
using Android.Net;
using AndroidX.Browser.CustomTabs;
using Plugin.CurrentActivity;
using DravaNia.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(DravaNia.Droid.CustomRenderers.CCT))]

namespace DravaNia.Droid.CustomRenderers
{
    public class CCT : ICCT
    {
        public void OpenLink(string link)
        {
            var builder = new CustomTabsIntent.Builder();

            var defaultColors = new CustomTabColorSchemeParams.Builder()
                         .SetToolbarColor(Android.Graphics.Color.ParseColor("#242F41"))
                         .Build();

            builder.SetDefaultColorSchemeParams(defaultColors);

            CustomTabsIntent customTabsIntent = builder.Build();

            var packageName = "com.android.chrome";

            if (packageName != null)
            {
                // Setting the package makes Android open the link in that browser package rather
                // than choosing a handler itself.
                customTabsIntent.Intent.SetPackage(packageName);

                // LaunchUrl needs an activity to start from, and CrossCurrentActivity supplies the
                // current one.
                customTabsIntent.LaunchUrl(CrossCurrentActivity.Current.Activity,
                    Android.Net.Uri.Parse(link));
            }
            else {
                Application.Current.MainPage.DisplayAlert("Alert", "CCT Error", "ok");
            }
        }
    }
}
