// Stands in for the alert dialogs and action sheets of Xamarin.Forms.Platform.Android: Page.DisplayAlert and
// DisplayActionSheet arrive through MessagingCenter; each opens a dialog on top of the screen that is answered by
// tapping one of its buttons (or dismissed with back).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    sealed class Dialog
    {
        public string Title;
        public string Message;
        public List<(string Text, Action Answer)> Buttons = new List<(string, Action)>();
        public Action Dismiss;
    }

    static class Dialogs
    {
        static readonly object subscriber = new object();

        /// <summary>Open dialogs, the last one on top.</summary>
        public static readonly List<Dialog> Open = new List<Dialog>();

        public static Dialog Top => Open.LastOrDefault();

        public static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
            {
                var dialog = new Dialog { Title = args.Title, Message = args.Message };
                if (args.Cancel != null)
                    dialog.Buttons.Add((args.Cancel, () => args.SetResult(false)));
                if (args.Accept != null)
                    dialog.Buttons.Add((args.Accept, () => args.SetResult(true)));
                dialog.Dismiss = () => args.SetResult(false);
                Open.Add(dialog);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                var dialog = new Dialog { Title = args.Title };
                if (args.Destruction != null)
                    dialog.Buttons.Add((args.Destruction, () => args.SetResult(args.Destruction)));
                foreach (var button in args.Buttons ?? Enumerable.Empty<string>())
                    if (button != null)
                        dialog.Buttons.Add((button, () => args.SetResult(button)));
                if (args.Cancel != null)
                    dialog.Buttons.Add((args.Cancel, () => args.SetResult(args.Cancel)));
                dialog.Dismiss = () => args.SetResult(null);
                Open.Add(dialog);
            });
        }

        /// <summary>Closes the dialog and hands its answer to the waiting page.</summary>
        public static void Close(Dialog dialog, Action answer)
        {
            Open.Remove(dialog);
            answer();
        }
    }
}
