using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WifiController.BriviTixSagemcom;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WiFiController.Router.RouterS;
using Xunit;

namespace WiFiController.Tests
{
    public class ControllerParsingTests
    {
        /// <summary>Answers each request on 127.0.0.1 with answer(path, form field "req"); keeps the posted "req" values.</summary>
        private sealed class FakeRouter : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public string Address { get; }
            public List<string> Posted { get; } = new List<string>();

            public FakeRouter(Func<string, string, string> answer)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                _listener.Prefixes.Add("http://" + Address + "/");
                _listener.Start();
                Task.Run(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = _listener.GetContext(); } catch { return; }
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        string req = body.Split('&').Where(p => p.StartsWith("req=")).Select(p => WebUtility.UrlDecode(p.Substring(4))).FirstOrDefault();
                        if (req != null)
                            lock (Posted) Posted.Add(req);
                        byte[] answerBytes = Encoding.UTF8.GetBytes(answer(context.Request.Url.AbsolutePath, req));
                        context.Response.OutputStream.Write(answerBytes, 0, answerBytes.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => _listener.Close();
        }

        private const string NoError = @"{""code"":16777216,""description"":""XMO_REQUEST_NO_ERR""}";

        private static string SagemcomReply(string parameters) =>
            @"{""reply"":{""uid"":0,""id"":0,""error"":" + NoError + @",""actions"":[{""uid"":1,""id"":0,""error"":" + NoError +
            @",""callbacks"":[{""uid"":1,""result"":" + NoError + @",""xpath"":""Device"",""parameters"":" + parameters + @"}]}],""events"":[]}}";

        private static string Md5(string text) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));

        private static AppData NewAppData(string address)
        {
            var appData = new AppData();
            appData.RouterDetails.IpAddress = address;
            appData.RouterDetails.AdminUsername = "admin";
            appData.RouterDetails.AdminPassword = "secret";
            return appData;
        }

        [Fact]
        public void Sagemcom_RequestAfterLogin_CarriesSessionIdAndAuthKeyFromNonce()
        {
            using (var fake = new FakeRouter((path, req) => req != null && req.Contains("\"logIn\"")
                       ? SagemcomReply(@"{""id"":4242,""nonce"":""98765""}")
                       : SagemcomReply(@"{""value"":""""}")))
            {
                var router = new Router101(NewAppData(fake.Address));
                router.Login();
                Assert.True(router.Reboot());

                var request = JObject.Parse(fake.Posted.Last())["request"];
                string ha1 = Md5("admin:98765:" + Md5("secret"));
                Assert.Equal(4242, (int)request["session-id"]);
                Assert.Equal("reboot", (string)request["actions"][0]["method"]);
                Assert.Equal(Md5(ha1 + ":" + request["id"] + ":" + request["cnonce"] + ":JSON:/cgi/json-req"), (string)request["auth-key"]);
            }
        }

        [Fact]
        public void Sagemcom_HostsJson_BecomeDeviceDetails()
        {
            const string hosts = @"[{""uid"":7,""PhysAddress"":""AA:BB:CC:00:11:22"",""IPAddress"":""127.0.0.1"",""HostName"":""laptop"",""UserHostName"":"""",""Active"":true,""InterfaceType"":""Ethernet"",""DetectedDeviceType"":""COMPUTER"",""Blacklisted"":true},
                                    {""uid"":8,""PhysAddress"":""AA:BB:CC:00:11:33"",""IPAddress"":""127.0.0.1"",""HostName"":""phone"",""Active"":false,""InterfaceType"":""802.11""}]";
            using (var fake = new FakeRouter((path, req) => SagemcomReply(@"{""value"":" + hosts + "}")))
            {
                var devices = new Router101(NewAppData(fake.Address)).ConnectedDevices();

                var device = Assert.Single(devices);
                Assert.Equal("AA:BB:CC:00:11:22", device.MacAddress);
                Assert.Equal("127.0.0.1", device.DeviceIpAddress);
                Assert.Equal("laptop", device.DeviceName);
                Assert.Equal(WireType.Wired, device.WireType);
                Assert.True(device.Blocked);
                Assert.Equal(7, device.Vm2Index);
            }
        }

        [Fact]
        public void SkyHub_AttachedDevicesScript_BecomesDeviceDetails()
        {
            const string page = "<script>\nvar attach_dev = 'AA:BB:CC:00:11:44<br>tablet<br>127.0.0.1<br>x<br>::1<lf>AA:BB:CC:00:11:55<br>tv<br>127.0.0.1<br>x<br>::1';\n</script>";
            using (var fake = new FakeRouter((path, req) => path == "/sky_attached_devices.html" ? page : ""))
            {
                var router = new Router020(NewAppData(fake.Address));
                router.Login();
                var devices = router.ConnectedDevices();

                Assert.Equal(new[] { "AA:BB:CC:00:11:44", "AA:BB:CC:00:11:55" }, devices.Select(d => d.MacAddress));
                Assert.Equal(new[] { "tablet", "tv" }, devices.Select(d => d.DeviceName));
                Assert.Equal("127.0.0.1", devices[1].DeviceIpAddress);
                Assert.Equal("::1", devices[1].DeviceIpV6Address);
            }
        }
    }
}
