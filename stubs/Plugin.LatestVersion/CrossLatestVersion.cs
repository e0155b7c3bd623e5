// Stands in for Plugin.LatestVersion's CrossLatestVersion: opening the store is a line on the screen log.
using System;
using System.Threading.Tasks;

namespace Plugin.LatestVersion
{
    public interface ILatestVersion
    {
        Task OpenAppInStore();
    }

    public static class CrossLatestVersion
    {
        static readonly ILatestVersion current = new LatestVersionImplementation();

        public static ILatestVersion Current => current;
    }

    public class LatestVersionImplementation : ILatestVersion
    {
        /// <summary>The installed app's package id (the one the app's own store link names, UserCred.cs).</summary>
        const string PackageName = "com.dravania.app";

        public Task OpenAppInStore()
        {
            Console.WriteLine("[log] store: https://play.google.com/store/apps/details?id=" + PackageName);
            return Task.CompletedTask;
        }
    }
}
