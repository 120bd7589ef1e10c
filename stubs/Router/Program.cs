// Runs the stand-in router until Ctrl+C: the Router097 model (StandInRouter), or with --model 052 the Router052 model
// (StandInRouter052, a FRITZ!Box): dotnet run --project stubs/Router -- [--model 052] --port 8097 --password admin
using System;
using System.Threading;

namespace RouterStandIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            int? port = null;
            string password = "admin";
            string model = "097";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                if (args[i] == "--password")
                    password = args[i + 1];
                if (args[i] == "--model")
                    model = args[i + 1];
            }
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
            if (model == "052")
            {
                using (var router = new StandInRouter052())
                {
                    router.Start(port ?? 8052, password);
                    Console.WriteLine($"Router052 (FRITZ!Box) stand-in on http://127.0.0.1:{router.Port}/ (user admin, password {password}); Ctrl+C stops it");
                    done.WaitOne();
                }
                return;
            }
            using (var router = new StandInRouter())
            {
                router.Start(port ?? 8097, password);
                Console.WriteLine($"Router097 stand-in on http://127.0.0.1:{router.Port}/ (user root, password {password}); Ctrl+C stops it");
                done.WaitOne();
            }
        }
    }
}
