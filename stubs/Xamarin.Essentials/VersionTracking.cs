// Stands in for Xamarin.Essentials.VersionTracking: the installed app's version.
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>
        /// The version of the app's DravaNia assembly (its informational version, the &lt;Version&gt;
        /// of the project, without any "+build" suffix; "1.0.0" unless the project sets one).
        /// When DravaNia is not loadable (a program without the app), the entry assembly's.
        /// </summary>
        public static string CurrentVersion
        {
            get
            {
                Assembly app;
                try
                {
                    app = Assembly.Load(new AssemblyName("DravaNia"));
                }
                catch (Exception)
                {
                    app = Assembly.GetEntryAssembly();
                }
                var info = app.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                if (string.IsNullOrEmpty(info))
                    return app.GetName().Version.ToString();
                int plus = info.IndexOf('+');
                return plus < 0 ? info : info.Substring(0, plus);
            }
        }
    }
}
