// The phone's launcher (part of the device stand-in): starts the head's MainLauncher activity, with the deep link
// given as the first argument in the launching intent's data, runs the UI loop on the main thread, and reads
// commands from standard input, one a line: tap <text|image|name>, type <name or placeholder> <text>,
// pick <picker name or title> <item>, scroll (the shown lists to their ends), scroll <item text> (its list or scroll
// view until the item sits in the middle), refresh (pull to refresh), back, wait <seconds>, quit. The screen is
// printed after each command.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Launcher
{
    static class Program
    {
        static volatile bool closed;

        static int Main(string[] args)
        {
            var headName = typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Head").Value;
            var launcher = Assembly.Load(headName).GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

            var intent = new Intent(Application.Context, launcher);
            if (args.Length > 0)
            {
                intent.Action = Intent.ActionView;
                intent.Data = Android.Net.Uri.Parse(args[0]);
            }
            else
                intent.Action = "android.intent.action.MAIN";

            Activity.AllFinished += () =>
            {
                Console.WriteLine("== (app closed) ==");
                closed = true;
                Looper.MainLooper.Quit();
            };
            Application.Context.StartActivity(intent);
            new Thread(ReadCommands) { IsBackground = true }.Start();
            try
            {
                Looper.MainLooper.Loop();
            }
            catch (Exception e)
            {
                Console.WriteLine("[crash] " + e.GetType().FullName + ": " + e.Message);
                Console.Error.WriteLine(e);
                return 1;
            }
            return 0;
        }

        static void ReadCommands()
        {
            for (int i = 0; i < 400 && Xamarin.Forms.Application.Current?.MainPage == null && !closed; i++)
                Thread.Sleep(50);
            Settle();
            string line;
            while (!closed && (line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                OnUi(() =>
                {
                    Screen.BeginCommand();
                    return null;
                });
                int space = line.IndexOf(' ');
                var verb = space < 0 ? line : line.Substring(0, space);
                var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                string error = null;
                switch (verb)
                {
                    case "tap":
                        error = OnUi(() => Screen.Tap(rest));
                        break;
                    case "type":
                        error = OnUi(() => Screen.Type(rest));
                        break;
                    case "pick":
                        error = OnUi(() => Screen.Pick(rest));
                        break;
                    case "scroll":
                        error = OnUi(() => rest.Length == 0 ? Screen.Scroll() : Screen.ScrollTo(rest));
                        break;
                    case "refresh":
                        error = OnUi(Screen.Refresh);
                        break;
                    case "back":
                        error = OnUi(() =>
                        {
                            Activity.Current?.OnBackPressed();
                            return null;
                        });
                        break;
                    case "wait":
                        if (double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0)
                            Thread.Sleep(TimeSpan.FromSeconds(seconds));
                        else
                            error = "wait takes a number of seconds";
                        break;
                    case "quit":
                        Quit();
                        return;
                    default:
                        error = "unknown command " + verb + " (tap, type, pick, scroll, refresh, back, wait, quit)";
                        break;
                }
                if (error != null)
                    Console.WriteLine("! " + error);
                Settle();
                OnUi(() =>
                {
                    Screen.PrintAfterCommand();
                    return null;
                });
            }
            Quit();
        }

        static void Quit()
        {
            OnUi(() =>
            {
                Activity.LeaveApp();
                return null;
            });
            closed = true;
            Looper.MainLooper.Quit();
        }

        // Runs the command on the UI thread and waits for it (not past the app's closing).
        static string OnUi(Func<string> command)
        {
            string result = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try
                    {
                        result = command();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                while (!done.Wait(100))
                    if (closed)
                        return "the app has closed";
            }
            return result;
        }

        // Lets the command's work play out: until the UI thread has had nothing to do for a moment (at most 5 s).
        static void Settle()
        {
            for (int i = 0; i < 250 && !closed && !Looper.MainLooper.IsSettled(TimeSpan.FromMilliseconds(300)); i++)
                Thread.Sleep(20);
        }
    }
}
