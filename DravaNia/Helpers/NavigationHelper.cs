using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace DravaNia.Helpers
{
    /// <summary>
    /// Navigation on whatever the main page is at the time of the call: a NavigationPage, or the
    /// shell's current tab. Popups go on the popup stack above it.
    /// </summary>
    public static class NavigationHelper
    {
        private static Application app;

        public static void Init()
        {
            app = Application.Current;
        }

        private static INavigation Navigation
        {
            get
            {
                Page page = (app ?? Application.Current).MainPage;
                if (page is Shell shell && shell.CurrentItem?.CurrentItem != null)
                {
                    return shell.CurrentItem.CurrentItem.Navigation;
                }
                return page.Navigation;
            }
        }

        public static Task PushAsync(Page page)
        {
            return Navigation.PushAsync(page);
        }

        public static async Task PopAsync()
        {
            // The root page stays: there is nothing to go back to.
            if (Navigation.NavigationStack.Count > 1)
            {
                await Navigation.PopAsync();
            }
        }

        public static Task PopToRootAsync(bool animated = true)
        {
            return Navigation.PopToRootAsync(animated);
        }

        public static Task PushPopupAsync(PopupPage page)
        {
            return PopupNavigation.Instance.PushAsync(page);
        }

        public static Task PopPopupAsync()
        {
            return PopupNavigation.Instance.PopAsync();
        }

        public static Task PopAllPopupAsync()
        {
            return PopupNavigation.Instance.PopAllAsync();
        }
    }
}
