// Stands in for Xamarin.Forms (not served as a package here): Device, MessagingCenter and DependencyService.
// Device.BeginInvokeOnMainThread and Device.StartTimer post to the main-thread queue the host runs with
// Xamarin.Essentials.MainThread.Pump; a timer's callback is posted again after each interval while it returns true.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";

        static readonly HashSet<Timer> timers = new HashSet<Timer>();

        /// <summary>Follows Xamarin.Essentials.DeviceInfo.Platform, which the host may set.</summary>
        public static string RuntimePlatform => DeviceInfo.Platform.ToString();

        /// <summary>Follows Xamarin.Essentials.DeviceInfo.Idiom, which the host may set.</summary>
        public static TargetIdiom Idiom
        {
            get
            {
                var idiom = DeviceInfo.Idiom;
                if (idiom == DeviceIdiom.Phone)
                {
                    return TargetIdiom.Phone;
                }
                if (idiom == DeviceIdiom.Tablet)
                {
                    return TargetIdiom.Tablet;
                }
                if (idiom == DeviceIdiom.Desktop)
                {
                    return TargetIdiom.Desktop;
                }
                return TargetIdiom.Unsupported;
            }
        }

        public static bool IsInvokeRequired => !MainThread.IsMainThread;

        /// <summary>Queues the action for the host's main loop.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            MainThread.Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action) => MainThread.InvokeOnMainThreadAsync(action);

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => MainThread.InvokeOnMainThreadAsync(func);

        /// <summary>Runs the callback on the main loop after each interval while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(state => MainThread.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (timers)
                    {
                        timers.Remove(timer);
                    }
                    timer.Dispose();
                }
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            lock (timers)
            {
                timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>The platform's text sizes (Android's, in device-independent units).</summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Header:
                    return 14;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                default:
                    return 14;
            }
        }

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());
    }

    public static class MessagingCenter
    {
        sealed class Subscription
        {
            public WeakReference Subscriber;
            public object Source;
            public Action<object, object> Callback;
        }

        static readonly Dictionary<(string, Type, Type), List<Subscription>> subscriptions = new Dictionary<(string, Type, Type), List<Subscription>>();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            Deliver((message, typeof(TSender), typeof(TArgs)), sender, args);
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            Deliver((message, typeof(TSender), null), sender, null);
        }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
        {
            Add((message, typeof(TSender), typeof(TArgs)), subscriber, source, (sender, args) => callback((TSender)sender, (TArgs)args));
        }

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            Add((message, typeof(TSender), null), subscriber, source, (sender, args) => callback((TSender)sender));
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            Remove((message, typeof(TSender), typeof(TArgs)), subscriber);
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            Remove((message, typeof(TSender), null), subscriber);
        }

        static void Add((string, Type, Type) key, object subscriber, object source, Action<object, object> callback)
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException(nameof(subscriber));
            }
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(key, out var list))
                {
                    subscriptions[key] = list = new List<Subscription>();
                }
                list.Add(new Subscription { Subscriber = new WeakReference(subscriber), Source = source, Callback = callback });
            }
        }

        static void Remove((string, Type, Type) key, object subscriber)
        {
            lock (subscriptions)
            {
                if (subscriptions.TryGetValue(key, out var list))
                {
                    list.RemoveAll(s => !s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber));
                    if (list.Count == 0)
                    {
                        subscriptions.Remove(key);
                    }
                }
            }
        }

        static void Deliver((string, Type, Type) key, object sender, object args)
        {
            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }
            List<Subscription> targets;
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(key, out var list))
                {
                    return;
                }
                targets = list.ToList();
            }
            foreach (var subscription in targets)
            {
                bool stillSubscribed;
                lock (subscriptions)
                {
                    stillSubscribed = subscriptions.TryGetValue(key, out var list) && list.Contains(subscription);
                }
                if (!stillSubscribed || !subscription.Subscriber.IsAlive)
                {
                    continue;
                }
                if (subscription.Source != null && !ReferenceEquals(subscription.Source, sender))
                {
                    continue;
                }
                subscription.Callback(sender, args);
            }
        }
    }

    public enum DependencyFetchTarget
    {
        GlobalInstance,
        NewInstance
    }

    /// <summary>The platform services the app resolves; the host registers its implementations.</summary>
    public static class DependencyService
    {
        static readonly List<Type> types = new List<Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class
        {
            lock (types)
            {
                if (!types.Contains(typeof(T)))
                {
                    types.Add(typeof(T));
                }
            }
        }

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (types)
            {
                instances.Remove(typeof(T));
                types.Insert(0, typeof(TImpl));
            }
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (types)
            {
                instances[typeof(T)] = instance;
            }
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (types)
            {
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && instances.TryGetValue(typeof(T), out var instance))
                {
                    return (T)instance;
                }
                var type = types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (type == null)
                {
                    return null;
                }
                var created = (T)Activator.CreateInstance(type);
                if (fetchTarget == DependencyFetchTarget.GlobalInstance)
                {
                    instances[typeof(T)] = created;
                }
                return created;
            }
        }

        public static T Resolve<T>(DependencyFetchTarget fallbackFetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            return Get<T>(fallbackFetchTarget);
        }
    }
}
