using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WifiController.BriviTixSagemcom.Responses;

namespace WifiController.BriviTixSagemcom
{
    /// <summary>
    /// Sagemcom JSON-RPC session: every request is posted as the form field "req" to /cgi/json-req
    /// with auth-key = MD5(MD5(user:nonce:MD5(password)):request id:cnonce:JSON:/cgi/json-req).
    /// </summary>
    public abstract class ControllerSegemcomBase
    {
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }

        protected int _requestId;
        protected int _sess_id;
        protected long _cnonce;
        protected string _authKey = "";
        private string _nonce = "";
        private string _md5Pass = "";
        private readonly string _user = "admin";
        private readonly Random _random = new Random();

        protected bool UseFirewallBlocking { get; set; }
        protected bool AccessControlEnabled { get; set; }

        protected void UpdateCNonceAuthKeyAndRequestId()
        {
            _requestId++;
            _cnonce = _random.Next();
            string ha1 = MD5Std.GetMd5Hash(_user + ":" + _nonce + ":" + _md5Pass);
            _authKey = MD5Std.GetMd5Hash(ha1 + ":" + _requestId + ":" + _cnonce + ":JSON:/cgi/json-req");
        }

        protected IRestResponse SendCommand(string json)
        {
            RestRequest request = new RestRequest("/cgi/json-req", Method.POST);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddParameter("req", json);
            return Client.Execute(request);
        }

        protected BriviTixResponse ReadResponse(IRestResponse response)
        {
            return JsonConvert.DeserializeObject<BriviTixResponse>(response.Content);
        }

        private bool IsOk(BriviTixResponse ra)
        {
            return ra.reply.error.description.ToUpper().Contains("OK") || ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR");
        }

        protected void LoginGet()
        {
            Client.Execute(new RestRequest("/", Method.GET));
        }

        protected bool DoLogin()
        {
            try
            {
                _requestId = -1;
                _sess_id = 0;
                _nonce = "";
                _md5Pass = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword);
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                 @",""priority"":true,""actions"":[{""id"":0,""method"":""logIn"",""parameters"":{""user"":""" + _user + @""",""persistent"":""true"",""session-options"":{""time-format"":""ISO_8601""}}}],""cnonce"":" + _cnonce +
                                 @",""auth-key"":""" + _authKey + @"""}}";
                var resp = SendCommand(jsonStr);
                if (!IsOk(ReadResponse(resp)))
                    return false;
                var session = JObject.Parse(resp.Content).SelectToken("reply.actions[0].callbacks[0].parameters");
                _sess_id = (int)session["id"];
                _nonce = (string)session["nonce"];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected void DoRouterVersionInfo()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                 @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/DeviceInfo/ModelName"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":1,""method"":""getValue"",""xpath"":""Device/DeviceInfo/ExternalFirmwareVersion"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                                 @",""auth-key"":""" + _authKey + @"""}}";
                BriviTixResponse ra = ReadResponse(SendCommand(jsonStr));
                AppData.RouterDetails.Model = ra.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
                AppData.RouterDetails.FwVersion = ra.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();
            }
            catch (Exception)
            {
            }
        }

        protected void DetermineScheduleType()
        {
            // The schedules are kept on the router (parental control time slots)
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
        }

        protected List<DeviceDetails> DoConnectedDevices()
        {
            var devices = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                 @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Hosts/Hosts"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                                 @",""auth-key"":""" + _authKey + @"""}}";
                BriviTixResponse ra = ReadResponse(SendCommand(jsonStr));
                var hosts = JsonConvert.DeserializeObject<List<BriviTixHostInfoResponse>>(ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value.ToString());
                foreach (var host in hosts)
                {
                    devices.Add(new DeviceDetails
                    {
                        DeviceName = string.IsNullOrEmpty(host.UserHostName) ? host.HostName : host.UserHostName,
                        DeviceIpAddress = host.IPAddress,
                        MacAddress = host.PhysAddress,
                        Connected = host.Active,
                        DeviceKind = host.DetectedDeviceType,
                        WireType = host.InterfaceType == "Ethernet" ? WireType.Wired : WireType.Wireless,
                        Blocked = host.Blacklisted,
                        Vm2Index = host.uid
                    });
                }
            }
            catch (Exception)
            {
            }
            return devices;
        }

        protected List<List<string>> DoGetEventLog()
        {
            var events = new List<List<string>>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                 @",""priority"":false,""actions"":[{""id"":0,""method"":""getVendorLogDownloadURI"",""xpath"":""Device/DeviceInfo/VendorLogFiles/VendorLogFile[@uid='1']"",""parameters"":{""FileName"":""eventLog""}}],""cnonce"":" + _cnonce +
                                 @",""auth-key"":""" + _authKey + @"""}}";
                BriviTixResponse ra = ReadResponse(SendCommand(jsonStr));
                string uri = ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.uri;
                if (uri == null)
                    return events;

                var log = Client.Execute(new RestRequest(uri, Method.GET));
                using (TextReader reader = new StringReader(log.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var words = line.Split(new[] { ' ' }, 3);
                        if (words.Length == 3)
                            events.Add(new List<string> { words[0] + " " + words[1], words[2] });
                    }
                }
            }
            catch (Exception)
            {
            }
            return events;
        }

        protected bool DoReboot()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                 @",""priority"":false,""actions"":[{""id"":0,""method"":""reboot"",""xpath"":""Device"",""parameters"":{""source"":""GUI""}}],""cnonce"":" + _cnonce +
                                 @",""auth-key"":""" + _authKey + @"""}}";
                return IsOk(ReadResponse(SendCommand(jsonStr)));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
