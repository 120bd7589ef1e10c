/*
 * Controls a router through its web admin pages over HTTP, using one shared RestClient whose
 * cookie container holds the login session. Login posts the credentials, then loads the index
 * page, the model name and a CSRF token, which every later /goform write must send. Reads are GET
 * requests to JSON endpoints under /data/; the results are mapped into the app's DeviceDetails,
 * WirelessNetwork and status models, and most read methods fall back to an empty list or a default
 * value on failure. Blocking and schedules are handled through the router's MAC filter list.
 * MacFilterUpdateDevice reads that list, merges in the requested changes, writes the whole list
 * back, and then forces the "Block Listed" filter mode. Results also land in AppData.RouterDetails
 * and AppData's known-device list as side effects.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterH
{
    public partial class Router053 : IControllerInterface, IControllerInterfaceSecurity, IControllerInterfaceWiFi
    {
        /// <summary>
        /// Shared application state: router address, scheme and admin credentials are read from
        /// RouterDetails, and Init, getModel, VersionInfo and GetCapabilities write capability,
        /// model, version and operator values back into it.
        /// </summary>
        public AppData AppData { get; set; }

        /// <summary>
        /// Built once in Init. Its cookie container keeps the session cookie set by /goform/login,
        /// so every request after Login must go through this same client instance for the router to
        /// accept it.
        /// </summary>
        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Token from the most recent successful getCsrf call. Every POST to /goform after login
        /// (mode change, filter list, reboot, guest WiFi) sends it as the csrf_token field, which
        /// is why each of those writers calls getCsrf first.
        /// </summary>
        private string CSRF_TOKEN { get; set; }
        private string PreSessionValue { get; set; }
        /// <summary>
        /// Raw device records from the latest GetDevices call. The list is replaced, not appended
        /// to, on every call, and it is left empty when the request or the parse fails.
        /// </summary>
        private List<HitronCgnm2250ConnectedDevices> CurrentGetDevices { get; set; }

        /// <summary>
        /// Init runs straight away and reads RouterDetails.HttpType and IpAddress, so
        /// appData.RouterDetails must already hold them before construction.
        /// </summary>
        public Router053 (AppData appData)
        {
            AppData = appData;
            Init();
        }
        void Init ()
        {
            // Starts as "Unknown" and is only replaced when GetCapabilities parses a customer
            // field during RouterVersionInfo.
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = false;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Hourly;
            AppData.RouterDetails.MaxSchedules = 16;
            Client = new RestClient(AppData.RouterDetails.HttpType.ToString() + "://" + AppData.RouterDetails.IpAddress);
            // A fresh cookie container is needed because session cookies are only kept and
            // replayed when one is present.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = WiFiController.Models.Helpers.Common.ClientHeader;
            CurrentGetDevices = new List<HitronCgnm2250ConnectedDevices>();
        }
        public string DeviceSpecificInfo ()
        {
            return "";
        }

        /// <summary>
        /// Reports Success without contacting the router; the real credential check happens in
        /// Login, through DoLogin.
        /// </summary>
        public InitialLoginResult InitialLogin ()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC. Each GET appends it as "_=" so that every
        /// request URL is distinct, the usual way to stop a cached response from being reused.
        /// </summary>
        private long currentTimestamp ()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Returns true only when all of these hold: the status is 200, the body does not contain
        /// "Wrong Password", and the body does contain "index.htm". Only then are the index page,
        /// model name and CSRF token fetched, so CSRF_TOKEN is refreshed here on every successful
        /// login.
        /// </summary>
        private bool DoLogin ()
        {

            var request = new RestRequest("/goform/login", Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.htm");

            // The four fields are plain parameters, which RestSharp sends form-encoded in the POST
            // body, matching the Content-Type header set above. The credentials are sent exactly
            // as stored in RouterDetails.
            request.AddParameter("user", AppData.RouterDetails.AdminUsername);
            request.AddParameter("pwd", AppData.RouterDetails.AdminPassword);
            request.AddParameter("rememberMe", "0");
            request.AddParameter("pwdCookieFlag", "0");

            var response = Client.Execute(request);

            // Any non-200 status, including a network failure, counts as a failed login; there is
            // no retry.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            // This check comes before the "index.htm" test, so a body that contains both phrases
            // is still rejected.
            if (response.Content.Contains("Wrong Password"))
            {
                return false;
            }

            // The order matters: the index page is loaded in the new session first, then the
            // model, and the token is fetched last so it belongs to this session.
            if (response.Content.Contains("index.htm"))
            {
                getIndex();
                getModel();
                getCsrf();
                return true;
            }

            // A 200 response that neither reports a wrong password nor points to index.htm is also
            // treated as a failure.
            return false;
        }

        /// <summary>
        /// Loads the index page with the session cookie, as a browser does after login. Nothing is
        /// returned, and the status code is not compared against anything.
        /// </summary>
        private void getIndex ()
        {
            var request = new RestRequest("/index.htm", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "login.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var result = Client.Execute(request);

            var response = result.StatusCode;
        }

        /// <summary>
        /// Sets RouterDetails.Model from the modelName field of the returned JSON object. If the
        /// status is not 200 or the body does not parse, Model keeps whatever value it had before.
        /// </summary>
        private void getModel ()
        {
            RestRequest request = new RestRequest("/data/system_model.asp", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    AppData.RouterDetails.Model = JsonConvert.DeserializeObject<HitronCgnmModelName>(response.Content).modelName;
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the token in CSRF_TOKEN and returns it. On a non-200 response or a parse failure
        /// (including a body that parses to null, which throws when .token is read), it returns ""
        /// and leaves CSRF_TOKEN at its previous value.
        /// </summary>
        private string getCsrf ()
        {
            RestRequest request = new RestRequest("/data/getCsrfToken.asp", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    CSRF_TOKEN = JsonConvert.DeserializeObject<HitronCgnm2250CsrfToken>(response.Content).token;
                    return CSRF_TOKEN;
                }
                catch (Exception)
                {
                    return "";
                }
            }

            return "";
        }

        /// <summary>
        /// Ends the current session and logs in again, which also refreshes the model and the CSRF
        /// token through DoLogin.
        /// </summary>
        private void refreshLogin ()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Every DoLogin failure, whether a wrong password, a bad status or an unexpected body, is
        /// reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login ()
        {
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Sends the logout GET in the current session. The result is read but not returned, so
        /// callers get no sign of whether it worked.
        /// </summary>
        public void Logout ()
        {
            var request = new RestRequest("/goform/logout", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var result = Client.Execute(request);

            var response = result.StatusCode;
        }

        public string GetRouterFormattedDeviceName (string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch ()
        {
        }

        /// <summary>
        /// First merges any newly seen devices into AppData's known list, then reads the MAC filter
        /// list. That read can switch the router's filter mode to "Block Listed" as a side effect;
        /// both return values are discarded.
        /// </summary>
        public void SyncSetupWizardComplete ()
        {
            ScanForNewDevices();
            Restrictions();    // Get blocked state for all devices
        }

        /// <summary>
        /// Updates the operator, firmware version and hardware version in RouterDetails through
        /// RouterVersionInfo.
        /// </summary>
        public void SyncRouter ()
        {
            RouterVersionInfo();
        }


        #region IControlInterfaceWiFiCard Methods
        public WirelessMacFilteringMode WifiMacFilterPreferedMode ()
        {
            return WirelessMacFilteringMode.Allow;                        // Currently not exposed to users

        }

        public WirelessMacFilteringMode WifiMacFilteringMode ()
        {
            return WirelessMacFilteringMode.Allow;                        // Currently not exposed to users
        }

        public void WifiMacFilteringMode (WirelessMacFilteringMode mode)
        {
            // Currently not exposed to users
        }

        /// <summary>
        /// Does nothing; devices are added to the router's MAC filter through BlockDevice, Restrict
        /// and the schedule methods instead.
        /// </summary>
        public void WifiMacFilteringAddDevice (DeviceDetails addDevice)
        {
        }

        public void WifiMacFilteringAddDevice (List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// Replaces spaces with hyphens, then strips each listed character one at a time, so
        /// hyphens survive. Example: "Kid's Phone (2)" becomes "Kid's-Phone-(2)" and then
        /// "Kids-Phone-2". A null deviceName throws on the first Replace.
        /// </summary>
        private string DeviceNameFormat (string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var toRemove = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            // Aggregate starts from the hyphenated name and applies one Replace per entry in
            // toRemove, each removing every occurrence of that character.
            return toRemove.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }


        /// <summary>
        /// Fetches every device the router reports, online or not, and lets AppData add any it has
        /// not seen before. The method returns whatever AppData.AllKnownDevicesAddAnyNewDevices
        /// returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices ()
        {
            var deviceAllDevices = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(deviceAllDevices, true);
        }

        private List<DeviceDetails> getAllDevices ()
        {
            return populateAllDevices(GetDevices());
        }

        public List<DeviceDetails> ConnectedDevices ()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Keeps only records whose online field was exactly "active"; see populateAllDevices.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices ()
        {
            return populateAllDevices(GetDevices()).Where(m => m.Connected).ToList();
        }

        /// <summary>
        /// Resets CurrentGetDevices first, so a failed request returns an empty list rather than
        /// the previous scan's devices.
        /// </summary>
        private List<HitronCgnm2250ConnectedDevices> GetDevices ()
        {
            CurrentGetDevices = new List<HitronCgnm2250ConnectedDevices>();

            var request = new RestRequest("/data/getConnectInfo.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);

            // This endpoint has no 401 re-login step, unlike VersionInfo, so an expired session
            // yields an empty list.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return CurrentGetDevices;
            }

            try
            {
                // The router returns a JSON array of device records; if parsing throws, the empty
                // list set at the start of the method is returned.
                CurrentGetDevices = JsonConvert.DeserializeObject<List<HitronCgnm2250ConnectedDevices>>(response.Content);
            }
            catch (Exception)
            {
            }

            return CurrentGetDevices;
        }

        /// <summary>
        /// Maps each raw record one-to-one into DeviceDetails, carrying across IP, MAC, host name
        /// and router id (kept as Vm2Index). Connected is true only for an exact, case-sensitive
        /// "active". WireType is Wired only for an exact "Ethernet"; any other interface value,
        /// including null, becomes Wireless.
        /// </summary>
        private List<DeviceDetails> populateAllDevices (List<HitronCgnm2250ConnectedDevices> devices)
        {
            var filteredDevices = new List<DeviceDetails>();

            foreach (var device in devices)
            {
                DeviceDetails t = new DeviceDetails();
                t.DeviceIpAddress = device.ipAddr;
                t.MacAddress = device.macAddr;
                t.DeviceName = device.hostName;
                t.Vm2Index = device.id;
                t.Connected = device.online == "active";
                t.WireType = device._interface == "Ethernet" ? WireType.Wired : WireType.Wireless;
                filteredDevices.Add(t);
            }

            return filteredDevices;
        }

        public void WifiMacFilteringRemoveDevice (DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices ()
        {
        }

        public List<DeviceDetails> WifiMacFilteringFilterList ()
        {
            var devices = new List<DeviceDetails>();

            return devices;
        }
        #endregion

        #region IControlInterfaceSettings Methods

        /// <summary>
        /// Returns Online without contacting the router; the actual WAN check lives in VersionInfo.
        /// </summary>
        public RouterStatus RouterStatusUpdate ()
        {
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus ()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Reads system info and stores firmware and hardware versions. It returns Offline in each
        /// of these cases: the response is not 200, the array is empty, parsing fails, or wanIp is
        /// exactly "none". Otherwise it returns Online. Example:
        /// [{"swVersion":"a","hwVersion":"b","wanIp":"none"}] stores both versions and still
        /// returns Offline.
        /// </summary>
        private RouterStatus VersionInfo ()
        {
            var request = new RestRequest("/data/getSysInfo.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");
            var response = Client.Execute(request);

            // On 401 it logs in once and resends the same request object. A second 401 falls
            // through to Offline.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Only the first element of the returned array is used.
                    HitronCgnm2250SysInfo sysInfos = JsonConvert.DeserializeObject<List<HitronCgnm2250SysInfo>>(response.Content).FirstOrDefault();
                    if (sysInfos == null)
                    {
                        return RouterStatus.Offline;
                    }
                    AppData.RouterDetails.FwVersion = sysInfos.swVersion;
                    AppData.RouterDetails.HwVersion = sysInfos.hwVersion;

                    if (sysInfos.wanIp == "none")
                    {
                        return RouterStatus.Offline;
                    }

                    return RouterStatus.Online;
                }
                catch (Exception)
                {
                }
            }

            return RouterStatus.Offline;
        }

        /// <summary>
        /// GetCapabilities runs first to set the operator from its customer field; VersionInfo then
        /// sets the versions. Both return values are discarded here.
        /// </summary>
        public void RouterVersionInfo ()
        {
            GetCapabilities();
            this.VersionInfo();
        }

        #endregion

        #region IControllerInterfaceWiFi Methods
        /// <summary>
        /// Primary SSIDs come first, then the two guest entries. Each part falls back to empty on
        /// its own, so a partial list can be returned.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks ()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();

            wirelessNetworks.AddRange(GetWirelessBasic());
            wirelessNetworks.AddRange(GetGuestWifiNetwork());

            return wirelessNetworks;
        }
        /// <summary>
        /// Builds one Primary WirelessNetwork per returned SSID record and uses the band string as
        /// its Name. The enable and visible flags are upper-cased before comparing to "ON", so "on"
        /// also counts. If a record has a null flag, the exception is caught and the networks built
        /// so far are returned.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic ()
        {
            var request = new RestRequest("/data/wireless_ssid.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            var wirelessSsids = new List<WirelessNetwork>();

            try
            {
                var wirelessBasics = JsonConvert.DeserializeObject<List<HitronCgnm2250WirelessSsid>>(response.Content);

                foreach (var wirelessBasic in wirelessBasics)
                {
                    WirelessNetwork w = new WirelessNetwork();
                    w.Enabled = wirelessBasic.enable.ToUpper() == "ON" ? true : false;
                    w.Ssid = wirelessBasic.ssidName;
                    w.SsidBroadcast = wirelessBasic.visible.ToUpper() == "ON" ? true : false;
                    w.Passphrase = wirelessBasic.passPhrase;
                    w.Name = wirelessBasic.band;

                    w.WirelessNetworkType = WirelessNetworkType.Primary;
                    wirelessSsids.Add(w);
                }
            }
            catch (Exception)
            {

            }

            return wirelessSsids;
        }

        /// <summary>
        /// Turns the single guest record into two networks, 2.4 GHz and 5 GHz. Both share
        /// accessOnOff and guestNetworkPass, and only the SSID differs.
        /// </summary>
        private List<WirelessNetwork> GetGuestWifiNetwork ()
        {
            var request = new RestRequest("/data/wireless_guest.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            var wirelessSsids = new List<WirelessNetwork>();

            try
            {
                // An empty array makes guest null; the next line then throws, the exception is
                // caught, and an empty list is returned.
                HitronCgnmWirelessGuest guest = JsonConvert.DeserializeObject<List<HitronCgnmWirelessGuest>>(response.Content).FirstOrDefault();
                WirelessNetwork w = new WirelessNetwork();
                w.Enabled = guest.accessOnOff.ToUpper() == "ON" ? true : false;
                w.Ssid = guest.guestNetworkName;
                w.Passphrase = guest.guestNetworkPass;
                w.Name = "2.4Ghz Guest";
                w.WirelessNetworkType = WirelessNetworkType.Guest;
                wirelessSsids.Add(w);

                w = new WirelessNetwork();
                w.Enabled = guest.accessOnOff.ToUpper() == "ON" ? true : false;
                w.Ssid = guest.guestNetworkName5G;
                w.Passphrase = guest.guestNetworkPass;
                w.Name = "5Ghz Guest";
                w.WirelessNetworkType = WirelessNetworkType.Guest;
                wirelessSsids.Add(w);
            }
            catch (Exception)
            {
            }

            return wirelessSsids;
        }

        #endregion

        #region IControlInterfaceSettings Methods

        /// <summary>
        /// These private settings helpers return false or do nothing, without contacting the
        /// router.
        /// </summary>
        private bool RouterAdminChangePassword (string oldPassword, string newPassword, string newPasswordAgain)
        {
            return false;
        }

        private bool RouterReboot ()
        {
            return false;
        }

        private bool RouterFactoryReset ()
        {
            return false;
        }

        private void KeywordFilterStatus ()
        {
        }

        private void KeywordFilterTrustedDevices ()
        {
        }

        private bool KeywordFilter ()
        {
            return false;
        }

        /// <summary>
        /// First makes sure the router's filter mode is "Block Listed", switching it and fetching a
        /// new token if it is not. It then converts each filter entry: blockAllTime "NO" becomes a
        /// Schedule entry built from the router's weekdays and hour/minute strings, and any other
        /// value becomes a Block entry. Only MacAddress and the schedule are filled in, not the
        /// device name.
        /// </summary>
        private List<DeviceDetails> MacFilteringList ()
        {
            // Unknown, which MacFilterMode() returns on any failure, also triggers the switch to
            // Deny.
            if (MacFilterMode() != WirelessMacFilteringMode.Deny)
            {
                MacFilterMode(WirelessMacFilteringMode.Deny);
                // MacFilterMode(mode) already fetched a token before posting, so this fetches a
                // second one after the mode write for the requests that follow.
                getCsrf();
            }
            var request = new RestRequest("/data/security_macfilter_devices.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var devices = new List<DeviceDetails>();

            try
            {
                var blockedDevices = JsonConvert.DeserializeObject<List<HitronCgnmBlockedDevice>>(response.Content);
                foreach (var device in blockedDevices)
                {
                    var d = new DeviceDetails();
                    d.MacAddress = device.macAddr;
                    // Every entry gets a Schedule, even blocked ones, so ScheduleAssigned is never
                    // null for devices from this list; MacFilterUpdateDevice and
                    // addDeviceToScheduleModel rely on that.
                    d.ScheduleAssigned = new Schedule();
                    // The comparison is exact and case-sensitive, so any value other than "NO",
                    // including "no" or null, is treated as an all-time block.
                    if (device.blockAllTime == "NO")
                    {
                        d.Blocked = false;
                        d.RestrictMode = RestrictMode.Schedule;
                        d.ScheduleAssigned = new Schedule();
                        d.ScheduleAssigned.ScheduleType = ScheduleType.Router;
                        d.ScheduleAssigned.Enabled = true;
                        d.ScheduleAssigned.Description = device.hostName;
                        d.ScheduleAssigned.Days = WiFiController.Models.Helpers.Common.GetDaysOfTheWeek(device.blockedWeekdays);
                        // Hours and minutes arrive as strings. Example: tacStartHour "22",
                        // tacStartMin "00", tacEndHour "6", tacEndMin "30" give 22:00 to 06:30. A
                        // non-numeric value throws FormatException, which is caught, and the
                        // entries parsed so far are returned.
                        d.ScheduleAssigned.StartTime = new TimeSpan(Int32.Parse(device.tacStartHour), Int32.Parse(device.tacStartMin), 0);
                        d.ScheduleAssigned.EndTime = new TimeSpan(Int32.Parse(device.tacEndHour), Int32.Parse(device.tacEndMin), 0);
                    }
                    else
                    {
                        d.Blocked = true;
                        d.RestrictMode = RestrictMode.Block;
                    }
                    devices.Add(d);
                }
            }
            catch (Exception)
            {
            }

            return devices;
        }

        /// <summary>
        /// Maps the first record's blockType: "Block Listed" to Deny, "Allow All" to Disabled,
        /// "Allow Listed" to Allow. Any other text, a non-200 status, an empty array (null record,
        /// caught) or a parse failure gives Unknown.
        /// </summary>
        private WirelessMacFilteringMode MacFilterMode ()
        {

            var request = new RestRequest("/data/security_macfilter_block_enable.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return WirelessMacFilteringMode.Unknown;
            }
            var filters = new List<HitronCgnmBlockedType>();

            try
            {
                string blockType = JsonConvert.DeserializeObject<List<HitronCgnmBlockedType>>(response.Content).FirstOrDefault().blockType;
                if (blockType == "Block Listed")
                {
                    return WirelessMacFilteringMode.Deny;
                }
                else if (blockType == "Allow All")
                {
                    return WirelessMacFilteringMode.Disabled;
                }
                else if (blockType == "Allow Listed")
                {
                    return WirelessMacFilteringMode.Allow;
                }
                return WirelessMacFilteringMode.Unknown;
            }
            catch (Exception)
            {
            }

            return WirelessMacFilteringMode.Unknown;
        }

        /// <summary>
        /// Fetches a fresh token, then posts the chosen blockType as a JSON string in the model
        /// field. A mode outside the three handled cases leaves model as "" and still posts it. A
        /// non-200 response just returns, so callers cannot tell whether the change was applied.
        /// </summary>
        private void MacFilterMode (WirelessMacFilteringMode mode)
        {
            getCsrf();
            string model = "";
            switch (mode)
            {
                case WirelessMacFilteringMode.Deny:
                    // These strings are the same labels that MacFilterMode() maps back to modes
                    // when reading.
                    model = "{\"blockType\":\"Block Listed\"}";
                    break;
                case WirelessMacFilteringMode.Allow:
                    model = "{\"blockType\":\"Allow Listed\"}";
                    break;
                case WirelessMacFilteringMode.Disabled:
                    model = "{\"blockType\":\"Allow All\"}";
                    break;
            }

            var request = new RestRequest("/goform/Firewall", Method.POST);
            request.RequestFormat = DataFormat.Json;
            
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request.AddParameter("model", model);
            request.AddParameter("csrf_token", CSRF_TOKEN);

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
        }

        /// <summary>
        /// Copies an existing router entry field by field and marks it managed and changeable; the
        /// inline comments mark which fields are carried over unchanged.
        /// </summary>
        private HitronCgnmDeviceBlockModel addDeviceToBlockModel (HitronCgnmBlockedDevice device)
        {
            return new HitronCgnmDeviceBlockModel
            {
                allowChange = true,
                blockAllTime = device.blockAllTime,// keep 
                blockedWeekdays = device.blockedWeekdays,
                hostName = device.hostName,
                macAddr = device.macAddr,
                managed = "YES",// keep
                tacEndHour = device.tacEndHour,// keep data
                tacEndMin = device.tacEndMin,// keep data
                tacStartHour = device.tacStartHour,// keep data
                tacStartMin = device.tacStartMin// keep data
            };
        }

        /// <summary>
        /// Builds an all-time block on every day: "1111111" in the Monday-to-Sunday order that
        /// GetHitronSchedulesDays uses, covering 0:00 to 23:59. The device name and MAC come from
        /// the DeviceDetails.
        /// </summary>
        private HitronCgnmDeviceBlockModel addDeviceToBlockModel (DeviceDetails device)
        {
            return new HitronCgnmDeviceBlockModel
            {
                allowChange = true,
                blockAllTime = "YES",
                blockedWeekdays = "1111111",
                hostName = device.DeviceName,
                macAddr = device.MacAddress,
                managed = "YES",// keep
                tacEndHour = "23",
                tacEndMin = "59",
                tacStartHour = "0",
                tacStartMin = "00"
            };
        }

        /// <summary>
        /// Builds a scheduled entry from device.ScheduleAssigned, which must not be null. Hours are
        /// written without padding and minutes with two digits. Example: start 7:05 and end 21:30
        /// give tacStartHour "7", tacStartMin "05", tacEndHour "21", tacEndMin "30".
        /// </summary>
        private HitronCgnmDeviceBlockModel addDeviceToScheduleModel (DeviceDetails device)
        {
            return new HitronCgnmDeviceBlockModel
            {
                allowChange = true,
                blockAllTime = "NO",
                blockedWeekdays = GetHitronSchedulesDays(device.ScheduleAssigned.Days),
                hostName = device.DeviceName,
                macAddr = device.MacAddress,
                managed = "YES",// keep
                tacEndHour = device.ScheduleAssigned.EndTime.Hours.ToString(),
                tacEndMin = device.ScheduleAssigned.EndTime.Minutes.ToString("00"),
                tacStartHour = device.ScheduleAssigned.StartTime.Hours.ToString(),
                tacStartMin = device.ScheduleAssigned.StartTime.Minutes.ToString("00")
            };
        }

        /// <summary>
        /// Returns seven characters, Monday first and Sunday last, with "1" for each day set in the
        /// flags. Example: Monday, Wednesday and Sunday give "1010001", and no days give "0000000".
        /// </summary>
        private string GetHitronSchedulesDays (DaysOfWeek days)
        {
            return ""
            + (days.HasFlag(DaysOfWeek.Monday) ? "1" : "0")
            + (days.HasFlag(DaysOfWeek.Tuesday) ? "1" : "0")
            + (days.HasFlag(DaysOfWeek.Wednesday) ? "1" : "0")
            + (days.HasFlag(DaysOfWeek.Thursday) ? "1" : "0")
            + (days.HasFlag(DaysOfWeek.Friday) ? "1" : "0")
            + (days.HasFlag(DaysOfWeek.Saturday) ? "1" : "0")
            + (days.HasFlag(DaysOfWeek.Sunday) ? "1" : "0")
                ;
        }

        /// <summary>
        /// Same as MacFilteringList, so reading restrictions can also switch the router's filter
        /// mode to "Block Listed".
        /// </summary>
        public List<DeviceDetails> Restrictions ()
        {
            return MacFilteringList();
        }

        public void BlockAll (bool block)
        {
        }

        /// <summary>
        /// Blocking uses RestrictMode.Block. Unblocking uses Unrestrict, which removes the device's
        /// entry from the filter list that is written back.
        /// </summary>
        public void BlockDevice (DeviceDetails blockDevice, bool block)
        {
            if (block)
            {
                MacFilterUpdateDevice(new List<DeviceDetails>() { blockDevice }, RestrictMode.Block);
                return;
            }
            MacFilterUpdateDevice(new List<DeviceDetails>() { blockDevice }, RestrictMode.Unrestrict);
        }

        private void MacFilterUpdateDevice (DeviceDetails device, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(new List<DeviceDetails>() { device }, restrictMode);
        }

        /// <summary>
        /// Rebuilds the router's whole filter list and writes it back. In the first pass, each
        /// current entry is kept unless it was requested and the mode is Unrestrict; kept entries
        /// take the requested mode if they were requested, and their own mode otherwise. In the
        /// second pass, requested devices not yet on the list are appended, unless the mode is
        /// Unrestrict. Example: current A blocked and B scheduled; Restrict([C], Schedule) writes A
        /// blocked, B scheduled, C scheduled, while Restrict([A], Unrestrict) writes only B.
        /// </summary>
        private void MacFilterUpdateDevice (List<DeviceDetails> newRestrictionDevicesList, RestrictMode restrictMode)
        {
            // MacFilteringList may fetch the token again if it has to switch the filter mode.
            getCsrf();

            List<DeviceDetails> currentDevicesRestrictions = MacFilteringList();

            var hitronDevices = new List<HitronCgnmDeviceBlockModel>();
            foreach (var currentRestrictedDevice in currentDevicesRestrictions)
            {
                // The only entries skipped are those that were requested while the mode is
                // Unrestrict. MAC addresses are compared case-insensitively here.
                if (!newRestrictionDevicesList.Any(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper()) || restrictMode != RestrictMode.Unrestrict)
                {
                    var d = newRestrictionDevicesList.FindIndex(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper());
                    // When the entry was not requested (d < 0), its current mode decides;
                    // otherwise the requested mode does. For a requested device under Block, the
                    // block model is built from the router's current entry.
                    if (d < 0 ? currentRestrictedDevice.RestrictMode == RestrictMode.Block : restrictMode == RestrictMode.Block)
                    {
                        hitronDevices.Add(addDeviceToBlockModel(currentRestrictedDevice));
                    }
                    else
                    {
                        if (d >= 0)
                        {
                            // A requested device that is being scheduled takes its times and days
                            // from the caller's DeviceDetails.ScheduleAssigned, not from the
                            // router's entry.
                            hitronDevices.Add(addDeviceToScheduleModel(newRestrictionDevicesList[d]));
                        }
                        else
                        {
                            hitronDevices.Add(addDeviceToScheduleModel(currentRestrictedDevice));
                        }
                    }

                }
            }

            // These are the MAC strings as the router returned them. The lookup below uses the
            // requested MACs exactly as given.
            var currentllyRestrictedMacs = new HashSet<string>(currentDevicesRestrictions.Select(s => s.MacAddress));
            if (restrictMode != RestrictMode.Unrestrict)
            {
                foreach (var device in newRestrictionDevicesList.Where(m => !currentllyRestrictedMacs.Contains(m.MacAddress)).ToList())
                {
                    if (restrictMode == RestrictMode.Block)
                    {
                        hitronDevices.Add(addDeviceToBlockModel(device));
                    }
                    else
                    {
                        hitronDevices.Add(addDeviceToScheduleModel(device));
                    }
                }
            }
            // The merged list is sent as a POST marked as a PUT by both the override header and
            // the _method field. Unrestrict is expressed only by leaving an entry out of this
            // list.
            var request = new RestRequest("/goform/MacfilterCollection", Method.POST);

            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("X-HTTP-Method-Override", "PUT");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            request.AddParameter("model", JsonConvert.SerializeObject(hitronDevices));
            request.AddParameter("csrf_token", CSRF_TOKEN);
            request.AddParameter("_method", "PUT");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
            // Runs only after a 200 response. It posts "Block Listed" again, which also fetches a
            // new token.
            MacFilterMode(WirelessMacFilteringMode.Deny);
        }

        public void BlockGroup (DeviceGroups blockDevice, bool block)
        {
        }


        /// <summary>
        /// Both overloads pass straight through to MacFilterUpdateDevice with the given mode.
        /// </summary>
        public void Restrict (DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(blockDevice, restrictMode);
        }

        public void Restrict (List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(devices, restrictMode);
        }

        public bool IsBlockAllEnabled ()
        {
            return false;
        }

        public void RestrictionsRemoveAll ()
        {
        }

        /// <summary>
        /// Only calls RouterFactoryReset, which returns false without contacting the router.
        /// </summary>
        public void FactoryReset ()
        {
            RouterFactoryReset();
        }

        public void DisableApp (bool disableApp)
        {
        }

        #endregion

        #region IControllerInterfaceRouterAccess

        /// <summary>
        /// Fixed help texts shown to the user; no router request is made.
        /// </summary>
        public string RouterFactoryResetInstructions ()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Hitron router credentials are (cusadmin; <password from label>)";
        }

        public string RouterCredentialsInstructions ()
        {
            return "Enter the Router 'Admin' Username and Password then press Return\nThe username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Fetches a fresh token and posts the reboot model. The result reflects only the HTTP
        /// status: true means the router answered 200.
        /// </summary>
        public bool Reboot ()
        {
            getCsrf();
            var request = new RestRequest("/goform/Reboot", Method.POST);
            request.RequestFormat = DataFormat.Json;

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            string _d = "{\"reboot\":\"1\"}";
            request.AddParameter("model", _d);
            request.AddParameter("csrf_token", CSRF_TOKEN);

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IControllerInterfacePortForward
        /// <summary>
        /// Address reservation, DHCP and firewall-range members return fixed values without
        /// contacting the router.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation ()
        {
            return new List<DeviceDetails>();
        }

        public bool UseRouterAsDHCPServer (bool enable)
        {
            return false;
        }

        public bool AddressReservationAddRange (List<DeviceDetails> deviceDetails)
        {
            return false;

        }

        public bool AddressReservationRemoveAll ()
        {
            return false;

        }

        public bool FirewallRulesBlockAllInRange (String ipStartAddress, String ipAddressEndRange)
        {
            return false;

        }
        public bool FirewallRulesClearBlockedRange ()
        {
            return false;

        }

        /// <summary>
        /// Sends only Accept and Referer headers. It returns an empty list on a non-200 status or a
        /// parse failure.
        /// </summary>
        private List<HitronCgnmFirewallSettings> GetFirewallSettings ()
        {
            var request = new RestRequest("/data/security_firewall.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronCgnmFirewallSettings>();
            }

            try
            {
                return JsonConvert.DeserializeObject<List<HitronCgnmFirewallSettings>>(response.Content);
            }
            catch (Exception)
            {
            }

            return new
            List<HitronCgnmFirewallSettings>();
        }

        /// <summary>
        /// True exactly when the password is 8 characters long and int.TryParse accepts it.
        /// Examples: "12345678" gives true, "1234567a" gives false, and "-1234567" or " 1234567"
        /// also give true because the default parse allows a sign and surrounding whitespace. A
        /// null password throws.
        /// </summary>
        public bool IsAdminPasswordDefault (WiFiController.Models.RouterModels.RouterDetails routerDetails)
        {
            if (routerDetails.AdminPassword.Length == 8)
            {
                int _pin = 0;
                if (int.TryParse(routerDetails.AdminPassword, out _pin))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// True if any WPS record has wlsWpsOnOff exactly "ON". A failed request gives an empty
        /// list and therefore false.
        /// </summary>
        public bool IsWpsEnabled ()
        {

            return WirelessWps().Any(m => m.wlsWpsOnOff == "ON");
        }

        /// <summary>
        /// True if any firewall record has extPingEnable exactly "Allow"; a failed request gives
        /// false.
        /// </summary>
        public bool IsWanPingable ()
        {
            return GetFirewallSettings().Any(m => m.extPingEnable == "Allow");
        }

        public bool IsPnpEnabled ()
        {
            return false;
        }


        /// <summary>
        /// Sets RouterDetails.Operator from the first record's customer field and returns every
        /// record. An empty array makes FirstOrDefault null, the exception is caught, and Operator
        /// keeps its earlier value ("Unknown" from Init if never set).
        /// </summary>
        private List<HitronCgnmCapabilities> GetCapabilities ()
        {
            var request = new RestRequest("/data/getCapability.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronCgnmCapabilities>();
            }

            try
            {
                var res = JsonConvert.DeserializeObject<List<HitronCgnmCapabilities>>(response.Content);
                var _modelName = res.FirstOrDefault().customer;

                AppData.RouterDetails.Operator = _modelName;
                return res;
            }
            catch (Exception)
            {
            }
            return new List<HitronCgnmCapabilities>();
        }

        /// <summary>
        /// True if any DMZ record has rulesOnOff exactly "Enabled"; a failed request gives false.
        /// </summary>
        public bool IsDmzEnabled ()
        {
            return DmzGet().Any(m => m.rulesOnOff == "Enabled");
        }

        private List<HitronCgnm2250DmzInfo> DmzGet ()
        {
            var request = new RestRequest("/data/getDmzStatus.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronCgnm2250DmzInfo>();
            }

            try
            {
                return JsonConvert.DeserializeObject<List<HitronCgnm2250DmzInfo>>(response.Content);
            }
            catch (Exception)
            {

            }

            return new List<HitronCgnm2250DmzInfo>();
        }

        private List<HitronCgnmWirelessWpsDetails> WirelessWps ()
        {
            var request = new RestRequest("/data/wireless_wps.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronCgnmWirelessWpsDetails>();
            }

            try
            {
                return JsonConvert.DeserializeObject<List<HitronCgnmWirelessWpsDetails>>(response.Content);
            }
            catch (Exception)
            {

            }

            return new List<HitronCgnmWirelessWpsDetails>();
        }

        public void WanPingDisable (bool disable)
        {
        }

        #endregion

        #region IControllerInterfaceWiFi

        public bool IsWiFiApEnabled ()
        {
            return false;
        }

        public bool IsWiFiApSupported ()
        {
            return false;
        }

        public bool IsWiFiGuestNetworkSupported ()
        {
            return false;
        }

        public List<WirelessSurveyDetail> SurveyWirelessInfo ()
        {
            List<HitronCgnm2250WirelessSurvey> surveyResult24ghz = new List<HitronCgnm2250WirelessSurvey>();
            List<HitronCgnm2250WirelessSurvey> surveyResult5ghz = new List<HitronCgnm2250WirelessSurvey>();

            surveyResult24ghz = GetWiFiSurvey(0);
            surveyResult5ghz = GetWiFiSurvey(1);

            return new List<WiFiController.Models.RouterModels.WirelessSurveyDetail>();
        }

        /// <summary>
        /// The radio index goes into the query string; the caller asks for 0 and 1. It returns an
        /// empty list on a non-200 status or a parse failure.
        /// </summary>
        private List<HitronCgnm2250WirelessSurvey> GetWiFiSurvey (int radio)
        {
            var request = new RestRequest("/data/getAllWlsSurvy.asp?radio=" + radio.ToString() + "&_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronCgnm2250WirelessSurvey>();
            }

            try
            {
                return JsonConvert.DeserializeObject<List<HitronCgnm2250WirelessSurvey>>(response.Content);
            }
            catch (Exception)
            {
                return new List<HitronCgnm2250WirelessSurvey>();
            }
        }

        public List<DhcpReservation> DhcpReservations ()
        {
            return getDhcpReservations();
        }



        /// <summary>
        /// The router's JSON is parsed straight into DhcpReservation, so values are only filled
        /// where the response's field names match that model's members. It returns an empty list on
        /// failure.
        /// </summary>
        private List<DhcpReservation> getDhcpReservations ()
        {
            var request = new RestRequest("/data/getReservList.asp?_=" + currentTimestamp().ToString(), Method.GET);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DhcpReservation>();
            }

            try
            {
                return JsonConvert.DeserializeObject<List<DhcpReservation>>(response.Content);
            }
            catch (Exception)
            {

            }

            return new List<DhcpReservation>();
        }

        /// <summary>
        /// Returns true without contacting the router; schedule times only reach the router when
        /// devices are written through the schedule and restrict methods.
        /// </summary>
        public bool ScheduleCreate (Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Returns AppData's own list, not a copy.
        /// </summary>
        public List<Schedule> SchedulesGet ()
        {
            return AppData.Schedules;
        }

        /// <summary>
        /// Removes from the router filter every known device whose ScheduleAssigned has this
        /// schedule's Id. Every known device must have a non-null ScheduleAssigned, or the
        /// predicate throws. The method always returns true, whatever the router answers.
        /// </summary>
        public bool ScheduleDelete (Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList<DeviceDetails>();

            MacFilterUpdateDevice(devices, RestrictMode.Unrestrict);
            return true;
        }

        /// <summary>
        /// Rewrites every known device that holds this schedule's Id in Schedule mode, using each
        /// device's ScheduleAssigned for days and times. It always returns true.
        /// </summary>
        public bool ScheduleUpdate (Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList<DeviceDetails>();
            MacFilterUpdateDevice(devices, RestrictMode.Schedule);
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet ()
        {
            return GetDeviceSchedules();
        }

        /// <summary>
        /// Same router read as MacFilteringList, so it can also switch the filter mode, keeping
        /// only scheduled entries.
        /// </summary>
        private List<DeviceDetails> GetDeviceSchedules ()
        {
            return MacFilteringList().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// ToList creates a new list that holds the same DeviceDetails objects, so assigning the
        /// schedule changes the caller's devices too. All of them are then written in Schedule
        /// mode, and the method always returns true.
        /// </summary>
        public bool SchedulesPerDeviceSet (List<DeviceDetails> devices, Schedule schedule)
        {
            var deviceAssociatedToSchedule = devices.ToList<DeviceDetails>();
            for (int i = 0; i < devices.Count; i++)
            {
                deviceAssociatedToSchedule[i].ScheduleAssigned = schedule;
            }
            MacFilterUpdateDevice(devices, RestrictMode.Schedule);
            return true;
        }

        /// <summary>
        /// Returns true whether or not the router accepted the write.
        /// </summary>
        public bool ScheduleDeviceEnable (Schedule schedule, DeviceDetails device, bool enable)
        {
            // Enable device schedule just assign it to the device
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                MacFilterUpdateDevice(device, RestrictMode.Schedule);
            }
            else // Disable the device schedule
            {
                MacFilterUpdateDevice(device, RestrictMode.Unrestrict);
            }
            return true;
        }

        public bool ScheduleEnable (Schedule schedule, bool enable)
        {
            // Get devices associated to schedule
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList<DeviceDetails>();

            // Disabling removes the devices' filter entries but keeps ScheduleAssigned on each
            // device, so enabling again sends the same schedule back.
            if (enable)
            {
                MacFilterUpdateDevice(devices, RestrictMode.Schedule);
            }
            else
            {
                MacFilterUpdateDevice(devices, RestrictMode.Unrestrict);
            }
            return true;
        }

        public List<List<String>> GetEventLog ()
        {
            return new List<List<string>>();
        }

        /// <summary>
        /// Issues the SSID and guest requests through GetWirelessNetworks. Both guest entries share
        /// one accessOnOff flag, so they are either both enabled or both disabled.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetWirelessNetworks().FindAll(m=> m.WirelessNetworkType == WirelessNetworkType.Guest).Any(m => m.Enabled == true);
        }

        /// <summary>
        /// Read-modify-write: fetches the guest record, sets accessOnOff, and PUTs the whole record
        /// back with the current token. It returns false on any non-200 status; an empty array
        /// makes guest null, and the resulting exception also ends in false.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            getCsrf();
            var request = new RestRequest("/data/wireless_guest.asp?_=" + currentTimestamp().ToString(), Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-US,en;q=0.9");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            try
            {
                // Only the first guest record is changed and sent back; all its other fields go
                // back exactly as they were read.
                HitronCgnmWirelessGuest guest = JsonConvert.DeserializeObject<List<HitronCgnmWirelessGuest>>(response.Content).FirstOrDefault();

                if (enable)
                {
                    guest.accessOnOff = "ON";
                }
                else 
                {
                    guest.accessOnOff = "OFF";
                }

                // The request variable is reused for the write; the first GET has already
                // completed at this point.
                request = new RestRequest("/goform/WirelessCollection", Method.POST);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("X-Requested-With", "XMLHttpRequest");
                request.AddHeader("X-HTTP-Method-Override", "PUT");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.htm");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-US,en;q=0.9");

                // The record is wrapped in a one-element list, matching the array form the router
                // returned it in.
                string _model = JsonConvert.SerializeObject(new List<HitronCgnmWirelessGuest>() { guest });

                request.AddParameter("model", _model);
                request.AddParameter("csrf_token", CSRF_TOKEN);
                request.AddParameter("_method", "PUT");

                response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {

            }

            return false;
        }


        /// <summary>
        /// Reports every schedule as active without contacting the router.
        /// </summary>
        public bool IsScheduleActive (DeviceDetails device)
        {
            return true;
        }



        /// <summary>
        /// Returns an empty snapshot, and DeviceRemove below returns false, both without a router
        /// request.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot ()
        {

            return new List<InternetUsDsBpsStats>();
        }

        public bool DeviceRemove (List<DeviceDetails> devices)
        {
            return false;
        }


        #endregion

        /// <summary>
        /// The service blacklist members return empty lists or false without contacting the router.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist ()
        {
            return new List<UrlService>();
        }
        public bool SetKnownServiceBlacklist (bool addService, UrlServiceName service)
        {
            return false;
        }
        public List<string> GetServiceBlacklist ()
        {
            return new List<string>();
        }
        public bool SetServiceBlacklist (List<string> blackList)
        {
            return false;
        }
        /// <summary>
        /// These schedule-apply, prioritization and security-setting members return false or do
        /// nothing, without a router request.
        /// </summary>
        public bool SchedulesApply ()
        {
            return false;
        }
        public bool PritoritizationEnable (bool enable)
        {
            return false;
        }
        public bool IsPrioritization ()
        {
            return false;
        }
        public bool PrioritizationDevice (DeviceDetails device, string prioritization, Prioritization priority)
        {
            return false;
        }
        public bool IsWiFiPasswordDefault (WirelessNetwork wirelessNetwork)
        {
            return false;
        }
        public bool IsRemoteAccessEnabled ()
        {
            return false;
        }
        public void WpsDisable (bool disable)
        {
        }
        public void PnpDisable (bool disable)
        {
        }
        public void Dmz (DmzSettings dmzSettings)
        {
        }
        public void RemoteAccessDisable (bool disable)
        {
        }
        /// <summary>
        /// Returns false; guest WiFi is actually switched by SetGuestWiFi. The SSID, passphrase and
        /// hidden-SSID members below also return false without contacting the router.
        /// </summary>
        public bool WiFiGuestNetworkEnable (bool enable)
        {
            return false;
        }
        public bool WiFiChangeSsid (WirelessNetwork wirelessNetwork, string newSsidName)
        {
            return false;
        }
        public bool WiFiChangePassphrase (WirelessNetwork wirelessNetwork, string passPhrase)
        {
            return false;
        }
        public bool WiFiHideSsid (WirelessNetwork wirelessNetwork)
        {
            return false;
        }
    }
}
