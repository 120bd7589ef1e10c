/*
 * Controls a router through its web admin pages over HTTP using RestSharp, and maps its JSON
 * endpoints onto the app's controller interfaces. Login first fetches the root page without
 * following redirects to read a preSession cookie, then posts the admin password. One shared
 * RestClient and its cookie container carry the session to every later request. Reads are GET
 * calls to data endpoints with a millisecond timestamp query, and failed or unparsable replies
 * become empty lists, Unknown or Offline rather than exceptions. Blocking uses the router's MAC
 * filter: the block list is read and cached, the filter is forced to block-listed mode, and each
 * change posts the whole rebuilt list with a CSRF token fetched just before.
 */
namespace WiFiController.Router.RouterH
{
    using Models;
    using Models.Helpers;
    using Models.Interfaces;
    using Models.RouterDetection;
    using Models.RouterModels;
    using Newtonsoft.Json;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// Keeps per-session state in its private properties: the cookie-bearing client, the last CSRF
    /// token, the preSession value and the last fetched device and block lists. Methods that post
    /// changes rely on that state having been filled by earlier calls in the same object.
    /// </summary>
    public class Router017 : IControllerInterface, IControllerInterfaceSecurity, IControllerInterfaceWiFi
    {
        /// <summary>
        /// Shared settings object. Init and RouterVersionInfo write router details into it, and
        /// DoLogin and every request's Referer read IpAddress and AdminPassword from it.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Every request goes through this client, so cookies set at login reach later calls.
        /// DoLogin replaces it with a new instance and an empty cookie container, so a client
        /// captured elsewhere before a login would not carry the new session.
        /// </summary>
        public RestClient Client { get; set; }
        WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// X-Csrf-Token we need to perform an action
        /// </summary>
        string CSRF_TOKEN { get; set; }

        /// <summary>
        /// Session Token for this session
        /// </summary>
        string PreSessionValue { get; set; }

        /// <summary>
        /// A list of currently connected devices
        /// </summary>
        List<HitronConnectedDevices> CurrentGetDevices { get; set; }

        /// <summary>
        /// A list containing currently blocked devices
        /// </summary>
        List<HitronBlockedDevice> BlockedHitronDevices { get; set; }

