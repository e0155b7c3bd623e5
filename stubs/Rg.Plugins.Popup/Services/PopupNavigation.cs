// Stands in for Rg.Plugins.Popup's PopupNavigation: keeps the popup stack; a pushed popup appears on top of the
// application's main page (which stays shown beneath it) and a removed one disappears. Changes run on the UI thread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        PopupNavigation()
        {
        }

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                if (stack.Contains(page))
                    throw new InvalidOperationException("The popup has been pushed already.");

                stack.Add(page);
                // Parented to the main page, so the popup finds the application's resources and navigation.
                page.Parent = Application.Current?.MainPage;
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (stack.Count == 0)
                    throw new InvalidOperationException("No popup is open.");

                Remove(stack[stack.Count - 1]);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (stack.Count == 0)
                    return;

                while (stack.Count > 0)
                    Remove(stack[stack.Count - 1]);
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                if (!stack.Contains(page))
                    throw new InvalidOperationException("The popup has not been pushed or has been removed already.");

                Remove(page);
            });
        }

        public bool HandleBackButton()
        {
            if (stack.Count == 0)
                return false;

            var top = stack[stack.Count - 1];
            // The popup may close itself or open another one in its handler; close it only if it is still there.
            if (!top.SendBackButtonPressed() && stack.Contains(top))
                Remove(top);
            return true;
        }

        void Remove(PopupPage page)
        {
            stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }

        // Runs the change at once on the UI thread, or hands it to the UI thread and completes when it has run there.
        static Task OnMainThread(Action action)
        {
            if (Device.IsInvokeRequired)
            {
                var done = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        action();
                        done.SetResult(true);
                    }
                    catch (Exception e)
                    {
                        done.SetException(e);
                    }
                });
                return done.Task;
            }

            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
