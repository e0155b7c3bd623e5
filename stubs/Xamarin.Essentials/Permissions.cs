// Stands in for Xamarin.Essentials.Permissions: named by a `using static` only; no member is called.
namespace Xamarin.Essentials
{
    public static class Permissions
    {
    }
}
