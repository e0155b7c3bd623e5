// Stands in for Xamarin.CommunityToolkit's ShowPopupAsync. The app calls it on a Page (the real package
// has it on INavigation only). There is no native window to put a popup in, so the open popups are
// kept in Shown (the top one last), where the device's screen finds them.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class PopupExtensions
    {
        static readonly List<Popup> shown = new List<Popup>();

        // The open popups, oldest first: the last one is on top.
        public static IReadOnlyList<Popup> Shown { get; } = shown.AsReadOnly();

        public static Task<object> ShowPopupAsync(this Page page, Popup popup)
        {
            popup.Parent = page;
            popup.Dismissed += OnDismissed;
            shown.Add(popup);
            return popup.Result;
        }

        static void OnDismissed(object sender, object result)
        {
            var popup = (Popup)sender;
            popup.Dismissed -= OnDismissed;
            shown.Remove(popup);
            popup.Parent = null;
        }
    }
}
