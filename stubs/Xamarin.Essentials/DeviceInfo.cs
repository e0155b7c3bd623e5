// Stands in for Xamarin.Essentials.DeviceInfo and DeviceDisplay: the device's maker and screen.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>A generic maker, so none of the head's maker checks (OPPO, Microsoft) apply.</summary>
        public static string Manufacturer => "Generic";
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double density)
        {
            Width = width;
            Density = density;
        }

        /// <summary>Width in pixels.</summary>
        public double Width { get; }

        /// <summary>Pixels per density-independent unit.</summary>
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The device's screen: 1080 pixels wide at density 2.75 (a common phone).</summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2.75);
    }
}
