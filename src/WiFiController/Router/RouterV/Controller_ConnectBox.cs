/*
 * Chooses which router controller to create by fetching the router's root page over HTTP and
 * matching marker text in its content. Init checks the markers in a fixed order, so the first
 * match decides. One welcome text leads to a second fetch of a status page to tell two controllers
 * apart, and content with no known marker throws. Both requests send Common.ClientHeader as the
 * user agent.
 */
using RestSharp;
using System;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;

namespace WiFiController.Router.RouterV
{
    public class Controller_ConnectBox
    {
        /// <summary>
        /// Timeout for the root-page probe, in milliseconds; the status-page probe uses 15 seconds
        /// instead.
        /// </summary>
        int DetectRouterTimeoutMsecs { get; set; } = 20000;

        public AppData AppData { get; set; }

        public Controller_ConnectBox(AppData appData)
        {
            AppData = appData;
        }

        public IControllerInterface Init()
        {
            var client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
            client.UserAgent = Common.ClientHeader;
            client.Timeout = DetectRouterTimeoutMsecs;
            var detectRequest = new RestRequest("/");
            var detectResponse = client.Execute(detectRequest);
            // This test upper-cases the content, so the marker matches in any letter case. Because
            // it is checked first, a page holding both this marker and a later one is sent to
            // Router011.
            if (detectResponse.Content.ToUpper().Contains("ARRIS"))
            {
                return new Router011(AppData);
            }
            else if (detectResponse.Content.Contains("Enjoy the internet with UPC.") || detectResponse.Content.Contains("Your UPC modem is making the necessary configurations") || detectResponse.Content.Contains("checkVIRGINMEDIA()"))
            {
                return new Router014(AppData);
            }
            else if (detectResponse.Content.Contains("Super Hub 2ac"))
            {
                return new Router007(AppData);
            }
            else if (detectResponse.Content.Contains("Welcome to your Virgin Media Super Hub"))
            {
                // This welcome text is shared by two controllers, so the decision is passed to a
                // second probe.
                return DetectVirginMedia2Type(AppData.RouterDetails.IpAddress);
            }
            else
            {
                throw new Exception("Router Not Detected!");
            }
        }

        /// <summary>
        /// Fetches /RouterStatus.html and returns Router006 if the content contains the model
        /// marker. Any other content gives Router005, so this method never throws for lack of a
        /// match.
        /// </summary>
        private IControllerInterface DetectVirginMedia2Type(string ipAddress)
        {
            var client = new RestClient($"http://{ipAddress}");
            client.UserAgent = Common.ClientHeader;
            client.Timeout = 15 * 1000;
            var detectRequest2 = new RestRequest("/RouterStatus.html");
            var detectResponse2 = client.Execute(detectRequest2);
            if (detectResponse2.Content.Contains("VMDG485"))
            {
                return new Router006(AppData);
            }
            else
            {
                return new Router005(AppData);
            }
        }
    }
}
