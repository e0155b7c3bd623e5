// Stands in for Rg.Plugins.Popup's IPopupNavigation: the popup stack shown on top of the main page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        /// <summary>The open popups, bottom first; the last one is on top of the screen.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);

        /// <summary>
        /// The hardware back button, called by the device on the UI thread. With no popup open it returns
        /// false and the device goes on with the main page's back handling. Otherwise the back press goes
        /// to the top popup (SendBackButtonPressed); unless the popup handles it, the popup is closed.
        /// Returns true: the popup layer took the press.
        /// </summary>
        bool HandleBackButton();
    }
}
