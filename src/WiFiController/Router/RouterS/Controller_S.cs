/*
 * Detects which router model answers at the configured IP address by fetching its root page over
 * plain HTTP and matching marker text, then returns the matching router implementation as an
 * IControllerInterface. RouterDetails.IpAddress in AppData must be set before Init is called.
 */
using System;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;

namespace WiFiController.Router.RouterS
{
    public class Controller_S
    {
        /// <summary>
        /// Detection request timeout in milliseconds, so 20000 allows 20 seconds.
        /// </summary>
        private int DetectRouterTimeoutMsecs { get; set; } = 20000;

        public Controller_S(AppData appData)
        {
            AppData = appData;
        }
        public AppData AppData { get; set; }

        public IControllerInterface Init()
        {
            RestClient client = new RestClient($"http://{AppData.RouterDetails.IpAddress}") { UserAgent = Common.ClientHeader, Timeout = DetectRouterTimeoutMsecs};
            RestRequest request = new RestRequest("/");
            var response = client.Execute(request);

            if (response.Content.Contains("Sky Hub") && response.Content.Contains("var attachedDevColumnName = 'Connection Type';")) return new Router019(AppData);
            if (response.Content.Contains("Sky Hub") && response.Content.Contains("var attachedDevColumnName = 'MAC Address';")) return new Router020(AppData);
            // Must stay before the "NOW TV" check, because a page containing "NOW TV Hub Two" also
            // contains "NOW TV" and would otherwise resolve to Router055.
            if (response.Content.Contains("NOW TV Hub Two")) return new Router068(AppData);
            if (response.Content.Contains("NOW TV")) return new Router055(AppData);

            // Reached when none of the marker strings appear in the page content.
            throw new Exception("Router Not Detected!");
        }
    }
}
