// Runs the Router097 stand-in router (StandInRouter) until Ctrl+C: dotnet run --project stubs/Router -- --port 8097 --password admin
using System;
using System.Threading;

namespace RouterStandIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            int port = 8097;
            string password = "admin";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                if (args[i] == "--password")
                    password = args[i + 1];
            }
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
            using (var router = new StandInRouter())
            {
                router.Start(port, password);
                Console.WriteLine($"Router097 stand-in on http://127.0.0.1:{router.Port}/ (user root, password {password}); Ctrl+C stops it");
                done.WaitOne();
            }
        }
    }
}
