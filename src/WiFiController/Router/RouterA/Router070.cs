/*
 * Router070 drives a router's web admin pages over HTTP, reusing one RestClient and a cookie
 * container. DoLogin builds a Basic Authorization value, stores it in Token and sends it with
 * every later request. Connected devices are parsed from the onlinelist line of
 * client_function.js. Blocking reads ParentalControl.asp's MULTIFILTER variables, which are
 * parallel '>'-separated lists aligned by position, and writes the whole set back in one form
 * post. Model and firmware come from state.js through SyncRouter, and the post sends them back.
 * Many interface members return fixed values without contacting the router, and several throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using RestSharp;
using RestSharp.Serialization.Xml;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;
using System.Xml.Serialization;

namespace WiFiController.Router.RouterA
{
    /// <summary>
    /// Has no fields or logic; constructing it does nothing.
    /// </summary>
    public class ControllerAsusDtos
    {
        public ControllerAsusDtos()
        {
        }
    }

    /// <summary>
    /// Flat record of per-device values, every one kept as a string, so no parsing or range checks
    /// apply to it.
    /// </summary>
    public class AsusDevice
    {
        public string type { get; set; }
        public string defaultType { get; set; }
        public string name { get; set; }
        public string nickName { get; set; }
        public string ip { get; set; }
        public string mac { get; set; }
        public string from { get; set; }
        public string macRepeat { get; set; }
        public string isGateway { get; set; }
        public string isWebServer { get; set; }
        public string isPrinter { get; set; }
        public string isITunes { get; set; }
        public string dpiType { get; set; }
        public string dpiDevice { get; set; }
        public string vendor { get; set; }
        public string isWL { get; set; }
        public string isOnline { get; set; }
        public string ssid { get; set; }
        public string isLogin { get; set; }
        public string opMode { get; set; }
        public string rssi { get; set; }
        public string curTx { get; set; }
        public string curRx { get; set; }
        public string totalTx { get; set; }
        public string totalRx { get; set; }
        public string wlConnectTime { get; set; }
        public string ipMethod { get; set; }
        public string group { get; set; }
        public string callback { get; set; }
        public string keeparp { get; set; }
        public string qosLevel { get; set; }
        public string wtfast { get; set; }
        public string internetMode { get; set; }
        public string internetState{ get; set; }

    }

    public class Router070 : IControllerInterface
    {
        /// <summary>
        /// Bound to the router's IP address when Init runs; every request in this class goes
        /// through it, sharing one cookie container.
        /// </summary>
        public RestClient Client { get; set; }
        /// <summary>
        /// Holds "Basic " plus the base64 credentials. DoLogin sets it, and it stays unset until
        /// the first login attempt.
        /// </summary>
        private string Token {get;set;}
        public AppData AppData { get; set; }

        /// <summary>
        /// Init runs here, so AppData.RouterDetails, including IpAddress, must already be filled in
        /// before this router object is built.
        /// </summary>
        public Router070(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Tells the rest of the app that blocking works through the MAC filter and that
            // devices can be blocked one at a time.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            Client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
            // Lets cookies the router sets on one response be sent back on later requests through
            // this client.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Always asks for a password, so a caller collects credentials before calling Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.RequirePassword;
        }

        /// <summary>
        /// DoLogin gives only true or false, so a network error, an exception and a wrong password
        /// all come back as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult()
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }
            return new LoginResult()
            {
                LoginResultStatus = LoginResultStatus.LoginFailMismatch
            };
        }

        /// <summary>
        /// Login runs in three requests: a plain GET of the root page, the same GET with the
        /// Authorization header, then a GET of the redirect target found in that page. It succeeds
        /// only if both authorized requests return 200 and a redirect is found.
        /// </summary>
        private bool DoLogin()
        {
            try
            {

                // The response to this unauthenticated request is replaced before anything reads
                // it; any cookies it sets remain in the client's container.
                var request = new RestRequest("/", Method.GET, DataFormat.Xml);
                var response = Client.Execute(request);

                // Example: username "user" and password "pass" give "user:pass", whose UTF-8 bytes
                // encode to "dXNlcjpwYXNz", so Token becomes "Basic dXNlcjpwYXNz".
                var authorization = $"{AppData.RouterDetails.AdminUsername}:{AppData.RouterDetails.AdminPassword}";
                authorization = Convert.ToBase64String(Encoding.UTF8.GetBytes(authorization));
                Token = $"Basic {authorization}";


                request = new RestRequest("/", Method.GET, DataFormat.Xml);
                request.AddHeader("Authorization", Token);
                response = Client.Execute(request);

                // Any status other than 200, including 401 for rejected credentials, ends login as
                // a failure.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

                // Each line containing location.href is split on double quotes and element 1
                // taken, so a line like location.href = "/page.asp"; yields /page.asp. Targets
                // containing "wizard" are skipped and the scan moves to the next line; the first
                // other target wins.
                var redirect = "";
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("location.href"))
                        {
                            // A matching line with no double quote makes index 1 out of range; the
                            // exception reaches the outer catch and login returns false.
                            var l = line.Split('"')[1];
                            if (!l.Contains("wizard"))
                            {
                                redirect = l;
                                break;
                            }
                            
                        }
                    }
                }

                // No usable redirect means login fails even though the credentials were accepted.
                if (string.IsNullOrEmpty(redirect))
                {
                    return false;
                }

                request = new RestRequest(redirect, Method.GET, DataFormat.Xml);
                request.AddHeader("Authorization", Token);
                response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }


                return true;

            }
            catch (Exception e)
            {
                // Every exception during the three requests or the parsing ends here as a failed
                // login.
                return false;
            }
        }

        /// <summary>
        /// The status of the logout response is not checked, and Token and cookies are kept, so a
        /// later request can still send the old header.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/cgi-bin/Logout.asp", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return Common.GetRouterFormattedDeviceName(deviceName);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return DoConnectedDevices();
        }

        /// <summary>
        /// Returns an empty list when the page does not come back as 200 or has no onlinelist line.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevices()
        {
            var devDetailsList = new List<DeviceDetails>();

            var request = new RestRequest("/client_function.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/index2.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            var response = Client.Execute(request);
            // A 401 triggers Login and a single retry of the same request object. Login's result
            // is not checked; the retry's status decides as before.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The text between the first pair of single quotes is split on '<' into
                        // records, and each record on '>' into IP, MAC, name and type. Example:
                        // '<A>B>C>6' gives an empty entry, which is skipped, then A>B>C>6, so IP
                        // A, MAC B, name C, and type "6" makes it Wireless; any other type is
                        // Wired.
                        if (line.Contains("onlinelist:"))
                        {
                            try
                            {
                                var devices = line.Split('\'')[1].Split('<');
                                foreach (var device in devices)
                                {
                                    try
                                    {
                                        if (string.IsNullOrEmpty(device))
                                        {
                                            continue;
                                        }

                                        // A record with fewer than four fields throws on indexing
                                        // and is dropped by the inner catch; the remaining records
                                        // are still read.
                                        var details = device.Split('>');

                                        var temp = new DeviceDetails()
                                        {
                                            WireType = details[3] == "6" ? WireType.Wireless : WireType.Wired,
                                            DeviceIpAddress = details[0],
                                            DeviceIpV6Address = "",
                                            MacAddress = details[1],
                                            DeviceName = details[2],
                                            Connected = true
                                        };

                                        devDetailsList.Add(temp);

                                    }
                                    catch (Exception e)
                                    {

                                    }
                                }
                                // Only the first onlinelist line is used. An error in the outer
                                // split also stops the scan, keeping any devices already added.
                                break;
                            }
                            catch (Exception e)
                            {
                                break;
                            }
                        }
                    }
                }

            }

            return devDetailsList;

        }

        public void SyncLaunch()
        {

        }

        /// <summary>
        /// Both sync entry points scan and then fetch the blocked list; the lists they return are
        /// discarded here.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncDevices()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes Model and FwVersion in RouterDetails. MacFilteringUpdateDevice sends both of
        /// them in its form post.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        #region Devices


        /// <summary>
        /// The true argument is passed on to AppData's merge unchanged; the list returned is what
        /// that merge gives back.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var onlineDevices = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(onlineDevices, true);
        }

        #endregion

        #region Wifi

        /// <summary>
        /// The Wi-Fi MAC filter members make no request: they report success or Disabled, do
        /// nothing, or return an empty list, since blocking here goes through the parental control
        /// list.
        /// </summary>
        public bool WifiMacFilteringInitialize()
        {
            return true;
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

        #endregion


        /// <summary>
        /// Rebuilds the router's filter entries from four JavaScript variables on
        /// ParentalControl.asp. Each variable must sit on its own line, and the values are matched
        /// by position. Entries come back whether blocked or not, and the list is empty when the
        /// page is not 200.
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {

            var devDetailsList = new List<DeviceDetails>();

            var request = new RestRequest("/cgi-bin/ParentalControl.asp", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/Advanced_ACL_Content.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {

                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;


                    // These collect values from separate lines so they can be joined to the MAC
                    // entries by index after the scan.
                    List<bool> blockList = new List<bool>();
                    List<string> schedulesList = new List<string>();
                    List<string> namesList = new List<string>();

                    while ((line = reader.ReadLine()) != null)
                    {
                        // Each non-empty '>'-separated value becomes true only if it equals
                        // "Enabled". Example: 'Enabled>Disabled' gives [true, false].
                        if (line.Contains("var MULTIFILTER_ENABLE = '"))
                        {
                            var devices = line.Split('\'')[1].Split('>');
                            foreach (var device in devices)
                            {
                                if (string.IsNullOrEmpty(device))
                                {
                                    continue;
                                }

                                blockList.Add(device == "Enabled");
                            }
                        }

                        // The blocked flag is read from blockList while this line is parsed, so it
                        // only matches when the MULTIFILTER_ENABLE line comes earlier in the page.
                        // A MAC with no matching flag falls into the catch and stays unblocked.
                        if (line.Contains("var MULTIFILTER_MAC = '"))
                        {
                            var devices = line.Split('\'')[1].Split('>');
                            var counter = 0;
                            foreach (var device in devices)
                            {
                                if (string.IsNullOrEmpty(device))
                                {
                                    continue;
                                }

                                var blocked = false;
                                try
                                {
                                    blocked = blockList[counter];
                                }
                                catch (Exception e)
                                {
                                    
                                }

                                var details = new DeviceDetails()
                                {
                                    MacAddress = device,
                                    Blocked = blocked,
                                    RestrictMode = blocked ? RestrictMode.Block : RestrictMode.Unrestrict
                                };

                                devDetailsList.Add(details);

                                counter++;
                            }
                        }

                        // Unlike the other lists, empty values are kept here, so 'a>>c' gives
                        // three names with an empty middle one, and positions still line up with
                        // the raw list.
                        if (line.Contains("var MULTIFILTER_DEVICENAME = '"))
                        {
                            namesList.AddRange(line.Split('\'')[1].Split('>'));
                        }

                        if (line.Contains("var MULTIFILTER_MACFILTER_DAYTIME = '"))
                        {
                            var devices = line.Split('\'')[1].Split('>');
                            foreach (var device in devices)
                            {
                                if (string.IsNullOrEmpty(device))
                                {
                                    continue;
                                }

                                schedulesList.Add(device);
                            }
                        }
                    }

                    // The i-th schedule string goes to the i-th MAC entry. It is stored in
                    // VmStorageSegment so MacFilteringUpdateDevice can send it back unchanged.
                    for (var i = 0; i < schedulesList.Count; i++)
                    {
                        devDetailsList[i].VmStorageSegment = schedulesList[i];
                    }

                    // Bounded by both counts, so extra names or extra devices are simply left
                    // unmatched.
                    for (var i = 0; i < namesList.Count && i < devDetailsList.Count; i++)
                    {
                        devDetailsList[i].DeviceName = namesList[i];
                    }
                }
            
            }

            return devDetailsList;

        }

        /// <summary>
        /// Builds the complete set of MULTIFILTER lists from macFilterList and posts it in one
        /// form. Each entry adds one value to every list, so all six strings have the same count.
        /// Unblocking leaves the device out; blocking appends it.
        /// </summary>
        public void MacFilteringUpdateDevice(DeviceDetails updateDevice, bool block, List<DeviceDetails> macFilterList)
        {

            var request = new RestRequest("/cgi-bin/ParentalControl.asp", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/ParentalControl.asp");
            request.AddHeader("Authorization", Token);

            var enable = "";
            var macs = "";
            var names = "";
            var schedule = "";
            var b = "";
            var c = "";

            // The schedule value sent for a newly blocked device.
            var unscheduled = "<";

            // Existing entries are copied in order with their current Blocked state, name and
            // schedule. Each entry gets a "0" in b and a single space in c so the LAN-to-WAN lists
            // keep the same length.
            foreach (var device in macFilterList)
            {
                if (!block)
                {
                    // MACs are compared after upper-casing, so "aa:bb" and "AA:BB" count as the
                    // same device; every matching entry is omitted.
                    if (device.MacAddress.ToUpper() == updateDevice.MacAddress.ToUpper())
                    {
                        continue;
                    }
                }
                enable += device.Blocked ? "Enabled>" : "Disabled>";
                macs += device.MacAddress + ">";
                names += device.DeviceName + ">";
                schedule += device.VmStorageSegment + ">";
                b += "0>";
                c += " >";
            }

            // Example: existing blocked entry X plus a new device N gives enable
            // "Enabled>Enabled>" and macs "X>N>" before trimming.
            if (block)
            {
                enable += "Enabled>";
                macs += updateDevice.MacAddress + ">";
                names += updateDevice.DeviceName + ">";
                schedule = schedule + unscheduled + ">";
                b += "0>";
                c += " >";
            }

            // Every non-empty string ends with '>', so dropping the last character removes only
            // the trailing separator: "Enabled>Disabled>" becomes "Enabled>Disabled". An empty
            // list stays an empty string.
            if (enable.Contains(">"))
            {
                enable = enable.Remove(enable.Length - 1);
            }

            if (macs.Contains(">"))
            {
                macs = macs.Remove(macs.Length - 1);
            }

            if (names.Contains(">"))
            {
                names = names.Remove(names.Length - 1);
            }

            if (schedule.Contains(">"))
            {
                schedule = schedule.Remove(schedule.Length - 1);
            }

            if (b.Contains(">"))
            {
                b = b.Remove(b.Length - 1);
            }

            if (c.Contains(">"))
            {
                c = c.Remove(c.Length - 1);
            }


            // Model is upper-cased, so it must already be set, normally by UpdateRouterInfo, and
            // the form carries the firmware read there too. The same c string is sent for DESC,
            // PORT and PROTO.
            request.AddParameter("productid", AppData.RouterDetails.Model.ToUpper());
            request.AddParameter("current_page", "/cgi-bin/ParentalControl.asp");
            request.AddParameter("next_page", "");
            request.AddParameter("next_host", "");
            request.AddParameter("modified", "0");
            request.AddParameter("action_wait", "5");
            request.AddParameter("action_mode", "apply");
            request.AddParameter("action_script", "restart_firewall");
            request.AddParameter("preferred_lang", "EN");
            request.AddParameter("firmver", AppData.RouterDetails.FwVersion);
            request.AddParameter("MULTIFILTER_ALL", "1");
            request.AddParameter("MULTIFILTER_ENABLE", enable);
            request.AddParameter("MULTIFILTER_MAC", macs);
            request.AddParameter("MULTIFILTER_DEVICENAME", names);
            request.AddParameter("MULTIFILTER_MACFILTER_DAYTIME", schedule);
            request.AddParameter("MULTIFILTER_LANTOWAN_ENABLE", b);
            request.AddParameter("MULTIFILTER_LANTOWAN_DESC", c);
            request.AddParameter("MULTIFILTER_LANTOWAN_PORT", c);
            request.AddParameter("MULTIFILTER_LANTOWAN_PROTO", c);
            request.AddParameter("editFlag", "1");
            request.AddParameter("PC_devicename", "");
            request.AddParameter("PC_mac", "");
            request.AddParameter("SaveFlag", "1");
            request.AddParameter("FAQ_input", "");

            // Apart from the 401 retry the response is ignored, so the caller gets no sign of
            // whether the router accepted the lists.
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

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
        /// Both status methods report Available without sending any request.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Available;
        }

        public void RouterVersionInfo()
        {
            UpdateRouterInfo();
        }

        /// <summary>
        /// Takes the first single-quoted text on the productid line as Model and on the
        /// current_firmver line as FwVersion. The status is not checked, and a variable that is not
        /// found leaves its old value in place.
        /// </summary>
        private void UpdateRouterInfo()
        {
            var request = new RestRequest("/state.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/index2.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en,he;q=0.9,en-AU;q=0.8");
            var response = Client.Execute(request);

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var productid = '"))
                    {
                        AppData.RouterDetails.Model = line.Split('\'')[1];
                    }

                    if (line.Contains("var current_firmver = parseInt"))
                    {
                        AppData.RouterDetails.FwVersion = line.Split('\'')[1];
                    }
                }
            }
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return DoGetWirelessNetworks();
        }

        /// <summary>
        /// Returns two placeholder networks, 2.4 GHz at index 0 and 5 GHz at index 1, and replaces
        /// only their SSIDs from state.js. The other fields keep the fixed values, and a non-200
        /// response gives an empty list.
        /// </summary>
        private List<WirelessNetwork> DoGetWirelessNetworks()
        {
            var request = new RestRequest("/state.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/index2.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en,he;q=0.9,en-AU;q=0.8");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            var wirelessNetworks = new List<WirelessNetwork>()
            {
                new WirelessNetwork()
                {
                    SsidBroadcast = true,
                    Enabled = true,
                    Name = "2.4Ghz Primary",
                    Passphrase = "unknown",
                    Security = "",
                    WirelessNetworkType = WirelessNetworkType.Primary,
                    Ssid = "Unknown"
                },

                new WirelessNetwork()
                {
                    SsidBroadcast = true,
                    Enabled = true,
                    Name = "5 Ghz Primary",
                    Passphrase = "unknown",
                    Security = "",
                    WirelessNetworkType = WirelessNetworkType.Primary,
                    Ssid = "Unknown"
                }
            };

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var ssid_status_2g = decodeURIComponent"))
                    {
                        // The quoted value is URL-decoded, so 'My%20Net' becomes "My Net".
                        wirelessNetworks[0].Ssid = WebUtility.UrlDecode(line.Split('\'')[1]);
                    }

                    if (line.Contains("var ssid_status_5g = decodeURIComponent("))
                    {
                        wirelessNetworks[1].Ssid = WebUtility.UrlDecode(line.Split('\'')[1]);
                    }

                }
            }

            return wirelessNetworks;

        }

        /// <summary>
        /// Fetches the full filter list from the router and keeps only entries whose ENABLE flag
        /// was "Enabled".
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringFilterList().FindAll(m => m.Blocked);
        }

        /// <summary>
        /// Only records the flag in AppData; nothing is sent to the router.
        /// </summary>
        public void BlockAll(bool blockAll)
        {
            AppData.BlockAllStatus = blockAll;
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // Exceptions from fetching or posting are swallowed, so a failed block or unblock is
            // silent to the caller.
            try
            {
                var macFilteringList = MacFilteringFilterList();
                if (block)
                {
                    // Presence is decided by List.Contains on DeviceDetails objects, so the result
                    // follows that type's equality, not a MAC comparison.
                    if (macFilteringList.Contains(blockDevice))
                    {
                        return;
                    }
                    MacFilteringUpdateDevice(blockDevice, true, macFilteringList);
                }
                else
                {
                    if (!macFilteringList.Contains(blockDevice))
                    {
                        return;
                    }
                    // With block false, the post rebuilds the list without this device's MAC.
                    MacFilteringUpdateDevice(blockDevice, false, macFilteringList);
                }
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Group blocking, factory reset and disabling the app do nothing for this router.
        /// </summary>
        public void BlockGroup(DeviceGroups blockGroup, bool block)
        {

        }

        public void FactoryReset()
        {

        }

        public void DisableApp(bool disableApp)
        {

        }

        /// <summary>
        /// Returns fixed text shown to the user; nothing is sent to the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        public string RouterCredentialsInstructions()
        {
            return
                "Enter your Router Admin password and press Return \n" +
                "The Admin password is found on the base of Router labelled 'Admin Password'. If you have changed the Settings password use your new password.\n" +
                "NOTE: This is NOT the WiFi Password!";
        }

        /// <summary>
        /// Reports that a reboot did not happen, without sending any request.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        // Advanced Settings
        public List<DeviceDetails> GetAddressReservation()
        {
            // The address reservation, DHCP, firewall and schedule members make no request; each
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
            // From here the blacklist, event log, guest Wi-Fi, restriction, prioritization and
            // bitrate members throw NotImplementedException, so callers must not reach them for
            // this router.
            throw new NotImplementedException();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotImplementedException();
        }

        public List<string> GetServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotImplementedException();
        }

        public List<List<string>> GetEventLog()
        {
            throw new NotImplementedException();
        }

        public bool IsGuestWifiEnabled()
        {
            throw new NotImplementedException();
        }

        public bool SetGuestWiFi(bool enable)
        {
            throw new NotImplementedException();
        }

        public bool SchedulesApply()
        {
            throw new NotImplementedException();
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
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

        public bool IsScheduleActive(DeviceDetails device)
        {
            throw new NotImplementedException();
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            throw new NotImplementedException();
        }

        public bool IsBlockAllEnabled()
        {
            throw new NotImplementedException();
        }

        public void RestrictionsRemoveAll()
        {
            throw new NotImplementedException();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotImplementedException();
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            // Reports that no device was removed, without contacting the router.
            return false;
        }
    }
}
