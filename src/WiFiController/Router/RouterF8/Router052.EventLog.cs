using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using RestSharp;

namespace WiFiController.Router.RouterF8
{
    public partial class Router052
    {
        /// <summary>
        /// Reads the FRITZ!Box event log: each entry starts with "date time", the rest is the message
        /// </summary>
        private List<List<string>> GetEventLogs()
        {
            var events = new List<List<string>>();
            var request = new RestRequest("/query.lua?mq_log=logger:status/log&sid=" + sid, Method.GET, DataFormat.Json);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return events;
            }
            try
            {
                var log = JsonConvert.DeserializeObject<Dictionary<string, List<List<string>>>>(response.Content);
                foreach (var entry in log["mq_log"])
                {
                    var words = entry[0].Split(new[] { ' ' }, 3);
                    events.Add(new List<string>() { words[0] + " " + words[1], words[2] });
                }
            }
            catch (Exception) { }
            return events;
        }
    }
}
