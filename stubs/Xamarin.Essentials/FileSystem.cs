// Stands in for Xamarin.Essentials.FileSystem: the device's storage folder.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// The device's storage folder: DRAVANIA_DEVICE_DIR (the only place that setting is read),
        /// else "dravania-device" under the temp folder. Created on first use.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("DRAVANIA_DEVICE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "dravania-device");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
