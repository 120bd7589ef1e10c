/*
 * Drives a router's web admin pages over HTTP with RestSharp to carry out the controller interface
 * for this model. Login turns the admin credentials into a cookie value kept in Token, and each
 * later page request sends it as an Authorization cookie alongside Language=en. Data is read by
 * scraping: HTML tables are parsed with HtmlAgilityPack for connected devices and version info,
 * and JavaScript variable lines are split on single quotes for wireless settings and the blocked
 * list. Blocking goes through the router's todmngr.tod list. Reading that list refreshes
 * SessionKey and TimeSet, so a block or unblock request runs only after such a read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;
using RestSharp;

namespace WiFiController.Router.RouterT1
{
    public class Router024 : IControllerInterface
    {
        /// <summary>
        /// Shared application state. The constructor writes blocking capabilities into it, and
        /// login and version scraping read and fill its RouterDetails.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Holds the Basic header text while DoLogin runs, then the cookie value the router
        /// returns. Every later request sends it as the Authorization cookie.
        /// </summary>
        public string Token { get; set; }
        public RestClient Client { get; set; }
        /// <summary>
        /// Taken from the "var sessionKey =" line of the todmngr view page and sent with
        /// time-setting and unblock requests, so it is only current after getBlockedDevices has
        /// run.
        /// </summary>
        public string SessionKey { get; set; }
        WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        string ScheduleBlockAlways { get; } = "ScheduleBlockAlways";
        string TargetBlockAlways { get; } = "TargetBlockAlways";
        string RuleBlockAlways { get; } = "RuleBlockAlways";
        /// <summary>
        /// Value of the page's isTimeSet variable from the last blocked-list read. It stays null
        /// until that line is seen, and null counts as "not set".
        /// </summary>
        string TimeSet;

        /// <summary>
        /// Declares MAC-filter blocking with per-device blocking in AppData. It then builds a
        /// client against the router's IP over plain HTTP with its own cookie container and the
        /// shared user agent.
        /// </summary>
        public Router024(AppData appData)
        {
            AppData = appData;
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }
        #region Interface Implementation

        #region Interface - Device Specific
        public string DeviceSpecificInfo() => "";

        /// <summary>
        /// Tries the default admin account by writing it into RouterDetails and calling Login. It
        /// returns Success either way, and only IsUsingDefaultCredentials records whether the
        /// defaults worked. On failure the default credentials remain in RouterDetails.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin";

            if (Login().LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Turns DoLogin's boolean into a LoginResult; any failure is reported as
        /// LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            else
                return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }
        /// <summary>
        /// Builds "Basic " plus Base64 of "username:password" (UTF-8) and sends it as a cookie on
        /// GET /. Success needs a 200 status and at least one Set-Cookie header. The first
        /// Set-Cookie value, with the "Authorization=" text removed, becomes Token. The rest of
        /// that header value is kept as is.
        /// </summary>
        bool DoLogin()
        {

            string token = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            token = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token));
            Token = $"Basic {token}";

            RestRequest restRequest = new RestRequest("/", Method.GET);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Headers.Any(m => m.Name == "Set-Cookie") == false)
                return false;

            // Any exception while reading the header value is treated as a failed login rather
            // than thrown.
            try
            {
                var res = response.Headers.Where(m => m.Name == "Set-Cookie");
                Token = res.FirstOrDefault().Value.ToString();
                Token = Token.Replace("Authorization=", "");
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Drops the client's cookie container and requests /main.html with only the Language
        /// cookie, without the Authorization cookie. The status code is not acted on.
        /// </summary>
        public void Logout()
        {
            RestRequest restRequest = new RestRequest("/main.html", Method.GET);

            Client.CookieContainer = null;
            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            HttpStatusCode responseCode = Client.Execute(restRequest).StatusCode;

        }
        /// <summary>
        /// Replaces spaces with hyphens, then strips each listed punctuation character in turn. For
        /// example, "My Phone (2)." becomes "My-Phone-(2)." and then "My-Phone-2". Hyphens,
        /// underscores, letters and digits survive.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return (new List<string>
                                {
                                    "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|",
                                    ";", ":", "'", ",", ".", "<", ">", "/", "?"
                                }).Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }
        #endregion


        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Scans devices first and then reads the blocked list. That read also refreshes SessionKey
        /// and may push the current time to the router.
        /// </summary>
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
        /// Reads the router's device table and hands it to AppData with the flag true; the merged
        /// list AppData returns is the result. Both lists are printed for tracing.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var current = ConnectedDevices();
            DeviceDetails.PrintDevices(current);
            var updated = AppData.AllKnownDevicesAddAnyNewDevices(current, true);
            DeviceDetails.PrintDevices(updated);
            return updated;
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return GetConnectedDevices();
        }

        /// <summary>
        /// A non-200 status yields an empty list. Otherwise it takes the first table whose text
        /// contains "Hostname" and reads each row's cells 0, 1 and 2 as name, MAC and IP.
        /// </summary>
        List<DeviceDetails> GetConnectedDevices()
        {
            RestRequest restRequest = new RestRequest("/dhcpinfo.html", Method.GET);
            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            HttpStatusCode restResponse = response.StatusCode;

            if (restResponse != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            var routerConnectedDevices = new List<DeviceDetails>();
            var rows = doc.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("Hostname")).FirstOrDefault().Descendants("tr");
            var x = rows.ToArray();
            foreach (var row in rows)
            {
                // The header row is recognised by its "MAC Address" text and skipped, so only
                // device rows produce entries.
                if (row.InnerHtml.Contains("MAC Address"))
                {
                    continue;
                }
                var cols = row.Descendants("td").ToArray();
                var device = new DeviceDetails
                {
                    DeviceName = cols[0].InnerText,
                    MacAddress = cols[1].InnerText,
                    DeviceIpAddress = cols[2].InnerText,
                };
                routerConnectedDevices.Add(device);
            }

            return routerConnectedDevices;
        }

        public void WifiMacFilteringGetPageDetails()
        {
        }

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
            return RouterOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Reads /info.html and does nothing if the status is not 200. In the first table
        /// containing "Device Info", it takes the second cell of the firmware and hardware rows.
        /// </summary>
        public void RouterVersionInfo()
        {
            RestRequest restRequest = new RestRequest("/info.html", Method.GET);
            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            HttpStatusCode restResponse = response.StatusCode;

            if (restResponse != HttpStatusCode.OK)
            {
                return;
            }
            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            var routerConnectedDevices = new List<DeviceDetails>();


            var rows = doc.DocumentNode.Descendants("table")
                .Where(table => table.InnerText.Contains("Device Info")).FirstOrDefault().Descendants("tr");
            foreach (var row in rows)
            {
                if (row.InnerHtml.Contains("Firmware Version"))
                {
                    var cols = row.Descendants("td").ToArray();
                    AppData.RouterDetails.FwVersion = cols[1].InnerText;
                }

                if (row.InnerHtml.Contains("Hardware Version"))
                {
                    var cols = row.Descendants("td").ToArray();
                    AppData.RouterDetails.HwVersion = cols[1].InnerText;
                    // Model is the hardware string up to its first space; "ABC123 v2" gives Model
                    // "ABC123".
                    AppData.RouterDetails.Model = AppData.RouterDetails.HwVersion.Split(' ')[0];
                }
            }
        }
       
        public WirelessNetwork GetWirelessNetworkPrimary()
        {
            return getPrimaryWirelessNetwork();
        }

        WirelessNetwork GetWirelessGuestNetwork()
        {
            return getGuestWirelessNetwork();
        }

        /// <summary>
        /// The list always has two entries, primary first and guest second.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork> { GetWirelessNetworkPrimary(), GetWirelessGuestNetwork() };
        }

        /// <summary>
        /// Scrapes /wlgstnwk.html line by line without checking the status code. Each wanted value
        /// is the text between the first pair of single quotes, so "var gstSSID = 'Home-Guest';"
        /// yields "Home-Guest".
        /// </summary>
        WirelessNetwork getGuestWirelessNetwork()
        {
            RestRequest restRequest = new RestRequest("/wlgstnwk.html", Method.GET);
            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            HttpStatusCode statusCode = response.StatusCode;

            string SSID = "";
            // Defaults to "1", so a page without a gstEnbl line reports the guest network as
            // enabled.
            string Enabled = "1";
            string Passphrase = "";
            string security = "";

            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var gstSSID ="))
                    {
                        SSID = line.Split('\'')[1];
                    }
                    else if (line.Contains("var gstEnbl ="))
                    {
                        Enabled = line.Split('\'')[1];
                    }
                    else if (line.Contains("var wpaPskKey ="))
                    {
                        Passphrase = line.Split('\'')[1];
                    }
                    else if (line.Contains("var mode = "))
                    {
                        security = line.Split('\'')[1];
                    }
                }

            }

            var primaryWirelessNetwork = new WirelessNetwork
            {
                Enabled = Enabled == "1",
                Ssid = SSID,
                SsidBroadcast = true,
                Name = "2.4Ghz Guest",
                Passphrase = Passphrase,
                Security = security,
                WirelessNetworkType = WirelessNetworkType.Guest
            };

            return primaryWirelessNetwork;
        }

        /// <summary>
        /// Needs two page reads: /wlcfg.html supplies the SSID and hide flag, and /wlsecurity.html
        /// supplies the key and security mode. Status codes are not checked, and values come from
        /// the text between the first pair of single quotes.
        /// </summary>
        WirelessNetwork getPrimaryWirelessNetwork()
        {
            
            RestRequest restRequest = new RestRequest("/wlcfg.html", Method.GET);

            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            HttpStatusCode statusCode = response.StatusCode;

            string SSID = "";
            // Defaults to "0", so if the hide line is missing the SSID counts as broadcast; any
            // value other than "0" means hidden.
            string hide = "0";
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var ssid ="))
                    {
                        SSID = line.Split('\'')[1];
                    }
                    else if (line.Contains("var hide ="))
                    {
                        hide = line.Split('\'')[1];
                    }
                }
            }
            // The same client and cookies are reused, and the request and response variables are
            // overwritten for the second page.
            restRequest = new RestRequest("/wlsecurity.html", Method.GET);

            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            response = Client.Execute(restRequest);
            statusCode = response.StatusCode;
            string Passphrase = "";
            string security = "";
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var wpaPskKey ="))
                    {
                        Passphrase = line.Split('\'')[1];
                    }
                    else if (line.Contains("var mode = "))
                    {
                        security = line.Split('\'')[1];
                    }
                }
            }

            var primaryWirelessNetwork = new WirelessNetwork
            {
                Enabled = true,
                Ssid = SSID,
                SsidBroadcast = hide == "0",
                Name = "2.4Ghz Primary",
                Passphrase = Passphrase,
                Security = security,
                WirelessNetworkType = WirelessNetworkType.Primary
            };
            return primaryWirelessNetwork;
        }

        public List<DeviceDetails> Restrictions()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Reads /todmngr.tod?action=view and returns an empty list, skipping the time check, on a
        /// non-200 status. It takes the session key and isTimeSet from their variable lines, then
        /// parses the todInfo array. After parsing, it sets the router clock if isTimeSet was not
        /// "1".
        /// </summary>
        List<DeviceDetails> getBlockedDevices()
        {
            RestRequest restRequest = new RestRequest("/todmngr.tod?action=view", Method.GET);

            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            HttpStatusCode statusCode = response.StatusCode;
            if (statusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            List<DeviceDetails> devices = new List<DeviceDetails>();
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var sessionKey ="))
                    {
                        var sessionKey = line.Split('\'')[1];
                        // A session key equal to this literal is ignored, and the earlier
                        // SessionKey is kept.
                        if (sessionKey != "123456789")
                        {
                            SessionKey = sessionKey;
                        }
                    }
                    else if (line.Contains("var isTimeSet ="))
                    {
                        // Keeps only the value, so "var isTimeSet = 1;" leaves TimeSet as "1".
                        TimeSet = line.Replace("var isTimeSet = ", "").Replace(";", "").Trim();
                    }
                    else if (line.Contains("var todInfo = ["))
                    {
                        var rawResults = new List<string>();
                        // Reads at most 150 lines after the array opening and stops at the first
                        // line containing "];". Null lines past the end of the page are skipped
                        // until the count runs out.
                        for (int i = 0; i < 150; i++)
                        {
                            line = reader.ReadLine();
                            if (line == null)
                            {
                                continue;
                            }
                            if (line.Contains("];"))
                            {
                                break;
                            }
                            rawResults.Add(line);
                        }

                        foreach (var result in rawResults)
                        {
                            try
                            {
                                // Splitting on single quotes puts the first quoted value at index
                                // 1 and the second at index 3. For
                                // "['Laptop','aa:bb:cc:dd:ee:ff']" the parts are "[", "Laptop",
                                // ",", "aa:bb:cc:dd:ee:ff", "]", so an entry needs at least four
                                // parts.
                                var split = result.Split('\'');
                                if (split == null)
                                {
                                    continue;
                                }
                                if (split.Count() < 4)
                                {
                                    continue;
                                }
                                // Entries with this MAC literal are left out of the result.
                                if ("00:11:22:33:44:55" == split[3])
                                {

                                    continue;
                                }
                                DeviceDetails device = new DeviceDetails
                                {
                                    DeviceName = split[1],
                                    MacAddress = split[3],
                                    Blocked = true,
                                    RestrictMode = RestrictMode.Block,
                                };
                                devices.Add(device);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            // This runs after the loop, so SessionKey already holds the key parsed from the same
            // page, and SetTimeOnRouter sends it.
            if (TimeSet != "1")
            {
                SetTimeOnRouter();
            }


            return devices;
        }

        /// <summary>
        /// Sends the current UTC time as yyyy.MM.dd-HH:mm:ss with NTP enabled and wlIsTimeSet=1 in
        /// a single GET. It uses the SessionKey from the last blocked-list read, and the response
        /// is not checked.
        /// </summary>
        void SetTimeOnRouter()
        {
            DateTime updateTime = DateTime.UtcNow;
            var date = updateTime.ToString("yyyy.MM.dd-HH:mm:ss");
            RestRequest restRequest = new RestRequest($"/sntp_cfg2.cgi?ntp_enabled=1&ntpServer1=time.nist.gov&ntpServer2=ntp1.tummy.com&ntpServer3=&ntpServer4=&ntpServer5=&sysDate={date}&timezone_offset=&timezone=Amsterdam,%20Berlin,%20Rome,%20Stockholm,%20Paris,%20Prague,%20Bratislava&use_dst=0&wlIsTimeSet=1&sessionKey={SessionKey}", Method.GET);
            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
        }

        public void BlockAll(bool airplaneMode)
        {
        }

        /// <summary>
        /// Reads the blocked list first, which also refreshes SessionKey. Blocking sends nothing if
        /// the device is already listed. Unblocking sends nothing if it is not listed, and
        /// otherwise copies Vm2Index from the list entry with the same MAC before removal.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            List<DeviceDetails> blockedDevices = getBlockedDevices();
            if (block)
            {
                // Contains relies on DeviceDetails equality, while the Vm2Index lookup below
                // matches by MAC address.
                if (blockedDevices.Contains(blockDevice))
                {
                    return;
                }
                blockMacAddress(blockDevice);
                return;
            }
            else
            {
                if (!blockedDevices.Contains(blockDevice))
                {
                    return;
                }
                blockDevice.Vm2Index = blockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).Vm2Index;
                unblockMacAddress(blockDevice);
                return;
            }
        }
        /// <summary>
        /// Fetches /todadd.html and returns the piece after the third '=' in the first line
        /// starting the add-action location. It returns an empty string on a non-200 status or when
        /// no such line exists.
        /// </summary>
        string todoAddSessionKey()
        {
            RestRequest restRequest = new RestRequest($"/todadd.html", Method.GET);

            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            IRestResponse response = Client.Execute(restRequest);
            HttpStatusCode statusCode = response.StatusCode;
            if (statusCode != HttpStatusCode.OK)
            {
                return "";
            }
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var loc = 'todmngr.tod?action=add"))
                    {
                        return line.Split('=')[3];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Uses the key from the add page, not SessionKey. It names the rule after the formatted
        /// MAC and gives every device the same fixed days and time window. The resulting status is
        /// not checked.
        /// </summary>
        void blockMacAddress(DeviceDetails blockDevice)
        {
            string key = todoAddSessionKey();
            RestRequest restRequest = new RestRequest($"/todmngr.tod?action=add&sessionKey={key}&username={Common.MacAddressFormat(blockDevice.MacAddress)}&mac={blockDevice.MacAddress}&days=127&start_time=0&end_time=1439", Method.GET);

            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            HttpStatusCode statusCode = Client.Execute(restRequest).StatusCode;
        }

        /// <summary>
        /// Removes the rule named by the formatted MAC, the same name blockMacAddress gave it. It
        /// relies on the SessionKey refreshed by BlockDevice's list read just before, and the
        /// status is not checked.
        /// </summary>
        void unblockMacAddress(DeviceDetails blockDevice)
        {
            RestRequest restRequest = new RestRequest($"/todmngr.tod?action=remove&rmLst={Common.MacAddressFormat(blockDevice.MacAddress)}&sessionKey={SessionKey}", Method.GET);

            restRequest.AddParameter("Language", "en", ParameterType.Cookie);
            restRequest.AddParameter("Authorization", Token, ParameterType.Cookie);
            HttpStatusCode statusCode = Client.Execute(restRequest).StatusCode;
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

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are printed on the sticker on the back of the device.";
        }

        /// <summary>
        /// The message refers to the same 'admin' default that InitialLogin tries first.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter the 'Router Password' and press Return\nYou've changed the default password from 'admin'\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\nNOTE: This is NOT the WiFi Password!";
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

        #endregion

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
}
