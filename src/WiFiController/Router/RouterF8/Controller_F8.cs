/*
 * Fetches the root page of the router at AppData.RouterDetails.IpAddress over plain HTTP with
 * browser-like headers. It then matches the returned text to choose which controller to return as
 * IControllerInterface.
 */
using System;
using System.Linq;
using System.Text;

namespace WiFiController.Router.RouterF8
{
  public class  Controller_F8
    {
        /// <summary>
        /// 20000 ms, that is 20 seconds, passed to the client as its request timeout.
        /// </summary>
        private int DetectRouterTimeoutMsecs { get; set; } = 20000;

        public Controller_F8(Models.AppData appData)
        {
            this.AppData = appData;
        }

        public Models.AppData AppData { get; set; }
        public string HttpType { get; set; }
        public bool Local { get; set; }

        public Models.Interfaces.IControllerInterface Init()
        {
          RestSharp.RestClient c = new RestSharp.RestClient("http://" + AppData.RouterDetails.IpAddress);
          c.UserAgent = Models.Helpers.Common.ClientHeader;
          c.Timeout = DetectRouterTimeoutMsecs;
          RestSharp.RestRequest req = new RestSharp.RestRequest("/", RestSharp.Method.GET, RestSharp.DataFormat.Xml);
          req.AddHeader("Host", AppData.RouterDetails.IpAddress);
          req.AddHeader("Upgrade-Insecure-Requests", "1");
          req.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
          req.AddHeader("Accept-Encoding", "gzip, deflate");
          req.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
          var response = c.Execute(req);
          // Both matches require the FRITZ!Box text. Pages that also contain the logincheck.lua
          // attribute get Router052, any other match gets Router016, and every other page throws.
          if (response.Content.Contains("FRITZ!Box"))
          {
            if (response.Content.Contains("=\"/logincheck.lua"))
            {
              return new Router052(AppData);
            }
            return new Router016(AppData);
          }
          throw new Exception("Router Not Detected!");
        }
    }
}
