// Stands in for Xamarin.CommunityToolkit's DisplaySnackBarAsync. There is no native snackbar: the
// message (and its action button text) is held in SnackBar for the given time, where the device's
// screen finds it. Nobody can tap its button here, so it returns false.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class VisualElementExtensions
    {
        // The snackbar on screen, "message [action]", or null when none is shown.
        public static string SnackBar { get; private set; }

        public static async Task<bool> DisplaySnackBarAsync(this VisualElement visualElement, string message, string actionButtonText, Func<Task> action, TimeSpan? duration = null)
        {
            var text = string.IsNullOrEmpty(actionButtonText) ? message : message + " [" + actionButtonText + "]";
            SnackBar = text;
            await Task.Delay(duration ?? TimeSpan.FromSeconds(3));
            if (SnackBar == text)
                SnackBar = null;
            return false;
        }
    }
}
