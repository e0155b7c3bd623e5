// Stands in for Mono.Android's Android.App (Activity, ActivityAttribute, Application) and the device's activity
// manager: activities start on the UI thread, the one on top is resumed, NoHistory ones go when left, and back
// finishes the top one; when none is left the app has closed.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public class Application : Context
    {
        /// <summary>The application's context (the process-wide one, not an activity).</summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        static readonly List<Activity> stack = new List<Activity>();

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        /// <summary>The activity on top (resumed), or null when the app has no activity.</summary>
        public static Activity Current => stack.Count > 0 ? stack[stack.Count - 1] : null;

        /// <summary>Raised on the UI thread when the last activity has finished: the app is closed.</summary>
        public static event Action AllFinished;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>The hardware back button; by default the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            Looper.MainLooper.Post(() =>
            {
                if (IsFinishing)
                    return;
                IsFinishing = true;
                bool wasTop = Current == this;
                if (wasTop)
                    OnPause();
                stack.Remove(this);
                OnDestroy();
                if (wasTop && Current != null)
                    Current.OnResume();
                if (stack.Count == 0)
                    AllFinished?.Invoke();
            });
        }

        /// <summary>The user leaves the app (home button, or the launcher quits): the top activity pauses.</summary>
        public static void LeaveApp()
        {
            Current?.OnPause();
        }

        /// <summary>Starts the intent's activity on the UI thread: creates it, runs OnCreate and OnResume.</summary>
        internal static void Launch(Intent intent)
        {
            Looper.MainLooper.Post(() =>
            {
                var previous = Current;
                if (previous != null)
                {
                    previous.OnPause();
                    if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    {
                        previous.IsFinishing = true;
                        stack.Remove(previous);
                        previous.OnDestroy();
                    }
                }
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
                activity.Intent = intent;
                stack.Add(activity);
                activity.OnCreate(null);
                activity.OnResume();
            });
        }
    }
}
