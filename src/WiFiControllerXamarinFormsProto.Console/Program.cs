// The console head: does what the Android/iOS head projects do (settings, platform services, App, start) and runs the text view's loop.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace WiFiControllerXamarinFormsProto.ConsoleHead
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = HeadSettings.Read(args);
            Console.WriteLine($"gateway {settings.Gateway}, WiFi \"{settings.Ssid}\", cloud {settings.Cloud}, data {settings.DataFolder}");
            Console.WriteLine(TextView.Help);
            var head = StartHead(settings, Console.Out);

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            head.Pump(TimeSpan.FromMilliseconds(500));
            head.Refresh(true);
            while (!lines.IsCompleted)
            {
                if (lines.TryTake(out string command, 100))
                {
                    if (!head.Execute(command))
                    {
                        break;
                    }
                    head.Refresh(true);
                }
                else
                {
                    head.Pump(TimeSpan.FromMilliseconds(100));
                    head.Refresh(false);
                }
            }
            return 0;
        }

        /// <summary>Registers the platform services for <paramref name="settings"/>, creates App and starts it.</summary>
        public static TextView StartHead(HeadSettings settings, TextWriter output)
        {
            PlatformServices.Register(settings, output);
            var head = new TextView(output);
            head.Start(() => new App());
            return head;
        }
    }
}
