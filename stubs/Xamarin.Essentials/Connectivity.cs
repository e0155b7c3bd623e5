// Stands in for Xamarin.Essentials.Connectivity: the device is always on the internet (the
// server stand-in runs on the same machine), so the access never changes.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        /// <summary>
        /// Never raised: the access above does not change on this device.
        /// </summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add { }
            remove { }
        }
    }
}
