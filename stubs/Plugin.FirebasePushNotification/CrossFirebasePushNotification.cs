// Stands in for Plugin.FirebasePushNotification's CrossFirebasePushNotification: the push topics the
// device is subscribed to, kept one a line in FileSystem.AppDataDirectory/push-topics.txt; each
// change is a line on the screen log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Essentials;

namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        void Subscribe(string[] topics);
        void UnsubscribeAll();
    }

    public static class CrossFirebasePushNotification
    {
        static readonly IFirebasePushNotification current = new FirebasePushNotificationManager();

        public static IFirebasePushNotification Current => current;
    }

    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "push-topics.txt");

        static List<string> Load()
        {
            var path = FilePath;
            return File.Exists(path) ? File.ReadAllLines(path).Where(t => t != "").ToList() : new List<string>();
        }

        static void Save(List<string> topics)
        {
            File.WriteAllLines(FilePath, topics);
            Console.WriteLine("[log] push topics: " + (topics.Count == 0 ? "(none)" : string.Join(", ", topics)));
        }

        /// <summary>Adds the topics not yet subscribed (empty names are not topics).</summary>
        public void Subscribe(string[] topics)
        {
            var current = Load();
            var added = topics.Where(t => !string.IsNullOrEmpty(t) && !current.Contains(t)).Distinct().ToList();
            if (added.Count == 0)
                return;
            current.AddRange(added);
            Save(current);
        }

        public void UnsubscribeAll()
        {
            if (Load().Count == 0)
                return;
            Save(new List<string>());
        }
    }
}