        /// <summary>
        /// Init runs straight away and dereferences AppData.RouterDetails, so appData and its
        /// RouterDetails must be non-null here. No network request is made during construction.
        /// </summary>
        public Router017(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Set defaults
        /// </summary>
        private void Init()
        {
            // These are starting values. Operator is overwritten by RouterVersionInfo when the
            // product query succeeds. BlockingMode MacFilter matches how BlockDevice works, by
            // editing the MAC filter list.
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            // The URL is built from IpAddress at this moment, so a later change to the address
            // only takes effect when DoLogin builds a new client. Until the first login this
            // client has no session cookie.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            CurrentGetDevices = new List<HitronConnectedDevices>();
            BlockedHitronDevices = new List<HitronBlockedDevice>();
        }

        #region General

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Perform initial log and return Log state
        /// </summary>
        /// <returns></returns>
        public InitialLoginResult InitialLogin()
        {
            // No request is sent to test for an existing session. The caller is always told to
            // supply a username and password.
            return InitialLoginResult.RequireUsernamePassword;
        }

        private long currentTimestamp()
        {
            // Milliseconds since the Unix epoch, used as the "_" query value so that each request
            // URL differs. For example, 1.5 seconds after midnight on 1 January 1970 UTC gives
            // 1500.
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Perform Login Method
        /// </summary>
        private bool DoLogin()
        {
            /* Get Response Status - HttpStatsucCode = 302 Move */
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Redirects are off so that the Found (302) reply itself comes back, with its
            // Set-Cookie headers, rather than the page it points to.
            Client.FollowRedirects = false;
            // A fresh container drops any cookies from an earlier session, so the preSession value
            // read below belongs to this attempt only.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            var GetIndexRequest = new RestRequest("/", Method.GET, DataFormat.Xml);
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            // Only a 302 lets login continue. A 200, a 401 or a network failure all return false
            // before the password is sent.
            if (GetIndexResponse.StatusCode != HttpStatusCode.Found)
            {
                return false;
            }
            else
            {
                // Redirects are re-enabled at once, so the login post and every later request
                // follow them again.
                Client.FollowRedirects = true;
            }

            // Cleared first so that a value left over from an earlier login can never satisfy the
            // empty check below.
            PreSessionValue = "";
            // Header names are compared upper-cased, so "Set-Cookie" and "set-cookie" both match.
            // Only cookie headers whose text mentions preSession are kept.
            var Param = GetIndexResponse.Headers.ToList().FindAll(x => x.Name.ToUpper() == "SET-COOKIE").Where(r => r.Value.ToString().Contains("preSession"));
            foreach (var item in Param)
            {
                // Each header is split on ';' into parts. For a header "preSession=abc123; Path=/"
                // the parts are "preSession=abc123" and " Path=/".
                var arr = item.Value.ToString().Split(';');
                foreach (var element in arr)
                {
                    if (element.ToString().Contains("preSession"))
                    {
                        // The replacements strip the name and separators. Tracing the example,
                        // "preSession=abc123" becomes "abc123". The break keeps only the first
                        // matching part of each header, but a later matching header would
                        // overwrite the value.
                        PreSessionValue = element.ToString().Replace(";", "").Replace("Path=/", "").Replace("preSession=", "").Replace(",", "").Trim();
                        break;
                    }
                }
            }

            // A missing cookie ends login here without sending the password.
            if (string.IsNullOrEmpty(PreSessionValue))
            {
                return false;
            }

            RestRequest request = new RestRequest("/goform/login", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;
            // Parameters added to a POST with no explicit body are sent form-encoded, which
            // matches this Content-Type. The Json RequestFormat set above does not change that.
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            // The username is always "admin". Only the password comes from the stored router
            // details.
            request.AddParameter("usr", "admin");
            request.AddParameter("pwd", AppData.RouterDetails.AdminPassword);
            request.AddParameter("preSession", PreSessionValue);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // Success is judged only by the word "success" appearing in the body. A 200 reply
            // without it returns false.
            if (response.Content.Contains("success"))
            {
                return true;
            }

            return false;
        }

        private string getCsrf()
        {
            // Fetches a CSRF token, which the router's form posts need. The token must be fetched
            // within the current session, after login, because it goes through the same client and
            // cookies.
            var GetIndexRequest = new RestRequest("/data/getCsrf.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.RequestFormat = DataFormat.Json;
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // The token is stored in CSRF_TOKEN, and the posting methods read it from
                    // there. The return value is the same string.
                    CSRF_TOKEN = ((HitronCsrfToken)JsonConvert.DeserializeObject<HitronCsrfToken>(GetIndexResponse.Content)).Csrf_token;
                    return CSRF_TOKEN;
                }
                catch (Exception e1)
                {
                }
            }
            // On a non-OK reply or a parse error the method returns "", and CSRF_TOKEN keeps
            // whatever value it had before. A later post would then send that older token.
            return "";
        }

        private void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Haven't found a method to work out if we are still logged in on this device,
        /// therefore we just perform a logout/login
        /// </summary>
        /// <returns></returns>
        public LoginResult Login()
        {
            // Any failure in DoLogin is reported as LoginFailMismatch. This includes a missing
            // 302, a missing cookie, a non-OK reply or a body without "success", so a wrong
            // password cannot be told apart from a network fault.
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Perform a logout action
        /// </summary>
        /// <returns></returns>
        public void Logout()
        {
            // The response is not checked. The client and its cookie container are kept, so they
            // remain until DoLogin replaces them.
            RestRequest request = new RestRequest("/goform/logout", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddParameter("data", "byebye");
            IRestResponse response = Client.Execute(request);
        }

        /// <summary>
        /// Remove any illegal characters that this router doesn't allow
        /// </summary>
        /// <param name="deviceName"></param>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Called at launch before periodic sync timers start
        /// </summary>
        /// <remarks>It may be beneficial in some cases to login at this stage if required</remarks>
        public void SyncLaunch()
        {
        }

        public void SyncSetupWizardComplete()
        {
            // Devices are scanned first. Restrictions then reads the block list, which may also
            // switch the router's filter into block-listed mode.
            ScanForNewDevices();
            Restrictions(); // call this to populate blocked devices
        }

        public void SyncRouter()
        {
            // Refreshes the operator, model and firmware and hardware versions in
            // AppData.RouterDetails from three separate queries.
            RouterVersionInfo();
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // These mode members report Deny as a constant without asking the router. Deny is the
            // same mode that MacFilteringList enforces before it reads the list.
            return WirelessMacFilteringMode.Deny;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            return;
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            return;
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            return;
        }

        private string DeviceNameFormat(string deviceName)
        {
            // Spaces become hyphens before the other characters are removed, so "Tom's iPad (2)"
            // turns into "Tom's-iPad-(2)" and then "Toms-iPad-2". Hyphens and underscores survive.
            // The name must be non-null, because Replace is called on it directly.
            deviceName = deviceName.Replace(" ", "-");
            //Remove any ivalid characters from the DeviceName
            string[] charsToRemove = new string[] { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            // Aggregate applies each removal in turn to the running string, starting from the
            // hyphenated name.
            return charsToRemove.Aggregate(deviceName, (current, charsToRemove1) => current.Replace(charsToRemove1, ""));
        }

        /// <summary>
        /// Return a list of any new connected devices (not in the Known Device List)
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            // Every device the router lists is passed on, whether online or not, and AppData
            // decides which are new.
            List<DeviceDetails> devices = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }

        private List<DeviceDetails> getAllDevices()
        {
            return populateAllDevices(GetDevices());
        }

        /// <summary>
        /// Return a list of currently connected devices
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        private List<DeviceDetails> getConnectedDevices()
        {
            // Makes the same router query as getAllDevices, then keeps only the entries whose
            // online field was "active".
            return populateAllDevices(GetDevices()).Where(m => m.Connected).ToList();
        }

        /// <summary>
        /// Perform the API request for Router Connected Devices
        /// </summary>
        /// <returns>JSON object</returns> 
        private List<HitronConnectedDevices> GetDevices()
        {
            // The list is reset before the request, so a failed call returns an empty list and the
            // property reflects only the latest call.
            CurrentGetDevices = new List<HitronConnectedDevices>();
            var GetIndexRequest = new RestRequest("/data/getConnectInfo.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.RequestFormat = DataFormat.Json;
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return CurrentGetDevices;
            }
            try
            {
                // If the body does not parse, the exception is swallowed and the empty list set
                // above is returned.
                CurrentGetDevices = (List<HitronConnectedDevices>)JsonConvert.DeserializeObject<List<HitronConnectedDevices>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
            }
            return CurrentGetDevices;
        }

        /// <summary>
        /// Populate a list of DeviceDetails from the input
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        private List<DeviceDetails> populateAllDevices(List<HitronConnectedDevices> devices)
        {
            // Maps each router record to a new DeviceDetails, keeping the router's order. An empty
            // input gives an empty list.
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (HitronConnectedDevices device in devices)
            {
                DeviceDetails item = new DeviceDetails();
                item.DeviceIpAddress = device.ipAddr;
                item.MacAddress = device.macAddr;
                item.DeviceName = device.hostName;
                item.Vm2Index = device.id;
                // Connected is true only for the exact, case-sensitive value "active".
                item.Connected = device.online == "active";
                // Only the exact value "Ethernet" counts as wired. Any other value, including
                // null, is treated as wireless.
                item.WireType = device._interface == "Ethernet" ? WireType.Wired : WireType.Wireless;
                deviceDetails.Add(item);
            }
            return deviceDetails;
        }

        /// <summary>
        /// Remove a device from the MAC Filtering list (Allow listed only)
        /// </summary>
        /// <param name="removeDevice"></param>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            return;
        }

        /// <summary>
        /// Remove all devices from the MAC Filtering list (Allow listed only)
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
            return;
        }

        /// <summary>
        /// Retrieve a list of devices that are set in the Wireless MAC Filter List
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        public RouterStatus RouterStatusUpdate()
        {
            // RouterStatusUpdate and RouterOnlineStatus make the same query and have the same
            // fallbacks.
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            var GetIndexRequest = new RestRequest("/data/getSysInfo.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.RequestFormat = DataFormat.Json;
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            // A 401 means the session has lapsed. The method logs in once and resends the same
            // request. A second 401 is not retried and falls through to Offline.
            if (GetIndexResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                GetIndexResponse = Client.Execute(GetIndexRequest);
            }
            if (GetIndexResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    return ((List<HitronSysInfo>)JsonConvert.DeserializeObject<List<HitronSysInfo>>(GetIndexResponse.Content)).FirstOrDefault().wanIp == "none" ? RouterStatus.Offline : RouterStatus.Online;
                }
                catch (Exception e1)
                {
                }
            }
            // Offline is returned whenever the reply is not OK or cannot be parsed. An unreachable
            // router and one that has no WAN address look the same to the caller.
            return RouterStatus.Offline;
        }

        /// <summary>
        /// Retrieve the current Router Version
        /// </summary>
        /// <returns></returns>
        public void RouterVersionInfo()
        {
            //ISP
            var GetIndexRequest = new RestRequest("/data/current_product.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.RequestFormat = DataFormat.Json;
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var json = (HitronOperator)JsonConvert.DeserializeObject<HitronOperator>(GetIndexResponse.Content);
                    string curProd = json.CurProduct;
                    // One particular product code is swapped for a fixed display name. Any other
                    // code is stored as it is, so Operator keeps "Unknown" from Init only when
                    // this request or its parsing fails.
                    AppData.RouterDetails.Operator = curProd == "VM" ? "Virgin Media Biz Zoom" : curProd;
                }
                catch (Exception e1)
                {
                }
            }

            //Model
            GetIndexRequest = new RestRequest("/data/system_model.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.RequestFormat = DataFormat.Json;
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var json = (HitronModelName)JsonConvert.DeserializeObject<HitronModelName>(GetIndexResponse.Content);
                    // Each of the three queries is independent. A failure in one leaves its
                    // RouterDetails fields unchanged and does not stop the rest.
                    AppData.RouterDetails.Model = json.modelName;
                }
                catch (Exception e1)
                {
                }
            }

            //HW/SW Versions
            GetIndexRequest = new RestRequest("/data/getSysInfo.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.RequestFormat = DataFormat.Json;
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Both values come from the first record of the same body. An empty array
                    // throws before either field is set, so both versions keep their previous
                    // values.
                    AppData.RouterDetails.FwVersion = ((List<HitronSysInfo>)JsonConvert.DeserializeObject<List<HitronSysInfo>>(GetIndexResponse.Content)).FirstOrDefault().swVersion;
                    AppData.RouterDetails.HwVersion = ((List<HitronSysInfo>)JsonConvert.DeserializeObject<List<HitronSysInfo>>(GetIndexResponse.Content)).FirstOrDefault().hwVersion;
                }
                catch (Exception e1)
                {
                }
            }
        }

