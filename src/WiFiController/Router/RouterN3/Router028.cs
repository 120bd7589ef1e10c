/*
 * Drives a router's web admin pages over HTTP with Basic authentication to implement the
 * controller interface, blocking devices by MAC address. loginRouter builds the Authorization
 * token that later requests carry, then reads the firmware version and model into
 * AppData.RouterDetails. Each page request that gets a 401 calls Login once and re-sends the same
 * request. Connected devices and the blocked list are scraped with HtmlAgilityPack from the same
 * filter page, and blocking or unblocking posts form fields to that page's form handler.
 * Unblocking depends on the list position recorded by that scrape, and many other interface
 * members return fixed values without contacting the router.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterN3
{
    public class Router028 : IControllerInterface
    {
        /// <summary>
        /// Init runs here so the client exists before any login or page request; AppData must
        /// already hold the router's IpAddress, because the base URL is fixed at this point.
        /// </summary>
        public Router028(AppData appData)
        {
            AppData = appData;
            SessionId = "";
            Init();
        }

        private int FilteringTimeZone { get; set; } = -1;
        public AppData AppData { get; set; }
        public string Token { get; set; }
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        public RestClient Client { get; set; }
        private string SessionId { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private void Init()
        {
            // These settings tell the rest of the app that this router blocks through a MAC filter
            // and can block single devices.
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            // The cookie container keeps any cookies the router sets across every request made
            // through this one shared client.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress) {
                CookieContainer = new CookieContainer(),
                UserAgent = Common.ClientHeader,
            };
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// The stored username and password are replaced with the default pair before trying them.
        /// Either way the result is Success; only IsUsingDefaultCredentials records whether the
        /// default pair let the login through.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "password";


            if (Login().LoginResultStatus == LoginResultStatus.Success) {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Maps the boolean from loginRouter to a result, so every failure, including a thrown
        /// exception, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter()) {
                return new LoginResult() {
                    LoginResultStatus = LoginResultStatus.Success,
                };
            }

            return new LoginResult() {
                LoginResultStatus = LoginResultStatus.LoginFailMismatch,
            };
        }

        /// <summary>
        /// Returns true only when the authenticated request to the root page answers 200. On that
        /// path it also refreshes firmware and model details, so a successful login leaves
        /// RouterDetails filled in. Any exception, such as a network error, gives false.
        /// </summary>
        private bool loginRouter()
        {
            try {
                // - To wake up router. -

                var curRequest = new RestRequest("/", Method.GET, DataFormat.Xml);
                // The response to this unauthenticated request is ignored; only the second,
                // authenticated request decides the outcome.
                Client.Execute(curRequest);

                // -

                var combined = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
                // The Basic scheme sends base64 of "username:password" in UTF-8; for example,
                // "a:b" becomes "YTpi" and the header value is "Basic YTpi".
                combined = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(combined));
                Token = "Basic " + combined;

                curRequest = new RestRequest("/", Method.GET, DataFormat.Xml);
                curRequest.AddHeader("Authorization", Token);
                // A non-200 answer ends the login here, so GetSwInfo and GetModelInfo run only
                // after the credentials were accepted.
                if (Client.Execute(curRequest).StatusCode != HttpStatusCode.OK)
                    return false;

                GetSwInfo();
                GetModelInfo();
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        public void Logout()
        {
            // The status code is read and thrown away, so a failed logout is not reported.
            var curRequest = new RestRequest("/RgLogout.asp", Method.GET, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            _ = Client.Execute(curRequest).StatusCode;
        }

        /// <summary>
        /// Finds the first line of the page that contains an image whose source starts with
        /// "settings" and keeps the text between the first pair of double quotes, with "settings"
        /// and ".gif" removed. For example, src="settingsABC123.gif" gives the model "ABC123". The
        /// model stays unchanged if no such line exists or the page is not 200.
        /// </summary>
        private void GetModelInfo()
        {
            var curRequest = new RestRequest("/Top.asp", Method.GET, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);

            var response = Client.Execute(curRequest);

            // On 401 the session is renewed through Login and the same request is sent once more;
            // a second failure falls through to the status check below.
            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return;

            using var sr = new StringReader(response.Content);
            string line;
            while ((line = sr.ReadLine()) != null) {
                if (line.Contains("img src=\"settings")) {
                    AppData.RouterDetails.Model = line.Split('"')[1].Replace("settings", "").Replace(".gif", "");
                    return;
                }
            }
        }

        /// <summary>
        /// Serves both the firmware lookup and the online check. The version is the text of the
        /// last cell in the last table row that mentions "Software Version", and it becomes null
        /// when no such row or cell exists.
        /// </summary>
        private RouterStatus GetSwInfo()
        {
            var curRequest = new RestRequest("/RgSwInfo.asp", Method.GET, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(curRequest);

            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return RouterStatus.Unknown;

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            // FwVersion is assigned before the "Denied" check, so a page reporting denied access
            // can still overwrite it, with null if the row is absent.
            AppData.RouterDetails.FwVersion =
                doc.DocumentNode.Descendants("tr")
                    .Where(info => info.InnerText.Contains("Software Version"))
                    .LastOrDefault()?
                    .Descendants("td").LastOrDefault()?.InnerText;

            // Any 200 page without the word "Denied" counts as Online; a non-200 page or a denied
            // page gives Unknown.
            if (response.Content.Contains("Denied"))
                return RouterStatus.Unknown;

            // otherwise assume online
            return RouterStatus.Online;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Scanning first merges newly seen devices into AppData before the blocked list is read.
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

        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = ConnectedDevices();
            // The merge itself happens in AppData; this method only supplies the freshly scraped
            // devices.
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Reads the last table whose HTML mentions "Trusted" and turns each data row into a
        /// device, taking the name from cell 1, the IP from cell 2 and the MAC from cell 3. If no
        /// such table exists, the null result throws, the exception is swallowed and an empty list
        /// comes back.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var curRequest = new RestRequest("/RgMacTodFilter.asp", Method.GET, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(curRequest);

            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();

            var devices = new List<DeviceDetails>();
            try {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                var tableRows =
                    doc.DocumentNode.Descendants("table").Where(input => input.OuterHtml.Contains("Trusted")).LastOrDefault()
                        .Descendants("tr");
                foreach (var tr in tableRows) {
                    var cols = tr.Descendants("td").ToList();
                    // Rows with three or fewer cells have no MAC column at index 3, and the row
                    // whose name cell reads "Device Name" is the header.
                    if (cols.Count() <= 3) continue;
                    if (cols[1].InnerText.Contains("Device Name")) continue;

                    var device = new DeviceDetails() {
                        MacAddress = cols[3].InnerText, DeviceIpAddress = cols[2].InnerText,
                        DeviceName = cols[1].InnerText.Replace("&nbsp;", "").Trim()
                    };

                    devices.Add(device);
                }
            }
            catch (Exception) {
            }

            return devices;
        }

        /// <summary>
        /// Reads the same page as getConnectedDevices but parses only the last row of the last
        /// table mentioning "MAC Filter List". That row's text, with "&amp;nbsp;" removed, is cut
        /// at every '.' and each piece is split on spaces.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            var curRequest = new RestRequest("/RgMacTodFilter.asp", Method.GET, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(curRequest);

            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();

            var devices = new List<DeviceDetails>();
            try {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                var text = doc.DocumentNode.Descendants("table")
                    .Where(input => input.OuterHtml.Contains("MAC Filter List")).LastOrDefault().Descendants("tr")
                    .LastOrDefault().InnerText.Replace("&nbsp;", "");

                // For example, text "1. pc 00:11:22:33:44:552. tv ..." splits into "1", " pc
                // 00:11:22:33:44:552", " tv ...". Piece 1 splits to "", "pc",
                // "00:11:22:33:44:552", so the MAC is the first 17 characters and Vm2Index is 1.
                var splitText = text.Split('.');

                for (var i = 0; i < splitText.Count(); i++) {
                    var device = splitText[i].Split(' ');
                    // Seventeen characters is the length of six two-digit hex octets joined by
                    // colons; pieces without a third word that long are skipped.
                    if (device.Count() < 3 || device[2].Length < 17) continue;
                    var curDeviceRecord = new DeviceDetails() {
                        MacAddress = device[2].Substring(0, 17), Blocked = true, RestrictMode = RestrictMode.Block,
                        Vm2Index = i
                    };
                    devices.Add(curDeviceRecord);
                }
            }
            catch (Exception) {
            }

            return devices;
        }

        /// <summary>
        /// Both getters report Disabled whatever the router holds, and the setter below sends
        /// nothing.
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
            blockDeviceNow(addDevice);
        }

        /// <summary>
        /// Posts the add form with the MAC split at colons into six separate octet fields. The
        /// address must have exactly the colon-separated form, because fewer than six parts makes
        /// macs[5] throw, and nothing in this method catches that.
        /// </summary>
        private void blockDeviceNow(DeviceDetails addDevice)
        {
            var curRequest = new RestRequest("/goform/RgMacTodFilter", Method.POST, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            curRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            curRequest.AddParameter("NewNetgearTodComputerName", addDevice.DeviceName);
            var macs = addDevice.MacAddress.Split(':');
            curRequest.AddParameter("NewNetgearTodComputerMA0", macs[0]);
            curRequest.AddParameter("NewNetgearTodComputerMA1", macs[1]);
            curRequest.AddParameter("NewNetgearTodComputerMA2", macs[2]);
            curRequest.AddParameter("NewNetgearTodComputerMA3", macs[3]);
            curRequest.AddParameter("NewNetgearTodComputerMA4", macs[4]);
            curRequest.AddParameter("NewNetgearTodComputerMA5", macs[5]);
            // Action 1 with list position 0 is the combination this method sends for adding;
            // unblockDeviceNow sends other action codes against a stored position.
            curRequest.AddParameter("NetgearTodClientAction", 1);
            curRequest.AddParameter("NetgearTodComputers", 0);
            curRequest.AddParameter("NetgearTodBlockingEnabled", "0x01");
            curRequest.AddParameter("NetgearTodBlockEveryDay", "0x01");
            curRequest.AddParameter("NetgearTodAllDay", "0x01");
            curRequest.AddParameter("NetgearTodStartHour", "12");
            curRequest.AddParameter("NetgearTodStartMinute", "0");
            curRequest.AddParameter("NetgearTodStartAmPm", "1");
            curRequest.AddParameter("NetgearTodEndHour", "11");
            curRequest.AddParameter("NetgearTodEndMinute", "59");
            curRequest.AddParameter("NetgearTodEndAmPm", "2");

            var response = Client.Execute(curRequest);

            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            // The outcome is not checked, so callers learn nothing about a failed block;
            // re-reading the filter list is the way to confirm it.
            _ = response.StatusCode;
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            unblockDeviceNow(removeDevice);
        }

        /// <summary>
        /// Sends two posts for the same list position, first with action 3 and then with action 2,
        /// with every name and MAC field blank. Vm2Index must already hold the router's list
        /// position, which BlockDevice sets from a fresh scrape. Only the first post retries after
        /// a 401.
        /// </summary>
        private void unblockDeviceNow(DeviceDetails removeDevice)
        {
            var curRequest = new RestRequest("/goform/RgMacTodFilter", Method.POST, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            curRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            curRequest.AddParameter("NewNetgearTodComputerName", "");
            curRequest.AddParameter("NewNetgearTodComputerMA0", "");
            curRequest.AddParameter("NewNetgearTodComputerMA1", "");
            curRequest.AddParameter("NewNetgearTodComputerMA2", "");
            curRequest.AddParameter("NewNetgearTodComputerMA3", "");
            curRequest.AddParameter("NewNetgearTodComputerMA4", "");
            curRequest.AddParameter("NewNetgearTodComputerMA5", "");
            curRequest.AddParameter("NetgearTodClientAction", 3);
            curRequest.AddParameter("NetgearTodComputers", removeDevice.Vm2Index);
            curRequest.AddParameter("NetgearTodBlockingEnabled", "0x01");
            curRequest.AddParameter("NetgearTodBlockEveryDay", "0x01");
            curRequest.AddParameter("NetgearTodAllDay", "0x01");
            curRequest.AddParameter("NetgearTodStartHour", "12");
            curRequest.AddParameter("NetgearTodStartMinute", "0");
            curRequest.AddParameter("NetgearTodStartAmPm", "1");
            curRequest.AddParameter("NetgearTodEndHour", "11");
            curRequest.AddParameter("NetgearTodEndMinute", "59");
            curRequest.AddParameter("NetgearTodEndAmPm", "2");

            var response = Client.Execute(curRequest);

            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            _ = response.StatusCode;

            // A new request object is built because the first one has already been executed; the
            // second post repeats every field except the action code.
            curRequest = new RestRequest("/goform/RgMacTodFilter", Method.POST, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            curRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            curRequest.AddParameter("NewNetgearTodComputerName", "");
            curRequest.AddParameter("NewNetgearTodComputerMA0", "");
            curRequest.AddParameter("NewNetgearTodComputerMA1", "");
            curRequest.AddParameter("NewNetgearTodComputerMA2", "");
            curRequest.AddParameter("NewNetgearTodComputerMA3", "");
            curRequest.AddParameter("NewNetgearTodComputerMA4", "");
            curRequest.AddParameter("NewNetgearTodComputerMA5", "");
            curRequest.AddParameter("NetgearTodClientAction", 2);
            curRequest.AddParameter("NetgearTodComputers", removeDevice.Vm2Index);
            curRequest.AddParameter("NetgearTodBlockingEnabled", "0x01");
            curRequest.AddParameter("NetgearTodBlockEveryDay", "0x01");
            curRequest.AddParameter("NetgearTodAllDay", "0x01");
            curRequest.AddParameter("NetgearTodStartHour", "12");
            curRequest.AddParameter("NetgearTodStartMinute", "0");
            curRequest.AddParameter("NetgearTodStartAmPm", "1");
            curRequest.AddParameter("NetgearTodEndHour", "11");
            curRequest.AddParameter("NetgearTodEndMinute", "59");
            curRequest.AddParameter("NetgearTodEndAmPm", "2");

            response = Client.Execute(curRequest);
            _ = response.StatusCode;
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Spaces become hyphens first, then each listed character is removed. For example, "Bob's
        /// iPad (2)" becomes "Bob's-iPad-(2)" and then "Bobs-iPad-2".
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var replacements = new List<string>() {
                "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*",
                "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'",
                ",", ".", "<", ">", "/", "?",
            };

            // Aggregate runs the removals in list order, feeding each result into the next
            // Replace.
            var resultName = replacements.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, string.Empty));
            return resultName;
        }

        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Online status comes from the firmware page, so every status check also refreshes
        /// FwVersion.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return GetSwInfo();
        }

        public void RouterVersionInfo()
        {
            GetSwInfo();
            GetModelInfo();
        }

        /// <summary>
        /// The network starts with fixed values, but only the success path returns it; a non-200
        /// page or a parse exception gives a default WirelessNetwork instead.
        /// </summary>
        private WirelessNetwork GetWirelessNetworkPrimary()
        {
            var network = new WirelessNetwork() {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true,
                Name = "Primary 2.4Ghz",
                SsidBroadcast = true,
            };

            var curRequest = new RestRequest("/RgWirelessSettingBasic.asp", Method.GET, DataFormat.Xml);
            curRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(curRequest);

            switch (response.StatusCode) {
                case HttpStatusCode.Unauthorized:
                    Login();
                    response = Client.Execute(curRequest);
                    break;
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return new WirelessNetwork();

            try {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                // The SSID comes from the value of the input named PriSSID and is HTML-decoded, so
                // an entity such as &amp; becomes &.
                var ssid = doc.DocumentNode.Descendants("input")
                    .Where(input => input.Attributes["name"]?.Value == "PriSSID")
                    .Select(input => input.Attributes["value"].Value);
                network.Ssid = WebUtility.HtmlDecode(ssid.FirstOrDefault());

                // The passphrase is taken only from a text-type input with that name; a page that
                // renders the key in another input type leaves Passphrase null. Unlike the SSID,
                // it is not HTML-decoded.
                var pass = doc.DocumentNode.Descendants("input")
                    .Where(input => input.Attributes["name"]?.Value == "WifiWpaPreSharedKey")
                    .Where(input => input.GetAttributeValue("type", "") == "text")
                    .Select(input => input.Attributes["value"].Value);
                network.Passphrase = pass.FirstOrDefault();
                return network;
            }
            catch (Exception) {
                return new WirelessNetwork();
            }
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork>() {
                GetWirelessNetworkPrimary()
            };
        }

        public List<DeviceDetails> Restrictions()
        {
            return getBlockedDevices();
        }

        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reads the current blocked list first so it can skip a block or unblock that would change
        /// nothing. Whether Contains finds a match depends on the equality defined by
        /// DeviceDetails.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var getBlocked = getBlockedDevices();

            if (block) {
                if (getBlocked.Contains(blockDevice)) return;

                WifiMacFilteringAddDevice(blockDevice);
            }
            else {
                if (!getBlocked.Contains(blockDevice)) return;

                // The MAC match ignores case, and subtracting one turns the scraped piece position
                // into the list position that the unblock form expects.
                blockDevice.Vm2Index = getBlocked.FirstOrDefault(m =>
                    m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).Vm2Index - 1;

                WifiMacFilteringRemoveDevice(blockDevice);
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
        /// Returned as plain text for the user to read; it has no effect on the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: " +
                "On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times " +
                "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. " +
                "Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        /// <summary>
        /// The newlines split the prompt into separate lines for display.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router Admin Settings password and press Return\n" +
                "The router admin password is found on base of router on label.\n " +
                "NOTE: This is NOT the Wifi Password!\n";
        }

        /// <summary>
        /// Reboot and the address-reservation, firewall and schedule members below return false or
        /// an empty list without sending any request.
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

        /// <summary>
        /// The restriction, guest Wi-Fi, service-list and prioritization members below return fixed
        /// empty or false results, so callers see these features as off or empty.
        /// </summary>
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
        /// <summary>
        /// Always returns an empty list, so no bitrate samples are ever reported for this router.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
