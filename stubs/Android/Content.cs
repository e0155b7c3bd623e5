// Stands in for Mono.Android's Android.Content (Context, Intent).
using System;

namespace Android.Content
{
    public class Context
    {
        /// <summary>Starts the activity class the intent names (the device's activity manager does it on the UI thread).</summary>
        public void StartActivity(Intent intent)
        {
            if (intent.ComponentType == null)
                throw new InvalidOperationException("No activity found to handle " + intent);
            Android.App.Activity.Launch(intent);
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Package { get; private set; }

        /// <summary>The activity class this intent starts, when it names one.</summary>
        public Type ComponentType { get; }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " pkg=" + Package + " cmp=" + ComponentType?.Name + " }";
    }
}
