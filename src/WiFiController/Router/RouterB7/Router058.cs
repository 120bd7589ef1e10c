/*
 * Drives a router's web admin pages over HTTP with RestSharp to log in, read connected devices,
 * wireless settings, firmware version and the event log, and to block, schedule or unblock devices
 * through numbered access-control rule slots. Each request built through AddCookies carries a
 * random session cookie created at login. Several readers react to a 401 by calling Login and
 * retrying once. Restriction changes first reload the access-control script into AccessControlCfg
 * and fetch a fresh Pi token. BlockDevice, DoScheduleDevice and UnBlockDevice then look up the
 * slot's config keys in that list and post SET0 to SET7 plus pi to apply.cgi, while the schedule
 * methods reduce to per-device Restrict calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using RestSharp;
using WiFiController.Models;
using WiFiController.Cryptography;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using Convert = System.Convert;
using Exception = System.Exception;
using String = System.String;

namespace WiFiController.Router.RouterB7
{
    /// <summary>
    /// Implements IControllerInterface for one router model; the properties below are shared
    /// between calls, so the slot writers depend on an earlier reload having filled
    /// AccessControlCfg and Pi.
    /// </summary>
    public class Router058 : IControllerInterface
    {
        /// <summary>
        /// Random 16-character value sent as the "urn" cookie by AddCookies; GenerateUrn replaces
        /// it at every Login, so a request built before a login has to go through AddCookies again
        /// to carry the new value.
        /// </summary>
        private string _urn;
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        private string CsrfToken { get; set; }
        /// <summary>
        /// Raw records from the last successful device-list parse in homeScreenConnectedDevices.
        /// </summary>
        private List<BtHomeHub6_DeviceDetails> CurrentGetDevices { get; set; }
        private List<DeviceDetails> BlockableDevices { get; set; }
        private int RuleCount { get; set; }
        private bool AccessControlEnabled { get; set; }
        /// <summary>
        /// Slot numbers parsed from the availableIndexList or availableIndex line of the
        /// access-control script; the last matching line wins, and a parse failure keeps the
        /// previous list.
        /// </summary>
        private List<int> AccessControlSlots { get; set; }
        /// <summary>
        /// Token sent as the "pi" field of every apply.cgi post; it is replaced by GetPi on each
        /// access-control reload and by the restart page's meta tag during a reboot.
        /// </summary>
        private string Pi { get; set; }

        /// <summary>
        /// Flat list of id/item/value triples from addCfg lines: id is the field name with its slot
        /// number, e.g. "mac3", item is the router key echoed back in SETn parameters, and value is
        /// the current setting, still URL-encoded. Both parsers rebuild it from scratch on every
        /// reload.
        /// </summary>
        private List<BtHomeHub6_CfgItems> AccessControlCfg { get; set; }
        /// <summary>
        /// These three values begin with "=" so they can be appended straight to a config key in a
        /// SETn value; when rules are read back the "=" is stripped, and a slot whose start, end
        /// and days equal all three exactly is reported as Blocked rather than scheduled.
        /// </summary>
        private string ruleBlockStartTime = "=00:15";
        private string ruleBlockEndTime = "=23:45";
        private string ruleBlockWeekdays = "=Sat Sun Mon Tue Wed Thu Fri";

        public Router058(AppData appData)
        {
            AppData = appData;
            Init();

        }

        /// <summary>
        /// Capability flags tell the rest of the app what this router supports; MaxSchedules starts
        /// at 16 and is replaced whenever the access-control script reports MAX_ACS_RULES.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 16;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Thrity;

            // The client targets plain HTTP on the router's IP; the cookie container keeps cookies
            // the router sets, alongside the urn and logout cookies added to each request.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            // The lists start empty so readers don't meet null before the first refresh.
            CurrentGetDevices = new List<BtHomeHub6_DeviceDetails>();
            BlockableDevices = new List<DeviceDetails>();
            AccessControlSlots = new List<int>();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; the credentials are only tested when
        /// Login posts them.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Posts the admin user and the MD5Std hash of the stored admin password to login.cgi,
        /// naming the access-control page as GO. Success needs a 200 status and a body containing
        /// "Access Control"; a 200 page without that text counts as wrong credentials, which Login
        /// reports as LoginFailMismatch.
        /// </summary>
        private bool LoginPost()

        {
            var request = new RestRequest("/login.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "text/plain;charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // Cookies are attached before Execute so the login is tied to the urn generated
            // moments earlier in Login.
            request = AddCookies(request);

            var pass = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword);

            request.AddParameter("GO", "bt_access_control.htm");
            request.AddParameter("usr", "admin");
            request.AddParameter("pws", pass);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            if (!response.Content.Contains("Access Control"))
            {
                // Incorrect Creds
                return false;
            }

            return true;
        }


        /// <summary>
        /// Ends the current session and runs the full Login sequence, which also creates a new urn.
        /// </summary>
        private void refreshLogin()
        {

            Logout();
            Login();

        }

        /// <summary>
        /// The order matters: the root GET lets the router set its own cookies, Logout drops any
        /// earlier session, GenerateUrn creates the new session cookie, and the cgi_home.js fetch
        /// presents it before credentials are posted. Readers call this after a 401, and it touches
        /// neither AccessControlCfg nor Pi.
        /// </summary>
        public LoginResult Login()
        {
            LandingPage();
            Logout();
            GenerateUrn();
            Homepage();

            var retVal = new LoginResult();

            if (LoginPost())
            {
                retVal.LoginResultStatus = LoginResultStatus.Success;
                return retVal;
            }

            retVal.LoginResultStatus = LoginResultStatus.LoginFailMismatch;
            return retVal;
        }

        /// <summary>
        /// Removes any cookie parameters already on the request before adding logout=not and the
        /// current urn. A request retried after Login would otherwise carry both the stale and the
        /// new urn; with the RemoveAll, calling this again on the same request just refreshes the
        /// urn.
        /// </summary>
        private RestRequest AddCookies(RestRequest request)
        {
            request.Parameters.RemoveAll(p => p.Type == ParameterType.Cookie);
            request.AddParameter("logout", "not", ParameterType.Cookie);
            request.AddParameter("urn", _urn, ParameterType.Cookie);
            return request;
        }

        /// <summary>
        /// GETs cgi_home.js with the session cookies and returns the raw response; GetStatusPage
        /// and homeScreenConnectedDevices parse it, while Homepage only needs the request to
        /// happen.
        /// </summary>
        private IRestResponse HomeJs()
        {
            var request = new RestRequest("/cgi/cgi_home.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var response = Client.Execute(request);
            return response;
        }

        private void Homepage()
        {

            HomeJs();
        }

        private void GenerateUrn()
        {
            _urn = randomString(16);
        }

        /// <summary>
        /// Fills one byte per character from a cryptographic RandomNumberGenerator and maps each
        /// byte onto the 61-character alphabet by remainder, e.g. byte 200 gives 200 % 61 = 17,
        /// which is 'H'. A negative length gives an empty buffer and, since the loop never runs, an
        /// empty string.
        /// </summary>
        private string randomString(int length)
        {
            var _chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXTZabcdefghiklmnopqrstuvwxyz".ToCharArray();
            var randomBytes = new byte[Math.Max(length, 0)];
            using (var rd = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rd.GetBytes(randomBytes);
            }
            string result = "";
            for (int i = 0; i < length; i++)
            {
                result += _chars[randomBytes[i] % _chars.Length];
            }

            return result;
        }

        /// <summary>
        /// Posts to logout.cgi with only the logout cookie, not the urn; the response is ignored,
        /// so a failed logout never stops Login from continuing.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/logout.cgi", Method.POST, DataFormat.Xml);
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
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Plain GET of the root with no extra headers or cookies; only its effect on the client's
        /// cookie container matters.
        /// </summary>
        private void LandingPage()
        {
            var request = new RestRequest("/", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Scans cgi_home.js for a line containing fw_ver and stores the URL-decoded text between
        /// its first pair of double quotes, e.g. var fw_ver="A%20B"; yields "A B". If several lines
        /// match, the last wins; a parse exception stores "Error Retrieving", and a non-200
        /// response leaves FwVersion unchanged.
        /// </summary>
        private void GetStatusPage()
        {
            var statusPage = HomeJs();
            if (statusPage.StatusCode == HttpStatusCode.OK)
            {
                // Get Router Version Info
                try
                {
                    using (var stream = new StringReader(statusPage.Content))
                    {
                        String line;
                        while ((line = stream.ReadLine()) != null)
                        {
                            if (line.Contains("fw_ver"))
                            {
                                var version = line.Split('"');
                                AppData.RouterDetails.FwVersion = WebUtility.UrlDecode(version[1]);
                            }
                        }
                    }
                }

                catch (Exception)
                {
                    AppData.RouterDetails.FwVersion = "Error Retrieving";
                }
            }
        }

        /// <summary>
        /// Public wrapper over DeviceNameFormat.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Adds newly seen devices to AppData, then loads the access-control rules, which also
        /// fills AccessControlCfg and Pi for later restriction calls.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Only refreshes FwVersion from the home script.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// The MAC-filter members report Deny and ignore changes; blocking on this router goes
        /// through access-control slots instead, matching BlockingMode set in Init.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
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
        /// Turns spaces into hyphens, then removes each listed character in turn through Aggregate;
        /// e.g. "Kid's Phone (2)" becomes "Kid's-Phone-(2)" and then "Kids-Phone-2".
        /// </summary>
        private String DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            // Remove illegal characters
            var illegalCharacters = new List<string>
            {
                @"'",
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
                @"'",
                ",",
                ".",
                "<",
                ">",
                "/",
                "?"
            };

            return illegalCharacters.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Reads the device list from cgi_home.js and hands it to
        /// AppData.AllKnownDevicesAddAnyNewDevices, returning that call's result; an unreadable or
        /// unparsable page passes an empty list.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var retVal = homeScreenConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(retVal, true);
        }

        /// <summary>
        /// Same source as ScanForNewDevices, keeping only entries whose Connected flag
        /// populateAllDevices set.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return homeScreenConnectedDevices().Where(m => m.Connected).ToList();
        }

        /// <summary>
        /// Maps each deserialized record to a DeviceDetails, URL-decoding the text fields. A device
        /// counts as connected when any of its four activity flags is exactly "1", and as wired
        /// when its port contains "eth", otherwise wireless; e.g. activity "0" with activity_ip "1"
        /// on port "eth2" gives a connected wired device.
        /// </summary>
        private List<DeviceDetails> populateAllDevices(List<BtHomeHub6_DeviceDetails> btDevices)
        {
            var deviceList = new List<DeviceDetails>();

            foreach (var device in btDevices)
            {
                var d = new DeviceDetails
                {
                    DeviceName = WebUtility.UrlDecode(device.name),
                    MacAddress = WebUtility.UrlDecode(device.mac),
                    DeviceIpAddress = WebUtility.UrlDecode(device.ip),
                    Connected = device.activity == "1" ||
                                device.activity_ip == "1" ||
                                device.activity_ipv6 == "1" ||
                                device.activity_ipv6_ll == "1",
                    WireType = device.port.Contains("eth") ? WireType.Wired : WireType.Wireless,
                    Os = WebUtility.UrlDecode(device.os),
                    DeviceKind = WebUtility.UrlDecode(device.device)
                };

                deviceList.Add(d);
            }

            return deviceList;
        }


        /// <summary>
        /// On 401 it logs in and fetches once more; any other non-200 yields an empty list. The
        /// device array can span several lines, so text is joined from the known_device_list line
        /// until a line contains "null];" or the content ends.
        /// </summary>
        private List<DeviceDetails> homeScreenConnectedDevices()
        {
            var statusPage = HomeJs();
            if (statusPage.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                statusPage = HomeJs();
            }

            if (statusPage.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            using (var stream = new StringReader(statusPage.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("var known_device_list"))
                    {
                        var s = line;
                        while (!line.Contains("null];"))
                        {
                            line = stream.ReadLine();

                            if (line == null)
                            {
                                break;
                            }

                            s += line;
                        }

                        // Removes the variable prefix, every semicolon and each ",null" so the
                        // text becomes a JSON array; e.g. var known_device_list=[{..},{..},null];
                        // turns into [{..},{..}].
                        var v = s.Replace("var known_device_list=", "").Replace(";", "").Replace(",null", "").Trim();

                        // A deserialization failure is swallowed and scanning goes on, so a later
                        // matching line can still succeed; if none does, an empty list is
                        // returned. On success the raw records are also kept in CurrentGetDevices.
                        try
                        {

                            CurrentGetDevices =
                                Newtonsoft.Json.JsonConvert.DeserializeObject<List<BtHomeHub6_DeviceDetails>>(v);
                            return populateAllDevices(CurrentGetDevices);
                        }
                        catch (Exception)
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
        /// Both status methods report Online without sending any request.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            GetStatusPage();
        }

        /// <summary>
        /// Returns the two primary networks from GetWirelessGhz, or an empty list when the wireless
        /// page can't be read.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<WirelessNetwork>();
            networks.AddRange(GetWirelessGhz());
            return networks;

        }

        /// <summary>
        /// Reads cgi_wifi.js and fills one 2.4 GHz and one 5 GHz entry from its addCfg lines. After
        /// a 401 it calls Login and reapplies AddCookies so the retried request carries the new
        /// urn.
        /// </summary>
        private List<WirelessNetwork> GetWirelessGhz()
        {
            var networks = new List<WirelessNetwork>();

            var request = new RestRequest("/cgi/cgi_wifi.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wifi.htm");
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

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return networks;
            }

            // Both entries are returned even if their lines are absent, leaving Ssid, Passphrase
            // and Enabled at their defaults; SsidBroadcast is always set true rather than read
            // from the router.
            var primaryNetwork24Ghz = new WirelessNetwork
            {
                Name = "Primary 2.4Ghz",
                WirelessNetworkType = WirelessNetworkType.Primary,
                SsidBroadcast = true
            };

            var primaryNetwork5Ghz = new WirelessNetwork
            {
                Name = "Primary 5Ghz",
                WirelessNetworkType = WirelessNetworkType.Primary,
                SsidBroadcast = true
            };

            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    // The key is matched including its closing quote, so a longer key that merely
                    // starts with the same text isn't caught.
                    if (line.Contains("addCfg(\"name1\""))
                    {
                        // Split Lines and Interpret Data
                        try
                        {
                            // The value sits between the first pair of single quotes and is
                            // URL-decoded, Base64-decoded and read as UTF-8; e.g. 'SGk%3D' becomes
                            // "SGk=" and then "Hi". Any failure leaves the field unset.
                            var stringLines = line.Split('\'');
                            var decodedBytes = System.Convert.FromBase64String(WebUtility.UrlDecode(stringLines[1]));
                            primaryNetwork24Ghz.Ssid = System.Text.Encoding.UTF8.GetString(decodedBytes, 0,
                                decodedBytes.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (line.Contains("addCfg(\"name5G\""))
                    {
                        // Split Lines and Interpret Data
                        try
                        {
                            var stringLines = line.Split('\'');
                            var decodedBytes = System.Convert.FromBase64String(WebUtility.UrlDecode(stringLines[1]));
                            primaryNetwork5Ghz.Ssid = System.Text.Encoding.UTF8.GetString(decodedBytes, 0,
                                decodedBytes.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Enable flags are plain text, not encoded; only "1" counts as enabled.
                    if (line.Contains("addCfg(\"wirelessEnable1\""))
                    {
                        // Split Lines and Interpret Data
                        try
                        {
                            var stringLines = line.Split('\'');
                            primaryNetwork24Ghz.Enabled = stringLines[1] == "1";
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (line.Contains("addCfg(\"wirelessEnable2\""))
                    {
                        // Split Lines and Interpret Data
                        try
                        {
                            var stringLines = line.Split('\'');
                            primaryNetwork5Ghz.Enabled = stringLines[1] == "1";
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Passphrases use the same URL-then-Base64 decoding as the SSIDs.
                    if (line.Contains("addCfg(\"pskey\""))
                    {
                        // Split Lines and Interpret Data
                        try
                        {
                            var stringLines = line.Split('\'');
                            var decodedBytes = System.Convert.FromBase64String(WebUtility.UrlDecode(stringLines[1]));

                            primaryNetwork24Ghz.Passphrase = System.Text.Encoding.UTF8.GetString(decodedBytes, 0,
                                decodedBytes.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (line.Contains("addCfg(\"pskey5G\""))
                    {
                        // Split Lines and Interpret Data
                        try
                        {
                            var stringLines = line.Split('\'');
                            var decodedBytes = System.Convert.FromBase64String(WebUtility.UrlDecode(stringLines[1]));

                            primaryNetwork5Ghz.Passphrase = System.Text.Encoding.UTF8.GetString(decodedBytes, 0,
                                decodedBytes.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }


                }
            }

            networks.Add(primaryNetwork24Ghz);
            networks.Add(primaryNetwork5Ghz);

            return networks;
        }

        /// <summary>
        /// Returns the whole body of renewPi.js as the token, retrying once after Login on a 401,
        /// or an empty string when no 200 arrives; both reload parsers store the result in Pi.
        /// </summary>
        private string GetPi()
        {
            var request = new RestRequest("/cgi/renewPi.js", Method.GET, DataFormat.Xml);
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

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return response.Content;
            }

            return "";
        }

        /// <summary>
        /// Posts the acEnable key with "1" or "0" to apply.cgi with the current Pi. It needs an
        /// acEnable entry in AccessControlCfg, which MacFilteringList and Restrictions check before
        /// calling; the response is ignored and those callers reload the rules to see the result.
        /// </summary>
        private void AccessControlEnable(bool enable)
        {
            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");

            var acessControlEnable = enable ? "1" : "0";

            request.AddParameter("CMD", "");
            request.AddParameter("GO", "bt_access_control.htm");
            request.AddParameter("SET0", AccessControlCfg.First(m=>m.id == "acEnable").item + "=" + acessControlEnable);
            request.AddParameter("pi", Pi);
            request = AddCookies(request);
            var response = Client.Execute(request);
        }

        private void ScheduleDevice(DeviceDetails device, int indexOfItem)
        {
        }

        /// <summary>
        /// Chooses the rule slot to write: first a slot whose mac value equals the device MAC
        /// URL-encoded, so reblocking or rescheduling overwrites the device's own rule instead of
        /// taking a second one, otherwise the first slot with an empty mac. The slot number is the
        /// id without "mac", e.g. "mac3" gives "3"; an empty string means no slot was found and the
        /// callers send nothing.
        /// </summary>
        private string GetIndexOfItemToBlockSchedule(DeviceDetails device)
        {
            var indexOfItem = AccessControlCfg
                .FindAll(m => m.id.StartsWith("mac"))
                .Where(n => n.value == WebUtility.UrlEncode(device.MacAddress));

            if (indexOfItem != null && indexOfItem.Count() != 0)
            {
                return indexOfItem.First().id.Replace("mac", "");
            }

            indexOfItem = AccessControlCfg
                .FindAll(m => m.id.StartsWith("mac"))
                .Where(n => n.value == "");

            if (indexOfItem == null || !indexOfItem.Any())
                return "";

            return indexOfItem.First().id.Replace("mac", "");
        }


        /// <summary>
        /// Writes the chosen slot as a block: enabled "1", the device name and MAC, its IP as both
        /// start and end of the range, and the fixed 00:15 to 23:45 window on all seven days that
        /// DoCurrentRestrictions recognises as Blocked. Each SETn pairs a key from AccessControlCfg
        /// with its value, so all eight fields of the slot must exist from the last reload; the
        /// response is ignored.
        /// </summary>
        private void BlockDevice(DeviceDetails device)
        {
            var indexOfItem = GetIndexOfItemToBlockSchedule(device);

            if (string.IsNullOrEmpty(indexOfItem))
                return;

            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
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

            // Lookups follow one pattern: the id is the field name plus the slot number, e.g.
            // "enabled3", and the SET value is the router key from item followed by "=" and the
            // new value.
            var enabled = AccessControlCfg.FindAll(m => m.id == "enabled" + indexOfItem).First();

            if (enabled == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET0", enabled.item + "=" + "1");

            var description = AccessControlCfg.FindAll(m => m.id == "description" + indexOfItem).First();

            if (description == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET1", description.item + "=" + device.DeviceName);

            var macAddress = AccessControlCfg.FindAll(m => m.id == "mac" + indexOfItem).First();

            if (macAddress == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET2", macAddress.item + "=" + device.MacAddress);

            var statIp = AccessControlCfg.FindAll(m => m.id == "statIp" + indexOfItem).First();

            if (statIp == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET3", statIp.item + "=" + device.DeviceIpAddress);


            var endIp = AccessControlCfg.FindAll(m => m.id == "endIp" + indexOfItem).First();

            if (endIp == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET4", endIp.item + "=" + device.DeviceIpAddress);

            var startTime = AccessControlCfg.FindAll(m => m.id == "startTime" + indexOfItem).First();

            if (startTime == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            // ruleBlockStartTime already begins with "=", so no separator is added here or for the
            // end time and days.
            request.AddParameter("SET5", startTime.item + ruleBlockStartTime);

            var endTime = AccessControlCfg.FindAll(m => m.id == "endTime" + indexOfItem).First();

            if (endTime == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET6", endTime.item + ruleBlockEndTime);

            var weekdays = AccessControlCfg.FindAll(m => m.id == "weeklydays" + indexOfItem).First();

            if (weekdays == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET7", weekdays.item + ruleBlockWeekdays);
            request.AddParameter("pi", Pi);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Finds the slot holding the device MAC, using the same encoding rule as
        /// GetIndexOfItemToBlockSchedule, and sends nothing when there is none. All eight fields
        /// are posted with empty values, which leaves the mac empty so the slot becomes available
        /// to the empty-slot search.
        /// </summary>
        private void UnBlockDevice(DeviceDetails device)
        {
            var indexes = AccessControlCfg.FindAll(m => m.id.StartsWith("mac"))
                .Where(n => n.value == WebUtility.UrlEncode(device.MacAddress)).ToList();

            if (indexes == null)
                return;

            if (indexes.Count == 0)
                return;

            var indexOfItem = indexes.First().id.Replace("mac", "");

            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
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

            var enabled = AccessControlCfg.FindAll(m => m.id == "enabled" + indexOfItem).First();

            if (enabled == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET0", enabled.item + "=");

            var description = AccessControlCfg.FindAll(m => m.id == "description" + indexOfItem).First();

            if (description == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET1", description.item + "=");

            var macAddress = AccessControlCfg.FindAll(m => m.id == "mac" + indexOfItem).First();

            if (macAddress == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET2", macAddress.item + "=");

            var statIp = AccessControlCfg.FindAll(m => m.id == "statIp" + indexOfItem).First();

            if (statIp == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET3", statIp.item + "=");


            var endIp = AccessControlCfg.FindAll(m => m.id == "endIp" + indexOfItem).First();

            if (endIp == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET4", endIp.item + "=");

            var startTime = AccessControlCfg.FindAll(m => m.id == "startTime" + indexOfItem).First();

            if (startTime == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET5", startTime.item + "=");

            var endTime = AccessControlCfg.FindAll(m => m.id == "endTime" + indexOfItem).First();

            if (endTime == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET6", endTime.item + "=");

            var weekdays = AccessControlCfg.FindAll(m => m.id == "weeklydays" + indexOfItem).First();

            if (weekdays == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET7", weekdays.item + "=");
            request.AddParameter("pi", Pi);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Same slot choice and fields as the block writer, but the start, end and days come from
        /// device.ScheduleAssigned, which must already be set. Times are written as two-digit hours
        /// and minutes, e.g. a start of 7 h 5 min becomes "07:05", and days go through
        /// Common.GetDaysText.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            var indexOfItem = GetIndexOfItemToBlockSchedule(device);

            if (string.IsNullOrEmpty(indexOfItem))
                return;

            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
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

            var enabled = AccessControlCfg.FindAll(m => m.id == "enabled" + indexOfItem).First();

            if (enabled == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET0", enabled.item + "=" + "1");

            var description = AccessControlCfg.FindAll(m => m.id == "description" + indexOfItem).First();

            if (description == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET1", description.item + "=" + device.DeviceName);

            var macAddress = AccessControlCfg.FindAll(m => m.id == "mac" + indexOfItem).First();

            if (macAddress == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET2", macAddress.item + "=" + device.MacAddress);

            var statIp = AccessControlCfg.FindAll(m => m.id == "statIp" + indexOfItem).First();

            if (statIp == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET3", statIp.item + "=" + device.DeviceIpAddress);


            var endIp = AccessControlCfg.FindAll(m => m.id == "endIp" + indexOfItem).First();

            if (endIp == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET4", endIp.item + "=" + device.DeviceIpAddress);

            var startTime = AccessControlCfg.FindAll(m => m.id == "startTime" + indexOfItem).First();

            if (startTime == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET5", startTime.item + "=" + device.ScheduleAssigned.StartTime.Hours.ToString("00") + @":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00"));

            var endTime = AccessControlCfg.FindAll(m => m.id == "endTime" + indexOfItem).First();

            if (endTime == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET6", endTime.item + "=" + device.ScheduleAssigned.EndTime.Hours.ToString("00") + @":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00"));

            var weekdays = AccessControlCfg.FindAll(m => m.id == "weeklydays" + indexOfItem).First();

            if (weekdays == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            request.AddParameter("SET7", weekdays.item + "=" + Common.GetDaysText(device.ScheduleAssigned.Days));
            request.AddParameter("pi", Pi);
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Block-all isn't driven here; IsBlockAllEnabled likewise reports false without reading
        /// the blockAll entry.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails device, bool block)
        {
            DoBlockDevice(device, block);
        }

        /// <summary>
        /// Reloads the rules first, switching access control on if it is off, so AccessControlCfg
        /// and Pi are current. Blocking writes the block rule; unblocking restores the device's
        /// schedule when it has an enabled one, otherwise clears its slot. Every exception is
        /// swallowed, so a failed change returns normally.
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
                        DoScheduleDevice(device);
                    else
                        UnBlockDevice(device);
                }
            }
            catch (Exception)
            {
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Reloads the rules through Restrictions before each change so the slot search sees writes
        /// from earlier calls; unlike DoBlockDevice, exceptions from the slot writers propagate to
        /// the caller. Any other RestrictMode only performs the reload.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            Restrictions();
            switch (restrictMode)
            {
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
        /// Devices are handled one at a time, each with its own reload, so a slot taken by one
        /// device isn't offered to the next.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach(var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }


        /// <summary>
        /// Loads rules through the rules-page parser; when access control reads as off and an
        /// acEnable entry exists, it switches it on and reloads so the returned list and
        /// AccessControlCfg reflect the new state.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            var acessControlList = getMacFilteringList_RulesPage();
           
            if(!AccessControlEnabled && AccessControlCfg.Any(m => m.id == "acEnable"))
            {
                AccessControlEnable(true);
                acessControlList = getMacFilteringList_RulesPage();
            }

            return acessControlList;
        }

        /// <summary>
        /// Same enable-and-reload step as MacFilteringList, but returns the detailed list from
        /// DoCurrentRestrictions that tells blocks from schedules.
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
        /// Fetches a fresh Pi, then reads the access-control script and rebuilds AccessControlCfg.
        /// A non-200 response leaves AccessControlCfg empty and returns no devices, after which
        /// slot lookups in the writers find nothing; unlike the device and wireless readers there
        /// is no 401 retry here.
        /// </summary>
        private List<DeviceDetails> DoCurrentRestrictions()
        {
            Pi = GetPi();

            var request = new RestRequest("/cgi/cgi_btAccessControl.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                AccessControlCfg = new List<BtHomeHub6_CfgItems>();
                return new List<DeviceDetails>();
            }

            AccessControlCfg = new List<BtHomeHub6_CfgItems>();

            // First pass: the rule limit, the free-slot list and the global settings. These keys
            // include their closing quote so "blockAll" doesn't also match "blockAllService" or
            // "blockAllStart".
            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("var MAX_ACS_RULES"))
                    {
                        try
                        {
                            // E.g. "var MAX_ACS_RULES = 32;" splits on "=" into " 32;" and parses
                            // as 32; a malformed line keeps the previous MaxSchedules.
                            AppData.RouterDetails.MaxSchedules = int.Parse(line.Split('=')[1].Replace(";", "").Trim());
                        }
                        catch (Exception)
                        {

                        }

                    }

                    if (line.Contains("var availableIndexList"))
                    {
                        try
                        {
                            // The text between the first pair of double quotes is URL-decoded and
                            // split on commas, e.g. "1%2C4%2C7" gives 1, 4 and 7; any non-number
                            // aborts the parse and keeps the old list.
                            var slots = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = slots.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception)
                        {

                        }
                    }

                    if (line.Contains("var availableIndex ="))
                    {
                        try
                        {
                            var slots = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = slots.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception)
                        {

                        }
                    }


                    if (line.Contains("addCfg(\"acEnable\""))
                    {
                        // AccessControlEnabled is true only for value "1"; MacFilteringList and
                        // Restrictions use it to decide whether to switch access control on.
                        AccessControlEnabled = line.Split('\'')[1] == "1";
                        // The item is the text between the first and second comma, e.g.
                        // addCfg("acEnable",K,'1') gives item K and value 1; spaces around K would
                        // be kept.
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "acEnable", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAll\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAll", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllService\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllService", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllStart\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllStart", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllEnd\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllEnd", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllPermanent\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllPermanent", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteAccessControl\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "deleteAccessControl", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteSchedule\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "deleteSchedule", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                }
            }

            // Second pass: per-slot fields. These keys are matched by prefix without the closing
            // quote, so each one covers every slot, e.g. addCfg("mac catches mac0, mac1 and so on,
            // and the id keeps the slot suffix from the text between the first two double quotes.
            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("addCfg(\"enabled"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"description"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"statIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"endIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"ports"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"scheduleId"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteACList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"name"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"comment"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"startTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"endTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"weeklydays"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"permanent"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteSList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                }
            }

            var devices = new List<DeviceDetails>();
            // Only slots with a non-empty mac become devices; the four lists below line up with
            // them by index, each holding the entry for the same slot number, or null when that
            // field is absent.
            var macAdressDevices = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "").ToList();
            var startTimeText = macAdressDevices.Select(d => AccessControlCfg.Find(m => m.id == "startTime" + d.id.Replace("mac", ""))).ToList();
            var endTimeText = macAdressDevices.Select(d => AccessControlCfg.Find(m => m.id == "endTime" + d.id.Replace("mac", ""))).ToList();
            var weekdaysText = macAdressDevices.Select(d => AccessControlCfg.Find(m => m.id == "weeklydays" + d.id.Replace("mac", ""))).ToList();
            var enableds = macAdressDevices.Select(d => AccessControlCfg.Find(m => m.id == "enabled" + d.id.Replace("mac", ""))).ToList();

            for (var i = 0; i < macAdressDevices.Count(); i++)
            {
                var device = new DeviceDetails
                {
                    MacAddress = WebUtility.UrlDecode(macAdressDevices[i].value),
                };


                // A slot is a block only when its decoded start, end and days equal the block
                // constants exactly, i.e. 00:15, 23:45 and the seven days in the listed order; the
                // same times with days in another order are read as a schedule.
                if (WebUtility.UrlDecode(startTimeText[i].value) == ruleBlockStartTime.Replace("=", "") &&
                    WebUtility.UrlDecode(endTimeText[i].value) == ruleBlockEndTime.Replace("=", "") &&
                    WebUtility.UrlDecode(weekdaysText[i].value) == ruleBlockWeekdays.Replace("=", ""))
                {
                    device.Blocked = true;
                    device.RestrictMode = RestrictMode.Block;
                }
                else
                {
                    device.Blocked = false;
                    device.RestrictMode = RestrictMode.Schedule;
                    // E.g. "08:30" to "20:00" gives spans of 8 h 30 min and 20 h. Id is the
                    // position among occupied slots, not the slot number, so ids move when an
                    // earlier slot is cleared; if parsing fails the device stays in Schedule mode
                    // without a ScheduleAssigned set here.
                    try
                    {
                        var start = WebUtility.UrlDecode(startTimeText[i].value).Split(':');
                        var end = WebUtility.UrlDecode(endTimeText[i].value).Split(':');
                        var days = Common.GetDaysOfWeek(WebUtility.UrlDecode(weekdaysText[i].value));
                        var sched = new Schedule()
                        {
                            Enabled = enableds[i].value == "1",
                            StartTime = new TimeSpan(int.Parse(start[0]), int.Parse(start[1]), 0),
                            EndTime = new TimeSpan(int.Parse(end[0]), int.Parse(end[1]), 0),
                            Days = days,
                            Id = i,
                            Name = $"Schedule {i}",
                        };

                        device.ScheduleAssigned = sched;
                    }
                    catch (Exception)
                    {

                    }
                }



                devices.Add(device);
            }


            return devices;
        }
        


        /// <summary>
        /// Same fetch and two-pass parse as DoCurrentRestrictions, so it rebuilds AccessControlCfg
        /// and Pi the same way, but reports every occupied slot as Blocked in Block mode without
        /// reading its times.
        /// </summary>
        private List<DeviceDetails> getMacFilteringList_RulesPage()
        {
            Pi = GetPi();

            var request = new RestRequest("/cgi/cgi_btAccessControl.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/bt_access_control.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                AccessControlCfg = new List<BtHomeHub6_CfgItems>();
                return new List<DeviceDetails>();
            }

            AccessControlCfg = new List<BtHomeHub6_CfgItems>();


            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("var MAX_ACS_RULES"))
                    {
                        try
                        {
                            AppData.RouterDetails.MaxSchedules = int.Parse(line.Split('=')[1].Replace(";", "").Trim());
                        }
                        catch (Exception)
                        {

                        }

                    }

                    if (line.Contains("var availableIndexList"))
                    {
                        try
                        {
                            var slots = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = slots.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception)
                        {

                        }
                    }

                    if (line.Contains("var availableIndex ="))
                    {
                        try
                        {
                            var slots = WebUtility.UrlDecode(line.Split('"')[1]);
                            AccessControlSlots = slots.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception)
                        {

                        }
                    }


                    if (line.Contains("addCfg(\"acEnable\""))
                    {
                        AccessControlEnabled = line.Split('\'')[1] == "1";
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "acEnable", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAll\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAll", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllService\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllService", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllStart\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllStart", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllEnd\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllEnd", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"blockAllPermanent\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "blockAllPermanent", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteAccessControl\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "deleteAccessControl", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteSchedule\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = "deleteSchedule", item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                }
            }

            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("addCfg(\"enabled"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"description"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"statIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"endIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"ports"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"scheduleId"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteACList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"name"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"comment"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"startTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"endTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"weeklydays"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"permanent"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                    if (line.Contains("addCfg(\"deleteSList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub6_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                }
            }


            var devices = new List<DeviceDetails>();
            var macAdressDevices = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "");

            foreach (var device in macAdressDevices)
            {
                devices.Add(new DeviceDetails()
                {
                    MacAddress = WebUtility.UrlDecode(device.value),
                    Blocked = true,
                    RestrictMode = RestrictMode.Block
                });

            }

            return devices;
        }

        public bool IsBlockAllEnabled()
        { 
            return false;    
}

        /// <summary>
        /// Each known device goes through Restrict, so every one triggers a full reload, and a
        /// clearing post when it holds a slot; devices without a slot cost only the reload.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            foreach(var device in AppData.AllKnownDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
            
        }

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router 'Admin' Password then press Return\nThe password is found on the label at the back of the Router just under 'Admin Password for Hub Manager'  and is a eight alphanumeric password.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router password use your new credentials.\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Any exception from the request sequence, such as a restart script without a comma,
        /// becomes false; otherwise the result of DoReboot is returned.
        /// </summary>
        public bool Reboot()
        {
            try
            {
                return DoReboot();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Three steps: load restart.htm to take a fresh pi from its meta tag, load cgi_Restart.js
        /// to get the reboot config key, then post key=REBOOT to apply.cgi. The statuses of the
        /// last two requests aren't checked, so true means the post was sent, not that the router
        /// restarted.
        /// </summary>
        private bool DoReboot()
        {
            var request = new RestRequest("/restart.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/home.htm");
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

            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("meta name=\"pi\""))
                    {
                        // For <meta name="pi" content="X">, splitting on double quotes gives five
                        // pieces and index 3 is X; if no line matches, Pi keeps its previous
                        // value.
                        Pi = line.Split('"')[3];
                    }
                }
            }

            request = new RestRequest("/cgi/cgi_Restart.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/restart.htm)");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request = AddCookies(request);
            response = Client.Execute(request);

            // The key is the text between the first and second comma of the script body; with
            // fewer than two pieces the indexing throws and Reboot returns false.
            var rebootCfg = response.Content.Split(',')[1];

            request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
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
            request.AddParameter("SET0", rebootCfg + "=REBOOT");
            request.AddParameter("pi", Pi);
            response = Client.Execute(request);
            
            return true;
        }

        /// <summary>
        /// Address reservation, DHCP and firewall range features report false without sending any
        /// request.
        /// </summary>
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
        /// Nothing is sent: a schedule only reaches the router when a device is scheduled through
        /// Restrict, which writes the times into that device's rule slot.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// One entry per scheduled device, so two devices sharing the same times yield two
        /// schedules.
        /// </summary>
        public List<Schedule> SchedulesGet()
        {
            return SchedulesPerDeviceGet().Select(m => m.ScheduleAssigned).ToList();
        }

        /// <summary>
        /// For known devices holding this schedule id with the schedule enabled, the slot is
        /// rewritten as a block when the device is marked Blocked, or cleared otherwise; the
        /// devices' ScheduleAssigned values aren't changed here. Returns true in every case,
        /// including null input.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            if (schedule == null)
                return true;

            // Remove Schedule from each device then remove schedule entry.
            var devices = AppData.AllKnownDevices.Where(m => m.ScheduleAssigned.Id == schedule.Id).Where(s=>s.ScheduleAssigned.Enabled).ToList();
            foreach (var device in devices)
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

        /// <summary>
        /// Rewrites the slot of each matching enabled device that is in Schedule mode, using the
        /// times in that device's ScheduleAssigned; the passed schedule is only used for its Id.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            if (schedule == null)
                return true;

            var devices = AppData.AllKnownDevices.Where(m => m.ScheduleAssigned.Id == schedule.Id).Where(s => s.ScheduleAssigned.Enabled).ToList();
            foreach (var device in devices)
            {
                if (device.RestrictMode == RestrictMode.Schedule)
                {
                    Restrict(device, RestrictMode.Schedule);
                }
            }

            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulesPerDeviceGet();
        }

        /// <summary>
        /// Keeps devices from DoCurrentRestrictions whose ScheduleAssigned Id is zero or more;
        /// unlike Restrictions it doesn't switch access control on first.
        /// </summary>
        private List<DeviceDetails> DoSchedulesPerDeviceGet()
        {
            return DoCurrentRestrictions().FindAll(m => m.ScheduleAssigned.Id >= 0);
        }

        /// <summary>
        /// Acts only when the schedule is enabled and skips devices AppData reports as blocked. The
        /// schedule isn't assigned to the device here, so DoScheduleDevice writes each device's
        /// existing ScheduleAssigned.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                if (schedule.Enabled && !AppData.IsDeviceBlocked(device))
                {
                    Restrict(device, RestrictMode.Schedule);
                }
            }

            return true;
        }

        /// <summary>
        /// Blocked devices are left alone in both directions, so a block is neither replaced by a
        /// schedule nor cleared. Enabling assigns the schedule before Restrict because
        /// DoScheduleDevice reads its times and days from the device.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (schedule == null)
                return true;

            if (enable)
            {
                // Only schedule if it isn't blocked.
                if (!device.Blocked)
                {
                    device.ScheduleAssigned = schedule;
                    Restrict(device, RestrictMode.Schedule);
                }
            }
            else
            {
                if (!device.Blocked)
                {
                    Restrict(device, RestrictMode.Unrestrict);
                }
            }

            return true;
        }

        /// <summary>
        /// Applies ScheduleDeviceEnable to every known device whose assigned schedule has this Id,
        /// whether or not that device's schedule is currently enabled.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var sched = AppData.AllKnownDevices.Where(m => m.ScheduleAssigned.Id == schedule.Id).ToList();

            foreach (var device in sched)
            {
                ScheduleDeviceEnable(schedule, device, enable);
            }

            return true;
        }

        public bool SchedulesApply()
        {
            return false;
        }

        /// <summary>
        /// Reloads the rules and matches MACs case-insensitively; a device without a rule, or with
        /// a block rule, is reported as not scheduled.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var sched = Restrictions().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (sched == null)
                return false;

            return sched.RestrictMode == RestrictMode.Schedule;
        }

        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotImplementedException();
        }


        public List<String> GetServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Reads cgi_helpdesk.js, retrying after Login on a 401, and joins the evtlog_list lines up
        /// to one containing "null];". After removing the list opening, each "']," and the closing,
        /// the text is split on single quotes; each piece is URL-decoded, stripped of "[" and split
        /// at its first dot into at most two strings, e.g. "A.B.C" gives "A" and "B.C". A parse
        /// error keeps the entries already added.
        /// </summary>
        public List<List<String>> GetEventLog()
        {
            var events = new List<List<String>>();

            var request = new RestRequest("/cgi/cgi_helpdesk.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/helpdesk.htm");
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

            using (var stream = new StringReader(response.Content))
            {
                String line;
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.Contains("var evtlog_list="))
                    {
                        var s = line;
                        while (!line.Contains("null];"))
                        {
                            line = stream.ReadLine();

                            if (line == null)
                            {
                                break;
                            }

                            s += line;
                        }

                        var v = s.Replace("var evtlog_list=[[", "")
                            .Replace("'],", "")
                            .Replace("null];", "")
                            .Trim();

                        try
                        {
                            var splits = v.Split('\'');
                            foreach (var s1 in splits)
                            {
                                var vals = WebUtility.UrlDecode(s1).Replace("[", "").Split(new char[]{'.'}, 2).ToList();
                                events.Add(vals);
                            }

                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            return events;
        }


        public bool IsGuestWifiEnabled()
        {
            throw new NotImplementedException();
        }

        public bool SetGuestWiFi(bool enable)
        {
            throw new NotImplementedException();
        }

        public bool PritoritizationEnable(bool enable)
        {
            throw new NotImplementedException();
        }

        public bool IsPrioritization()
        {
            throw new NotImplementedException();
        }

        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            throw new NotImplementedException();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports false without sending any request.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