        /// <summary>
        /// Call this to fill the WirelessNetworks from current router status
        /// Each Router will need a different API call
        /// </summary>
        /// <returns>true on successful API call</returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            // Only the basic SSID list is fetched. A failed request therefore results in an empty
            // list, not an exception.
            wirelessNetworks.AddRange(GetWirelessBasic());
            return wirelessNetworks;
        }

        private List<WirelessNetwork> GetWirelessBasic()
        {
            // No login retry is made here. An expired session shows up as a non-OK status, and the
            // method returns an empty list.
            var GetIndexRequest = new RestRequest("/data/wireless_ssid.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            try
            {
                var json = (List<HitronWirelessSsid>)JsonConvert.DeserializeObject<List<HitronWirelessSsid>>(GetIndexResponse.Content);
                foreach (var item in json)
                {
                    WirelessNetwork wirelessNetwork = new WirelessNetwork();
                    // The flags are compared upper-cased, so "on" and "ON" both count as enabled.
                    // A null field throws inside the loop, and the networks added before it are
                    // still returned.
                    wirelessNetwork.Enabled = item.enable.ToUpper() == "ON";
                    wirelessNetwork.Ssid = item.ssidName;
                    wirelessNetwork.SsidBroadcast = item.visible.ToUpper() == "ON";
                    wirelessNetwork.Passphrase = item.passPhrase;
                    wirelessNetwork.Name = item.band;
                    // Every network is marked Primary. Name holds the router's band value, not the
                    // SSID.
                    wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Primary;
                    wirelessNetworks.Add(wirelessNetwork);
                }
            }
            catch (Exception e1)
            {
            }
            return wirelessNetworks;
        }

        #endregion General

        #region Administration

        /// <summary>
        /// Perform General > Administration > Password
        /// </summary>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        /// <param name="newPasswordAgain"></param>
        /// <returns></returns>
        private bool RouterAdminChangePassword(string oldPassword, string newPassword, string newPasswordAgain)
        {
            return false;
        }

        /// <summary>
        /// Perform General > Administration > Reboot invoke
        /// </summary>
        /// <returns></returns>
        private bool RouterReboot()
        {
            return false;
        }

        /// <summary>
        /// Perform General > Administration > Factory Restore invoke
        /// </summary>
        /// <returns></returns>
        private bool RouterFactoryReset()
        {
            return false;
        }

        /// <summary>
        /// Set General Restrictions > Keywork Filter
        /// </summary>
        private void KeywordFilterStatus()
        {
            return;
        }

        /// <summary>
        /// Set General Restrictions > Keywork Filter, Trusted List of Devices
        /// </summary>
        private void KeywordFilterTrustedDevices()
        {
            return;
        }

        /// <summary>
        /// Perform General Restrictions > Keyword Filter API Call
        /// </summary>
        /// <returns></returns>
        private bool KeywordFilter()
        {
            return false;
        }

        #region Router Security

        /// <summary>
        /// View list of devices for   Router Security - Filtering style Mac based
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> MacFilteringList()
        {

            // Reading the list has a side effect: the router's filter is switched to block-listed
            // mode whenever it reports anything else. This includes Unknown, which is also the
            // result of a failed read.
            if (MacFilterMode() != WirelessMacFilteringMode.Deny)
            {
                MacFilterMode(WirelessMacFilteringMode.Deny);
            }

            var GetIndexRequest = new RestRequest("/data/security_macfilter_devices.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            try
            {
                // The cached block list is replaced only when the body parses. After a non-OK
                // reply or a parse error, the cache keeps its earlier contents, and
                // MacFilterBlockDevice then rebuilds from that older list.
                BlockedHitronDevices = (List<HitronBlockedDevice>)JsonConvert.DeserializeObject<List<HitronBlockedDevice>>(GetIndexResponse.Content);
                foreach (HitronBlockedDevice device in BlockedHitronDevices)
                {
                    DeviceDetails item = new DeviceDetails();
                    // Only the MAC address and the block flags are filled in. Names, IP addresses
                    // and schedule fields from the router are not copied.
                    item.Blocked = true;
                    item.RestrictMode = RestrictMode.Block;
                    item.MacAddress = device.macAddr;
                    deviceDetails.Add(item);
                }
            }
            catch (Exception e1)
            {
            }
            return deviceDetails;
        }

        /// <summary>
        /// Perform Router Security Druop down selection of either:
        /// Off, Block Filtering Only, Allow list only, Block list only, Block and Allow list
        /// </summary>
        /// <returns></returns>
        private WirelessMacFilteringMode MacFilterMode()
        {
            var GetIndexRequest = new RestRequest("/data/security_macfilter_block_enable.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return WirelessMacFilteringMode.Unknown;
            }

            try
            {
                var blockType = (List<HitronBlockedType>)JsonConvert.DeserializeObject<List<HitronBlockedType>>(GetIndexResponse.Content);
                // Only the first record's blockType is used. An empty array gives a null first
                // record, and the exception is caught, so the result is Unknown.
                var h = blockType.FirstOrDefault().blockType;
                switch (h)
                {
                    // The router's three text values map as follows: "Block Listed" to Deny,
                    // "Allow All" to Disabled and "Allow Listed" to Allow. Any other text gives
                    // Unknown.
                    case "Block Listed":
                        return WirelessMacFilteringMode.Deny;
                    case "Allow All":
                        return WirelessMacFilteringMode.Disabled;
                    case "Allow Listed":
                        return WirelessMacFilteringMode.Allow;
                    default:
                        return WirelessMacFilteringMode.Unknown;
                }
            }
            catch (Exception e1)
            {
            }
            return WirelessMacFilteringMode.Unknown;
        }

        /// <summary>
        /// Mac filter mode to apply
        /// </summary>
        /// <param name="mode"></param>
        private void MacFilterMode(WirelessMacFilteringMode mode)
        {
            string blockType = "";
            // A fresh token is fetched just before the post, because the form post below sends
            // CSRF_TOKEN.
            getCsrf();
            
            // Modes other than these three leave blockType as "", and the post is still sent with
            // that empty model.
            switch (mode)
            {
                case WirelessMacFilteringMode.Deny: blockType = "{\"blockType\":\"Block Listed\"}"; break;
                case WirelessMacFilteringMode.Allow: blockType = "{\"blockType\":\"Allow Listed\"}"; break;
                case WirelessMacFilteringMode.Disabled: blockType = "{\"blockType\":\"Allow All\"}"; break;
            }

            var request = new RestRequest("/goform/Firewall", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            // The mode goes to the router as a small JSON object inside the form field "model",
            // alongside the token fields.
            request.AddParameter("model", blockType);
            request.AddParameter("CsrfToken", CSRF_TOKEN);
            request.AddParameter("CsrfTokenFlag", "0");
            IRestResponse response = Client.Execute(request);
        }

        /// <summary>
        /// Build a block list entry from a device that is already blocked
        /// </summary>
        /// <param name="device"></param>
        private HitronDeviceBlockModel addDeviceToBlockModel(HitronBlockedDevice device)
        {
            // Rebuilds an existing entry from the router's own record, copying its schedule
            // fields, so that re-posting the full list keeps those settings.
            return new HitronDeviceBlockModel()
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
                tacStartMin = device.tacStartMin,
            };
        }

        private HitronDeviceBlockModel addDeviceToBlockModel(DeviceDetails device)
        {
            // A newly blocked device gets these fixed schedule values, with the name and MAC
            // address taken from the app's record.
            return new HitronDeviceBlockModel()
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
        }

        private void MacFilterBlockDevice(DeviceDetails device, bool block)
        {
            // Copy all to block list
            List<HitronDeviceBlockModel> deviceBlockModels = new List<HitronDeviceBlockModel>();
            // Every cached entry is copied except one whose MAC matches the target, compared
            // case-insensitively. For example, with cached A and B, blocking C posts A, B and C,
            // and unblocking B posts only A. Blocking A again posts B and then A, with A rebuilt
            // from the fixed values.
            foreach (var item in BlockedHitronDevices)
            {
                if (device.MacAddress.ToUpper() != item.macAddr.ToUpper())
                {
                    deviceBlockModels.Add(addDeviceToBlockModel(item));
                }
            }
            // When unblocking, the target has already been left out above, so no further step is
            // needed.
            if (block)
            {
                deviceBlockModels.Add(addDeviceToBlockModel(device));
            }

            var request = new RestRequest("/goform/MacfilterCollection", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            // The whole rebuilt list is sent in one post, not just the single change. The cache
            // itself is not updated here, so it stays stale until the next MacFilteringList call.
            request.AddParameter("model", JsonConvert.SerializeObject(deviceBlockModels));
            // The token sent here is whatever CSRF_TOKEN holds. BlockDevice fetches it first, and
            // MacFilteringList may fetch it again when it switches the mode.
            request.AddParameter("CsrfToken", CSRF_TOKEN);
            request.AddParameter("CsrfTokenFlag", "0");
            IRestResponse response = Client.Execute(request);
        }

        #endregion Router Security

        #endregion Administration

        #region Restrictions

        /// <summary>
        /// Perform General Restrictions List of all Blocked and Restricted Devices
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            // Delegates to MacFilteringList, so this call can also switch the router's filter mode
            // and refreshes the cached block list.
            return MacFilteringList();
        }

        /// <summary>
        /// Block all devices (other than those on the Blocked Device List)
        /// </summary>
        public void BlockAll(bool block)
        {
            return;
        }

        /// <summary>
        /// Block or allow a device from the internet
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="block"></param>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // The order matters. The token is fetched, then MacFilteringList refreshes the cache
            // that MacFilterBlockDevice rebuilds from, and it may also fetch a newer token.
            getCsrf();
            List<DeviceDetails> knownDevices = MacFilteringList();
            // Membership is tested with List.Contains, which relies on how DeviceDetails defines
            // equality. The entries from MacFilteringList carry only a MAC address and block
            // flags.
            if (block)
            {
                // Call to block the device
                if (knownDevices.Contains(blockDevice))
                {
                    // Device already blocked, nothing to do
                    return;
                }
                else
                {
                    MacFilterBlockDevice(blockDevice, true);
                }
            }
            else
            {
                // Remove this device from being blocked
                if (!knownDevices.Contains(blockDevice))
                {
                    // Device already removed from restricted list
                    return;
                }
                else
                {
                    try
                    {
                        // Only the unblock path swallows exceptions from the post. On the block
                        // path, an exception reaches the caller.
                        MacFilterBlockDevice(blockDevice, false);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Block or allow a User Group from the internet
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="block"></param>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
            return;
        }

        #endregion Restrictions

        /// <summary>
        /// Set the router back to factory fresh settings
        /// </summary>
        public void FactoryReset()
        {
            RouterFactoryReset();
        }

        /// <summary>
        /// Set the router state to Enabled or Disabled by the App
        /// </summary>
        /// <param name="disableApp"></param>
        public void DisableApp(bool disableApp)
        {
            return;
        }

        //*************************************************************************************************************************
        //*************************************************************************************************************************
        // ROUTER SPECIFIC INSTRUCTIONS

        /// <summary>
        /// Returns a string defining the instructions to reset this particular controller to factory
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: " +
"If you change the password and have forgotten it, you can reset the device to its factory settings. " +
"WARNING All previous settings and data will be erased (SSID and paswords) " +
"To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. " +
"The default device passwords are usually printed on the sticker on the back of the router." +
"Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }
        public string RouterCredentialsInstructions()
        {
            return
"Enter the Router 'Admin' Username and Password then press Return\n" +
"The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'" +
"  or found on your ISP providers website.\nNOTE: This is NOT the WiFi Password!\n" +
 "If you have changed the Router username password use your new credentials.\n" +
 "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Call this to perform a reboot on the router
        /// </summary>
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

        private List<HitronFirewallSettings> GetFirewallSettings()
        {
            var GetIndexRequest = new RestRequest("/data/security_firewall.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronFirewallSettings>();
            }

            try
            {
                return (List<HitronFirewallSettings>)JsonConvert.DeserializeObject<List<HitronFirewallSettings>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
            }
            return new List<HitronFirewallSettings>();
        }

        /// <summary>
        /// Determine if the Wireless settings are still at default
        /// </summary>
        public bool IsWiFiPasswordDefault(WirelessNetwork wirelessNetwork)
        {
            // Throws NotSupportedException instead of returning a value. The same applies to every
            // other member in this class whose body is only a throw, so callers must catch it.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determine if the Router Administration password is still an 8 digit numeric default
        /// </summary>
        public bool IsAdminPasswordDefault(RouterDetails routerDetails)
        {
            // Returns true only for exactly eight characters that parse as an int. "12345678"
            // gives true, "1234567" fails the length check, and "abcd1234" fails the parse.
            if (routerDetails.AdminPassword.Length == 8)
            {
                int n;
                if (int.TryParse(routerDetails.AdminPassword, out n))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determine if Wireless WPS is Enabled
        /// </summary>
        public bool IsWpsEnabled()
        {
            // The result is true if any WPS record reports "ON". An empty or failed fetch gives
            // false.
            return WirelessWps().Any(m => m.wlsWpsOnOff == "ON");
        }

        /// <summary>
        /// Determine if internet WAN can be Pinged
        /// </summary>
        public bool IsWanPingable()
        {
            // The result is true if any firewall record allows external ping. A failed fetch
            // returns an empty list, so this reports false.
            return GetFirewallSettings().Any(m => m.extPingEnable == "Allow");
        }

        /// <summary>
        /// Determine if Plug and Play is enabled
        /// </summary>
        /// <returns></returns>
        public bool IsPnpEnabled()
        {
            // The null-conditional means an empty list yields null. Null is not "Enabled", so a
            // failed fetch reports Plug and Play as disabled.
            if (GetCapabilities().FirstOrDefault()?.uPnpOnOff != "Enabled")
            {
                return false;
            }
            return true;
        }

        private List<HitronCapabilities> GetCapabilities()
        {
            var GetIndexRequest = new RestRequest("/data/getCapability.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronCapabilities>();
            }

            try
            {
                // Parse errors and non-OK replies both produce an empty list, the same fallback
                // used by the other private getters below.
                return (List<HitronCapabilities>)JsonConvert.DeserializeObject<List<HitronCapabilities>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
            }
            return new List<HitronCapabilities>();
        }

        public bool IsRemoteAccessEnabled()
        {
            throw new NotSupportedException();
        }

        public bool IsDmzEnabled()
        {
            // The result is true if any DMZ record has rulesOnOff equal to "Enabled". Failures
            // give an empty list and so false.
            return DmzGet().Any(m => m.rulesOnOff == "Enabled");
        }

        private List<HitronDmzInfo> DmzGet()
        {
            var GetIndexRequest = new RestRequest("/data/getDmzStatus.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronDmzInfo>();
            }

            try
            {
                return (List<HitronDmzInfo>)JsonConvert.DeserializeObject<List<HitronDmzInfo>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
            }
            return new List<HitronDmzInfo>();
        }

        public void WpsDisable(bool disable)
        {
            throw new NotSupportedException();
        }

        private List<HitronWirelessWpsDetails> WirelessWps()
        {
            var GetIndexRequest = new RestRequest("/data/wireless_wps.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronWirelessWpsDetails>();
            }

            try
            {
                // Parse failures are swallowed, and the method falls through to the empty list
                // after the catch.
                return (List<HitronWirelessWpsDetails>)JsonConvert.DeserializeObject<List<HitronWirelessWpsDetails>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
            }
            return new List<HitronWirelessWpsDetails>();
        }

        public void PnpDisable(bool disable)
        {
            throw new NotSupportedException();
        }

        public void WanPingDisable(bool disable)
        {
            return;
        }

        public void Dmz(DmzSettings dmzSettings)
        {
            throw new NotSupportedException();
        }

        public void RemoteAccessDisable(bool disable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determine if Wireless AP (Main Server) is Enabled or Disabled
        /// </summary>
        public bool IsWiFiApEnabled()
        {
            return false;
        }

        /// <summary>
        /// Determine if the Router controls the WiFi Access Point
        /// </summary>
        /// <returns></returns>
        public bool IsWiFiApSupported()
        {
            return false;
        }

        /// <summary>
        /// Determine if the router controls the WiFi Guest Network
        /// </summary>
        public bool IsWiFiGuestNetworkSupported()
        {
            return false;
        }

        /// <summary>
        /// Enable or disable the Wireless Guest Network
        /// </summary>
        /// <param name="enable"></param>
        public bool WiFiGuestNetworkEnable(bool enable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Change the Wireless network SSID
        /// </summary>
        /// <param name="wirelessNetwork">Wireless Network to change, Main, Guest or WPS</param>
        /// <param name="newSsidName">New SSID Name</param>
        public bool WiFiChangeSsid(WirelessNetwork wirelessNetwork, string newSsidName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Change the Wireless network passpharse
        /// </summary>
        /// <param name="wirelessNetwork">Wireless Network to change, Main, Guest or WPS</param>
        /// <param name="passPhrase"></param>
        public bool WiFiChangePassphrase(WirelessNetwork wirelessNetwork, string passPhrase)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Hide the Wireless network name on nearby routers
        /// </summary>
        /// <param name="wirelessNetwork">Wireless Network to change, Main, Guest or WPS</param>
        public bool WiFiHideSsid(WirelessNetwork wirelessNetwork)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Perform a WiFi Survey
        /// </summary>
        /// <returns></returns>
        public List<WirelessSurveyDetail> SurveyWirelessInfo()
        {
            List<HitronWirelessSurvey> surveys24 = GetWiFiSurvey(0); // 2.4GHz band
            List<HitronWirelessSurvey> surveys50 = GetWiFiSurvey(1); // 5.0GHz band
            return new List<WirelessSurveyDetail>();
        }

        private List<HitronWirelessSurvey> GetWiFiSurvey(int radio)
        {
            // The radio index is placed in the query string. SurveyWirelessInfo passes 0 for the
            // 2.4GHz band and 1 for the 5GHz band.
            var GetIndexRequest = new RestRequest("/data/getAllWlsSurvy.asp?radio=" + radio.ToString() + "&_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<HitronWirelessSurvey>();
            }

            try
            {
                // Unlike the other getters, this one returns the empty list from inside the catch.
                // The outcome is the same.
                return (List<HitronWirelessSurvey>)JsonConvert.DeserializeObject<List<HitronWirelessSurvey>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
                return new List<HitronWirelessSurvey>();
            }
        }

        /// <summary>
        /// Update the Router Administration Password
        /// </summary>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        public bool AdminPasswordChange(string oldPassword, string newPassword)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Is the router the current DHCP server on the LAN
        /// </summary>
        /// <returns></returns>
        public bool IsDhcpEnabled()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A list of current address reservations set
        /// </summary>
        public List<DhcpReservation> DhcpReservations()
        {
            return getDhcpReservations();
        }

        private List<DhcpReservation> getDhcpReservations()
        {
            var GetIndexRequest = new RestRequest("/data/getReservList.asp?_=" + currentTimestamp(), Method.GET, DataFormat.Xml);
            GetIndexRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            GetIndexRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            var GetIndexResponse = Client.Execute(GetIndexRequest);
            if (GetIndexResponse.StatusCode != HttpStatusCode.OK)
            {
                return new List<DhcpReservation>();
            }

            try
            {
                // The router's JSON is parsed straight into the app's DhcpReservation type.
                // Json.NET's default name matching therefore decides which fields are filled, and
                // unmatched ones stay at their defaults.
                return (List<DhcpReservation>)JsonConvert.DeserializeObject<List<DhcpReservation>>(GetIndexResponse.Content);
            }
            catch (Exception e1)
            {
            }
            return new List<DhcpReservation>();
        }

        /// <summary>
        /// Add a new device to the DHCP Address Reservation list
        /// </summary>
        /// <param name="addReservation"></param>
        public bool DhcpReservationAdd(DhcpReservation addReservation)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove a Devide from the DHCP Address Reservation list
        /// </summary>
        /// <param name="removeReservation"></param>
        public bool DhcpResevationRemove(DhcpReservation removeReservation)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// What language is the router currently set to
        /// </summary>
        public string Language()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// En-US or De-DE
        /// </summary>
        public bool SetLanguage(string language)
        {
            throw new NotSupportedException();
        }

        public bool ScheduleCreate(Schedule schedule)
        {
            return false;
        }

        public List<Schedule> SchedulesGet()
        {
            return new List<Schedule>();
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return false;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return false;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return new List<DeviceDetails>();
        }

        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            return false;
        }

        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            return false;
        }

        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            return false;
        }

        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new NotSupportedException();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotSupportedException();
        }

        public List<string> GetServiceBlacklist()
        {
            throw new NotSupportedException();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotSupportedException();
        }

        public List<List<string>> GetEventLog()
        {
            throw new NotSupportedException();
        }

        public bool IsGuestWifiEnabled()
        {
            throw new NotSupportedException();
        }

        public bool SetGuestWiFi(bool enable)
        {
            throw new NotSupportedException();
        }

        public bool SchedulesApply()
        {
            throw new NotSupportedException();
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            throw new NotSupportedException();
        }

        public bool PritoritizationEnable(bool enable)
        {
            throw new NotSupportedException();
        }

        public bool IsPrioritization()
        {
            throw new NotSupportedException();
        }

        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            throw new NotSupportedException();
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            throw new NotSupportedException();
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {

        }

        public bool IsBlockAllEnabled()
        {
            throw new NotSupportedException();
        }

        public void RestrictionsRemoveAll()
        {
            throw new NotSupportedException();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotSupportedException();
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
