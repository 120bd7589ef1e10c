using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CloudStandIn;
using RouterStandIn;
using WifiController;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.ConsoleHead;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xunit;

// the app keeps its state in statics and runs posted work on one main-thread queue: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WiFiController.Tests
{
    public class HeadTests : IDisposable
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "HeadTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dataFolder, true);
        }

        TextView StartHead(string gateway, int cloudPort)
        {
            App.Controller = null;
            return WiFiControllerXamarinFormsProto.ConsoleHead.Program.StartHead(new HeadSettings { Gateway = gateway, Cloud = $"http://127.0.0.1:{cloudPort}/", DataFolder = dataFolder }, TextWriter.Null);
        }

        // the number the text view gave the element on the line with this text
        static int Number(TextView head, string text)
        {
            string line = head.Render().Split('\n').First(l => l.Contains(text));
            return int.Parse(Regex.Match(line, @"\[(\d+)\]").Groups[1].Value);
        }

        // EULA accepted earlier: the head starts on the gateway page, showing the gateway's address; search there
        TextView FindRouter(string gateway, int cloudPort)
        {
            FileSystem.AppDataDirectory = dataFolder;
            FileHelper.SaveEulaAccepted();
            TextView head = StartHead(gateway, cloudPort);
            Assert.True(head.WaitFor("==== Router Setup", Wait));
            head.Execute($"tap {Number(head, "(Find Router)")}");
            return head;
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void FirstStartShowsEulaThenGatewayPageWhereAnEmptyAddressIsNotDetected()
        {
            string gateway = $"127.0.0.1:{FreePort()}";
            TextView head = StartHead(gateway, FreePort());
            Assert.True(head.WaitFor("==== Terms & Privacy Policy Agreement", Wait));
            foreach (string document in new[] { "(Terms and conditions)", "(Privacy policy)", "(Before you use" })
            {
                head.Execute($"tap {Number(head, document)}");
                head.Execute("back");
            }
            head.Execute($"tap {Number(head, "(Accept and continue)")}");
            Assert.True(head.WaitFor("==== Router Setup", Wait));
            Assert.Contains($"entry: \"{gateway}\"", head.Render());

            head.Execute($"type {Number(head, "entry:")} ");
            head.Execute($"tap {Number(head, "(Find Router)")}");
            Assert.True(head.WaitFor("==== " + WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed, Wait));
        }

        [Fact]
        public void Router097LandingPageIsDetectedThroughTheCloudAndGetsItsController()
        {
            using (var router = new StandInRouter())
            using (var cloud = new StandInCloud())
            {
                router.Start(0, "admin");
                cloud.Start(0);
                TextView head = FindRouter($"127.0.0.1:{router.Port}", cloud.Port);

                Assert.True(head.WaitFor(() => App.Controller != null, Wait));
                Assert.Equal(RouterTypeCode.Router097, App.RouterResponse.RouterDetectionResponse.RouterTypeCode);
                Assert.IsType<Router097>(App._controllerInterface);
            }
        }

        [Fact]
        public void UnknownLandingPageLeavesTheRouterNotDetected()
        {
            using (var cloud = new StandInCloud())
            using (var landingPage = new HttpListener())
            {
                cloud.Start(0);
                int port = FreePort();
                landingPage.Prefixes.Add($"http://127.0.0.1:{port}/");
                landingPage.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var context = landingPage.GetContext();
                            byte[] page = Encoding.UTF8.GetBytes("<html><head><title>Some other router</title></head><body>Welcome</body></html>");
                            context.Response.OutputStream.Write(page, 0, page.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();

                TextView head = FindRouter($"127.0.0.1:{port}", cloud.Port);

                Assert.True(head.WaitFor("==== " + WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed, Wait));
                Assert.Equal(RouterTypeCode.Unknown, App.RouterResponse.RouterDetectionResponse.RouterTypeCode);
                Assert.Null(App.Controller);
            }
        }
    }
}
