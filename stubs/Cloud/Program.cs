// Runs the cloud backend stand-in (StandInCloud) until Ctrl+C: dotnet run --project stubs/Cloud -- --port 8090
using System;
using System.Threading;

namespace CloudStandIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
            }
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
            using (var cloud = new StandInCloud())
            {
                cloud.Start(port);
                Console.WriteLine($"Cloud stand-in on http://127.0.0.1:{cloud.Port}/; Ctrl+C stops it");
                done.WaitOne();
            }
        }
    }
}
