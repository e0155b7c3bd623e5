// Stands in for Xamarin.CommunityToolkit's LayoutState, with the Fail state the app's view models use.
namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum LayoutState
    {
        None,
        Loading,
        Saving,
        Success,
        Error,
        Empty,
        Fail
    }
}
