/*
 * Controls one router model through its HTTP web admin pages, using a single RestSharp client that
 * keeps cookies between requests. The constructor sets up AppData's router details for MAC-filter
 * blocking and builds that client. Login must run before the page reads: it posts to the root page
 * and then to the login CGI, so the session cookies land in the shared container that every later
 * request sends. Each read fetches an ASP page, finds one JavaScript array literal in it line by
 * line, splits that text on fixed delimiters and takes fields by position. Blocking and unblocking
 * a device first read the router's current MAC filter list, then post an add or delete form, while
 * many interface members return fixed values without contacting the router.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using System.Text;
using System.Net;
using System.IO;
using System.Linq;
using WifiController;

namespace WifiController
{
    /// <summary>
    /// Implements the controller interface for this router. The constructor's Init call sets up
    /// state in AppData and Client, and every network method depends on that state.
    /// </summary>
    public class Router036 : IControllerInterface
    {
        /// <summary>
        /// Shared application state. RouterDetails supplies the IP address and credentials, and it
        /// receives the parsed model, version and blocking settings.
        /// </summary>
        public AppData AppData { get; set; } = null;
        public string Token { get; set; }
        /// <summary>
        /// One client is reused for every request, so cookies set during login are carried into the
        /// later page fetches and form posts.
        /// </summary>
        public RestClient Client { get; set; } = null;

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        public Csrf CurrentCsrf { get; set; }

        /// <summary>
        /// Requires appData and its RouterDetails to be non-null, because Init dereferences both
        /// right away.
        /// </summary>
        public Router036(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Declares that this router blocks devices through its MAC filter and can block devices
        /// one at a time. It then creates the client aimed at the router's IP address over plain
        /// HTTP.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            Client = new RestClient("http://" + this.AppData.RouterDetails.IpAddress);
            // Without a cookie container the session cookies from DoLogin would not be stored, and
            // later requests would reach the router unauthenticated.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Tries the built-in default credential pair. It records in IsUsingDefaultCredentials
        /// whether that pair was accepted. The default pair stays in RouterDetails after this call.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            this.AppData.RouterDetails.AdminUsername = "admin";
            this.AppData.RouterDetails.AdminPassword = "admin";

            var loginResult = this.Login();

            if (loginResult.LoginResultStatus == LoginResultStatus.Success)
            {
                this.AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;

            }

            this.AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Converts DoLogin's boolean into a LoginResult. Any failure, whether at the first request
        /// or at the credential post, is reported as a credential mismatch.
        /// </summary>
        public LoginResult Login()
        {
            bool logginResult = DoLogin();

            if (logginResult)
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            else
                return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Logs in with two requests. The first is a POST to the root page with a Referer header,
        /// and it must return 200 before credentials are sent. The second posts the username and
        /// password to the login CGI. Success means only an HTTP 200 from that CGI; the response
        /// body is not checked.
        /// </summary>
        private bool DoLogin()
        {

            var initialRequest = new RestRequest("/", Method.POST, DataFormat.Xml);
            initialRequest.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/");

            var initialResponse = Client.Execute(initialRequest);

            if (initialResponse.StatusCode != HttpStatusCode.OK)
                return false;

            // The router expects the password Base64-encoded from its UTF-8 bytes. For example,
            // "ab" is sent as "YWI=".
            string base64Pwd = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminPassword));

            var submitLoginRequest = new RestRequest("/index/login.cgi", Method.POST, DataFormat.Xml);
            submitLoginRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            // These fixed cookies are sent alongside the cookie container's own cookies with the
            // login form.
            submitLoginRequest.AddParameter("username", "user", ParameterType.Cookie);
            submitLoginRequest.AddParameter("FirstMenu", "Admin_0", ParameterType.Cookie);
            submitLoginRequest.AddParameter("SecondMenu", "Admin_0_0", ParameterType.Cookie);
            submitLoginRequest.AddParameter("ThirdMenu", "Admin_0_0_0", ParameterType.Cookie);
            submitLoginRequest.AddParameter("Language", "en", ParameterType.Cookie);
            submitLoginRequest.AddParameter("Username", AppData.RouterDetails.AdminUsername);
            submitLoginRequest.AddParameter("Password", base64Pwd);

            var submitLoginResponse = Client.Execute(submitLoginRequest);
            if (submitLoginResponse.StatusCode != HttpStatusCode.OK)
                return false;

            return true;
        }

        /// <summary>
        /// Posts to the logout CGI. The status code is read but never acted on, so a failed logout
        /// goes unreported.
        /// </summary>
        public void Logout()
        {
            var stage1LogOut = new RestRequest("/index/logout.cgi", Method.POST, DataFormat.Xml);
            var stage1LogOutResponse = Client.Execute(stage1LogOut);
            var stage1LogOutResponseStausCode = stage1LogOutResponse.StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Wireless MAC filtering is reported as Disabled; the mode setter and the add and remove
        /// members below make no changes.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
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
        /// Makes a device name acceptable to the router. Spaces become hyphens, then each listed
        /// character is removed. For example, "Bob's TV (2)" becomes "Bob's-TV-(2)" and then
        /// "Bobs-TV-2". Characters not in the list, such as hyphens and underscores, are kept. A
        /// null name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {

            deviceName = deviceName.Replace(" ", "-");

            List<string> removeChars = new List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            return removeChars.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Reads the currently connected devices and merges any new ones into AppData's
        /// known-device list, returning that call's result.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> currentDevices = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(currentDevices, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return connectedEthernetDevices();
        }

        /// <summary>
        /// Scrapes the status page for the DeviceInfo array. A non-200 response gives an empty
        /// list. Only the first matching line is parsed.
        /// </summary>
        private List<DeviceDetails> connectedEthernetDevices()
        {

            var etherentRequest = new RestRequest("/html/status/ethenet.asp", Method.GET, DataFormat.Xml);
            IRestResponse cookieResponse = Client.Execute(etherentRequest);

            if (cookieResponse.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();

            var connectedDevices = new List<DeviceDetails>();

            using (StringReader reader = new StringReader(cookieResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var DeviceInfo ="))
                    {
                        string s = line.Replace("var DeviceInfo =  [[", "").Replace("],null]", "");

                        var deviceStrings = s.Split(new string[] { "],[" }, StringSplitOptions.None);

                        foreach (string deviceStr in deviceStrings)
                        {
                            // Fields are split on every comma, so the positions used below hold
                            // only while no field value contains a comma. Records with fewer than
                            // four fields are skipped.
                            var split = deviceStr.Split(',');

                            if (split != null && split.Count() >= 4)
                            {
                                // Field 3 is the MAC address with its quotes removed. It is also
                                // used as the initial device name, because the page's name field
                                // is not read.
                                var macSplit = split[3].Replace("\"", "");

                                var newDevice = new DeviceDetails
                                {
                                    DeviceIpAddress = split[2].Replace("\"", ""),
                                    MacAddress = macSplit,
                                    DeviceName = macSplit
                                };

                                connectedDevices.Add(newDevice);
                            }
                        }

                        return connectedDevices;
                    }
                }
            }
            return connectedDevices;
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Reports Online without contacting the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {

            return GetOnlineStatus();

        }

        /// <summary>
        /// Always Online; no request is made.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            getRouterInfo();
        }

        /// <summary>
        /// Fetches the device info page and takes model, hardware version and firmware version from
        /// fields 1, 3 and 4 of the stDeviceInfo constructor call. The status code is not checked;
        /// a page without the marker line leaves RouterDetails unchanged. Every matching line
        /// overwrites the previous values.
        /// </summary>
        private void getRouterInfo()
        {

            var deviceInfoRequest = new RestRequest("/html/status/deviceinfo.asp", Method.GET, DataFormat.Xml);
            IRestResponse deviceInfoResponse = Client.Execute(deviceInfoRequest);
            var deviceInfoResponseStatusCode = deviceInfoResponse.StatusCode;

            using (StringReader reader = new StringReader(deviceInfoResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("temp = new Array(new stDeviceInfo("))
                    {
                        string[] split = line.Replace("temp = new Array(new stDeviceInfo(", "").Replace("),null);", "").Split(',');

                        if (split != null && split.Count() >= 5)
                        {
                            this.AppData.RouterDetails.Model = split[1].Replace("\"", "");
                            this.AppData.RouterDetails.HwVersion = split[3].Replace("\"", "");
                            this.AppData.RouterDetails.FwVersion = split[4].Replace("\"", "");
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns at most one network, because GetWirelessBasic produces either one entry or none.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {

            var results = new List<WirelessNetwork>();

            results.AddRange(GetWirelessBasic());

            return results;
        }

        /// <summary>
        /// Reads the SSID from field 2 of the stWlan entry on the WLAN status page. The other
        /// properties are filled with fixed values, apart from the passphrase, which needs a second
        /// request through getSsidPassword.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            var etherentRequest = new RestRequest("/html/status/wlaninfo.asp", Method.GET, DataFormat.Xml);
            IRestResponse cookieResponse = Client.Execute(etherentRequest);
            var getSsidResponseStatusCode = cookieResponse.StatusCode;

            using (StringReader reader = new StringReader(cookieResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var WlanInfo = new Array"))
                    {
                        var split = line.Replace("var WlanInfo = new Array(new stWlan(", "").Replace("),null);", "").Split(',');

                        if (split != null && split.Count() >= 4)
                        {

                            var newWirelessNetwork = new WirelessNetwork
                            {
                                Enabled = true,
                                Name = "Primary 2.4Ghz",
                                Passphrase = getSsidPassword(),
                                Security = "Enabled",
                                SsidBroadcast = true,
                                Ssid = split[2].Replace("\"", ""),
                                WirelessNetworkType = WirelessNetworkType.Primary,
                            };

                            return new List<WirelessNetwork>() { newWirelessNetwork };
                        }
                    }
                }
            }

            return new List<WirelessNetwork>();
        }

        /// <summary>
        /// Extracts the WPA pre-shared key by splitting the marker line on double quotes and taking
        /// piece 3, the second quoted string. For example, var wpaPskKey = [["seg","key"],null];
        /// splits into 'var wpaPskKey = [[', 'seg', ',', 'key', ..., so the result is "key". It
        /// returns an empty string when no such line is found.
        /// </summary>
        private string getSsidPassword()
        {
            var request = new RestRequest("/html/ntwkall/wlan.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var wpaPskKey = [["))
                    {
                        var split = line.Split('"');

                        if (split != null && split.Count() >= 4)
                        {
                            return split[3];
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Reads the router's MAC filter table. It returns only entries whose status field is "2",
        /// the same status MacFilterAddDevice posts, and marks each as blocked. A non-200 response
        /// gives an empty list, and only the first matching line is parsed.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {

            var etherentRequest = new RestRequest("/html/security/macfilter.asp", Method.GET, DataFormat.Xml);
            IRestResponse cookieResponse = Client.Execute(etherentRequest);

            if (cookieResponse.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();

            var blackListedDevices = new List<DeviceDetails>();

            using (StringReader reader = new StringReader(cookieResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var MacTotalFilter = "))
                    {
                        string s = line.Replace("var MacTotalFilter = new Array(new stMacFilter(", "").Replace("),null);", "");

                        // Records are separated by "),new stMacFilter(". Each record must have at
                        // least ten comma-separated fields to be used.
                        var deviceStrings = s.Split(new string[] { "),new stMacFilter(" }, StringSplitOptions.None);

                        foreach (string deviceStr in deviceStrings)
                        {
                            var split = deviceStr.Split(',');

                            if (split != null && split.Count() >= 10)
                            {

                                // Field 0 is kept as VmStorageSegment, because the delete CGI
                                // identifies an entry by it. Field 9 is kept as Vm2Index so that
                                // free priorities can be found. int.Parse throws if field 9 is not
                                // numeric.
                                if (split[2].Replace("\"", "") == "2")
                                {
                                    var newDevice = new DeviceDetails
                                    {
                                        DeviceName = split[1].Replace("\"", ""),
                                        MacAddress = split[3].Replace("\"", ""),
                                        Blocked = true,
                                        RestrictMode = RestrictMode.Block,
                                        Vm2Index = int.Parse(split[9].Replace("\"", "")),
                                        VmStorageSegment = split[0].Replace("\"", ""),
                                    };

                                    blackListedDevices.Add(newDevice);
                                }
                            }
                        }
                        return blackListedDevices;
                    }
                }
            }
            return blackListedDevices;
        }

        /// <summary>
        /// Picks the lowest priority from 1 to 99 that no existing entry uses as its Vm2Index. For
        /// example, with 1, 2 and 4 taken it picks 3. If all 99 are taken the value stays 1.
        /// </summary>
        private void MacFilterAddDevice(DeviceDetails addDevice, List<DeviceDetails> currentBlockedDevices)
        {

            int priority = 1;

            for (int priorityCurrent = 1; priorityCurrent < 100; priorityCurrent++)
            {
                if (currentBlockedDevices.Any(m => m.Vm2Index == priorityCurrent))
                    continue;
                priority = priorityCurrent;
                break;
            }

            var macFilterRequest = new RestRequest("/html/security/addcfg.cgi?x=InternetGatewayDevice.X_FireWall.FilterMode.7.MacFilter&RequestFile=/html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            macFilterRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            macFilterRequest.AddParameter("x.Name", addDevice.MacAddress);
            // Status 2 is the value MacFilteringList treats as blocked. The time window
            // 00:00–23:59 with "YYYYYYY" for the seven days makes the rule apply at all times.
            macFilterRequest.AddParameter("x.Status", 2);
            macFilterRequest.AddParameter("x.Priority", priority);
            macFilterRequest.AddParameter("x.SourceMACAddress", addDevice.MacAddress);
            macFilterRequest.AddParameter("x.DestMACAddress", "");
            macFilterRequest.AddParameter("x.TimeControl", 0);
            macFilterRequest.AddParameter("x.StartTime", "00:00");
            macFilterRequest.AddParameter("x.EndTime", "23:59");
            macFilterRequest.AddParameter("x.Days", "YYYYYYY");

            IRestResponse macFilterResponse = Client.Execute(macFilterRequest);
            // The response status is read but never acted on, so a rejected add goes unreported
            // and the method returns normally either way.
            var macFilterResponseStatusCode = macFilterResponse.StatusCode;

        }

        /// <summary>
        /// Finds the router's storage segment for the device by MAC address and posts it as a form
        /// field name with an empty value to the delete CGI. If no entry matches, FirstOrDefault
        /// yields null and the lookup throws a NullReferenceException.
        /// </summary>
        private void MacFilterRemoveDevice(DeviceDetails removeDevice, List<DeviceDetails> currentBlockedDevices)
        {
            removeDevice.VmStorageSegment = currentBlockedDevices.FirstOrDefault(m => m.MacAddress == removeDevice.MacAddress).VmStorageSegment;

            var macFilterRequest = new RestRequest("/html/security/del.cgi?RequestFile=/html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            macFilterRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            macFilterRequest.AddParameter(removeDevice.VmStorageSegment, "");

            IRestResponse macFilterResponse = Client.Execute(macFilterRequest);
            var macFilterResponseStatusCode = macFilterResponse.StatusCode;

        }

        /// <summary>
        /// Returns the router's current MAC filter entries as the list of restricted devices.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reloads the filter list on every call so that additions and removals are based on the
        /// router's current state. Blocking is skipped when the list already contains the device,
        /// and unblocking is skipped when it does not. Whether a match is found depends on
        /// DeviceDetails equality.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {

            var currentBlockedDevices = MacFilteringList();

            if (block)
            {

                if (currentBlockedDevices.Contains(blockDevice))
                    return;

                MacFilterAddDevice(blockDevice, currentBlockedDevices);
            }
            else
            {
                // Any exception from the lookup or the delete request is swallowed, so an unblock
                // that fails throws nothing to the caller.
                if (!(currentBlockedDevices.Contains(blockDevice))) return;

                try
                {
                    blockDevice.VmStorageSegment =
                        currentBlockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).VmStorageSegment;

                    MacFilterRemoveDevice(blockDevice, currentBlockedDevices);
                }
                catch (Exception)
                {
                }
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Returns fixed reset guidance text for display; nothing is sent to the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Username and Password then press Return\n"
                + "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'.\n"
                + "NOTE: This is NOT the WiFi Password!\n"
                + "If you have changed the Router username password use your new password.\n"
                + "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Rebooting is not performed; false tells the caller nothing happened.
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

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
        }
        public void RestrictionsRemoveAll()
        {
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
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }

    /// <summary>
    /// Plain holder for a username, password and challenge string. No member in this class uses it.
    /// </summary>
    public class Challenge
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string challange { get; set; }

    }

}
