/*
 * Drives a router's web admin pages over HTTP to log in, list connected devices, read firmware and
 * Wi-Fi settings, and block devices through the router's 16-slot MAC filter form. Every request
 * goes through one RestClient with a cookie container, so the session cookie from a successful
 * login is sent on later page requests. getBlockedDevices fills MacFilterList, which is shared
 * state. addMacFiltering and removeMacFiltereering rebuild the whole filter form from that list,
 * so the list must be read first; BlockDevice does this by calling Restrictions. Pages are parsed
 * with HtmlAgilityPack by finding inputs by name or rows holding fixed marker strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using System.Net.NetworkInformation;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using WiFiController.Models.Helpers;
using WiFiController.Cryptography;


namespace WifiController.Ixmeria
{
    public class Router022 : IControllerInterface
    {

        public AppData AppData { get; set; }

        public string Token { get; set; }

        public string PostSession { get; set; }

        public int MacFilterFirstEmptySlot { get; set; }

        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private List<DeviceDetails> MacFilterList { get; set; }

        /// <summary>
        /// Builds the client straight away through Init, so appData and its RouterDetails (IP
        /// address, credentials) must already be set when the object is created.
        /// </summary>
        public Router022(AppData appData)
        {
            AppData = appData;
            Init();

        }

        private void Init()
        {
            // Records on the shared RouterDetails that this router blocks devices one at a time
            // through its MAC filter, for other code that reads AppData.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            // The base URL is plain HTTP to the stored router IP. Every request path below is
            // relative to it.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // A cookie container makes RestSharp keep cookies set by responses and send them on
            // later requests, which carries the login session into the page reads and form posts.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            MacFilterList = new List<DeviceDetails>();

        }

        public string DeviceSpecificInfo()
        {
            return "";
        }


        /// <summary>
        /// Tries the admin/admin credentials and records on RouterDetails whether they worked. Both
        /// branches return Success, so callers learn the outcome only from
        /// IsUsingDefaultCredentials. The admin/admin values stay in RouterDetails afterwards
        /// either way.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin";
            var loginResult = Login();

            if (loginResult.LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.Success;

        }


        /// <summary>
        /// Maps the boolean from loginRouter to a LoginResult. Any failure, whether HTTP or
        /// content, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Logs in in two steps. It first loads the root page and requires the login marker in it,
        /// then posts the form credentials and requires the logout marker in the reply. A non-OK
        /// status at either step gives false.
        /// </summary>
        private bool loginRouter()
        {
            var request = new RestRequest("/", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // "SPECIAL_PAGE_LOGIN_LOGOUT" contains "SPECIAL_PAGE_LOGIN", so this check also passes
            // when the root page is the logged-in page. The post below is still sent in that case.
            if (!response.Content.Contains("SPECIAL_PAGE_LOGIN"))
            {
                return false;
            }

            request = new RestRequest("/goform/login", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            // Sent as a cookie parameter, not as a form field, alongside the username and password
            // form fields below.
            request.AddParameter("name", (object)"Session", ParameterType.Cookie);
            request.AddParameter("loginUsername", (object)AppData.RouterDetails.AdminUsername);
            request.AddParameter("loginPassword", (object)AppData.RouterDetails.AdminPassword);

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // A 200 reply alone is not taken as success; only a reply holding the logout marker
            // counts as logged in.
            if (!response.Content.Contains("SPECIAL_PAGE_LOGIN_LOGOUT"))
            {
                return false;
            }


            return true;

        }

        /// <summary>
        /// Sends one GET to the logout page and ignores the response, so a failed logout is not
        /// reported.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/logout.asp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/status/system.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            Client.Execute(request);

        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }


        public void SyncLaunch()
        {

        }


        /// <summary>
        /// The order matters here. ScanForNewDevices merges the live DHCP list into AppData, then
        /// Restrictions reloads MacFilterList from the router so later add and remove calls work
        /// from current slot contents.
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
        /// Passes the live device list to AppData with updateExistingIp set and returns what that
        /// call returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var connected = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(connected, updateExistingIp: true);
        }

       


        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Reads the DHCP page and turns each table row into a device. The result is empty when the
        /// status is not OK or when no table matches.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/basic/dhcp.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var deviceList = new List<DeviceDetails>();

            // Picks the first table whose text holds both ':' and '/', and reads its rows. If no
            // table matches, the null-conditional and ?? give an empty sequence, so the loop runs
            // zero times.
            var connected = doc.DocumentNode.Descendants("table")
                .Where((Func<HtmlNode, bool>)(table => table.InnerText.Contains(":") && table.InnerText.Contains("/")))
                    .FirstOrDefault()?.Descendants("tr") ?? Enumerable.Empty<HtmlNode>();
            foreach (var device in connected)
            {
                // Rows that contain this marker text are skipped, so they add no device.
                if (device.InnerHtml.Contains("CONTENT_BASIC_DHCP_MAC_ADDRESS"))
                {
                    continue;
                }
                // The first cell supplies both MacAddress and DeviceName, so each device is named
                // by its MAC. The second cell is the IP address.
                var deviceItem = new DeviceDetails
                {
                    MacAddress = device.ChildNodes[0].InnerText,
                    DeviceIpAddress = device.ChildNodes[1].InnerText,
                    DeviceName = device.ChildNodes[0].InnerText,
                };
                deviceList.Add(deviceItem);
            }

            return deviceList;
        }

        /// <summary>
        /// Reads the 16 MAC filter inputs and replaces MacFilterList with one entry per slot in
        /// order 1 to 16. Empty slots are included, and every entry is marked Blocked. On a non-OK
        /// status it returns an empty list and leaves the previous MacFilterList untouched.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            var request = new RestRequest("/advanced/mac-filters.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);
            HtmlDocument doc = new HtmlDocument();

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            doc.LoadHtml(response.Content);

            MacFilterList = new List<DeviceDetails>();

            for (int i = 1; i <= 16; i++)
            {
                // Pads the slot number to two digits to match the input names; for example, 7
                // gives "07" and the lookup name "MacAddressFilter07".
                var index = i.ToString("00");
                // If no input has that name, mac is null. The slot is still added with a null
                // MacAddress.
                var mac = doc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("name", "") == "MacAddressFilter" + index)
                    .Select(input => input.Attributes["value"].Value)
                    .FirstOrDefault();
                var device = new DeviceDetails
                {
                    MacAddress = mac,
                    Vm2Index = i,
                    Blocked = true,
                    RestrictMode = RestrictMode.Block
                };
                MacFilterList.Add(device);
            }

            return MacFilterList;
        }

        /// <summary>
        /// Both mode getters return Allow as a constant without contacting the router, and the
        /// setter below has no effect.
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
            addMacFiltering(addDevice);
        }



        /// <summary>
        /// The list overload does nothing; only the single-device overload above posts to the
        /// router.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {

        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            removeMacFiltereering(removeDevice);
        }

        /// <summary>
        /// Finds the first slot with a null or empty MAC and reposts the whole filter form with the
        /// new MAC in that slot. MacFilterList must already hold the slots read by
        /// getBlockedDevices, or the posted form will not match the router's slots.
        /// </summary>
        private void addMacFiltering(DeviceDetails addDevice)
        {
            int emptySlot = 1;
            // Counts filled slots until the first empty one. For example, with slots 1 to 3 filled
            // and slot 4 empty, emptySlot ends at 4.
            foreach (var device in MacFilterList)
            {
                if (String.IsNullOrEmpty(device.MacAddress))
                {
                    break;
                }
                else
                {
                    emptySlot += 1;
                }
            }

            // A computed slot of 16 or more sends nothing, so this method fills only slots 1 to
            // 15.
            if (emptySlot >= 16)
            {
                return;
            }

            var request = new RestRequest("/goform/advanced/mac-filters", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            var incrementIndex = 0;
            // Every slot is posted again, because the form appears to carry the full table.
            // Unchanged slots resend their current MAC, and only the chosen slot takes the new
            // one. In the example, MacAddressFilter04 carries the added device's MAC.
            foreach (var device in MacFilterList)
            {
                incrementIndex += 1;
                var index = incrementIndex.ToString("00");
                // if device address is blank, use it
                if (emptySlot == incrementIndex)
                {
                    request.AddParameter("MacAddressFilter" + index, addDevice.MacAddress);
                }
                else
                {
                    request.AddParameter("MacAddressFilter" + index, device.MacAddress);
                }
            }

            Client.Execute(request);

        }

        /// <summary>
        /// Reposts all slots from MacFilterList and adds a delete flag for the slot whose position
        /// equals removeDevice.Vm2Index. For example, Vm2Index 5 adds MacAddressFilterDelete05=1.
        /// The caller must set Vm2Index from a fresh slot read, as BlockDevice does.
        /// </summary>
        private void removeMacFiltereering(DeviceDetails removeDevice)
        {
            var request = new RestRequest("/goform/advanced/mac-filters", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");


            var incrementIndex = 0;
            foreach (var device in MacFilterList)
            {
                incrementIndex += 1;
                var index = incrementIndex.ToString("00");
                if (removeDevice.Vm2Index == incrementIndex)
                {
                    request.AddParameter("MacAddressFilterDelete" + index, "1");
                }
                // The slot's current MAC is posted even for the slot being deleted. The delete
                // flag beside it is what marks that slot.
                request.AddParameter("MacAddressFilter" + index, device.MacAddress);
            }

            Client.Execute(request);

        }


        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Fetches the slots from the router each time and also refreshes the shared MacFilterList
        /// as a side effect.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Replaces spaces with dashes and then strips each listed character. For example, "Kitchen
        /// TV: 2" becomes "Kitchen-TV:-2" and then "Kitchen-TV-2". Dashes survive because '-' is
        /// not in the removal list.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            // swap spaces for dashes
            deviceName = deviceName.Replace(" ", "-");
            var charRemoveList = new List<string>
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
            // remove anything unwanted
            return charRemoveList.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Returns Online as a constant without a request. RouterOnlineStatus below is the call
        /// that actually reads a page.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();

        }

        /// <summary>
        /// Loads the system status page, stores the firmware version on RouterDetails as a side
        /// effect, and works out online state. A non-OK status gives Offline before any parsing
        /// happens.
        /// </summary>
        private RouterStatus getDeviceInfo()
        {
            var request = new RestRequest("/status/system.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return RouterStatus.Offline;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            // Finds the first table row holding the software version marker. The first td inside
            // it is taken as the firmware version text.
            var rowData = doc.DocumentNode.Descendants("tr").Where(table => table.InnerHtml.Contains("CONTENT_STATUS_SYSTEM_SW_VERSION")).FirstOrDefault();
            if (rowData != null)
            {
                var tdTags = rowData.Descendants("td");

                AppData.RouterDetails.FwVersion = tdTags.FirstOrDefault().InnerText.ToString() ;
            }

            // Even a page that loaded counts as Offline when it contains this dashed placeholder
            // text.
            if (response.Content.Contains("---.---.---.---"))
            {
                return RouterStatus.Offline;
            }
            return RouterStatus.Online;

        }




        /// <summary>
        /// Goes through getAbout to getDeviceInfo only to refresh FwVersion; the returned status is
        /// discarded.
        /// </summary>
        public void RouterVersionInfo()
        {
            getAbout();
        }

        private void getAbout()
        {
            getDeviceInfo();
        }

       

        /// <summary>
        /// Reads the 2.4GHz SSID from the radio page and the passphrase from the security page.
        /// Enabled and SsidBroadcast are set to true, not read from the page. A failed radio page
        /// gives a blank WirelessNetwork, and a failed security page keeps the SSID and sets the
        /// passphrase to "unknown".
        /// </summary>
        private WirelessNetwork GetWireless2p4Info()
        {
            var request = new RestRequest("/wireless/radio.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }

            var wifi = new WirelessNetwork
            {
                Enabled = true,
                Name = "Primary 2.4GHz",
                SsidBroadcast = true,
            };
            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var ssid = doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "ServiceSetIdentifier")
                .Select(input => input.Attributes["value"].Value)
                .FirstOrDefault();

            // The SSID value is a run of numeric character references. Splitting on "&#" leaves a
            // leading empty piece, which is skipped. For example, "&#72&#105" gives "", "72" and
            // "105", which become 'H' and 'i' for "Hi". Whitespace characters are dropped from the
            // SSID.
            foreach (var item in ssid.Split(new[] { "&#" }, StringSplitOptions.None))
            {
                if (!String.IsNullOrEmpty(item.ToString()))
                {
                    // int.Parse needs each piece to be purely numeric. A trailing ';' or other
                    // text after a number would make the parse throw.
                    var character = (char)int.Parse(item);
                    if (!Char.IsWhiteSpace(character))
                        wifi.Ssid += character.ToString();
                }
            }

            request = new RestRequest("/wireless/security.asp", Method.GET, DataFormat.Xml);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                wifi.Passphrase = "unknown";
                return wifi;
            }

            doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var passPhrase = doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "WpaPersonalPassphrase")
                .Select(input => input.Attributes["value"].Value);
            // Takes the first matching passphrase input. If the page has none, the result is null.
            wifi.Passphrase = passPhrase.FirstOrDefault();

            return wifi;


        }

        /// <summary>
        /// Same steps as the 2.4GHz reader, but the "?5G" query selects the 5GHz radio and security
        /// pages, and the network is named "Primary 5GHz".
        /// </summary>
        private WirelessNetwork GetWireless5Info()
        {
            var request = new RestRequest("/wireless/radio.asp?5G", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }

            var wifi = new WirelessNetwork
            {
                Enabled = true,
                Name = "Primary 5GHz",
                SsidBroadcast = true,
            };
            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var ssid = doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "ServiceSetIdentifier")
                .Select(input => input.Attributes["value"].Value)
                .FirstOrDefault();

            foreach (var item in ssid.Split(new[] { "&#" }, StringSplitOptions.None))
            {
                if (!String.IsNullOrEmpty(item.ToString()))
                {
                    var character = (char)int.Parse(item);
                    if (!Char.IsWhiteSpace(character))
                        wifi.Ssid += character.ToString();
                }
            }

            request = new RestRequest("/wireless/security.asp?5G", Method.GET, DataFormat.Xml);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                wifi.Passphrase = "unknown";
                return wifi;
            }

            doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var passPhrase = doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "WpaPersonalPassphrase")
                .Select(input => input.Attributes["value"].Value);
            wifi.Passphrase = passPhrase.FirstOrDefault();

            return wifi;


        }

        /// <summary>
        /// Returns the 2.4GHz entry first and the 5GHz entry second. Each is read with separate
        /// page requests, so a failure on one band does not stop the other.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var wifi2p4 = GetWireless2p4Info();
            var wifi5 = GetWireless5Info();

            return new List<WirelessNetwork> { wifi2p4, wifi5 };
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<WirelessNetwork>();
            networks.AddRange(GetWirelessNetworkPrimary());
            return networks;
        }

        /// <summary>
        /// Refreshes MacFilterList from the router and keeps slots whose MAC is not the empty
        /// string. Each returned device keeps its Vm2Index slot number for later removal.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            getBlockedDevices();
            var blocked = MacFilterList.FindAll(m => m.MacAddress != "");

            return blocked;
        }

        public void BlockAll(bool block)
        {
           
        }

        /// <summary>
        /// Reads the current filter slots first, so MacFilterList is fresh before any add or
        /// remove. Blocking an entry that is already present, or unblocking one that is absent,
        /// returns without a request. Presence is judged by DeviceDetails equality through
        /// Contains.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var blockedDevices = Restrictions();
            if (block)
            {
                if (blockedDevices.Contains(blockDevice))
                {
                    return;
                }
                WifiMacFilteringAddDevice(blockDevice);
                return;
            }
            if (!blockedDevices.Contains(blockDevice))
            {
                return;
            }
            // The slot number comes from the freshly read entry whose MAC matches ignoring case.
            // Only after that does the remove post mark the right MacAddressFilterDelete index.
            blockDevice.Vm2Index = blockedDevices.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper())
                                   .Vm2Index;
            WifiMacFilteringRemoveDevice(blockDevice);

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
        /// Both instruction methods return fixed text for display and do not contact the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
        return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        public string RouterCredentialsInstructions()
        {
        return "Enter the Router Admin Settings password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }

        /// <summary>
        /// Reboot and the address-reservation, DHCP and firewall members below return false or an
        /// empty list without sending any request.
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

        /// <summary>
        /// The schedule members do nothing on the router and return false or an empty list.
        /// </summary>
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
        /// Both Restrict overloads and RestrictionsRemoveAll have empty bodies, so restriction
        /// changes here go only through BlockDevice.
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
        /// <summary>
        /// The event log, guest Wi-Fi, service blacklist, prioritization and bitrate members return
        /// false or empty collections without any router request.
        /// </summary>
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
