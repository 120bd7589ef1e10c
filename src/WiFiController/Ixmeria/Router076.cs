/*
 * Drives a router's web admin pages over HTTP to log in, list devices, read model and firmware,
 * read the primary Wi-Fi SSIDs and passphrases, and block or schedule devices through the router's
 * managed-devices list. Every request goes through one RestClient built in Init from the router
 * IP. Several page readers treat the text "loginPassword" in a response as the login form coming
 * back, so they call Login and repeat the request once. Blocking and scheduling read the
 * managed-devices page (DoRestrictions), delete any entry already held for the same MAC using its
 * storage segment, then post a new entry. Schedule-management methods find the devices in AppData
 * that carry a schedule and replay it onto the router one device at a time.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;
using Newtonsoft.Json;

namespace WifiController.Ixmeria
{
    /// <summary>
    /// Holds one settings object and one HTTP client for its whole life; the constructor writes
    /// capability flags before any request is made.
    /// </summary>
    public class Router076 : IControllerInterface
    {
        #region Properties

        /// <summary>
        /// Shared application state: RouterDetails supplies the IP and admin credentials, Init
        /// writes capability flags into it, and scanning and schedule methods read AllKnownDevices
        /// and Schedules from it.
        /// </summary>
        public AppData AppData { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Set by loginRouter from the value attribute of a hidden input that follows the "home"
        /// form; if that parse fails the previous value is kept.
        /// </summary>
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        /// <summary>
        /// Created once in Init from the router IP, so all requests share this client and its base
        /// address.
        /// </summary>
        public RestClient Client { get; set; }
        WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        int FilteringTimeZone { get; set; } = -1;

        #endregion

        #region Init

        /// <summary>
        /// Init runs here, so RouterDetails.IpAddress must already be set; changing the IP later
        /// does not change the base address of Client.
        /// </summary>
        public Router076(AppData appData)
        {
            this.AppData = appData;
            Init();
        }

        void Init()
        {
            // Tells the rest of the app how this router is driven: blocking by MAC filter,
            // per-device blocking, schedules held on the router at hour granularity in daily mode,
            // the ScheduleRestrictTime value TimeRangeIsAccess, and caps of 16 schedules and 20
            // blocked devices.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsAccess;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 16;
            AppData.RouterDetails.MaxBlockDevices = 20;

            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
        }

        #endregion

        #region Common

        public string DeviceSpecificInfo()
        {
            return "";
        }
        #endregion

        #region Authentication

        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Collapses the bool from loginRouter into a result, so an HTTP error and a rejected
        /// password both come back as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            bool success = loginRouter();

            if (success)
            {
                return new LoginResult
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }
            else
            {
                return new LoginResult
                {
                    LoginResultStatus = LoginResultStatus.LoginFailMismatch
                };
            }
        }

        private bool loginRouter()
        {
            // Credentials go as URL-encoded form fields to the logged-out home form handler.
            var request = new RestRequest("/goform/home_loggedout", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("loginUsername", AppData.RouterDetails.AdminUsername);
            request.AddParameter("loginPassword", AppData.RouterDetails.AdminPassword);

            var response = Client.Execute(request);
            // Any status other than 200 counts as a failed login.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            // A page that still contains the password field means the router served the login form
            // again, i.e. the credentials were not accepted; the same marker is used elsewhere to
            // detect that the session has ended.
            if (response.Content != null && response.Content.Contains("loginPassword"))
            {
                return false;
            }

            // Walks a fixed path: the form named "home", its next sibling node, that node's first
            // child's first child, then its first child's value attribute. Any missing node throws
            // and the catch leaves PostSession unchanged.
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                var form = doc.DocumentNode
                    .Descendants("form")
                    .Where(input => input.GetAttributeValue("name", "") == "home");

                var hiddenInput = form
                    .Select(input => input.NextSibling.ChildNodes.FirstOrDefault().FirstChild)
                    .FirstOrDefault()
                    .ChildNodes
                    .FirstOrDefault()
                    .Attributes["value"].Value;

                this.PostSession = hiddenInput;
            }
            catch (Exception e)
            {
            }

            // Reached once the status and login-form checks pass, whether or not PostSession was
            // found.
            return true;
        }

        public void Logout()
        {
            // Requests the logout page; the status is read but not acted on and no field of this
            // class is cleared.
            var request = new RestRequest("/home_loggedout.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            var statusCode = response.StatusCode;
           
        }
        #endregion

        #region Device / DD-WRT

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        #endregion

        #region Device Scan

        public void SyncLaunch()
        {
            // On launch only the managed-devices feature is switched on; no device list is read.
            EnsureRestrictionsEnabled();
        }

        public void SyncSetupWizardComplete()
        {
            // Order: new devices are first merged into AppData, then restrictions are enabled,
            // then the router's restriction list is read; the list returned by Restrictions is not
            // kept here.
            ScanForNewDevices();
            EnsureRestrictionsEnabled();
            Restrictions();
        }

        public void SyncRouter()
        {
            EnsureRestrictionsEnabled();
            RouterVersionInfo();
        }

        void EnsureRestrictionsEnabled()
        {
            // Posts EnableDisable=Enable to switch the managed-devices feature on; the status code
            // is read but not checked, so a failure here passes silently.
            var request = new RestRequest("/goform/managed_devices", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("EnableDisable", "Enable");

            var response = Client.Execute(request);

            var statusCode = response.StatusCode;
        }

        //-------------------------
        public List<DeviceDetails> ScanForNewDevices()
        {
            var devices = getConnectedDevices();
            // The scanned list goes to AppData.AllKnownDevicesAddAnyNewDevices with true, and
            // whatever that returns is passed back to the caller.
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            // Only rows from the first matching table have Connected set, so this keeps just
            // those.
            return getConnectedDevices().FindAll(m => m.Connected);
        }

        /// <summary>
        /// Parses the connected-devices page: every table whose text contains "MAC Address" is read
        /// in document order, rows of the first are marked connected and rows of all later tables
        /// are marked not connected.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/connected_devices_computers.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            // One re-login and one retry; if the retry also fails the status check below decides
            // the result.
            if (response.Content.Contains("loginPassword"))
            {
                Login();
                response = Client.Execute(request);
            }

            // A non-200 page gives an empty list, so callers cannot tell a failed read from a
            // router with no devices.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var devices = new List<DeviceDetails>();
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);
                var nodeTables = doc.DocumentNode
                    .Descendants("table").Where(table => table.InnerText.Contains("MAC Address"));

                // Flipped to false after the first table, which is how current and past devices
                // are told apart.
                bool connected = true;
                foreach (var nodeTable in nodeTables)
                {
                    var rows = nodeTable.Descendants("tr");
                    foreach (var row in rows)
                    {
                        try
                        {
                            var cols = row.Descendants("td");
                            // Rows with no td cells, such as header rows built from th cells,
                            // carry no device and are skipped.
                            if (cols.Count() == 0)
                            {
                                continue;
                            }

                            // The first cell holds name, IP and MAC as separate text lines; the
                            // first line is taken as the name, and every line is tested with
                            // Common.IsIpAddress and Common.IsMacAddress, the last match of each
                            // kind winning.
                            var nameIpMac = cols.ToList()[0].InnerText.Split('\n');

                            string deviceName = nameIpMac[0];
                            string ip = "";
                            string mac = "";
                            foreach (var part in nameIpMac)
                            {
                                if (Common.IsIpAddress(part))
                                    ip = part;
                                if (Common.IsMacAddress(part))
                                    mac = part;
                            }
                            // A row with no recognisable MAC cannot be keyed to a device, so it is
                            // dropped.
                            if (string.IsNullOrEmpty(mac))
                            {
                                continue;
                            }

                            // Cell index 3 decides the link: text containing "Ethernet" means
                            // wired, anything else wireless. A row with fewer than four cells
                            // throws and the per-row catch skips only that row.
                            var wireType = cols.ToList()[3].InnerText.Contains("Ethernet") ? WireType.Wired : WireType.Wireless;

                            var device = new DeviceDetails
                            {
                                MacAddress = mac.Replace(".", ":"),
                                DeviceIpAddress = ip,
                                DeviceName = deviceName,
                                WireType = wireType,
                                Connected = connected
                            };
                            devices.Add(device);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    // Set after the whole first table is read, so every later table's rows are
                    // stored as not connected.
                    connected = false;
                }
            }
            catch (Exception e)
            {
            }

            return devices;
        }
        #endregion

        #region WifiMacFilter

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

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        //-------------------------------------
        void addMacFiltering_RgFiltering(DeviceDetails addDevice)
        {
        }

        void removeMacFiltereering_RgFiltering(DeviceDetails removeDevice)
        {

        }

        //----------------------------------------
        void addMacFiltering_RgMacFiltering(DeviceDetails addDevice)
        {
        }

        void removeMacFiltereering_RgMacFiltering(DeviceDetails removeDevice)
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
        /// Turns a display name into one the router form accepts: spaces become hyphens, then each
        /// listed character is removed in turn by Aggregate. Example: "Tom's iPad (2)" becomes
        /// "Tom's-iPad-(2)", then "Toms-iPad-(2)", then "Toms-iPad-2". Hyphens, underscores,
        /// letters and digits pass through.
        /// </summary>
        string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var combinedList = new List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            return combinedList.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }
        #endregion

        #region Router detection

        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Unknown;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        /// <summary>
        /// getDeviceInfo
        /// </summary>
        RouterStatus getDeviceInfo()
        {
            return RouterStatus.Unknown;
        }
        #endregion

        #region Router Status

        /// <summary>
        /// RouterVersionInfo
        /// </summary>
        public void RouterVersionInfo()
        {
            getAbout();
        }

        /// <summary>
        /// getAbout
        /// </summary>
        void getAbout()
        {
            // Reads the About page line by line; a line containing the model marker is parsed as
            // an HTML fragment and its trimmed text becomes Model, and a line containing "firmware
            // Version" has tabs and the prefix "The firmware Version is " stripped to give
            // FwVersion. The value must sit on the same source line as its marker, and a later
            // matching line overwrites an earlier one.
            var request = new RestRequest("/About.asp", Method.GET);
            var response = Client.Execute(request);

            // A non-200 response leaves Model and FwVersion as they were.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {

                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("thisModelNumberIs"))
                        {
                            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
                            htmlDoc.LoadHtml(line);
                            AppData.RouterDetails.Model = htmlDoc.DocumentNode.InnerText.Trim();
                        }
                        else
                        if (line.Contains("firmware Version"))
                        {
                            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
                            htmlDoc.LoadHtml(line);
                            AppData.RouterDetails.FwVersion = htmlDoc.DocumentNode.InnerText.Replace("\t", "")
                                .Replace("The firmware Version is ", "").Trim();
                        }
                    }
                }
            }
        }
        #endregion

        #region Firewall
        #endregion

        #region Wifi Networks

        ArrisRadioInfo GetWirelessRadioInfo()
        {
            var request = new RestRequest("/wlanRadio.asp", Method.GET);
            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new ArrisRadioInfo();
            }

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("uiConfig = JSON.parse"))
                    {
                        return JsonConvert.DeserializeObject<ArrisRadioInfo>(line.Split('\'')[1]);
                    }
                }
            }

            return new ArrisRadioInfo();
        }

        private string GetWireless5gPassword()
        {
            // Posting fresh="" to the 5 GHz edit handler returns the edit page; the passphrase is
            // read from the "password" attribute of the first option whose value is "wpawpa2".
            var request = new RestRequest("/goform/wireless_network_configuration_edit_5GHz", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("fresh", "");

            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // A non-200 response gives this fixed text instead of a passphrase, which ends up
                // in WirelessNetwork.Passphrase.
                return "unknown password";
            }

            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                // FirstOrDefault yields null when no such option exists; an option without a
                // "password" attribute throws and falls through to the fixed text after the catch.
                return doc.DocumentNode
                    .Descendants("option")
                    .Where(input => input.GetAttributeValue("value", "") == "wpawpa2")
                    .Select(input => input.Attributes["password"].Value)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
            }

            return "unknown pasword";
        }

        private string GetWireless24gPassword()
        {
            // Same lookup as the 5 GHz reader, aimed at the 2.4 GHz edit handler.
            var request = new RestRequest("/goform/wireless_network_configuration_edit", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("fresh", "");

            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return "unknown password";
            }

            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                return doc.DocumentNode
                    .Descendants("option")
                    .Where(input => input.GetAttributeValue("value", "") == "wpawpa2")
                    .Select(input => input.Attributes["password"].Value)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
            }

            return "unknown pasword";
        }

        /// <summary>
        /// Builds the two primary networks, both marked enabled; their passphrases are fetched
        /// first, so two extra requests run before the configuration page is read.
        /// </summary>
        List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var wifiPrimary5g = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,

                Enabled = true,
                Name = "Primary 5GHz",
                Passphrase = GetWireless5gPassword()
            };

            var wifiPrimary24g = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,

                Enabled = true,
                Name = "Primary 2.4GHz",
                Passphrase = GetWireless24gPassword()
            };

            var request = new RestRequest("/wireless_network_configuration.asp", Method.GET);
            var response = Client.Execute(request);

            // Same re-login-and-retry-once rule as the device list.
            if (response.Content.Contains("loginPassword"))
            {
                Login();
                response = Client.Execute(request);
            }

            // A failed page gives an empty list even though both passphrase requests have already
            // run.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                
                return new List<WirelessNetwork>();
            }

            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(response.Content);
            try
            {
                // The options of the select named "ssid_filter" are read by position: option 0 is
                // taken as the 2.4 GHz SSID and option 1 as the 5 GHz SSID. A missing select or
                // fewer than two options throws, and both SSIDs become "unknown".
                var filter2_4ghzResults = htmlDoc.DocumentNode.Descendants("select")
                    .Where(input => input.GetAttributeValue("name", "") == "ssid_filter")
                    .Select(input => input.Descendants("option"))
                    .FirstOrDefault();
                
                var ssid24 = filter2_4ghzResults.ToList()[0].InnerText;
                var ssid5g = filter2_4ghzResults.ToList()[1].InnerText;

                wifiPrimary5g.Ssid = ssid5g;
                wifiPrimary24g.Ssid = ssid24;                
            }
            catch (Exception e)
            {
                wifiPrimary5g.Ssid = "unknown";
                wifiPrimary24g.Ssid = "unknown";
            }

            // The 5 GHz entry comes first in the returned list, the 2.4 GHz entry second.
            return new List<WirelessNetwork>() { wifiPrimary5g, wifiPrimary24g };
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wifiNetworks = new List<WirelessNetwork>();
            wifiNetworks.AddRange(GetWirelessNetworkPrimary());
            return wifiNetworks;
        }
        #endregion

        #region Restrictions - Blocking and Scheduling
        /// <summary>
        /// Restrictions
        /// </summary>
        /// 
        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }

        /// <summary>
        /// Reads the router's restriction list from the managed-devices page. It takes the first
        /// div in document order whose text contains "Blocked Devices" (an enclosing div also
        /// matches, because InnerText includes children), then the rows of the first table inside
        /// it that is not the enable/disable table.
        /// </summary>
        private List<DeviceDetails> DoRestrictions()
        {
            var request = new RestRequest("/managed_devices.asp", Method.GET);
            var response = Client.Execute(request);

            if (response.Content.Contains("loginPassword"))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(response.Content);

            var devices = new List<DeviceDetails>();
            var tables = htmlDoc.DocumentNode
                .Descendants("div").Where(input => input.InnerText.Contains("Blocked Devices")).FirstOrDefault()
                ?.Descendants("table").Where(input => !input.InnerText.Contains("Enable Managed Devices"))
                .Select(input => input.Descendants("tr"))
                .FirstOrDefault();

            // Null when either the div or a qualifying table is absent, giving an empty list.
            if (tables == null)
            {
                return devices;
            }

            foreach (var tr in tables)
            {
                try
                {
                    var cols = tr.Descendants("td");
                    if (cols.Count() == 0)
                    {
                        continue;
                    }

                    // Cell layout per row: 0 name, 1 MAC, 2 schedule text, 3 HTML holding the
                    // storage segment. Splitting that HTML on single quotes makes the odd indexes
                    // the quoted values, so index 7 is the fourth quoted value. A row with too few
                    // cells or quotes throws and only that row is skipped.
                    var r = cols.ToList();
                    var name = r[0].InnerText;
                    var mac = r[1].InnerText;
                    var schedule = r[2].InnerText;
                    var vmStorageSegment = r[3].InnerHtml.ToString().Split('\'')[7];
                    var buttons = r[4].InnerHtml;

                    // "Always" marks a permanent block; any other text is parsed as a time window,
                    // and such devices are stored as not blocked but scheduled.
                    if (schedule.Contains("Always"))
                    {
                        var rd = new DeviceDetails
                        {
                            DeviceName = name,
                            MacAddress = mac,
                            Blocked = true,
                            RestrictMode = RestrictMode.Block,
                            VmStorageSegment= vmStorageSegment
                        };
                        devices.Add(rd);
                    }
                    else
                    {
                        var scheduleObject = ScheduleGetFromText(schedule);
                        // The schedule is named by MAC, since the page gives it no name of its
                        // own.
                        scheduleObject.Name = mac;

                        var rd = new DeviceDetails
                        {
                            DeviceName = name,
                            MacAddress = mac,
                            Blocked = false,
                            RestrictMode = RestrictMode.Schedule,
                            VmStorageSegment = vmStorageSegment,
                            ScheduleAssigned = scheduleObject
                        };

                        devices.Add(rd);
                    }
                }
                catch (Exception e)
                {
                }
            }

            return devices;
        }

        /// <summary>
        /// Splits the schedule text on spaces: part 0 is the start time and part 2 the end time, so
        /// text shaped like "9:00AM - 5:00PM ..." gives "9:00AM" and "5:00PM"; days come from
        /// Common.GetDaysOfWeekFromStringArray over all parts. Fewer than three parts throws, which
        /// DoRestrictions catches per row. Enabled is always set to true.
        /// </summary>
        Schedule ScheduleGetFromText(string text)
        {
            List<string> parts = text.Split(' ').ToList();            
            var day = Common.GetDaysOfWeekFromStringArray(parts);

            var startTime = Common.GetTimeTimespanAmPm(parts[0]);
            var endTime = Common.GetTimeTimespanAmPm(parts[2]);

            return new Schedule
            {
                Enabled = true,
                EndTime = endTime,
                StartTime = startTime,
                Days = day,
            };
        }

        public void BlockAll(bool block)
        {

        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            DoBlockDevice(blockDevice, block);
        }

        /// <summary>
        /// Unblocking does not simply delete: if the device still carries an enabled schedule it is
        /// re-posted as scheduled, otherwise its entry is removed. ScheduleAssigned must therefore
        /// be set when block is false.
        /// </summary>
        void DoBlockDevice(DeviceDetails device, bool block)
        {
            if (block)
            {
                DoBlockDevice(device);
            }
            else
            {
                if (device.ScheduleAssigned.Enabled)
                {
                    DoScheduleDevice(device);
                }
                else
                {
                    DoUnrestrictDevice(device);
                }
            }
        }

        /// <summary>
        /// Looks up the router's current entry by MAC, comparing upper-cased strings. An existing
        /// block means nothing is sent; an existing schedule is deleted first so the new block
        /// entry does not sit beside it.
        /// </summary>
        void DoBlockDevice(DeviceDetails device)
        {
            var devaiceInfo = DoRestrictions().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devaiceInfo != null)
            {
                if (devaiceInfo.RestrictMode == RestrictMode.Schedule)
                {
                    DoUnrestrictDeviceFreshInex(devaiceInfo);
                }
                else if (devaiceInfo.RestrictMode == RestrictMode.Block)
                {
                    return;
                }
            }

            var request = new RestRequest("/goform/managed_devices_add_computer_blocked", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("saveManagedDevice", "custom");
            // The entry name sent to the router is the MAC itself, so entries read back by
            // DoRestrictions carry the MAC in both name and MAC columns.
            request.AddParameter("custom_name", device.MacAddress);
            request.AddParameter("custom_mac", device.MacAddress);
            request.AddParameter("block", "yes");

            var response = Client.Execute(request);
            // If the post came back as the login form, the block is sent once more after logging
            // in.
            if (response.Content.Contains("loginPassword"))
            {
                Login();
                response = Client.Execute(request);
            }

            var statusCode = response.StatusCode;
        }

        /// <summary>
        /// Deleting needs the storage segment read from the page, not the MAC, so the list is
        /// fetched fresh; a MAC with no entry sends no request.
        /// </summary>
        void DoUnrestrictDevice(DeviceDetails device)
        {
            var devaiceInfo = DoRestrictions().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devaiceInfo == null)
            {
                return;
            }

            var request = new RestRequest("/goform/managed_devices", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("deleteManagedDevice", devaiceInfo.VmStorageSegment);

            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
        }

        /// <summary>
        /// Deletes by the segment already held on the passed object, which must come from a recent
        /// DoRestrictions read for the delete to match.
        /// </summary>
        void DoUnrestrictDeviceFreshInex(DeviceDetails device)
        {
            var request = new RestRequest("/goform/managed_devices", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("deleteManagedDevice", device.VmStorageSegment);

            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
        }

        /// <summary>
        /// Any existing entry for the MAC, blocked or scheduled, is deleted first, then a new entry
        /// with block=no is posted with the time window and days from device.ScheduleAssigned.
        /// </summary>
        void DoScheduleDevice(DeviceDetails device)
        {
            var devaiceInfo = DoRestrictions().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devaiceInfo != null)
            {
                DoUnrestrictDeviceFreshInex(devaiceInfo);
            }

            var request = new RestRequest("/goform/managed_devices_add_computer_blocked", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("saveManagedDevice", "custom");
            request.AddParameter("custom_name", device.MacAddress);
            request.AddParameter("custom_mac", device.MacAddress);
            request.AddParameter("block", "no");

            // Each TimeSpan is added to today's midnight only to format it as 12-hour time.
            // Example: StartTime 13:30 gives hour "01", minute "30", "PM"; 00:00 gives "12", "00",
            // "AM". Invariant culture keeps the marker as AM/PM.
            var startTime = DateTime.Today.Add(device.ScheduleAssigned.StartTime);
            var endTime = DateTime.Today.Add(device.ScheduleAssigned.EndTime);

            request.AddParameter("time_start_hour", startTime.ToString("hh"));
            request.AddParameter("time_start_minute", startTime.ToString("mm"));
            request.AddParameter("time_start_ampm", startTime.ToString("tt", CultureInfo.InvariantCulture).ToUpper());

            request.AddParameter("time_end_hour", endTime.ToString("hh"));
            request.AddParameter("time_end_minute", endTime.ToString("mm"));
            request.AddParameter("time_end_ampm", endTime.ToString("tt", CultureInfo.InvariantCulture).ToUpper());

            // One form field per day flag set in Days; days not set send no field at all.
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                request.AddParameter("weekday_monday", "Monday");
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                request.AddParameter("weekday_tuesday", "Tuesday");
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                request.AddParameter("weekday_wednesday", "Wednesday");
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                request.AddParameter("weekday_thursday", "Thursday");
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                request.AddParameter("weekday_friday", "Friday");
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                request.AddParameter("weekday_saturday", "Saturday");
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                request.AddParameter("weekday_sunday", "Sunday");

            // The status code is read but not checked.
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Dispatches on mode; any mode other than Block, Schedule or Unrestrict sends nothing.
        /// </summary>
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoBlockDevice(device);
                    break;

                case RestrictMode.Schedule:
                    DoScheduleDevice(device);
                    break;

                case RestrictMode.Unrestrict:
                    DoUnrestrictDevice(device);
                    break;
            }
        }

        /// <summary>
        /// Devices are handled one after another, and each call reads the managed-devices page
        /// again, so N devices cost at least N page reads plus the posts.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
            {
                Restrict(device, restrictMode);
            }            
        }

        

        #endregion

        #region Factory Reset and Reboot
        /// <summary>
        /// FactoryReset
        /// </summary>
        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }
        #endregion

        #region Routers control
        public bool Reboot()
        {
            return false;
        }
        #endregion

        #region Address Reservation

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
        #endregion

        #region Firewall Rules


        /// <summary>
        /// FirewallRulesBlockAll
        /// </summary>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }
        #endregion

        #region Schedule management

        /// <summary>
        /// No request is sent; a schedule only reaches the router when it is assigned to a device.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            // Hands back the list held in AppData itself rather than one read from the router.
            return AppData.Schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            // Schedules exist on the router only inside per-device entries, so deleting one means
            // removing the entry of every known device whose assigned schedule has this Id.
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            foreach (var device in devices.ToList())
            {
                DoUnrestrictDevice(device);
            }

            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            // DoScheduleDevice reads times and days from each device's own ScheduleAssigned, not
            // from the schedule argument, so updated values reach the router only if those objects
            // already hold them.
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            foreach (var device in devices.ToList())
            {
                DoScheduleDevice(device);
            }

            return true;
        }
       
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            // Read from the router each call; every returned schedule is named by the device MAC
            // and marked enabled.
            return DoRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                // Overwrites the schedule on each passed device object before posting it.
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }

            return true;
        }

        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }
            else
            {
                DoUnrestrictDevice(device);
            }
            return true;
        }

        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // Matches devices by schedule Id from AppData; enabling re-posts each device's entry
            // and disabling removes it, so nothing is kept on the router for a disabled schedule.
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                foreach (var device in devices)
                {
                    DoScheduleDevice(device);
                }
            }
            else
            {
                foreach (var device in devices)
                {
                    DoUnrestrictDevice(device);
                }
            }

            return true;
        }
        

        /// <summary>
        /// Reads the router's scheduled entries and matches by upper-cased MAC. Because
        /// ScheduleGetFromText always sets Enabled to true, this returns true whenever the router
        /// holds a scheduled entry for the MAC, and false when it holds none.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var restricted = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (restricted == null)
            {
                return false;
            }

            if (restricted.Count() == 0)
            {
                return false;
            }

            try
            {
                return restricted.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception e)
            {
                return false;
            }            
        }

        #endregion

        #region Service Blacklisting

        public bool SchedulesApply()
        {
            return false;
        }
        #endregion

        #region General / special

        public bool DeviceRemove(List<DeviceDetails> devices)
        {                       
                return false;
        }
        #endregion

        public bool IsBlockAllEnabled()
        {
            return false;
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
