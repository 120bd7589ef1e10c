// Stand-in for the app's cloud backend (AppStatics.IxveVioCloud, called by Helpers/MyAzureClientHelper.cs and the router
// detection). It listens on http://127.0.0.1:PORT/ and takes JSON POSTs:
//   api/RouterDetection          RouterDetectionRequestCloud -> RouterDetectionResponse; the router type is told from the
//                                landing page by the markers the family detectors use (Controller_S, Controller_ConnectBox,
//                                Controller_F8) and by Router097's login form; anything else is Unknown.
//   api/SetupCompleteRegister, api/UnsupportedRouterReport, api/AppLaunchStatus   kept in memory, answered 200.
// A GET on any of these paths returns the JSON bodies received there so far.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json;

namespace CloudStandIn
{
    public class StandInCloud : StandIns.StandInServer
    {
        static readonly string[] Paths = { "/api/RouterDetection", "/api/SetupCompleteRegister", "/api/UnsupportedRouterReport", "/api/AppLaunchStatus" };

        readonly Dictionary<string, List<string>> received = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        // port 0 picks a free port (read it back from Port)
        public void Start(int port)
        {
            foreach (var path in Paths)
                received[path] = new List<string>();
            Listen(port);
        }

        protected override string ContentType => "application/json; charset=utf-8";

        protected override int Route(HttpListenerRequest request, string body, out string answer)
        {
            return Route(request.HttpMethod, request.Url.AbsolutePath.TrimEnd('/'), body, out answer);
        }

        int Route(string method, string path, string body, out string answer)
        {
            List<string> list;
            if (!received.TryGetValue(path, out list))
            {
                answer = "{\"Message\":\"Not Found\"}";
                return 404;
            }
            if (method == "GET")
            {
                answer = "[" + string.Join(",", list) + "]";
                return 200;
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(body);
            }
            catch (JsonException)
            {
                answer = "{\"Message\":\"Bad Request\"}";
                return 400;
            }
            list.Add(body);
            using (doc)
            {
                if (path.Equals("/api/RouterDetection", StringComparison.OrdinalIgnoreCase))
                    answer = Detect(doc.RootElement);
                else if (path.Equals("/api/AppLaunchStatus", StringComparison.OrdinalIgnoreCase))
                    answer = "{\"MinimumSupportedVersion\":null}";
                else
                    answer = "{}";
            }
            return 200;
        }

        static string Detect(JsonElement request)
        {
            string content = Text(Prop(Prop(request, "RouterDetectionRequest"), "Content"));
            string installId = Text(Prop(Prop(Prop(request, "UserAppAndDeviceInfo"), "UserAppInfo"), "AppInstallationId"));
            var response = new Dictionary<string, string>()
            {
                { "RouterTypeCode", RouterTypeCode(content ?? "") },
                { "AppInstallId", string.IsNullOrEmpty(installId) ? Guid.NewGuid().ToString() : installId },
                { "Model", "" },
                { "Operator", "" }
            };
            return JsonSerializer.Serialize(response);
        }

        // RouterTypeCode names (Models/RouterDetection/RouterTypeCode.cs); Newtonsoft reads an enum from its name
        static string RouterTypeCode(string c)
        {
            if (c.Contains("Sky Hub") && c.Contains("var attachedDevColumnName = 'Connection Type';")) return "Router019";
            if (c.Contains("Sky Hub") && c.Contains("var attachedDevColumnName = 'MAC Address';")) return "Router020";
            if (c.Contains("NOW TV Hub Two")) return "Router068";
            if (c.Contains("NOW TV")) return "Router055";
            if (c.ToUpper().Contains("ARRIS")) return "Router011";
            if (c.Contains("Enjoy the internet with UPC.") || c.Contains("Your UPC modem is making the necessary configurations") || c.Contains("checkVIRGINMEDIA()")) return "Router014";
            if (c.Contains("Super Hub 2ac")) return "Router007";
            // Controller_ConnectBox tells these two apart by /RouterStatus.html; from the landing page only VMDG485 can show
            if (c.Contains("Welcome to your Virgin Media Super Hub")) return c.Contains("VMDG485") ? "Router006" : "Router005";
            if (c.Contains("FRITZ!Box")) return c.Contains("=\"/logincheck.lua") ? "Router052" : "Router016";
            if (c.Contains("action=\"/cgi-bin/luci/easy/firmware_check\"") && c.Contains("name=\"username\"") &&
                c.Contains("name=\"password\"") && c.Contains("name=\"login\""))
                return "Router097";
            return "Unknown";
        }

        static JsonElement Prop(JsonElement element, string name)
        {
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (var p in element.EnumerateObject())
                {
                    if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                        return p.Value;
                }
            }
            return default(JsonElement);
        }

        static string Text(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : null;
        }
    }
}
