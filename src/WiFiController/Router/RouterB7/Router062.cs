/*
 * Drives a home router's web admin pages over plain HTTP so the app can list devices, read Wi-Fi
 * settings and the event log, reboot the router, and block or schedule single devices through the
 * router's per-device access-control rules. Login opens a session by visiting the landing page,
 * logging out, generating a random "urn" cookie value and posting the hashed admin password;
 * AddCookies then attaches that urn to later requests, and most fetches log in again once and
 * retry when the router answers 401. Every access-control change first re-reads the rule script,
 * which rebuilds AccessControlCfg and refreshes Pi, because BlockDevice, UnBlockDevice and
 * DoScheduleDevice look up a rule slot's config item names in that list and post them with Pi to
 * apply.cgi. A block is stored as a rule running 00:15 to 23:45 on all seven days, and on
 * read-back any rule with exactly those values counts as blocked while every other rule counts as
 * a schedule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;
using Newtonsoft.Json;

namespace WiFiController.Router.RouterB7
{
    /// <summary>
    /// Implements IControllerInterface for one router model. Calls that change rules depend on
    /// shared state left by earlier calls: the urn from the last Login, and the Pi and
    /// AccessControlCfg from the last rule-script parse.
    /// </summary>
    public class Router062 : IControllerInterface
    {
        /// <summary>
        /// Session token set only by GenerateUrn during Login and sent as the "urn" cookie by
        /// AddCookies. Each Login replaces it, so a request built before a re-login must have
        /// AddCookies run on it again.
        /// </summary>
        private string _urn;
        /// <summary>
        /// Shared app model. Init writes this router's capability flags into RouterDetails, and
        /// later calls read IpAddress and AdminPassword from it.
        /// </summary>
        public AppData AppData { get; set; }

        /// <summary>
        /// Built once in Init from the IpAddress held at that moment. Its CookieContainer keeps any
        /// cookies the router sets across every request this instance makes.
        /// </summary>
        public RestClient Client{ get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private string CsrfToken { get; set; }
        /// <summary>
        /// Holds the raw device records from the last successful parse of the home script; each
        /// successful parse replaces it.
        /// </summary>
        private List<BtHomeHub6_DeviceDetails> CurrentGetDevices { get; set; }

        private List<DeviceDetails> BlockableDevices { get; set; }
        private int RuleCount { get; set; }
        /// <summary>
        /// Set from the acEnable line whenever a rule script is parsed. It starts false and keeps
        /// its last value when a fetch fails or the line is absent.
        /// </summary>
        private bool AccessControlEnabled { get; set; }
        /// <summary>
        /// Slot numbers parsed from the availableIndexList or availableIndex line; a later matching
        /// line in the same script overwrites an earlier one.
        /// </summary>
        private List<int> AccessControlSlots { get; set; }
        /// <summary>
        /// Token posted as "pi" with every apply.cgi request. GetPi replaces it on each rule-script
        /// fetch and DoReboot takes it from a meta tag, so it must be refreshed right before a
        /// post.
        /// </summary>
        private string Pi { get; set; }
        /// <summary>
        /// Flat list of rule-script config items, each holding an id (for example "mac3"), the item
        /// name the router expects in a SET parameter, and the current value. It is null until the
        /// first rule-script fetch, and each fetch replaces it with a new list, empty if the fetch
        /// fails.
        /// </summary>
        private List<BtHomeHub6_CfgItems> AccessControlCfg { get; set; }

        /// <summary>
        /// These three values mark a rule as a block rather than a schedule. The leading "=" lets
        /// them be appended straight after an item name in a SET parameter, and
        /// DoCurrentRestrictions strips it before comparing, so changing any of them makes rules
        /// written with the old values read back as schedules.
        /// </summary>
        private string ruleBlockStartTime = "=00:15";
        private string ruleBlockEndTime = "=23:45";
        private string ruleBlockWeekdays = "=Sat Sun Mon Tue Wed Thu Fri";
        /// <summary>
        /// Init has to run here, before any other member is used, because it creates Client and the
        /// lists the other methods write into.
        /// </summary>
        public Router062(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// All Router Specific Setup / Init Goes Here
        /// </summary>
        private void Init()
        {
            /*
             * This Router Supports multiple MAC device blocking so set the following properties
             * */

            AppData.RouterDetails.AdminUsername = "admin";
            // Capability flags and scheduling limits the rest of the app reads to decide which
            // features to offer for this router.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.App;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.None;
            // Starting value only; each rule-script parse overwrites MaxSchedules with the
            // router's MAX_ACS_RULES value when that line parses.
            AppData.RouterDetails.MaxSchedules = 16;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Fifteen;
            
            // Plain HTTP to the configured address. The cookie container lets cookies from the
            // landing page and login persist into later calls.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress)
            {
                CookieContainer = new CookieContainer(),
                UserAgent = Common.ClientHeader
            };
            CurrentGetDevices = new List<BtHomeHub6_DeviceDetails>();
            BlockableDevices = new List<DeviceDetails>();
            AccessControlSlots = new List<int>();
        }

        /// <summary>
        /// This should return just a <string>, for information such as router type and sometimes why restrictions have failed on certain devices (such as netgear Propraitary leases)
        /// </summary>
        /// <returns></returns>
        public string DeviceSpecificInfo()
        {
            // Returns an empty string, so there is no router-specific information to show.
            return "";
        }

        /// <summary>
        /// The initial Login Does not Login!  It just returns some basic information about what state the router is in- such as Guest Network Setup etc.  Use <LOGIN()> for your initial Login!
        /// </summary>
        /// <returns></returns>
        public InitialLoginResult InitialLogin()
        {
            // Reports Success without contacting the router; the real authentication happens in
            // Login.
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Posts the admin user name and the hash from MD5Std.GetMd5Hash of the stored admin
        /// password to login.cgi. It returns true only when the router answers 200 and the returned
        /// page contains "Access Control"; a network error, any other status, or a 200 showing some
        /// other page returns false.
        /// </summary>
        private bool LoginPost()
        {
            RestRequest request = new RestRequest("/login.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // Attaches the urn just generated in Login, so the session the router opens is tied to
            // the cookie that later requests send.
            request = AddCookies(request);
            string hash = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword);
            // GO names the page the router returns after a good login, and the content check below
            // depends on that page's text.
            request.AddParameter("GO", "bt_access_control.htm");
            request.AddParameter("usr", "admin");
            request.AddParameter("pws", hash);
            var login = Client.Execute(request);
            if (login.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // The status check alone is not enough: a wrong password can still come back as 200
            // with a different page, and only the page text tells the two apart.
            if (!login.Content.Contains("Access Control")) // Check the String Response exists in the Login Response Page
            {
                return false;
            }
            return true;

        }
        
        

        /// <summary>
        /// Ends the current session and runs the full Login sequence again, which also replaces the
        /// urn.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// This function performs the login
        /// </summary>
        /// <returns></returns>
        public  LoginResult Login()
        {
            // Order matters here. The landing page GET lets the cookie container collect the
            // router's cookies, GenerateUrn must come before Homepage and LoginPost because both
            // send the new urn, and any failure of LoginPost, including a network error, is
            // reported as LoginFailMismatch.
            LandingPage();
            Logout(); // This will Execute if some user logins away from the UI, so we run logout to refesh
            GenerateUrn();
            Homepage();

            if (LoginPost())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
        }

        /// <summary>
        /// Removes every cookie parameter already on the request before adding the two session
        /// cookies. This lets a request be reused after a re-login: calling it again replaces the
        /// old urn instead of sending two urn cookies.
        /// </summary>
        private RestRequest AddCookies(RestRequest request)
        {
            request.Parameters.RemoveAll(p => p.Type == ParameterType.Cookie);
            request.AddParameter("logout", "not", ParameterType.Cookie);
            request.AddParameter("urn", _urn, ParameterType.Cookie);
            return request;
        }
        

        /// <summary>
        /// Fetches the home status script, which carries both the firmware version and the
        /// known-device list. It returns the raw response without checking the status, leaving that
        /// to each caller.
        /// </summary>
        private IRestResponse HomeJs()
        {
            RestRequest request = new RestRequest("/cgi/cgi_home.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var home = Client.Execute(request);
            return home;
        }

        /// <summary>
        /// Only the request matters here; the response is discarded and the call just touches the
        /// home page inside the new session.
        /// </summary>
        private void Homepage()
        {
            HomeJs();
        }


        private void GenerateUrn()
        {
            // Sixteen characters are drawn for every new session, so a re-login always makes the
            // previous urn stale.
            _urn = randomString(16);
        }

        /// <summary>
        /// Builds a string of the requested length by drawing four random bytes per character from
        /// the cryptographic generator, reading them as an unsigned 32-bit number and taking the
        /// remainder by the alphabet length (61). For example, a draw worth 125 gives 125 % 61 = 3,
        /// which picks the character at index 3, "3". A length of 0 returns an empty string.
        /// </summary>
        private string randomString(int length)
        {

            char[] chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXTZabcdefghiklmnopqrstuvwxyz".ToCharArray();
            string randomResult = "";

            using (var random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < length; i++)
                {
                    random.GetBytes(buffer);
                    randomResult = randomResult + chars[BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length].ToString();
                }
            }
            return randomResult;
        }

        /// <summary>
        /// This is the Logout function required after Logging In.
        /// </summary>
        public  void Logout()
        {
            // Posts to logout.cgi with only the "logout" cookie and discards the response, so a
            // failed logout is never reported to the caller.
            RestRequest request = new RestRequest("/logout.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("logout", "not", ParameterType.Cookie);

            request.AddParameter("GO", "home.htm");
            request.AddParameter("usr", "admin");
            IRestResponse logout = Client.Execute(request);
        }

        /// <summary>
        /// The response is discarded; the call exists only so the client's cookie container picks
        /// up whatever the router sets on its first page.
        /// </summary>
        private void LandingPage()
        {
            RestRequest request = new RestRequest("/", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Scans the home script for lines containing "fw_ver" and takes the text between the first
        /// pair of double quotes, URL-decoded; if several lines match, the last one wins. For
        /// example a line fw_ver="abc%20def" stores "abc def". A non-200 response leaves FwVersion
        /// unchanged, while a matching line with no quotes throws and stores "Error Retrieving".
        /// </summary>
        private void GetStatusPage()
        {
            var statusCgi = HomeJs();
            if(statusCgi.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    using (var reader = new StringReader(statusCgi.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Contains("fw_ver"))
                            {
                                string[] values = line.Split('"');
                                AppData.RouterDetails.FwVersion = WebUtility.UrlDecode(values[1]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppData.RouterDetails.FwVersion = "Error Retrieving";
                }
            }
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            // Uses the same sanitising as DeviceNameFormat, so names shown by the app match what
            // this class would write.
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
            
        }

        public void SyncSetupWizardComplete()
        {
            // Adds newly seen devices to AppData first, then loads the current rules, which also
            // switches access control on when the router reports it off.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // Syncing only refreshes the firmware version.
            RouterVersionInfo();
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // MAC filtering is not offered on this router, so both getters report Disabled and the
            // setter and add methods do nothing.
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            
        }

        /// <summary>
        /// Enables Individual access control for this device (allows all devices to connect to wifi)
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {}
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) { }

        

        

        /// <summary>
        /// Replaces spaces with hyphens first, then removes each listed character in turn. For
        /// example "Tom's iPad (2)" becomes "Tom's-iPad-(2)" and then "Toms-iPad-2". Characters not
        /// listed, such as letters, digits, hyphens and underscores, are kept, and a null name
        /// throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string>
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
            }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// This Function must be fast, it is called through out the app in loops
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            // Reads the current device list from the home script and merges it into AppData,
            // passing true to AllKnownDevicesAddAnyNewDevices and returning that call's result. It
            // costs one HTTP request, or three more if the session has expired.
            List<DeviceDetails> deviceDetails = homeScreenConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(deviceDetails, true);
        }

        /// <summary>
        /// This function must only return connected Devices
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            // Keeps only devices whose Connected flag, worked out in populateAllDevices, is true.
            return homeScreenConnectedDevices().Where(m => m.Connected).ToList();
        }

        /// <summary>
        /// This Function should make a uniform conformance of all the Devices in the current DeviceDetails inside appdata.cs.
        /// You should require keeping the connection status etc, however you must stay as generic as poss.
        /// </summary>
        /// <param name="btDevices"></param>
        /// <returns></returns>
        private List<DeviceDetails> populateAllDevices(List<BtHomeHub6_DeviceDetails> btDevices)
        {
            // Maps each raw record to a DeviceDetails, URL-decoding the text fields. A device
            // counts as connected if any of its four activity flags is "1": for example activity
            // "0" with activity_ip "1" gives true. WireType is Wired when the port string contains
            // "eth" and Wireless otherwise, and a null port throws.
            var devices = new List<DeviceDetails>();
            foreach (var device in btDevices)
            {
                var thisDevice = new DeviceDetails
                {
                    DeviceName = WebUtility.UrlDecode(device.name),
                    MacAddress = WebUtility.UrlDecode(device.mac),
                    DeviceIpAddress = WebUtility.UrlDecode(device.ip),
                    Connected = device.activity == "1" || device.activity_ip == "1" || device.activity_ipv6 == "1" || device.activity_ipv6_ll == "1",

                    WireType = device.port.Contains("eth") ? WireType.Wired : WireType.Wireless,
                    Os = WebUtility.UrlDecode(device.os),
                    DeviceKind = WebUtility.UrlDecode(device.device)
                };
                devices.Add(thisDevice);
            }

            return devices;
        }

        /// <summary>
        /// This function may not always return the full set of devices, on some routers it only returns non blocked devices and therefore should NOT be used for a base list against which to compare devices, however this function can be used to get a list of connected devices and populate the devices adaptor model (conencted, IP address, DeviceNae, Mac address, timeconnected, timedisconencted)
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> homeScreenConnectedDevices()
        {
            // On 401 it logs in once and fetches again; any other non-200 gives an empty list.
            var homeScreenRequest = HomeJs();
            if (homeScreenRequest.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                homeScreenRequest = HomeJs();
            }
            

            if (homeScreenRequest.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            using (StringReader reader = new StringReader(homeScreenRequest.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The device array can span several lines, so the following lines are joined
                    // onto the declaration line until one contains "null];" or the content runs
                    // out. Because the declaration line is checked first, an array that ends on
                    // that same line stops straight away.
                    if (line.Contains("var known_device_list"))
                    {
                        string allDevices = line;
                        while (!line.Contains("null];"))
                        {
                            
                            line = reader.ReadLine();
                            if (line == null)
                            {
                                break;
                            }
                            allDevices = allDevices + line;
                        }
                        // Turns the script array into plain JSON by dropping the declaration
                        // prefix, every semicolon and each ",null" entry. For example var
                        // known_device_list=[{..},{..},null]; becomes [{..},{..}].
                        string cleanedText = allDevices.Replace("var known_device_list=", "").Replace(";", "").Replace(",null", "").Trim();
                        // A deserialize failure is swallowed and scanning carries on; if no later
                        // line parses, the method returns an empty list instead of throwing.
                        try
                        {
                            CurrentGetDevices = JsonConvert.DeserializeObject<List<BtHomeHub6_DeviceDetails>>(cleanedText);
                            return populateAllDevices(CurrentGetDevices);
                        }
                        catch (Exception ex)
                        {
                            
                        }

                    }
                }
            }
            return new List<DeviceDetails>();
        }

        private void GoodStuffInHere()
        {
        }

        /// <summary>
        /// These filter-list members do nothing or return empty results, matching the Disabled mode
        /// reported above.
        /// </summary>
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
        /// Returns the Online Status
        /// </summary>
        /// <returns></returns>
        public RouterStatus RouterStatusUpdate()
        {
            // Both public status methods go through GetOnlineStatus, which always answers Offline
            // without querying the router.
            return GetOnlineStatus();
        }

        /// <summary>
        /// Returns the Online/Offline Status
        /// </summary>
        /// <returns></returns>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Offline;
        }
        
        /// <summary>
        /// This updated the AppData.RouterDetails.FwVersion model
        /// </summary>
        public void RouterVersionInfo()
        {
            // Loads the home script and updates AppData.RouterDetails.FwVersion as a side effect.
            GetStatusPage();
        }

        /// <summary>
        /// This Function should return all networks across the router, if you use a network string construct and only have 1 network then call the function once to begin with in the Init and store as a Class Var List<WirelessNetwork>, if you call it dynamically it will always surface up new Guest Networks for example
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            // The Wi-Fi script is the only source, so the result is either empty or the two
            // primary networks.
            wirelessNetworks.AddRange(GetWirelessGhz());
            return wirelessNetworks;
        }

        /// <summary>
        /// Fetches the Wi-Fi script, logs in and retries once on 401, and returns an empty list for
        /// any other non-200. Otherwise it always returns two entries, 2.4 GHz then 5 GHz, and any
        /// field whose line is missing or fails to decode keeps its default.
        /// </summary>
        private List<WirelessNetwork> GetWirelessGhz()
        {
            var wirelessNetworks = new List<WirelessNetwork>();

            RestRequest request = new RestRequest("/cgi/cgi_wifi.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wifi.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);

            // The retry calls AddCookies again because Login has just replaced the urn on this
            // reused request.
            var wifiScreen = Client.Execute(request);
            if (wifiScreen.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                request = AddCookies(request);
                wifiScreen = Client.Execute(request);
            }

            if (wifiScreen.StatusCode != HttpStatusCode.OK)
            {
                return wirelessNetworks;
            }

            var thisWirelessNetwork = new WirelessNetwork
            {
                Name = "Primary 2.4Ghz", WirelessNetworkType = WirelessNetworkType.Primary, SsidBroadcast = true
            };
            var thisWirelessNetwork5ghz = new WirelessNetwork
            {
                Name = "Primary 5Ghz", WirelessNetworkType = WirelessNetworkType.Primary, SsidBroadcast = true
            };

            using (StringReader reader = new StringReader(wifiScreen.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Name
                    if (line.Contains("addCfg(\"name1\""))
                    {
                        try
                        {
                            var bytes = Convert.FromBase64String(WebUtility.UrlDecode(line.Split('\'')[1]));
                            thisWirelessNetwork.Ssid = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }
                    if (line.Contains("addCfg(\"name5G\""))
                    {
                        try
                        {
                            var bytes = Convert.FromBase64String(WebUtility.UrlDecode(line.Split('\'')[1]));
                            thisWirelessNetwork5ghz.Ssid = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }

                    // Enabled
                    if (line.Contains("addCfg(\"wirelessEnable1\""))
                    {
                        try
                        {
                            thisWirelessNetwork.Enabled = line.Split('\'')[1] == "1";
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }
                    if (line.Contains("addCfg(\"wirelessEnable2\""))
                    {
                        try
                        {
                            thisWirelessNetwork5ghz.Enabled = line.Split('\'')[1] == "1";
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }

                    // Preshared Key
                    if (line.Contains("addCfg(\"pskey\""))
                    {
                        try
                        {
                            var passphraseBytes = Convert.FromBase64String(WebUtility.UrlDecode(line.Split('\'')[1]));
                            thisWirelessNetwork.Passphrase = Encoding.UTF8.GetString(passphraseBytes, 0, passphraseBytes.Length);
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }
                    if (line.Contains("addCfg(\"pskey5G\""))
                    {
                        try
                        {
                            var passphraseBytes = Convert.FromBase64String(WebUtility.UrlDecode(line.Split('\'')[1]));
                            thisWirelessNetwork5ghz.Passphrase = Encoding.UTF8.GetString(passphraseBytes, 0, passphraseBytes.Length);
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }
                }
            }

            wirelessNetworks.Add(thisWirelessNetwork);
            wirelessNetworks.Add(thisWirelessNetwork5ghz);
            return wirelessNetworks;
        }

        /// <summary>
        /// Always call this before doing anything with the 'Access Control' / blocking
        /// </summary>
        /// <returns></returns>
        private string GetPi()
        {
            RestRequest request = new RestRequest("/cgi/renewPi.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                request = AddCookies(request);
                response = Client.Execute(request);
            }
            if(response.StatusCode == HttpStatusCode.OK)
            {
                return response.Content;
            }
            return "";
        }

        /// <summary>
        /// Posts SET0 as the acEnable item name followed by "=1" or "=0". For example, if that item
        /// name is X, the body carries SET0=X=1. It throws unless AccessControlCfg holds an
        /// acEnable entry, so both callers check for one first, and it sends whatever Pi the last
        /// rule fetch left.
        /// </summary>
        private void AccessControlEnable(bool enable)
        {
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");
            var enableString = enable ? "1" : "0";
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "bt_access_control.htm");
            request.AddParameter("SET0",
                AccessControlCfg.First(m => m.id == "acEnable").item + "=" + enableString);
            request.AddParameter("pi", Pi);
            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK && response.Content.Contains("top.G_err=1"))
            {
                 // Success!

            }
            else
            {
                // Fail!
                
            }
        }

        private void ScheduleDevice(DeviceDetails device, int indexOfItem)
        {
            
        }

        /// <summary>
        /// Picks the rule slot for a device. It first looks for a "mac" item whose value equals the
        /// device's URL-encoded MAC, so an existing rule is reused, then for the first "mac" item
        /// with an empty value, and otherwise returns "". For example, "AA:BB" is compared as
        /// "AA%3ABB", and a match on id "mac3" returns "3". The comparison is case-sensitive, so
        /// the MAC casing must match what the router stores.
        /// </summary>
        private string GetIndexOfItemToBlockSchedule(DeviceDetails device)
        {
            var deviceAlreadySet = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value == WebUtility.UrlEncode(device.MacAddress));
            if (deviceAlreadySet != null && deviceAlreadySet.Count() != 0)
            {
                return deviceAlreadySet.First().id.Replace("mac", "");
            }

            var mac = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value == "");
            if (mac == null || !mac.Any())
            {
                return "";
            }
            return mac.First().id.Replace("mac", "");
        }

        /// <summary>
        /// Writes a block rule into the chosen slot. It needs AccessControlCfg and Pi from a fetch
        /// made in the same operation, and returns silently when no slot is free. The eight SET
        /// parameters set enabled=1, the device name, the MAC, a start and end IP that are both the
        /// device's address, and the fixed block times and days. For slot "3", SET5 becomes the
        /// startTime3 item name plus "=00:15".
        /// </summary>
        private void BlockDevice(DeviceDetails device)
        {
            var indexOfItem = GetIndexOfItemToBlockSchedule(device);
            if (string.IsNullOrEmpty(indexOfItem))
            {
                return;
            }
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "bt_access_control.htm");

            // If any item for the slot is missing from AccessControlCfg, this lookup throws, so
            // nothing is posted; callers catch or pass on that exception.
            var SET0 = AccessControlCfg.FindAll(m => m.id == "enabled" + indexOfItem).First();
            if (SET0 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET0", SET0.item + "=1");

            var SET1 = AccessControlCfg.FindAll(m => m.id == "description" + indexOfItem).First();
            if (SET1 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET1", SET1.item + "="+device.DeviceName);

            var SET2 = AccessControlCfg.FindAll(m => m.id == "mac" + indexOfItem).First();
            if (SET2 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET2", SET2.item + "=" + device.MacAddress);

            var SET3 = AccessControlCfg.FindAll(m => m.id == "statIp" + indexOfItem).First();
            if (SET3 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET3", SET3.item + "=" + device.DeviceIpAddress);

            var SET4 = AccessControlCfg.FindAll(m => m.id == "endIp" + indexOfItem).First();
            if (SET4 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET4", SET4.item + "=" + device.DeviceIpAddress);

            var SET5 = AccessControlCfg.FindAll(m => m.id == "startTime" + indexOfItem).First();
            if (SET5 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET5", SET5.item + ruleBlockStartTime);

            var SET6 = AccessControlCfg.FindAll(m => m.id == "endTime" + indexOfItem).First();
            if (SET6 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET6", SET6.item + ruleBlockEndTime);

            var SET7 = AccessControlCfg.FindAll(m => m.id == "weeklydays" + indexOfItem).First();
            if (SET7 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET7", SET7.item + ruleBlockWeekdays);

            // Pi must come from the same rule fetch that supplied these item names.
            request.AddParameter("pi", Pi);
            var block = Client.Execute(request);
            if (block.StatusCode == HttpStatusCode.OK && block.Content.Contains("top.G_err=1"))
            {
                // Success!

            }
            else
            {
                // Fail!

            }
        }

        /// <summary>
        /// Acts only when a rule already holds this device's URL-encoded MAC, and otherwise returns
        /// without a request. It posts all eight item names of that slot with nothing after "=",
        /// which empties the mac value so that GetIndexOfItemToBlockSchedule treats the slot as
        /// free next time.
        /// </summary>
        private void UnBlockDevice(DeviceDetails device)
        {
            var deviceIndex = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => 
                n.value == WebUtility.UrlEncode(device.MacAddress)).ToList();
            if (deviceIndex == null)
            {
                return;
            }
            if (deviceIndex.Count == 0)
            {
                return;
            }
            var indexOfItem = deviceIndex.First().id.Replace("mac", "");


            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "bt_access_control.htm");

            var SET0 = AccessControlCfg.FindAll(m => m.id == "enabled" + indexOfItem).First();
            if (SET0 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET0", SET0.item + "=");

            var SET1 = AccessControlCfg.FindAll(m => m.id == "description" + indexOfItem).First();
            if (SET1 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET1", SET1.item + "=");

            var SET2 = AccessControlCfg.FindAll(m => m.id == "mac" + indexOfItem).First();
            if (SET2 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET2", SET2.item + "=");

            var SET3 = AccessControlCfg.FindAll(m => m.id == "statIp" + indexOfItem).First();
            if (SET3 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET3", SET3.item + "=");

            var SET4 = AccessControlCfg.FindAll(m => m.id == "endIp" + indexOfItem).First();
            if (SET4 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET4", SET4.item + "=");

            var SET5 = AccessControlCfg.FindAll(m => m.id == "startTime" + indexOfItem).First();
            if (SET5 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET5", SET5.item + "=");

            var SET6 = AccessControlCfg.FindAll(m => m.id == "endTime" + indexOfItem).First();
            if (SET6 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET6", SET6.item + "=");

            var SET7 = AccessControlCfg.FindAll(m => m.id == "weeklydays" + indexOfItem).First();
            if (SET7 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET7", SET7.item + "=");

            request.AddParameter("pi", Pi);

            var block = Client.Execute(request);
            if (block.StatusCode == HttpStatusCode.OK && block.Content.Contains("top.G_err=1"))
            {
                // Success!

            }
            else
            {
                // Fail!

            }
        }


        /// <summary>
        /// Writes the device's own schedule into its slot, using the same slot choice and items as
        /// BlockDevice. Times come from ScheduleAssigned as two-digit hours and minutes, so 7:05 is
        /// written as "07:05", and days come from Common.GetDaysText. ScheduleAssigned must be set,
        /// and a schedule equal to 00:15 to 23:45 on every day will read back as a block.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            var indexOfItem = GetIndexOfItemToBlockSchedule(device);
            if (string.IsNullOrEmpty(indexOfItem))
            {
                return;
            }
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "bt_access_control.htm");

            var SET0 = AccessControlCfg.FindAll(m => m.id == "enabled" + indexOfItem).First();
            if (SET0 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET0", SET0.item + "=1");

            var SET1 = AccessControlCfg.FindAll(m => m.id == "description" + indexOfItem).First();
            if (SET1 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET1", SET1.item + "=" + device.DeviceName);

            var SET2 = AccessControlCfg.FindAll(m => m.id == "mac" + indexOfItem).First();
            if (SET2 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET2", SET2.item + "=" + device.MacAddress);

            var SET3 = AccessControlCfg.FindAll(m => m.id == "statIp" + indexOfItem).First();
            if (SET3 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET3", SET3.item + "=" + device.DeviceIpAddress);

            var SET4 = AccessControlCfg.FindAll(m => m.id == "endIp" + indexOfItem).First();
            if (SET4 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET4", SET4.item + "=" + device.DeviceIpAddress);

            var SET5 = AccessControlCfg.FindAll(m => m.id == "startTime" + indexOfItem).First();
            if (SET5 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET5", SET5.item + "=" + device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00"));

            var SET6 = AccessControlCfg.FindAll(m => m.id == "endTime" + indexOfItem).First();
            if (SET6 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET6", SET6.item + "=" + device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00"));

            var SET7 = AccessControlCfg.FindAll(m => m.id == "weeklydays" + indexOfItem).First();
            if (SET7 == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET7", SET7.item + "=" + Common.GetDaysText(device.ScheduleAssigned.Days));

            request.AddParameter("pi", Pi);

            var block = Client.Execute(request);
            if (block.StatusCode == HttpStatusCode.OK && block.Content.Contains("top.G_err=1"))
            {
                // Success!

            }
            else
            {
                // Fail!

            }
        }

        /// <summary>
        /// Block ALL devices wifi access
        /// </summary>
        /// <param name="block"></param>
        public void BlockAll(bool block)
        {

        }

        /// <summary>
        /// Block a single device Wifi Access
        /// </summary>
        /// <param name="device"></param>
        /// <param name="block"></param>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            // Goes through DoBlockDevice, which refreshes the rules and swallows every error.
            DoBlockDevice(device, block);
        }

        /// <summary>
        /// Refreshes config and Pi through MacFilteringList, which also enables access control if
        /// it is off, and then either blocks the device or, when unblocking, rewrites the slot with
        /// the device's schedule if that schedule is enabled and clears the slot otherwise. Any
        /// exception, such as a missing slot item or a null ScheduleAssigned, is swallowed, so the
        /// caller cannot tell whether the change happened.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device, bool block)
        {
            MacFilteringList();
            try
            {
                if (block)
                {
                    BlockDevice(device);
                }
                else
                {
                    if (device.ScheduleAssigned.Enabled)
                    {
                        DoScheduleDevice(device);
                    }
                    else
                    {
                        UnBlockDevice(device);
                    }
                   
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Not used in this particular router - functionality provided for those routers that support blocking entire static address groups
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="block"></param>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Attempts to Restrict the device by blocking or stopping it from being blocked
        /// </summary>
        /// <param name="deviceDetails"></param>
        /// <param name="restrictMode"></param>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            // The refresh has to come first so that AccessControlCfg and Pi reflect the router's
            // current state before a slot is chosen and posted. Modes not handled below return
            // after the refresh without changing anything.
            Restrictions();
            switch (restrictMode)
            {
                default:
                    return;
                case RestrictMode.Block:
                    BlockDevice(blockDevice);
                    break;
                case RestrictMode.Schedule:
                    DoScheduleDevice(blockDevice);
                    break;
                case RestrictMode.Unrestrict:
                    UnBlockDevice(blockDevice);
                    break;
            }
        }
        /// <summary>
        /// Each device goes through a full refresh and post of its own, so there are at least three
        /// requests per device: four devices make at least twelve.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        /// <summary>
        /// Reads the rules and, if the router reports access control off while exposing an acEnable
        /// item, switches it on and reads again so later posts act on the enabled state. The list
        /// it returns marks every occupied slot as blocked, whatever its times.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            var macFilteringList = getMacFilteringList_RulesPage();

            if (!AccessControlEnabled && AccessControlCfg.Any(m => m.id == "acEnable"))
            {
                AccessControlEnable(true);
                macFilteringList = getMacFilteringList_RulesPage();
            }
            return macFilteringList;
        }

        /// <summary>
        /// Public read of the current rules, using the same enable-then-reread step as
        /// MacFilteringList but classifying each rule as a block or a schedule.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var restrictions = DoCurrentRestrictions();

            if (!AccessControlEnabled && AccessControlCfg.Any(m => m.id == "acEnable"))
            {
                AccessControlEnable(true);
                restrictions = DoCurrentRestrictions();
            }
            return restrictions;
        }

        /// <summary>
        /// Fetches a fresh Pi, then the rule script. On a non-200 it empties AccessControlCfg and
        /// returns no devices, which later makes acEnable checks false and slot lookups fail.
        /// Otherwise it parses the script in two passes: first the global settings by exact id,
        /// then every per-slot item whose id starts with a known prefix.
        /// </summary>
        private List<DeviceDetails> DoCurrentRestrictions()
        {
            Pi = GetPi();
            RestRequest request = new RestRequest("/cgi/cgi_btAccessControl.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var cgi_btAccess = Client.Execute(request);
            if (cgi_btAccess.StatusCode != HttpStatusCode.OK)
            {
                // The config is reset even on failure, so a stale list from an earlier fetch is
                // never used with the new Pi.
                AccessControlCfg = new List<BtHomeHub6_CfgItems>();
                return new List<DeviceDetails>();
            }

            AccessControlCfg = new List<BtHomeHub6_CfgItems>();
            using (StringReader reader = new StringReader(cgi_btAccess.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // A line such as "var MAX_ACS_RULES = 16;" splits on "=" into " 16;", giving
                    // 16; a line that fails to parse is ignored.
                    if (line.Contains("var MAX_ACS_RULES"))
                    {
                        try
                        {
                            AppData.RouterDetails.MaxSchedules = int.Parse(line.Split('=')[1].Replace(";","").Trim());
                        }
                        catch (Exception ex)
                        { }
                    }

                    // The text between the first double quotes is URL-decoded and split on commas,
                    // so "1%2C4%2C7" gives the slots 1, 4 and 7. An empty or non-numeric entry
                    // makes the parse throw, which is caught and keeps the previous slots.
                    if (line.Contains("var availableIndexList"))
                    {
                        try
                        {
                            var indexString = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = indexString.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception ex)
                        { }
                    }

                    if (line.Contains("var availableIndex ="))
                    {
                        try
                        {
                            var indexString = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = indexString.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception ex)
                        { }
                    }

                    // For every config line, the item name is the second comma-separated field and
                    // the value is the text between the first pair of single quotes.
                    if (line.Contains("addCfg(\"acEnable\""))
                    {
                        AccessControlEnabled = line.Split('\'')[1] == "1";
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "acEnable",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1],
                        });
                    }
                    if (line.Contains("addCfg(\"blockAll\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAll",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllService\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllService",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllStart\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllStart",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllEnd\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllEnd",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllPermanent\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllPermanent",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"deleteAccessControl\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "deleteAccessControl",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"deleteSchedule\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "deleteSchedule",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                }
            }

            // Second pass over the same content. These match strings have no closing quote, so for
            // example "addCfg(\"mac" catches mac0, mac1 and so on, and the id is taken as the text
            // between the first two double quotes.
            using (StringReader reader = new StringReader(cgi_btAccess.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("addCfg(\"enabled"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"description"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"statIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"endIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"ports"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"scheduleId"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"deleteACList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"name"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"comment"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"startTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"endTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"weeklydays"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"permanent"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"deleteSList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                }
            }

            var devices = new List<DeviceDetails>();
            // Only slots with a non-empty MAC value are rules. The four lists below are built in
            // the same order, so position i in each refers to the same slot.
            var macs = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "").ToList();
            var startTimes = macs.Select(m => FindRuleItem("startTime", m)).ToList();
            var endTimes = macs.Select(m => FindRuleItem("endTime", m)).ToList();
            var weeklyDays = macs.Select(m => FindRuleItem("weeklydays", m)).ToList();
            var enabled = macs.Select(m => FindRuleItem("enabled", m)).ToList();
            


            // A rule is a block only when its URL-decoded start, end and days equal the block
            // constants without their "=", so "00%3A15" decodes to "00:15" and matches. Every
            // other rule becomes a schedule whose Id is its position in this list, not its slot
            // number: rules in mac2 and mac5 get Ids 0 and 1.
            for (var i = 0; i < macs.Count(); i++)
            {
                var thisDevice = new DeviceDetails() { MacAddress = WebUtility.UrlDecode(macs[i].value) };
                if (WebUtility.UrlDecode(startTimes[i].value) == ruleBlockStartTime.Replace("=", "") &&
                    WebUtility.UrlDecode(endTimes[i].value) == ruleBlockEndTime.Replace("=", "") &&
                    WebUtility.UrlDecode(weeklyDays[i].value) == ruleBlockWeekdays.Replace("=", ""))
                {
                    thisDevice.Blocked = true;
                    thisDevice.RestrictMode = RestrictMode.Block;
                }
                else
                {
                    thisDevice.Blocked = false;
                    thisDevice.RestrictMode = RestrictMode.Schedule;
                    // A value that is not in "HH:mm" form throws here; the exception is caught and
                    // the device is still added, but without a schedule from this rule.
                    try
                    {
                        var startTimeParts = WebUtility.UrlDecode(startTimes[i].value).Split(':');
                        var endTimeParts = WebUtility.UrlDecode(endTimes[i].value).Split(':');
                        var daysOfWeek = Common.GetDaysOfWeek(WebUtility.UrlDecode(weeklyDays[i].value));
                        var scheduleToAssign = new Schedule
                        {
                            Enabled = enabled[i].value == "1",
                            StartTime = new TimeSpan(int.Parse(startTimeParts[0]), int.Parse(startTimeParts[1]), 0),
                            EndTime = new TimeSpan(int.Parse(endTimeParts[0]), int.Parse(endTimeParts[1]), 0),
                            Days = daysOfWeek,
                            Id = i,
                            Name = $"Schedule {i}"
                        };

                        thisDevice.ScheduleAssigned = scheduleToAssign;
                    }
                    catch (Exception)
                    { }
                }
                
                devices.Add(thisDevice);
            }

            return devices;
        }
       
        /// <summary>
        /// Finds the item with the given prefix for the same slot as the mac item: with "mac5" and
        /// "startTime" it looks for "startTime5". A missing item comes back as a placeholder with
        /// an empty value, so callers never get null.
        /// </summary>
        private BtHomeHub6_CfgItems FindRuleItem(string prefix, BtHomeHub6_CfgItems mac)
        {
            var index = mac.id.Substring("mac".Length);
            return AccessControlCfg.Find(m => m.id == prefix + index) ?? new BtHomeHub6_CfgItems { id = prefix + index, value = "" };
        }

        /// <summary>
        /// Fetches and parses exactly as DoCurrentRestrictions does, but reports every occupied
        /// slot as Blocked in Block mode, so it serves to refresh AccessControlCfg and Pi before a
        /// change. Both methods replace that state completely, so whichever runs last decides what
        /// the next post uses.
        /// </summary>
        private List<DeviceDetails> getMacFilteringList_RulesPage()
        {
            Pi = GetPi();
            RestRequest request = new RestRequest("/cgi/cgi_btAccessControl.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var cgi_btAccess = Client.Execute(request);
            if(cgi_btAccess.StatusCode != HttpStatusCode.OK)
            {
                AccessControlCfg = new List<BtHomeHub6_CfgItems>();
                return new List<DeviceDetails>();
            }

            AccessControlCfg = new List<BtHomeHub6_CfgItems>();
            using (StringReader reader = new StringReader(cgi_btAccess.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var MAX_ACS_RULES"))
                    {
                        try
                        {
                            AppData.RouterDetails.MaxSchedules = int.Parse(line.Split('=')[1].Replace(";", "").Trim());
                        }
                        catch (Exception ex)
                        { }
                    }

                    if (line.Contains("var availableIndexList"))
                    {
                        try
                        {
                            var indexString = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = indexString.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception ex)
                        { }
                    }

                    if (line.Contains("var availableIndex ="))
                    {
                        try
                        {
                            var indexString = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = indexString.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception ex)
                        { }
                    }

                    if (line.Contains("addCfg(\"acEnable\""))
                    {
                        AccessControlEnabled = line.Split('\'')[1] == "1";
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "acEnable",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1],
                        });
                    }
                    if (line.Contains("addCfg(\"blockAll\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAll",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllService\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllService",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllStart\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllStart",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllEnd\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllEnd",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"blockAllPermanent\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "blockAllPermanent",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"deleteAccessControl\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "deleteAccessControl",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                    if (line.Contains("addCfg(\"deleteSchedule\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems
                        {
                            id = "deleteSchedule",
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                        });
                    }
                }
            }



            using (StringReader reader = new StringReader(cgi_btAccess.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("addCfg(\"enabled"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"description"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"statIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"endIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"ports"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"scheduleId"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"deleteACList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"name"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"comment"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"startTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"endTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"weeklydays"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"permanent"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                    if (line.Contains("addCfg(\"deleteSList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1],
                            item = line.Split(',')[1],
                            value = line.Split('\'')[1]
                    });
                    }
                }
            }

            var devices = new List<DeviceDetails>();
            // Occupied slots are those whose MAC value is not empty; each is reported with its
            // URL-decoded MAC and nothing else.
            var macs = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "");
            foreach(var mac in macs)
            {
                devices.Add(new DeviceDetails()
                {
                    MacAddress = WebUtility.UrlDecode(mac.value),
                    Blocked = true,
                    RestrictMode = RestrictMode.Block
                });
            }
            
            return devices;
        }
        
        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }
        /// <summary>
        /// These Are the <Information> Items from the App to configure the Router, username, password button press etc.
        /// </summary>
        /// <returns></returns>
        public string RouterFactoryResetInstructions()
        {
            // Fixed text shown by the app and not read from the router.
            return
                "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the " +
                "device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) " +
                "To Reset - Press the Reset button on the router for around 20 seconds and use the default device " +
                "password once reset. The default device passwords are usually printed on the sticker on the back of the" + " router.";
        }

        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router 'Admin' Password then press Return\n" +
                "The password is found on the label at the back of the Router just under 'Admin Password " +
                "for Hub Manager'  and is a eight alphanumeric password.\n" +
                "NOTE: This is NOT the WiFi Password!\n" +
                "If you have changed the Router password use your new credentials.\n" +
                "If you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// This function should reboot the router
        /// </summary>
        public bool Reboot()
        {
            try
            {
                // Any exception from the reboot sequence becomes false; a true result only means
                // the final post was sent.
                return DoReboot();
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private bool DoReboot()
        {
            // Loads restart.htm, logging in and retrying once on 401, and takes Pi from its meta
            // tag. Splitting a tag like <meta name="pi" content="abc"> on double quotes gives the
            // pieces <meta name=, pi, content=, abc, and so on, so index 3 is "abc".
            RestRequest requestForCSRF = new RestRequest("/restart.htm", Method.GET, DataFormat.Xml);
            requestForCSRF.AddHeader("Host", AppData.RouterDetails.IpAddress);
            requestForCSRF.AddHeader("Accept", "*/*");
            requestForCSRF.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/home.htm");
            requestForCSRF.AddHeader("Accept-Encoding", "gzip, deflate");
            requestForCSRF.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            requestForCSRF = AddCookies(requestForCSRF);
            var restartHtml = Client.Execute(requestForCSRF);
            if (restartHtml.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                requestForCSRF = AddCookies(requestForCSRF);
                restartHtml = Client.Execute(requestForCSRF);
            }

            // GET PI FomR Js
            using (StringReader reader = new StringReader(restartHtml.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("meta name=\"pi\""))
                    {
                        Pi = line.Split('"')[3];
                    }
                }
            }

            // // Part 1 to get the Restart it uses a CSRF token (unknwon reason)
            requestForCSRF = new RestRequest("/cgi/cgi_Restart.js", Method.GET, DataFormat.Xml);
            requestForCSRF.AddHeader("Host", AppData.RouterDetails.IpAddress);
            requestForCSRF.AddHeader("Accept", "*/*");
            requestForCSRF.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/restart.htm)");
            requestForCSRF.AddHeader("Accept-Encoding", "gzip, deflate");
            requestForCSRF.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            requestForCSRF = AddCookies(requestForCSRF);
            var restartJs = Client.Execute(requestForCSRF);
            string CSRF = restartJs.Content.Split(',')[1];

            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/restart.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "basic_-_restart.htm");
            request.AddParameter("SET0", CSRF + "=REBOOT");
            request.AddParameter("pi", Pi);

            // The response is not checked, so success here only means the request went out.
            var restart = Client.Execute(request);
            return true;
        }

        public List<DeviceDetails> GetAddressReservation()
        {
            // Address reservation, DHCP and firewall range operations are not provided; each
            // returns an empty list or false.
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
            // Returns true without contacting the router, because schedules only exist as rules
            // attached to individual devices.
            return true;
        }

        /// <summary>
        /// Gets a list of all Schedules
        /// </summary>
        /// <returns></returns>
        public List<Schedule> SchedulesGet()
        {
            // Each device with a schedule rule adds its ScheduleAssigned, whose Id is that rule's
            // position in the rule list, not its slot number.
            return SchedulesPerDeviceGet().Select(m => m.ScheduleAssigned).ToList();
        }

        /// <summary>
        /// A null schedule counts as success.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            if (schedule == null)
            {
                return true;
            }
            // Devices in AppData that use this schedule and have it enabled are re-blocked if
            // AppData marks them blocked, and have their rule cleared otherwise. Each device
            // triggers a full refresh and post, and the result is always true.
            var devicesAttachedToSchedule = AppData.AllKnownDevices.Where(m =>
                m.ScheduleAssigned.Id == schedule.Id).Where(s => s.ScheduleAssigned.Enabled).ToList();
            foreach (var device in devicesAttachedToSchedule)
            {
                if (device.Blocked)
                {
                    Restrict(device, RestrictMode.Block);
                }
                else
                {
                    Restrict(device, RestrictMode.Unrestrict);
                }
            }

            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            if (schedule == null)
            {
                return true;
            }
            // Rewrites rules from each device's own ScheduleAssigned, not from the schedule passed
            // in, so a caller must update the device's schedule object before calling. Only
            // devices in Schedule mode whose schedule is enabled are touched.
            var devicesAttachedToSchedule = AppData.AllKnownDevices.Where(m =>
                m.ScheduleAssigned.Id == schedule.Id).Where(s => s.ScheduleAssigned.Enabled).ToList();
            foreach (var device in devicesAttachedToSchedule)
            {
                if (device.RestrictMode == RestrictMode.Schedule)
                {
                    Restrict(device, RestrictMode.Schedule);
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a Device with Schedule Assigned
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulesPerDeviceGet();
        }

        private List<DeviceDetails> DoSchedulesPerDeviceGet()
        {
            // Keeps the devices whose schedule Id is zero or more, taken from a fresh rule fetch.
            return DoCurrentRestrictions().FindAll(m => m.ScheduleAssigned.Id >= 0);
            
        }

        /// <summary>
        /// Only the schedule's Enabled flag is used: when it is off nothing happens, and when it is
        /// on every device AppData does not report as blocked has its rule written from its own
        /// ScheduleAssigned.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                if (schedule.Enabled)
                {
                    if (!AppData.IsDeviceBlocked(device))
                    {
                        Restrict(device, RestrictMode.Schedule);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Blocked devices are left as they are in both directions. Enabling attaches the given
        /// schedule to the device and writes it; disabling clears the device's rule.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (schedule == null)
            {
                return true;
            }
            if (enable)
            {
                // Device is currently un-blocked
                if (!device.Blocked)
                {
                    // Assign the new schedule
                    device.ScheduleAssigned = schedule;

                    Restrict(device, RestrictMode.Schedule);
                }
            }
            else 
            { // disable
                if (!device.Blocked)
                {
                    Restrict(device, RestrictMode.Unrestrict);
                }
            }

            return true;
        }

        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // Unlike ScheduleDelete, this includes devices whose attached schedule is currently
            // disabled, and every device matching the schedule's Id goes through
            // ScheduleDeviceEnable.
            var devicesAttachedToSchedule = AppData.AllKnownDevices.Where(m =>
                m.ScheduleAssigned.Id == schedule.Id).ToList();
            foreach (var device in devicesAttachedToSchedule)
            {
                ScheduleDeviceEnable(schedule, device, enable);

            }
            return true;
        }

        public bool SchedulesApply()
        {
            return false;
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            // Runs a full rule refresh and compares MACs case-insensitively. It returns true only
            // when a rule exists for the device and does not carry the block signature.
            var existingDevice = Restrictions().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (existingDevice == null)
            {
                return false;
            }
            return existingDevice.RestrictMode == RestrictMode.Schedule;
        }

        public List<UrlService> GetKnownServiceBlacklist()
        {
            // Blacklist, guest Wi-Fi, prioritisation, block-all and bitrate members throw
            // NotSupportedException, so callers must check the router's capability flags before
            // using them.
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

        /// <summary>
        /// Fetches the helpdesk script, logging in and retrying once on 401; the status is not
        /// checked after that.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            var eventLog = new List<List<string>>();

            RestRequest request = new RestRequest("/cgi/cgi_helpdesk.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/helpdesk.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);

            var cgi_helpdesk = Client.Execute(request);
            if (cgi_helpdesk.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                request = AddCookies(request);
                cgi_helpdesk = Client.Execute(request);
            }

            using (StringReader reader = new StringReader(cgi_helpdesk.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The log array can span several lines, so lines are joined until one contains
                    // "null];", as with the device list.
                    if (line.Contains("var evtlog_list="))
                    {
                        string networkMap = line;
                        while (!line.Contains("null];"))
                        {
                            line = reader.ReadLine();
                            if (line == null)
                            {
                                break;
                            }
                            networkMap = networkMap + line;
                        }

                        // Strips the declaration prefix, every "']," and the closing "null];",
                        // then splits on single quotes. For example var
                        // evtlog_list=[['a'],['b'],null]; becomes 'a['b, which splits into "",
                        // "a[" and "b"; after "[" is removed these give one-item lists "", "a" and
                        // "b".
                        var cleanText = networkMap.Replace("var evtlog_list=[[", "").Replace("'],", "").Replace("null];", "").Trim();
                        try
                        {
                            foreach(var logItemString in cleanText.Split('\''))
                            {
                                // Each piece is split at its first full stop only, so "A.B.C"
                                // gives "A" and "B.C"; a piece with no full stop gives a one-item
                                // list.
                                var items = WebUtility.UrlDecode(logItemString).Replace("[", "").Split(new []{'.'},2).ToList();
                                eventLog.Add(items);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }

            return eventLog;
        }
       

        public bool IsGuestWifiEnabled()
        {
            throw new NotSupportedException();
        }

        public bool SetGuestWiFi(bool enable)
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
            // Returns false without contacting the router, so device removal is not provided.
            return false;
        }
    }
}
