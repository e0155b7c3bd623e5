// Stands in for Xamarin.CommunityToolkit's XCT.Init: the stand-in needs no initialisation.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
