using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterH
{
    /// <summary>
    /// Implements the general, security and WiFi controller interfaces, but many members return a
    /// fixed value or do nothing and never contact the router.
    /// </summary>
    public class Router057 : IControllerInterface, IControllerInterfaceSecurity, IControllerInterfaceWiFi
    {
        public AppData AppData { get; set; }
        /// <summary>
        /// Built in Init with its own cookie container, so cookies set by the login pages are sent
        /// with every later request made through it.
        /// </summary>
        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Sent as the csrf_token form field when MacFilterUpdateDevice posts the filter
        /// collection.
        /// </summary>
        private String CSRF_TOKEN { get; set; }
        private String PreSessionValue { get; set; }
        /// <summary>
        /// Replaced on every GetDevices call, so it holds only the latest fetch and is empty when
        /// that fetch fails before parsing.
        /// </summary>
        private List<HitronConnectedDevices> CurrentGetDevices { get; set; }
        /// <summary>
        /// Filled by MacFilteringList from the router's filter list; MacFilterBlockDevice loops
        /// over it, so MacFilteringList must have run first or the loop meets a null list.
        /// </summary>
        private List<HitronBlockedDevice> BlockedHitronDevices { get; set; }
        
        /// <summary>
        /// Init runs straight away and reads HttpType and IpAddress from AppData.RouterDetails, so
        /// both must be set before this object is built.
        /// </summary>
        public Router057(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Declares what this router supports: blocking goes through the MAC filter, devices
            // can be blocked one by one, and schedules are kept on the router in daily mode with
            // 15-minute steps, at most 16 of them, where the time range marks when a device is
            // blocked.
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = false;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Fifteen;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 16;
            Client = new RestClient(AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            // A fresh container per controller keeps the session cookies from the login pages for
            // all later calls on this client.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            CurrentGetDevices = new List<HitronConnectedDevices>();

        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// No step is needed before Login here, so this reports Success without sending any
        /// request.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC; used as the "_" query value so that each data
        /// URL differs from the one before.
        /// </summary>
        private long currentTimestamp()
        {
            return (long) (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Reads the model name from the router and stores it in RouterDetails.Model, which
        /// AddCookies then sends as the modelname and cur_modelname cookies; a non-OK status or
        /// unparsable body leaves Model as it was.
        /// </summary>
        void GetModelName()
        {
            var request = new RestRequest("/data/system_model.asp", Method.GET, DataFormat.Xml);
            // Switches the request to JSON after the constructor was given Xml, since the endpoint
            // answers with JSON.
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.html");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    AppData.RouterDetails.Model = JsonConvert.DeserializeObject<HitronModelName>(response.Content).modelName;
                }
                catch (Exception ex)
                {
                }
            }

        }

        /// <summary>
        /// Loads the login page as a browser does before posting credentials; DoLogin gives up
        /// unless this returns 200 OK, and any cookies the page sets land in the client's
        /// container.
        /// </summary>
        bool GetLoginHtml()
        {
            var request = new RestRequest("/login.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            return true;
        }

        /// <summary>
        /// Loads the landing page after the credentials are accepted, finishing the same page
        /// sequence a browser follows; its response is not checked.
        /// </summary>
        void GetIndexHtml()
        {
            var request = new RestRequest("/index.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Adds the fixed language and edit-flag cookies plus the model name, and returns the same
        /// request so calls can be chained; the model cookies are only meaningful after
        /// GetModelName has filled RouterDetails.Model.
        /// </summary>
        RestRequest AddCookies(RestRequest request)
        {
            request.AddParameter("LANG_COOKIE", "en_US", ParameterType.Cookie);
            request.AddParameter("modelname", AppData.RouterDetails.Model, ParameterType.Cookie);
            request.AddParameter("cur_modelname", AppData.RouterDetails.Model, ParameterType.Cookie);
            request.AddParameter("isEdit", "0", ParameterType.Cookie);
            request.AddParameter("isEdit1", "0", ParameterType.Cookie);
            request.AddParameter("isEdit2", "0", ParameterType.Cookie);
            request.AddParameter("isEdit3", "0", ParameterType.Cookie);
            return request;
        }

        /// <summary>
        /// Signs in by walking the browser's sequence: login page, model name, credential POST,
        /// then index page. Success needs both a 200 status and a body that contains "success"; any
        /// other answer returns false and skips the index page.
        /// </summary>
        bool DoLogin()
        {
            if (!GetLoginHtml()) return false;
            GetModelName();
            var request = new RestRequest("/goform/login", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress +"/login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            // Credentials go as url-encoded form fields named user and pws, matching the
            // Content-Type header set above.
            request.AddParameter("user", AppData.RouterDetails.AdminUsername);
            request.AddParameter("pws", AppData.RouterDetails.AdminPassword);

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            // A plain substring test, so any body that contains "success" anywhere counts as a
            // successful login.
            if (response.Content.Contains("success"))
            {
                GetIndexHtml();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends the current session and opens a new one on the same client; the LoginResult from
        /// Login is thrown away.
        /// </summary>
        private void refreshLogin()
        {
            Logout();            
            Login();
        }

        /// <summary>
        /// Maps the boolean from DoLogin onto a LoginResult; every failure, including a non-OK
        /// status from the login page, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            return DoLogin() ?  new LoginResult { LoginResultStatus = LoginResultStatus.Success } : 
                            new LoginResult {LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Requests the logout page with the usual cookies and, only when it answers 200 OK, also
        /// loads the logged-out page; a failed logout returns quietly.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/goform/logout", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return;
            LogoutOther();
        }

        /// <summary>
        /// Loads the page a browser reaches after logout, with the logout page as Referer; the
        /// response is not checked.
        /// </summary>
        void LogoutOther()
        {
            var request = new RestRequest("/home_loggedout.asp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/goform/logout");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Gives callers the name in the form DeviceNameFormat produces, so names sent to the
        /// router keep only characters it accepts.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
                
        }

        /// <summary>
        /// Merges the router's device list into AppData, then reads the MAC filter entries; that
        /// read also sets the router's filter to block-listed mode if it is in any other mode.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes the firmware and hardware versions stored in RouterDetails by reading the
        /// system info page.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Reports Allow without asking the router; blocking here goes through MacFilterMode
        /// instead.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {

        }

        /// <summary>
        /// Replaces spaces with hyphens and then deletes every listed character. Example: "Kid's
        /// iPad (2)" becomes "Kid's-iPad-(2)" and then "Kids-iPad-2"; hyphens and underscores are
        /// not in the list, so they survive. A null name throws on the first Replace.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            var baddies = new List<string>
            {
                "'",
                "\"",
                "~",
                "!",
                "@",
                "#",
                "$",
                "%",
                "^",
                "&",
                "*",
                "(",
                ")",
                "=",
                "+",
                "[",
                "]",
                "{",
                "|",
                ";",
                ":",
                "'",
                ",",
                ".",
                "<",
                ">",
                "/",
                "?"
            };

            // Aggregate threads the running string through one Replace per entry in list order;
            // the apostrophe appears twice in the list, and the second pass simply finds nothing
            // left to remove.
            return baddies.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Will add any new or changed devices to the database, preserving old changed data if applicable
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            // Fetches every device the router reports, online or not, and hands the list to
            // AppData to merge with the known devices; the merged result comes back to the caller.
            var devices = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }

        private List<DeviceDetails> getAllDevices()
        {
            // Unlike getConnectedDevices, this keeps entries whose online field is not "active".
            return (populateAllDevices(GetDevices()));
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        private List<DeviceDetails> getConnectedDevices()
        {


            // Each call sends a fresh request and keeps only devices whose online field was
            // "active".
            return populateAllDevices(GetDevices()).Where(m => m.Connected).ToList();
        }

        /// <summary>
        /// Clears CurrentGetDevices before the request so that a non-OK status returns an empty
        /// list rather than the previous result.
        /// </summary>
        private List<HitronConnectedDevices> GetDevices()
        {
            CurrentGetDevices = new List<HitronConnectedDevices>();
            
            var request = new RestRequest("/data/getConnectInfo.asp?_=" + currentTimestamp().ToString(), Method.GET, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress +"/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK) return CurrentGetDevices;

            try
            {
                // A body that fails to parse leaves the empty list set above, so callers see no
                // devices rather than an exception.
                CurrentGetDevices = JsonConvert.DeserializeObject<List<HitronConnectedDevices>>(response.Content);
            }
            catch (Exception ex)
            {
                // Eat the Exception. Multiple instances of login can cause bad requests
            }

            return CurrentGetDevices;
        }

        /// <summary>
        /// Maps each router device record into a DeviceDetails with address, MAC, host name and the
        /// router's id in Vm2Index. Connected is true only for an online value of exactly "active",
        /// and only an interface of exactly "Ethernet" counts as wired; every other value,
        /// including null, is wireless.
        /// </summary>
        private List<DeviceDetails> populateAllDevices(List<HitronConnectedDevices> devices)
        {
            var m = new List<DeviceDetails>();
            foreach (var d in devices)
            {
                var newD = new DeviceDetails
                {
                    DeviceIpAddress = d.ipAddr,
                    MacAddress = d.macAddr,
                    DeviceName = d.hostName,
                    Vm2Index = d.id,
                    Connected = d.online == "active",
                    WireType = d._interface == "Ethernet" ? WireType.Wired : WireType.Wireless
                };
                m.Add(newD);
            }
            return m;
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
            
        }

        /// <summary>
        /// Returns an empty list without a request; the filtered devices are read through
        /// Restrictions instead.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Both status members go through GetOnlineStatus.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Reads the system info array and copies the first element's software and hardware
        /// versions into RouterDetails before returning the array. An empty array makes
        /// FirstOrDefault return null, the member access throws, and the catch returns an empty
        /// list with the versions unchanged.
        /// </summary>
        List<HitronSysInfo> GetSystemInfo()
        {
            var request = new RestRequest("/data/getSysInfo.asp?_=" + currentTimestamp().ToString(), Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<HitronSysInfo>();
            try
            {
                var deserializedContent = JsonConvert.DeserializeObject<List<HitronSysInfo>>(response.Content);
                AppData.RouterDetails.FwVersion = deserializedContent.FirstOrDefault().swVersion;
                AppData.RouterDetails.HwVersion = deserializedContent.FirstOrDefault().hwVersion;
                return deserializedContent;
            }
            catch (Exception ex)
            {
                return new List<HitronSysInfo>();
            }
        }

        /// <summary>
        /// Returns Offline without sending any request.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Offline;
        }

        public void RouterVersionInfo()
        {
            GetSystemInfo();
        }

        /// <summary>
        /// Primary networks come first in the result, then the guest networks, two per guest entry.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wns = new List<WirelessNetwork>();
            wns.AddRange(GetWirelessBasic());
            wns.AddRange(GetGuestNetwork());
            return wns;
        }

        /// <summary>
        /// Turns each guest entry into two networks, one for 2.4 GHz and one for 5 GHz, which share
        /// the passphrase and the enabled flag. The names arrive with "%u" markers; those are
        /// stripped, the rest is turned into bytes by Common.FromHex and read as ASCII.
        /// </summary>
        List<WirelessNetwork> GetGuestNetwork()
        {

            var request = new RestRequest("/data/wireless_guest.asp?_=" + currentTimestamp().ToString(), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://"+AppData.RouterDetails.IpAddress +"/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<WirelessNetwork>();
            var wnGuests = new List<WirelessNetwork>();
            try
            {
                var deserializedContent = JsonConvert.DeserializeObject<List<HitronCgnmWirelessGuest>>(response.Content);
                foreach (var guest in deserializedContent)
                {
                    // Any value other than exactly "OFF", null included, counts as enabled.
                    bool enable = guest.accessOnOff == "OFF" ? false : true;
                    // Unlike GetWirelessBasic, both names are always decoded here, whether or not
                    // they contain "%u".
                    var newSsid_1= Common.FromHex(guest.guestNetworkName.Replace("%u",""));
                    var newSsidStr_1 = System.Text.Encoding.ASCII.GetString(newSsid_1);
                    var newSsid_2 = Common.FromHex(guest.guestNetworkName5G.Replace("%u", ""));
                    var newSsidStr_2 = System.Text.Encoding.ASCII.GetString(newSsid_2);

                    var wp_1 = new WirelessNetwork
                    {
                        WirelessNetworkType = WirelessNetworkType.Guest,
                        Name = "Guest 2.4Ghz",
                        SsidBroadcast = true,
                        Enabled = enable,
                        Passphrase = guest.guestNetworkPass,
                        Ssid = newSsidStr_1,
                        Security = ""
                    };

                    var wp_2 = new WirelessNetwork
                    {
                        WirelessNetworkType = WirelessNetworkType.Guest,
                        Name = "Guest 5Ghz",
                        SsidBroadcast = true,
                        Enabled = enable,
                        Passphrase = guest.guestNetworkPass,
                        Ssid = newSsidStr_2,
                        Security = ""
                    };

                    wnGuests.Add(wp_1);
                    wnGuests.Add(wp_2);
                }
            }
            catch (Exception ex)
            {
                // A failure partway through still returns the pairs built before it, so the list
                // may be shorter than the router's.
                return wnGuests;
            }

            return wnGuests;
        }

        /// <summary>
        /// Builds one primary network per SSID entry, naming it by its band field. Names that
        /// contain "%u" are stripped of the markers and decoded from hex as ASCII; others are used
        /// as sent. Enabled and broadcast are compared with "ON" after upper-casing, so "on" also
        /// counts.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            var request = new RestRequest("/data/wireless_ssid.asp?_=" + currentTimestamp().ToString(), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<WirelessNetwork>();
            var wp = new List<WirelessNetwork>();
            try
            {
                var deserializedContent = JsonConvert.DeserializeObject<List<HitronWirelessSsid>>(response.Content);

                foreach (var network in deserializedContent)
                {
                    var newSsidStr = "";
                    // Only encoded names hold "%u", so plain names skip the hex step, which they
                    // would not pass.
                    if (network.ssidName.Contains("%u"))
                    {
                        var newSsid = Common.FromHex(network.ssidName.Replace("%u", ""));
                        newSsidStr = System.Text.Encoding.ASCII.GetString(newSsid);
                    }
                    else
                    {
                        newSsidStr = network.ssidName;
                    }

                    var wp1 = new WirelessNetwork()
                    {
                        Enabled = network.enable.ToUpper() == "ON" ? true : false,
                        Ssid = newSsidStr,
                        SsidBroadcast = network.visible.ToUpper() == "ON" ? true : false,
                        Passphrase = network.passPhrase,
                        Name = network.band,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    wp.Add(wp1);

                }
                    
            }
            catch (Exception ex)
            {
                
            }
            // A parse failure, or a null field hit by Contains or ToUpper, ends the loop, and the
            // networks built before it are still returned.
            return wp;
        }

        bool RouterAdminChangePassword(string oldPassword, string newPassword, string newPasswordAgain)
        {
            return false;
        }

        private bool RouterReboot()
        {
            return false;
        }

        private bool RouterFactoryReset()
        {
            return false;
        }

        void KeywordFilterStatus()
        {

        }

        void KeywordFilterTrustedDevices()
        {
            
        }

        bool KeywordFilter()
        {
            return false;
        }

        /// <summary>
        /// Reads the router's MAC filter entries as DeviceDetails. It first reads the filter mode
        /// and, if that is not Deny (Unknown included), posts a switch to block-listed mode, so
        /// this read can change the router. Each entry becomes either a full-time block or a
        /// schedule, and the raw list is kept in BlockedHitronDevices for MacFilterBlockDevice.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            //  Check Mode
            //  If not mode 3, set to 3 (BlackList)

            if (MacFilterMode() != WirelessMacFilteringMode.Deny)
                MacFilterMode(WirelessMacFilteringMode.Deny);            

            var request = new RestRequest("/data/security_macfilter_devices.asp?_=" + currentTimestamp().ToString(), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<DeviceDetails>();
            var deviceDetailsList = new List<DeviceDetails>();
            try
            {
                // Stored before mapping so that MacFilterBlockDevice can rebuild the list from the
                // router's own field values.
                BlockedHitronDevices = JsonConvert.DeserializeObject<List<HitronBlockedDevice>>(response.Content);
                    
                foreach (var device in BlockedHitronDevices)
                {
                    var deviceDetails = new DeviceDetails();
                    deviceDetails.MacAddress = device.macAddr;
                    deviceDetails.ScheduleAssigned = new Schedule();
                    // Only an exact "NO" means a time window; any other value, null included, is
                    // treated as a block at all times.
                    if (device.blockAllTime == "NO")
                    {
                      deviceDetails.Blocked = false;
                      deviceDetails.RestrictMode = RestrictMode.Schedule;
                      deviceDetails.ScheduleAssigned = new Schedule();
                      deviceDetails.ScheduleAssigned.ScheduleType = ScheduleType.Router;
                      deviceDetails.ScheduleAssigned.Enabled = true;
                      deviceDetails.ScheduleAssigned.Description = device.hostName;
                      // The weekday string is turned into day flags by Common.GetDaysOfTheWeek;
                      // GetHitronSchedulesDays writes the same string in Monday-to-Sunday order.
                      deviceDetails.ScheduleAssigned.Days = Common.GetDaysOfTheWeek(device.blockedWeekdays);
                      // The hour and minute strings must be whole numbers; a non-numeric or null
                      // value throws, the catch below ends the loop, and only the devices mapped
                      // before it are returned.
                      deviceDetails.ScheduleAssigned.StartTime = new TimeSpan(Int32.Parse(device.tacStartHour), Int32.Parse(device.tacStartMin), 0);
                      deviceDetails.ScheduleAssigned.EndTime = new TimeSpan(Int32.Parse(device.tacEndHour), Int32.Parse(device.tacEndMin), 0);
                    }
                    else
                    {
                        deviceDetails.Blocked = true;
                        deviceDetails.RestrictMode = RestrictMode.Block;
                    }
                    deviceDetailsList.Add(deviceDetails);
                }                    
                    
            }
            catch (Exception ex)
            {
                    
            }
            return deviceDetailsList;
        }

        /// <summary>
        /// Reads the filter mode from the first element of the returned array: "Block Listed" gives
        /// Deny, "Allow All" gives Disabled, "Allow Listed" gives Allow, and any other text gives
        /// Unknown. A non-OK status, a parse error or an empty array also give Unknown.
        /// </summary>
        private WirelessMacFilteringMode MacFilterMode()
        {
            var request = new RestRequest("/data/security_macfilter_block_enable.asp?_=" + currentTimestamp().ToString(), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return WirelessMacFilteringMode.Unknown;

            var mode = new List<HitronBlockedType>();

            try
            {
                mode = JsonConvert.DeserializeObject<List<HitronBlockedType>>(response.Content);
                var t =  mode.FirstOrDefault().blockType;
                
                if (t == "Block Listed")
                    return WirelessMacFilteringMode.Deny;

                if (t == "Allow All")
                    return WirelessMacFilteringMode.Disabled;

                if (t == "Allow Listed")
                    return WirelessMacFilteringMode.Allow;
                return WirelessMacFilteringMode.Unknown;
            }
            catch (Exception ex)
            {

            }                       
            return WirelessMacFilteringMode.Unknown;
        }

        /// <summary>
        /// Posts the chosen mode to the firewall form as a small JSON object in the form field
        /// "model", for example {"blockType":"Block Listed"} for Deny. A mode outside the three
        /// cases leaves the string empty and still posts it; the response status is read but not
        /// acted on.
        /// </summary>
        void MacFilterMode(WirelessMacFilteringMode mode)
        {            
            string m = "";
            switch (mode)
            {
                case WirelessMacFilteringMode.Deny:
                    m = "{\"blockType\":\"Block Listed\"}";
                    break;
                case WirelessMacFilteringMode.Allow:
                    m = "{\"blockType\":\"Allow Listed\"}";
                    break;
                case WirelessMacFilteringMode.Disabled:
                    m = "{\"blockType\":\"Allow All\"}";
                    break;
            }
            var request = new RestRequest("/goform/Firewall", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);

            request.AddParameter("model", m);

            var response = Client.Execute(request);
            var content = response.StatusCode;
        }

        /// <summary>
        /// Copies an entry as the router sent it, keeping its block flag, days and times, so
        /// MacFilterBlockDevice can send back the untouched entries unchanged.
        /// </summary>
        HitronDeviceBlockModel addDeviceToBlockModel(HitronBlockedDevice device)
        {
            HitronDeviceBlockModel hitron = null;
            hitron = new HitronDeviceBlockModel()
            {
                allowChange = true,
                blockAllTime = device.blockAllTime,
                blockedWeekdays = device.blockedWeekdays,
                hostName = device.hostName,
                macAddr = device.macAddr,
                managed = "YES",
                tacEndHour = device.tacEndHour,
                tacEndMin = device.tacEndMin,
                tacStartHour = device.tacStartHour,
                tacStartMin = device.tacStartMin
            };                
            return hitron;
        }

        /// <summary>
        /// Builds a block for all seven days from 0:00 to 23:59 for a device from the app, using
        /// the same model type as the copies above so they fit in one list.
        /// </summary>
        HitronDeviceBlockModel addDeviceToBlockModel2(DeviceDetails device)
        {
            HitronDeviceBlockModel hitron = null;
            hitron = new HitronDeviceBlockModel()
            {
                allowChange = true,
                blockAllTime = "YES",
                blockedWeekdays = "1111111",
                hostName = device.DeviceName,
                macAddr = device.MacAddress,
                managed = "YES",
                tacEndHour = "23",
                tacEndMin = "59",
                tacStartHour = "0",
                tacStartMin = "00"
            };
            return hitron;
        }

        /// <summary>
        /// The same full-time block values as addDeviceToBlockModel2, but in the model type
        /// MacFilterUpdateDevice sends; C# picks between the two addDeviceToBlockModel overloads by
        /// the argument's type.
        /// </summary>
        HitronCgnmDeviceBlockModel addDeviceToBlockModel(DeviceDetails device)
        {
            HitronCgnmDeviceBlockModel hitron = null;
            hitron = new HitronCgnmDeviceBlockModel()
            {
                allowChange = true,
                blockAllTime = "YES",
                blockedWeekdays = "1111111",
                hostName = device.DeviceName,
                macAddr = device.MacAddress,
                managed = "YES",
                tacEndHour = "23",
                tacEndMin = "59",
                tacStartHour = "0",
                tacStartMin = "00",

            };
            return hitron;
        }

        /// <summary>
        /// Builds a timed entry from the device's ScheduleAssigned, which must not be null. Hours
        /// are sent without padding and minutes as two digits, so 7:05 to 21:30 gives start "7" and
        /// "05", end "21" and "30"; the days come from GetHitronSchedulesDays.
        /// </summary>
        HitronCgnmDeviceBlockModel addDeviceToScheduleModel(DeviceDetails device)
        {
            HitronCgnmDeviceBlockModel hitron = null;
            hitron = new HitronCgnmDeviceBlockModel()
            {
                allowChange = true,
                blockAllTime = "NO",
                blockedWeekdays = GetHitronSchedulesDays(device.ScheduleAssigned.Days),
                hostName = device.DeviceName,
                macAddr = device.MacAddress,
                managed = "YES",
                tacEndHour = device.ScheduleAssigned.EndTime.Hours.ToString(),
                tacEndMin = device.ScheduleAssigned.EndTime.Minutes.ToString("00"),
                tacStartHour = device.ScheduleAssigned.StartTime.Hours.ToString(),
                tacStartMin = device.ScheduleAssigned.StartTime.Minutes.ToString("00"),

            };
            return hitron;
        }

        /// <summary>
        /// Builds a seven-character string, Monday first and Sunday last, with "1" for each day
        /// set. Example: Monday, Wednesday and Sunday give "1010001"; no days give "0000000".
        /// </summary>
        private string GetHitronSchedulesDays(DaysOfWeek days)
        {
            var daysOfWeek =
                ""
                + (days.HasFlag(DaysOfWeek.Monday) ? "1" : "0")
                + (days.HasFlag(DaysOfWeek.Tuesday) ? "1" : "0")
                + (days.HasFlag(DaysOfWeek.Wednesday) ? "1" : "0")
                + (days.HasFlag(DaysOfWeek.Thursday) ? "1" : "0")
                + (days.HasFlag(DaysOfWeek.Friday) ? "1" : "0")
                + (days.HasFlag(DaysOfWeek.Saturday) ? "1" : "0")
                + (days.HasFlag(DaysOfWeek.Sunday) ? "1" : "0");
            return daysOfWeek;
        }

        /// <summary>
        /// Rebuilds the filter list from BlockedHitronDevices, leaving out the target device by MAC
        /// compared without case, and adds a full-time block for it only when block is true. Since
        /// the whole list is sent back, block false removes the device's entry, and its schedule
        /// with it.
        /// </summary>
        void MacFilterBlockDevice(DeviceDetails device, bool block)
        {
            var currentBlockedDevices = new List<HitronDeviceBlockModel>();


            foreach (var blockedDevice in BlockedHitronDevices)
            {                
                if (device.MacAddress.ToUpper()==blockedDevice.macAddr.ToUpper())
                {
                    continue;
                }
                currentBlockedDevices.Add(addDeviceToBlockModel(blockedDevice));
            }
            
            if (block)
            {                
                currentBlockedDevices.Add(addDeviceToBlockModel2(device));
            }

            var request = new RestRequest("/goform/MacfilterCollection", Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            // The request goes as POST but asks for PUT twice, in this header and in the _method
            // form field below.
            request.AddHeader("X-HTTP-Method-Override", "PUT");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request = AddCookies(request);            
            request.AddParameter("model", JsonConvert.SerializeObject(currentBlockedDevices));
            request.AddParameter("_method", "PUT");

            var response = Client.Execute(request);
            var content = response.StatusCode;
        }

        /// <summary>
        /// Returns the router's current filter entries; like every MacFilteringList call it also
        /// sets the filter mode to Deny if it was anything else.
        /// </summary>
        public List<DeviceDetails> Restrictions() //GetBlocked
        {            
            return MacFilteringList();
        }

        public void BlockAll(bool block)
        {            
            
        }

        /// <summary>
        /// Blocking sends Block for this one device; unblocking sends Unrestrict, which drops its
        /// entry from the router's list altogether.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (block == true)
            {
                MacFilterUpdateDevice(new List<DeviceDetails> { blockDevice }, RestrictMode.Block);
            }
            else
            {
                MacFilterUpdateDevice(new List<DeviceDetails> { blockDevice }, RestrictMode.Unrestrict);                
            }
        }

        void MacFilterUpdateDevice(DeviceDetails device, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(new List<DeviceDetails> {device}, restrictMode);
        }

        /// <summary>
        /// Merges a change into the router's filter list and writes the whole list back. Each
        /// current entry is dropped when unrestricted, rebuilt as a block when blocked now or
        /// before, rebuilt from the requested schedule when it is in the request, or kept as read.
        /// Example: current A blocked and B scheduled, request Schedule for B and C: A stays
        /// blocked, B gets the new schedule, and C is added, giving A, B, C.
        /// </summary>
        void MacFilterUpdateDevice(List<DeviceDetails> newRestrictionDevicesList, RestrictMode restrictMode)
        {
            // Reading the current list also forces the filter mode to Deny, so one update can cost
            // several requests before the post.
            var currentlyRestrictedDevices = MacFilteringList();

            var hitronModel = new List<HitronCgnmDeviceBlockModel>();
            foreach (var currentRestrictedDevice in currentlyRestrictedDevices)
            {
                // Leaving an unrestricted device out of the model removes it, because the post
                // replaces the whole list.
                if (newRestrictionDevicesList.Any(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper()) &&
                    restrictMode == RestrictMode.Unrestrict)
                {
                    //Don't add this devices to the block model, this removes the restrict
                    continue;
                }

                var isInNewList = newRestrictionDevicesList.Any(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper());
                // A device named in a Block request becomes a full-time block, and a device
                // already blocked keeps its block unless it is named in the request. So a blocked
                // device named in a Schedule request falls through and becomes scheduled.
                if ((restrictMode == RestrictMode.Block && isInNewList) ||
                    (currentRestrictedDevice.RestrictMode == RestrictMode.Block && !isInNewList))
                {
                    hitronModel.Add(addDeviceToBlockModel(currentRestrictedDevice));
                    continue;
                }

                // For a Schedule request the new window comes from the caller's device object, not
                // from the router's stored times.
                var editSheduledDeviceIndex =
                    newRestrictionDevicesList.FindIndex(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper());
                
                if (editSheduledDeviceIndex >= 0)
                {
                    hitronModel.Add(addDeviceToScheduleModel(newRestrictionDevicesList[editSheduledDeviceIndex]));
                    continue;

                    
                }                

                    // Scheduled devices not named in the request are written back with the window
                    // read from the router, so their entries survive the full-list post.
                    hitronModel.Add(addDeviceToScheduleModel(currentRestrictedDevice));
            }

            // Unrestrict only ever removes entries, so new devices are added only for Block or
            // Schedule.
            if (restrictMode != RestrictMode.Unrestrict)
            {
                // Holds the MACs already handled in the loop above, so each one is not added a
                // second time.
                var currentllyRestrictedMacs =
                    new HashSet<string>(currentlyRestrictedDevices.Select(s => s.MacAddress));
                var allDevicesToAdd = new List<DeviceDetails>();

                var newdevices = newRestrictionDevicesList.Where(m => !currentllyRestrictedMacs.Contains(m.MacAddress)).ToList();

                foreach (var newdevice in newdevices)
                {
                    if (restrictMode == RestrictMode.Block)
                    {
                        hitronModel.Add(addDeviceToBlockModel(newdevice));
                    }
                    else
                    {
                        hitronModel.Add(addDeviceToScheduleModel(newdevice));
                    }
                }
            }

            var request = new RestRequest("/goform/MacfilterCollection", Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("X-HTTP-Method-Override", "PUT");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://"+AppData.RouterDetails.IpAddress +"/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");            

            // The whole list goes in one form field; any device missing from it is no longer
            // filtered once the router accepts the post.
            request.AddParameter("model", JsonConvert.SerializeObject(hitronModel));                        
            request.AddParameter("csrf_token", CSRF_TOKEN);
            request.AddParameter("_method", "PUT");

            var response = Client.Execute(request);
            var content = response.StatusCode;


            // The mode is set again only after the router answers 200 OK, so a rejected list
            // leaves the mode as it was.
            if (content!=HttpStatusCode.OK)
                return;

            MacFilterMode(WirelessMacFilteringMode.Deny);
        }

        /// <summary>
        /// Both Restrict overloads go straight to MacFilterUpdateDevice with the caller's mode.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(blockDevice, restrictMode);
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(blockDevice, restrictMode);
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {            
        }

        /// <summary>
        /// RouterFactoryReset returns false without sending any request, so this does not reset the
        /// router.
        /// </summary>
        public void FactoryReset()
        {
            RouterFactoryReset();
        }

       
        public void DisableApp(bool disableApp)
        {
            
        }

        /// <summary>
        /// Help text shown to the user for resetting the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router." +
                "Typical default Hitron router credentials are (Username=cusadmin; <password from label>)";
        }

        /// <summary>
        /// Help text asking for the router admin credentials, as distinct from the WiFi password.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return $@"Enter the Router 'Admin' Username and Password then press Return
The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website. Possibly 'cusadmin'
NOTE: This is NOT the WiFi Password!
If you have changed the Router username password use your new credentials.
If you have changed and forgotten the Router username password see Reset Router to factory defaults.
";
        }        

        public bool Reboot()
        {
            return false;
        }

        public List<DeviceDetails> GetAddressReservation()
        {
            return new List<DeviceDetails>();
        }

        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            return false;
        }

        public bool AddressReservationRemoveAll()
        {
            return false;
        }

        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }

        /// <summary>
        /// Reads the firewall settings array, used here only for the WAN ping check; a non-OK
        /// status or parse error gives an empty list.
        /// </summary>
        List<HitronFirewallSettings> GetFirewallSettings()
        {
            var request = new RestRequest("/data/security_firewall.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<HitronFirewallSettings>();
            try
            {
                return JsonConvert.DeserializeObject<List<HitronFirewallSettings>>(response.Content);
            }
            catch (Exception ex)
            {
            }
            return new List<HitronFirewallSettings>();
        }

        /// <summary>
        /// Counts the admin password as a default when it has exactly 8 characters and parses as an
        /// Int32. Example: "12345678" gives true, "1234567a" gives false, and "-1234567" also gives
        /// true, since the sign counts as one of the 8 characters. A null password throws on
        /// Length.
        /// </summary>
        public bool IsAdminPasswordDefault(Models.RouterModels.RouterDetails routerDetails)
        {
            if (routerDetails.AdminPassword.Length != 8)
                return false;
            {
                int res;
                var pwdIsNumeric = Int32.TryParse(routerDetails.AdminPassword, out res);
                if (pwdIsNumeric)
                    return true;
                return false;
            }

        }

        /// <summary>
        /// True when any WPS entry reports exactly "ON"; a failed read gives an empty list and so
        /// false.
        /// </summary>
        public bool IsWpsEnabled()
        {
            return WirelessWps().Any(m => m.wlsWpsOnOff == "ON");
        }

        /// <summary>
        /// True when any firewall entry has extPingEnable of exactly "Allow"; an empty or failed
        /// read gives false.
        /// </summary>
        public bool IsWanPingable()
        {
            return GetFirewallSettings().Any(m => m.extPingEnable == "Allow");
        }

        /// <summary>
        /// Only the first capability entry is checked; an empty list makes the null-conditional
        /// yield null, which is not "Enabled", so the result is false.
        /// </summary>
        public bool IsPnpEnabled()
        {
            if (GetCapabilities().FirstOrDefault()?.uPnpOnOff != "Enabled")
                return false;
            return true;
        }

        List<HitronCapabilities> GetCapabilities()
        {
            var request = new RestRequest("/data/getCapability.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<HitronCapabilities>();
            try
            {
                return JsonConvert.DeserializeObject<List<HitronCapabilities>>(response.Content);
            }
            catch (Exception ex)
            {
            }
            return new List<HitronCapabilities>();
        }

        /// <summary>
        /// True when any DMZ entry's rulesOnOff is exactly "Enabled"; a failed read yields an empty
        /// list and false.
        /// </summary>
        public bool IsDmzEnabled()
        {
            return DmzGet().Any(m => m.rulesOnOff == "Enabled");
        }

        List<HitronDmzInfo> DmzGet()
        {
            var request = new RestRequest("/data/getDmzStatus.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<HitronDmzInfo>();
            try
            {
                return JsonConvert.DeserializeObject<List<HitronDmzInfo>>(response.Content);
            }
            catch (Exception ex)
            {
            }
            return new List<HitronDmzInfo>();
        }

        /// <summary>
        /// Reads the WPS settings for IsWpsEnabled, giving an empty list on a non-OK status or a
        /// parse error.
        /// </summary>
        List<HitronWirelessWpsDetails> WirelessWps()
        {
            var request = new RestRequest("/data/wireless_wps.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");

            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<HitronWirelessWpsDetails>();
            try
            {
                return JsonConvert.DeserializeObject<List<HitronWirelessWpsDetails>>(response.Content);
            }
            catch (Exception ex)
            {
            }
            return new List<HitronWirelessWpsDetails>();
        }

        public void WanPingDisable(bool disable)
        {
            
        }

        public bool IsWiFiApEnabled()
        {
            return false;
        }

        public bool IsWiFiApSupported()
        {
            return false;
        }

        public bool IsWiFiGuestNetworkSupported()
        {
            return false;
        }

        public List<WirelessSurveyDetail> SurveyWirelessInfo()
        {
            var hitronSurveys24 = new List<HitronWirelessSurvey>(); //This is for 2.4GHz
            var hitronSurveys5 = new List<HitronWirelessSurvey>(); //This is for 5GHz

            // Radio 0 is the 2.4 GHz band and radio 1 the 5 GHz band, as the comments on the two
            // lists above say.
            hitronSurveys24 = GetWiFiSurvey(0);
            hitronSurveys5 = GetWiFiSurvey(1);

            return new List<WirelessSurveyDetail>();

        }

        /// <summary>
        /// The radio index goes into the query string next to the timestamp, for example radio=1
        /// for the second band; a failed read gives an empty list.
        /// </summary>
        List<HitronWirelessSurvey> GetWiFiSurvey(int radio)
        {

            var request = new RestRequest("/data/getAllWlsSurvy.asp?radio="+radio.ToString()+"&_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<HitronWirelessSurvey>();
            try
            {
                return JsonConvert.DeserializeObject<List<HitronWirelessSurvey>>(response.Content);
            }
            catch (Exception ex)
            {
            }
            return new List<HitronWirelessSurvey>();
        }

        public List<DhcpReservation> DhcpReservations()
        {
            return getDhcpReservations();
        }

        /// <summary>
        /// The router's reservation JSON is parsed straight into the app's DhcpReservation model,
        /// so its field names must match that model's properties.
        /// </summary>
        List<DhcpReservation> getDhcpReservations()
        {
            var request = new RestRequest("/data/getReservList.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<DhcpReservation>();
            try
            {
                return JsonConvert.DeserializeObject<List<DhcpReservation>>(response.Content);
            }
            catch (Exception ex)
            {
            }
            return new List<DhcpReservation>();
        }

        /// <summary>
        /// Schedules live in AppData and reach the router only when devices are given them, so
        /// creating one sends no request and returns true.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {            
            // Returns the schedules kept in AppData, not anything read from the router.
            return AppData.Schedules;
        }

        /// <summary>
        /// Unrestricts every known device whose assigned schedule has this Id, which removes their
        /// filter entries. Each known device must have a non-null ScheduleAssigned, since the
        /// filter reads its Id. True is returned whatever the router answers.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            var ds = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            MacFilterUpdateDevice(ds,RestrictMode.Unrestrict);
            return true;            
        }

        /// <summary>
        /// Sends Schedule mode for every known device assigned this schedule, so
        /// MacFilterUpdateDevice rebuilds their entries from each device's ScheduleAssigned.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            var ds = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            MacFilterUpdateDevice(ds, RestrictMode.Schedule);
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return GetDeviceSchedules();
        }

        /// <summary>
        /// Keeps only the timed entries from the router's filter list, leaving out full-time
        /// blocks; this read also sets the filter mode to Deny.
        /// </summary>
        List<DeviceDetails> GetDeviceSchedules()
        {
            return MacFilteringList().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Sets the schedule on each device passed in, then sends Schedule mode so the router
        /// entries take the new window; devices not yet in the filter list are added. True is
        /// returned whatever the router answers.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            var adjustedSchedule = devices.ToList();
            for (var i = 0; i < devices.Count; i++)
            {
                adjustedSchedule[i].ScheduleAssigned = schedule;
            }

            MacFilterUpdateDevice(devices, RestrictMode.Schedule);

            return true;
        }


        /// <summary>
        /// Enabling sets the schedule on the device and writes it as a timed entry; disabling
        /// unrestricts the device, which removes its entry whether it was timed or blocked.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                MacFilterUpdateDevice(device, RestrictMode.Schedule);
            }
            else
            {
                MacFilterUpdateDevice(device, RestrictMode.Unrestrict);
            }
            return true;

        }

        /// <summary>
        /// Applies Schedule or Unrestrict to every known device assigned this schedule; with none
        /// assigned the router list is still read and posted back.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var ds = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                MacFilterUpdateDevice(ds, RestrictMode.Schedule);
            }
            else
            {
                MacFilterUpdateDevice(ds, RestrictMode.Unrestrict);
            }

            return true;
        }

        //Currently not supported methods
        public bool IsBlockAllEnabled()
        {
            // Returns false without asking the router.
            return false;
        }

        public void RestrictionsRemoveAll()
        {
            
        }

        /// <summary>
        /// Returns an empty list without a request.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }
        public bool IsGuestWifiEnabled()
        {
            return false;
        }
        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }
        public List<UrlService> GetKnownServiceBlacklist()
        {
            return new List<UrlService>();
        }
        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            return false;
        }
        public List<string> GetServiceBlacklist()
        {
            return new List<string>();
        }
        public bool SetServiceBlacklist(List<string> blackList)
        {
            return false;
        }
        public bool SchedulesApply()
        {
            return false;
        }
        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }
        public bool PritoritizationEnable(bool enable)
        {
            return false;
        }
        public bool IsPrioritization()
        {
            return false;
        }
        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            return false;
        }
        /// <summary>
        /// Returns false without reading the wireless settings.
        /// </summary>
        public bool IsWiFiPasswordDefault(WirelessNetwork wirelessNetwork)
        {
            return false;
        }
        public bool IsRemoteAccessEnabled()
        {
            return false;
        }
        public void WpsDisable(bool disable)
        {
        }
        public void PnpDisable(bool disable)
        {
        }
        public void Dmz(DmzSettings dmzSettings)
        {
        }
        public void RemoteAccessDisable(bool disable)
        {
        }
        public bool WiFiGuestNetworkEnable(bool enable)
        {
            return false;
        }
        /// <summary>
        /// The WiFi change members that follow return false without sending any request.
        /// </summary>
        public bool WiFiChangeSsid(WirelessNetwork wirelessNetwork, string newSsidName)
        {
            return false;
        }
        public bool WiFiChangePassphrase(WirelessNetwork wirelessNetwork, string passPhrase)
        {
            return false;
        }
        public bool WiFiHideSsid(WirelessNetwork wirelessNetwork)
        {
            return false;
        }
    }
}
