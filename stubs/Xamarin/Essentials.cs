// Stands in for Xamarin.Essentials (not served as a package here): the members the app calls.
// Device facts are plain values the host may set; Preferences and SecureStorage live in files under
// FileSystem.AppDataDirectory; Email, Share, Browser, Launcher, Clipboard and AppInfo.ShowSettingsUI keep what they
// were asked so the host can show it; MainThread posts work to a queue the host runs with MainThread.Pump.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => string.Equals(devicePlatform, other.devicePlatform);
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => devicePlatform == null ? 0 : devicePlatform.GetHashCode();
        public override string ToString() => devicePlatform ?? string.Empty;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string deviceIdiom;

        DeviceIdiom(string deviceIdiom)
        {
            this.deviceIdiom = deviceIdiom;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => string.Equals(deviceIdiom, other.deviceIdiom);
        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);
        public override int GetHashCode() => deviceIdiom == null ? 0 : deviceIdiom.GetHashCode();
        public override string ToString() => deviceIdiom ?? string.Empty;
        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException()
        {
        }

        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    /// <summary>What the device says about itself; the host sets what it plays.</summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
        public static DeviceIdiom Idiom { get; set; } = DeviceIdiom.Phone;
        public static DeviceType DeviceType { get; set; } = DeviceType.Virtual;
        public static Version Version { get; set; } = Environment.OSVersion.Version;
        public static string VersionString { get; set; } = Environment.OSVersion.VersionString;
        public static string Model { get; set; } = Environment.OSVersion.Platform.ToString();
        public static string Manufacturer { get; set; } = "Unknown";
        public static string Name { get; set; } = Environment.MachineName;
    }

    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }
    }

    public static class AppInfo
    {
        static Assembly App => Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public static string Name { get; set; } = App.GetName().Name;
        public static string PackageName { get; set; } = App.GetName().Name;
        public static string VersionString { get; set; } = App.GetName().Version?.ToString(3) ?? "1.0.0";
        public static string BuildString { get; set; } = App.GetName().Version?.Revision.ToString(CultureInfo.InvariantCulture) ?? "0";
        public static AppTheme RequestedTheme { get; set; } = AppTheme.Unspecified;

        /// <summary>Every time the app asked to show its settings page, the app's package name.</summary>
        public static List<string> SettingsUIShown { get; } = new List<string>();

        public static void ShowSettingsUI()
        {
            lock (SettingsUIShown)
            {
                SettingsUIShown.Add(PackageName);
            }
        }
    }

    public static class FileSystem
    {
        static string appDataDirectory;

        /// <summary>The app's own data folder; the host may point it elsewhere (default: a folder under the temp dir).</summary>
        public static string AppDataDirectory
        {
            get
            {
                if (appDataDirectory == null)
                {
                    appDataDirectory = Path.Combine(Path.GetTempPath(), AppInfo.Name + ".AppData");
                }
                Directory.CreateDirectory(appDataDirectory);
                return appDataDirectory;
            }
            set { appDataDirectory = value; }
        }

        public static string CacheDirectory => AppDataDirectory;
    }

    /// <summary>String key/value pairs kept in one JSON file under FileSystem.AppDataDirectory.</summary>
    class KeyValueFile
    {
        readonly string fileName;
        readonly object gate = new object();

        public KeyValueFile(string fileName)
        {
            this.fileName = fileName;
        }

        string FilePath => Path.Combine(FileSystem.AppDataDirectory, fileName);

        Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>();
        }

        void Write(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public string Get(string key)
        {
            lock (gate)
            {
                return Read().TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool ContainsKey(string key)
        {
            lock (gate)
            {
                return Read().ContainsKey(key);
            }
        }

        public void Set(string key, string value)
        {
            lock (gate)
            {
                var values = Read();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                Write(values);
            }
        }

        public bool Remove(string key)
        {
            lock (gate)
            {
                var values = Read();
                var removed = values.Remove(key);
                Write(values);
                return removed;
            }
        }

        public void Clear()
        {
            lock (gate)
            {
                Write(new Dictionary<string, string>());
            }
        }
    }

    public static class Preferences
    {
        static readonly KeyValueFile store = new KeyValueFile("preferences.json");

        public static bool ContainsKey(string key) => store.ContainsKey(key);
        public static void Remove(string key) => store.Remove(key);
        public static void Clear() => store.Clear();

        public static string Get(string key, string defaultValue) => store.Get(key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => store.Get(key) is string s ? bool.Parse(s) : defaultValue;
        public static int Get(string key, int defaultValue) => store.Get(key) is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static long Get(string key, long defaultValue) => store.Get(key) is string s ? long.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static double Get(string key, double defaultValue) => store.Get(key) is string s ? double.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static DateTime Get(string key, DateTime defaultValue) => store.Get(key) is string s ? DateTime.FromBinary(long.Parse(s, CultureInfo.InvariantCulture)) : defaultValue;

        public static void Set(string key, string value) => store.Set(key, value);
        public static void Set(string key, bool value) => store.Set(key, value.ToString());
        public static void Set(string key, int value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, long value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, double value) => store.Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void Set(string key, DateTime value) => store.Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    public static class SecureStorage
    {
        static readonly KeyValueFile store = new KeyValueFile("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => store.Remove(key);

        public static void RemoveAll() => store.Clear();
    }

    /// <summary>Keeps the versions and builds the app has been launched with, in Preferences.</summary>
    public static class VersionTracking
    {
        const string versionsKey = "VersionTracking.Versions";
        const string buildsKey = "VersionTracking.Builds";

        static List<string> versions = new List<string>();
        static List<string> builds = new List<string>();
        static bool tracked;

        public static bool IsFirstLaunchEver { get; private set; }
        public static bool IsFirstLaunchForCurrentVersion { get; private set; }
        public static bool IsFirstLaunchForCurrentBuild { get; private set; }

        /// <summary>Works out the launch once per process, as Xamarin does; later calls change nothing.</summary>
        public static void Track()
        {
            if (tracked)
            {
                return;
            }
            tracked = true;
            versions = Read(versionsKey);
            builds = Read(buildsKey);
            IsFirstLaunchEver = versions.Count == 0 && builds.Count == 0;
            IsFirstLaunchForCurrentVersion = !versions.Contains(CurrentVersion);
            IsFirstLaunchForCurrentBuild = !builds.Contains(CurrentBuild);
            if (IsFirstLaunchForCurrentVersion)
            {
                versions.Remove(CurrentVersion);
                versions.Add(CurrentVersion);
                Preferences.Set(versionsKey, string.Join("|", versions));
            }
            if (IsFirstLaunchForCurrentBuild)
            {
                builds.Remove(CurrentBuild);
                builds.Add(CurrentBuild);
                Preferences.Set(buildsKey, string.Join("|", builds));
            }
        }

        static List<string> Read(string key)
        {
            var text = Preferences.Get(key, string.Empty);
            return text.Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public static string CurrentVersion => AppInfo.VersionString;
        public static string CurrentBuild => AppInfo.BuildString;
        public static string PreviousVersion => Previous(versions, CurrentVersion);
        public static string PreviousBuild => Previous(builds, CurrentBuild);
        public static string FirstInstalledVersion => versions.FirstOrDefault();
        public static string FirstInstalledBuild => builds.FirstOrDefault();
        public static IEnumerable<string> VersionHistory => versions.ToArray();
        public static IEnumerable<string> BuildHistory => builds.ToArray();

        static string Previous(List<string> history, string current)
        {
            var index = history.IndexOf(current);
            return index > 0 ? history[index - 1] : null;
        }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public enum ConnectionProfile
    {
        Unknown = 0,
        Bluetooth = 1,
        Cellular = 2,
        Ethernet = 3,
        WiFi = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;
        public static IEnumerable<ConnectionProfile> ConnectionProfiles { get; private set; } = new[] { ConnectionProfile.WiFi };

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The host changes the network state; subscribers hear of it as on a device.</summary>
        public static void SetConnectivity(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles.ToArray();
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        static readonly Dictionary<Type, PermissionStatus> statuses = new Dictionary<Type, PermissionStatus>();

        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        /// <summary>The host says what the user has granted (default Granted).</summary>
        public static void SetStatus<TPermission>(PermissionStatus status) where TPermission : BasePermission
        {
            lock (statuses)
            {
                statuses[typeof(TPermission)] = status;
            }
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (statuses)
            {
                return Task.FromResult(statuses.TryGetValue(typeof(TPermission), out var status) ? status : PermissionStatus.Granted);
            }
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => CheckStatusAsync<TPermission>();

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new()
            => CheckStatusAsync<TPermission>().Result == PermissionStatus.Denied;
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        /// <summary>Every message the app asked to compose, in order.</summary>
        public static List<EmailMessage> Messages { get; } = new List<EmailMessage>();

        public static Task ComposeAsync(EmailMessage message)
        {
            lock (Messages)
            {
                Messages.Add(message);
            }
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        /// <summary>Every share the app asked for, in order.</summary>
        public static List<ShareTextRequest> Requests { get; } = new List<ShareTextRequest>();

        public static Task RequestAsync(ShareTextRequest request)
        {
            lock (Requests)
            {
                Requests.Add(request);
            }
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Browser
    {
        /// <summary>Every address the app asked the browser to open, in order.</summary>
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            lock (Opened)
            {
                Opened.Add(uri);
            }
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        /// <summary>Every address the app asked to launch, in order.</summary>
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            lock (Opened)
            {
                Opened.Add(uri);
            }
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        static string text;

        public static bool HasText => !string.IsNullOrEmpty(text);

        public static Task SetTextAsync(string value)
        {
            text = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }

    /// <summary>
    /// The app's main (UI) thread: work posted here runs when the host calls Pump on its own loop,
    /// which makes the host's thread the main thread.
    /// </summary>
    public static class MainThread
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static int mainThreadId = -1;

        public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == mainThreadId;

        /// <summary>Posts work to the main thread, or runs it now when already there.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        /// <summary>Queues work for the host's next Pump, even from the main thread.</summary>
        public static void Post(Action action)
        {
            queue.Add(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            return InvokeOnMainThreadAsync(() =>
            {
                action();
                return true;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                return Task.FromResult(func());
            }
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    completion.SetResult(func());
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            });
            return completion.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync<Task>(funcTask).Unwrap();

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => InvokeOnMainThreadAsync<Task<T>>(funcTask).Unwrap();

        /// <summary>
        /// For the host: makes the calling thread the main thread (call Pump(TimeSpan.Zero) once before creating the app),
        /// waits up to <paramref name="wait"/> for work, then runs everything queued. Returns how many items ran.
        /// An exception thrown by an item comes out of Pump; the items after it stay queued.
        /// </summary>
        public static int Pump(TimeSpan wait)
        {
            if (!IsMainThread)
            {
                mainThreadId = Thread.CurrentThread.ManagedThreadId;
                SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext());
            }
            var ran = 0;
            if (queue.TryTake(out var first, wait))
            {
                first();
                ran++;
                while (queue.TryTake(out var next))
                {
                    next();
                    ran++;
                }
            }
            return ran;
        }

        /// <summary>For the host: how many items wait to run.</summary>
        public static int PendingCount => queue.Count;

        /// <summary>Brings code after an await on the main thread back to the main thread, as on a device.</summary>
        sealed class MainThreadSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => InvokeOnMainThreadAsync(() => d(state)).Wait();

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
