// Stands in for Xamarin.Firebase.Common (FirebaseApp), Xamarin.Firebase.DynamicLinks and
// Xamarin.GooglePlayServices.Tasks (the Gms Task and its awaiter): the dynamic link is the link in the
// launching intent's data, as the launcher puts it there.
using System.Runtime.CompilerServices;
using Android.Content;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        static FirebaseApp instance;

        FirebaseApp()
        {
        }

        public static FirebaseApp Instance => instance;

        /// <summary>Initialises the default app once; later calls return the same app.</summary>
        public static FirebaseApp InitializeApp(Context context)
        {
            return instance ??= new FirebaseApp();
        }
    }
}

namespace Firebase.DynamicLinks
{
    public class PendingDynamicLinkData
    {
        public PendingDynamicLinkData(Android.Net.Uri link)
        {
            Link = link;
        }

        public Android.Net.Uri Link { get; }
    }

    public sealed class FirebaseDynamicLinks
    {
        public static FirebaseDynamicLinks Instance { get; } = new FirebaseDynamicLinks();

        /// <summary>The link the app was opened with, or a null result when it was opened without one.</summary>
        public Android.Gms.Tasks.Task GetDynamicLink(Intent intent)
        {
            var link = intent?.Data;
            return new Android.Gms.Tasks.Task(System.Threading.Tasks.Task.FromResult<object>(link == null ? null : new PendingDynamicLinkData(link)));
        }
    }
}

namespace Android.Gms.Tasks
{
    public class Task
    {
        internal readonly System.Threading.Tasks.Task<object> Inner;

        internal Task(System.Threading.Tasks.Task<object> inner)
        {
            Inner = inner;
        }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<object> GetAwaiter(this Android.Gms.Tasks.Task task) => task.Inner.GetAwaiter();
    }
}
