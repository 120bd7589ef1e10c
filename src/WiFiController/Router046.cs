/*
 * Drives a cable router's web admin pages over HTTP so the app can log in, list the devices on the
 * LAN, read Wi-Fi settings and block devices through the router's MAC filter list. Every request
 * goes through one RestSharp client bound to the router's IP. Each read fetches an .asp page and
 * scrapes it with HtmlAgilityPack by matching label text and fixed child positions. Blocking posts
 * to the MAC filter form: an add sends the MAC, while a removal sends the list index that
 * getBlockedDevices read from the filter page. Parse failures in most readers are caught, so
 * callers get empty or partly filled results instead of exceptions.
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

namespace WifiController
{
    public class Router046 : IControllerInterface
    {
        /// <summary>
        /// Shared state: RouterDetails supplies the IP and admin credentials, and this class writes
        /// the blocking mode, the default-credential flag, the firmware text and the model fields
        /// into it.
        /// </summary>
        public AppData AppData { get; set; }
        public string Token { get; set; }
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        /// <summary>
        /// Built once in Init from the IP held at construction time, so a later change to
        /// RouterDetails.IpAddress does not redirect requests unless a new client is built.
        /// </summary>
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }


        /// <summary>
        /// Init reads AppData.RouterDetails at once, so appData and its RouterDetails must not be
        /// null.
        /// </summary>
        public Router046(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Tells callers that blocking works through the router's MAC filter, one device at a
            // time.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // Plain http with only the IP as base URL; each request adds its own page path.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            // No model-specific details are reported; the result is an empty string.
            return "";
        }


        /// <summary>
        /// Overwrites any stored credentials with admin/admin before trying them, so after a
        /// failure RouterDetails still holds admin/admin until the caller supplies the real ones.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin";
            if (loginRouter())
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.RequireUsernamePassword;
        }

        public LoginResult Login()
        {
            // Uses whatever credentials RouterDetails holds now, and any failure, whether a
            // non-200 status or the login prompt coming back, is reported as a mismatch.
            if (loginRouter()) return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        private bool loginRouter()
        {
            // Posts the credentials as a urlencoded form to the login handler.
            var req = new RestRequest("/goform/login", Method.POST);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("loginUsername", AppData.RouterDetails.AdminUsername);
            req.AddParameter("loginPassword", AppData.RouterDetails.AdminPassword);
            var resp = Client.Execute(req);
            if (resp.StatusCode != HttpStatusCode.OK) return false;
            // A 200 reply whose body still holds the login prompt counts as a rejected login, so
            // only a 200 without that text returns true.
            if (resp.Content.Contains("Please enter username and password to login"))
                return false;
            return true;
        }

        public void Logout()
        {
            // The reply status is read but does not affect anything; Logout reports no result.
            var req = new RestRequest("/logout.asp", Method.GET);
            var resp = Client.Execute(req);
            var respCode = resp.StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// No work is done at launch for this router.
        /// </summary>
        public void SyncLaunch()
        {
        }

        public void SyncSetupWizardComplete()
        {
            // The new-device scan runs first, then the filter list is read; neither returned list
            // is kept here.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // Only the firmware and model fields are refreshed on sync.
            RouterVersionInfo();
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Finds the first table whose text mentions "MAC Address" and turns each data row into a
        /// device; when no such table exists the null-coalescing falls back to an empty sequence
        /// and an empty list comes back.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var checkedDevices = new List<DeviceDetails>();
            var req = new RestRequest("/RgLanUser.asp", Method.GET);
            var resp = Client.Execute(req);
            // A failed page load yields an empty list, not an error.
            if (resp.StatusCode != HttpStatusCode.OK) return checkedDevices;
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(resp.Content);

            foreach (HtmlNode table in doc.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("MAC Address")).FirstOrDefault()?.Descendants("tr") ?? Enumerable.Empty<HtmlNode>())
            {
                // The header row also contains "MAC Address", so this skips it and keeps only data
                // rows.
                if (table.InnerText.Contains("MAC Address")) continue;
                // Column 0 is read as both MAC and name, column 1 as the IP and column 5 as the
                // link type; a row with fewer child nodes throws, and no catch surrounds this
                // loop.
                var newDevice = new DeviceDetails()
                {
                    MacAddress = table.ChildNodes[0].InnerText,
                    DeviceIpAddress = table.ChildNodes[1].InnerText,
                    DeviceName = table.ChildNodes[0].InnerText,
                    WireType = table.ChildNodes[5].InnerText == "Ethernet" ? WireType.Wired : WireType.Wireless
                };
                checkedDevices.Add(newDevice);
            }
            return checkedDevices;
        }

        /// <summary>
        /// Reads the MAC filter page and returns one blocked device per entry, each with the
        /// router's own list index so removeMacFiltereering can address it.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            var req = new RestRequest("/RgMacFiltering.asp", Method.GET);
            var resp = Client.Execute(req);
            if (resp.StatusCode != HttpStatusCode.OK) return new List<DeviceDetails>();

            var blockedDevices = new List<DeviceDetails>();
            // Any missing node, or an option value that does not parse, throws into the empty
            // catch, so the caller gets whatever entries were added before the failure.
            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(resp.Content);
                // Walks three nested first tables, then the first tbody, then fixed child
                // positions (ChildNodes counts whitespace text nodes too) down to the children of
                // the select that holds the filter list.
                var getOptionsValue = doc.DocumentNode.Descendants("table").FirstOrDefault().Descendants("table").FirstOrDefault().Descendants("table").FirstOrDefault().Descendants("tbody").FirstOrDefault().ChildNodes[3].ChildNodes[1].FirstChild.ChildNodes;
                // In that select the MACs appear as text nodes beside the option elements, so the
                // i-th text node is paired with the i-th option below.
                var macs = getOptionsValue.Where(m => m.Name == "#text");
                var options = getOptionsValue.Where(m => m.Name == "option");
                for (var i = 0; i < macs.Count(); i++)
                {
                    var mac = macs.ElementAt(i).InnerText;
                    // Strips the tag text to leave the number, for example <option value="3">
                    // becomes "3"> then "3" then 3.
                    var index = int.Parse(options.ElementAt(i).OuterHtml.Replace("<option value=", "").Replace(">", "").Replace("\\", "")
                        .Replace("\"", ""));
                    var device = new DeviceDetails()
                    {
                        MacAddress = mac,
                        Blocked = true,
                        RestrictMode = RestrictMode.Block,
                        Vm2Index = index
                    };
                    blockedDevices.Add(device);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return blockedDevices;
        }

        /// <summary>
        /// A fixed value; the router is not queried.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        /// <summary>
        /// A fixed value; the router is not queried.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        /// <summary>
        /// The requested mode is not sent to the router.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }

        /// <summary>
        /// Sends the add at once with no duplicate check; BlockDevice is the caller that checks the
        /// current list first.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            addMacFiltering(addDevice);
        }

        /// <summary>
        /// The list overload sends nothing to the router.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            removeMacFiltereering(removeDevice);
        }


        /// <summary>
        /// Posts the MAC with action 1 to the filter form; the status is read but not returned, so
        /// a caller learns the outcome only by rereading the list.
        /// </summary>
        private void addMacFiltering(DeviceDetails addDevice)
        {
            var req = new RestRequest("/goform/RgMacFiltering", Method.POST);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("NewMacFilter", addDevice.MacAddress);
            req.AddParameter("MacFilterAction", (int)1);
            var resp = Client.Execute(req);
            var respCode = resp.StatusCode;
        }

        /// <summary>
        /// Removal addresses the entry by its router list index (Vm2Index) with action 2 and an
        /// empty MAC field, so Vm2Index must come from a recent getBlockedDevices read.
        /// </summary>
        private void removeMacFiltereering(DeviceDetails removeDevice)
        {
            var req = new RestRequest("/goform/RgMacFiltering", Method.POST);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("NewMacFilter", "");
            req.AddParameter("MacFilterList", removeDevice.Vm2Index);
            req.AddParameter("MacFilterAction", (int)2);
            var resp = Client.Execute(req);
            var respCode = resp.StatusCode;
        }

        /// <summary>
        /// Sends nothing to the router.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Turns spaces into hyphens, then strips each listed character in turn; for example "Kid's
        /// Phone #2" becomes "Kid's-Phone-#2" and then "Kids-Phone-2". Hyphens, underscores,
        /// backslashes and "}" are not in the list and so stay. A null name throws on the first
        /// Replace.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string>()
            {
                {"\'"}, {"\""}, {"~"}, {"!"}, {"@"}, {"#"}, {"$"}, {"%"}, {"^"}, {"&"}, {"*"}, {"("}, {")"}, {"="}, {"+"},
                {"["}, {"]"}, {"{"}, {"|"}, {";"}, {":"}, {"\'"}, {","}, {"."}, {"<"}, {">"}, {"/"}, {"?"},
            }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }


        /// <inheritdoc />
        /// <summary>
        /// Refresh the data stored in Router Details
        /// </summary>
        /// <returns></returns>
        public RouterStatus RouterStatusUpdate()
        {
            // Returns Online without any request to the router.
            return RouterStatus.Online;
        }

        /// <inheritdoc />
        /// <summary>
        /// Returns the Routers Online Status on the internet.
        /// </summary>
        /// <returns><see cref="T:WiFiController.Models.RouterDetection.RouterStatus" />The status.</returns>
        public RouterStatus RouterOnlineStatus()
        {
            // Passes through GetOnlineStatus to getDeviceInfo, which returns Online without any
            // request to the router.
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        private RouterStatus getDeviceInfo()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            getDeviceVerInfo();
        }

        /// <summary>
        /// Fetches the status page, finds the table row labelled "Firmware version" and keeps the
        /// text after that label with newlines removed and trimmed; for example "Firmware version
        /// abc\n" gives "abc".
        /// </summary>
        private void getDeviceVerInfo()
        {
            var req = new RestRequest("/index.asp", Method.GET);
            var resp = Client.Execute(req);
            // On a non-200 reply none of the fields below are written, the model fields included.
            if (resp.StatusCode != HttpStatusCode.OK) return;
            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(resp.Content);
                // Any missing table or row, or a row without the label followed by a space, throws
                // into the catch and leaves FwVersion as it was.
                var sw_vTable = doc.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("Firmware version")).FirstOrDefault().Descendants("tr").Where(hwV => hwV.InnerText.Contains("Firmware version")).FirstOrDefault().InnerText.Split(new string[] { "Firmware version " }, StringSplitOptions.None)[1].Replace("\n", "").Trim();
                AppData.RouterDetails.FwVersion = sw_vTable;
            }
            catch (Exception)
            {
                //ignore 
            }
            // Fixed model and hardware strings, written whenever the page loaded, even when the
            // firmware parse failed.
            AppData.RouterDetails.Model = "Zoom";
            AppData.RouterDetails.HwVersion = "5363";
        }

        /// <summary>
        /// Scans the radio page line by line and returns "5Ghz" on the first line with the "&gt;5
        /// Ghz&lt;" markup; if no line matches it returns "2.4Ghz", and a non-200 reply returns an
        /// empty string, which both callers treat like 2.4 GHz.
        /// </summary>
        private string GetWirelessRadioInfo()
        {
            var req = new RestRequest("/wlanRadio.asp", Method.GET);
            var resp = Client.Execute(req);
            if (resp.StatusCode != HttpStatusCode.OK) return "";
            using (StringReader reader = new StringReader(resp.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(">5 Ghz<")) return "5Ghz";
                }
            }
            return "2.4Ghz";
        }

        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            // Picks the display name from the radio band; Enabled is set to true here and is never
            // read from the page.
            var netName = GetWirelessRadioInfo() == "5Ghz" ? "Primary 5GHz" : "Primary 2.4GHz";
            var net = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true,
                Name =  netName

            };
            var req = new RestRequest("/wlanPrimaryNetwork.asp", Method.GET);
            var resp = Client.Execute(req);
            // A failed page load still returns the one network with its name and band but no SSID
            // or passphrase.
            if (resp.StatusCode != HttpStatusCode.OK) return new List<WirelessNetwork>() { net };
            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(resp.Content);
                // Takes the first table mentioning "Network Name", then fixed child positions
                // (text nodes included) to reach the settings rows.
                foreach (var table in doc.DocumentNode.Descendants("table").Where(m => m.InnerText.Contains("Network Name")).FirstOrDefault().ChildNodes[3].ChildNodes[0].Descendants("tr").Select(tr => tr).ToArray())
                {
                    if (table.InnerText != null)
                    {
                        // Because of the else-if, a row whose text holds both labels sets only the
                        // SSID.
                        if (table.InnerText.Contains("Network Name (SSID)"))
                        {
                            var ssidHtml = table.InnerHtml;
                            var ssid = new HtmlDocument();
                            ssid.LoadHtml(ssidHtml);
                            // Takes the value attribute of the row's first input; if that input
                            // has no value attribute the access throws, the catch ends parsing,
                            // and later rows are skipped.
                            var ssidValue = ssid.DocumentNode.Descendants("input").Select(input => input.Attributes["value"].Value);
                            net.Ssid = ssidValue.FirstOrDefault();
                        }
                        else if (table.InnerText.Contains("WPA Pre-Shared Key"))
                        {
                            var passHtml = table.InnerHtml;
                            var pass = new HtmlDocument();
                            pass.LoadHtml(passHtml);
                            var passValue = pass.DocumentNode.Descendants("input").Select(input => input.Attributes["value"].Value);
                            net.Passphrase = passValue.FirstOrDefault();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return new List<WirelessNetwork>() { net };
        }

        /// <summary>
        /// Mirrors the primary reader on the guest page, but uses the first table on the page and
        /// also reads the on/off state; the name uses the same "Primary" band text as the primary
        /// network.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkGuest()
        {
            var netName = GetWirelessRadioInfo() == "5Ghz" ? "Primary 5GHz" : "Primary 2.4GHz";
            var net = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Guest,
                Name = netName

            };
            var req = new RestRequest("/wlanGuestNetwork.asp", Method.GET);
            var resp = Client.Execute(req);
            // On a non-200 reply the network comes back without SSID, passphrase or an Enabled
            // value set here.
            if (resp.StatusCode != HttpStatusCode.OK) return new List<WirelessNetwork>() { net };
            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(resp.Content);
                var tableValue = doc.DocumentNode.Descendants("table").FirstOrDefault().Descendants("tr").Select(tr => tr).ToArray();
                foreach (var table in tableValue)
                {
                    if (table.InnerText != null)
                    {
                        if (table.InnerText.Contains("Network Name (SSID)"))
                        {
                            var html = table.InnerHtml;
                            HtmlDocument ssid = new HtmlDocument();
                            ssid.LoadHtml(html);
                            var ssidValue = ssid.DocumentNode.Descendants("input").Select(input => input.Attributes["value"].Value);
                            net.Ssid = ssidValue.FirstOrDefault();
                        }
                        else if (table.InnerText.Contains("WPA Pre-Shared Key"))
                        {
                            var html = table.InnerHtml;
                            HtmlDocument pass = new HtmlDocument();
                            pass.LoadHtml(html);
                            var passValue = pass.DocumentNode.Descendants("input").Select(input => input.Attributes["value"].Value);
                            net.Passphrase = passValue.FirstOrDefault();
                        }
                        else if (table.InnerText.Contains("Guest NetworkDisabledEnabled"))
                        {
                            // Enabled is true only when the Enabled option carries an empty
                            // selected attribute written exactly as selected="" before its text;
                            // any other markup counts as disabled.
                            if (table.InnerHtml.Contains("selected=\"\">Enabled<"))
                            {
                                net.Enabled = true;
                            }
                            else
                            {
                                net.Enabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return new List<WirelessNetwork>() { net };
        }

        /// <summary>
        /// Returns the primary network first and the guest network second; each reader fetches the
        /// radio page again, so this makes four requests.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var nets = new List<WirelessNetwork>();
            nets.AddRange(GetWirelessNetworkPrimary());
            nets.AddRange(GetWirelessNetworkGuest());
            return nets;
        }

        /// <summary>
        /// Restrictions are the MAC filter entries, each marked Blocked with RestrictMode.Block.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return getBlockedDevices();
        }

        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // The current filter list is read first so that duplicates can be skipped and the
            // removal index looked up.
            var blockedDevices = getBlockedDevices();
            if (block)
            {
                // Contains compares with DeviceDetails.Equals, so whether a device counts as
                // already listed depends on how that type defines equality.
                if (blockedDevices.Contains(blockDevice))
                {
                    return;
                }
                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                if (!blockedDevices.Contains(blockDevice)) return;
                // The caller's device may not hold the router's index, so it is copied from the
                // listed entry with the same MAC before the removal posts it.
                blockDevice.Vm2Index = blockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).Vm2Index;
                WifiMacFilteringRemoveDevice(blockDevice);
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// No request is sent; the reset must be done by hand using RouterFactoryResetInstructions.
        /// </summary>
        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        public string RouterFactoryResetInstructions()
        {
            // Fixed text shown to the user; no router data goes into it.
            var instructions = "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
            return instructions;
        }

        public string RouterCredentialsInstructions()
        {
            var instructions =
                "Enter the Router Admin Settings password and press Return\nNOTE: This is NOT the Wifi Password!\n";
            return instructions;
        }


        /// <summary>
        /// Returns false without any request; a reboot is not done for this router.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// Address reservation is not read from the router; an empty list comes back.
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

        /// <summary>
        /// No firewall rule is sent; false is returned for each of these firewall calls.
        /// </summary>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }

        /// <summary>
        /// Schedule calls here send nothing to the router and return false or an empty list.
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
        /// Restriction modes other than the MAC filter blocking in BlockDevice send nothing to the
        /// router.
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
        /// The router's event log is not read; an empty list comes back.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }
        /// <summary>
        /// Reports false without reading the guest page; GetWirelessNetworks is the method that
        /// parses the guest state.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }
        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }
        /// <summary>
        /// Service blacklist calls send nothing and return false or an empty list.
        /// </summary>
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
        /// <summary>
        /// Prioritization calls send nothing to the router and return false.
        /// </summary>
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
        /// No traffic counters are read; an empty list comes back.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
