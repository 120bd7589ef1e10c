/*
 * Appends timestamped lines to App.log in the app data directory, with one static lock serializing
 * writers so concurrent calls within the process do not interleave their lines.
 */
using System;
using System.IO;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppLogger
    {
        static readonly object logLock = new object();

        // The app log the My Log Entries page reads
        public static void LogInfo(string message)
        {
            lock (logLock)
            {
                File.AppendAllText(Path.Combine(FileSystem.AppDataDirectory, "App.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}\n");
            }
        }
    }
}
