// Stands in for Xamarin.CommunityToolkit's DisplaySnackBarAsync. There is no native snackbar: the
// message (and its action button text) is held in SnackBar for the given time, and SnackBarChanged
// tells the device's screen to print it. Nobody can tap its button here, so it returns false.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class VisualElementExtensions
    {
        // The snackbar on screen, "message [action]", or null when none is shown.
        public static string SnackBar { get; private set; }

        // Raised when a snackbar appears or goes away.
        public static event EventHandler SnackBarChanged;

        public static async Task<bool> DisplaySnackBarAsync(this VisualElement visualElement, string message, string actionButtonText, Func<Task> action, TimeSpan? duration = null)
        {
            var text = string.IsNullOrEmpty(actionButtonText) ? message : message + " [" + actionButtonText + "]";
            SnackBar = text;
            SnackBarChanged?.Invoke(null, EventArgs.Empty);
            await Task.Delay(duration ?? TimeSpan.FromSeconds(3));
            if (SnackBar == text)
            {
                SnackBar = null;
                SnackBarChanged?.Invoke(null, EventArgs.Empty);
            }
            return false;
        }
    }
}
