/*
 * Drives a router's web admin pages over plain HTTP with Basic authentication, and parses the
 * returned HTML with HtmlAgilityPack to read connected devices, firmware and hardware versions,
 * and the primary wireless network. Per-device blocking is stored as MAC rules in the router's
 * IP/MAC filter sets. All requests go through the one RestClient built in the constructor, whose
 * cookie container keeps cookies between calls, and each request carries the Token that DoLogin
 * stores, so Login has to run before any other page request. To block or unblock, BlockDevice
 * first calls getBlockedDevices, which walks filter sets 1 to 12 and rebuilds BlockedDeviceList.
 * For a block, FindFreeSlot picks an unused set and rule pair from that list and blockMacAddress
 * posts a fixed series of forms to write the rule. For an unblock, unblockMacAddress deletes the
 * rule using the set and rule indexes recorded during the scan.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using Supporting = WiFiController.Cryptography;
using HtmlAgilityPack;

namespace WiFiController.Router.RouterT1
{
    /// <summary>
    /// Holds one HTTP session to the router at AppData.RouterDetails.IpAddress. The public members
    /// are the IControllerInterface entry points, and the private helpers each wrap a single page
    /// request or form post.
    /// </summary>
    public class Router026 : IControllerInterface
    {
        public AppData AppData { get; set; }

        /// <summary>
        /// The complete Authorization header value, "Basic " followed by base64 of
        /// username:password. DoLogin sets it and every later request sends it, so it is null until
        /// a login has been attempted.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Created once in the constructor. The filter-form posts set FollowRedirects to false and
        /// nothing in this class sets it back, so after the first such post every later request on
        /// this client sees 3xx responses directly.
        /// </summary>
        public RestClient Client { get; set; }

        public string SessionKey { get; set; }

        /// <summary>
        /// Holds the blocked rules found by the last getBlockedDevices scan. FindFreeSlot reads
        /// only this list, so it must be refreshed before a new rule is placed, or an occupied slot
        /// may look free.
        /// </summary>
        private List<DeviceDetails> BlockedDeviceList { get; set; }

        private string ScheduleBlockAlways { get; } = "ScheduleBlockAlways";
        private string TargetBlockAlways { get; } = "TargetBlockAlways";

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private string RuleBlockAlways { get; } = "RuleBlockAlways";
        #region Initialisation
        /// <summary>
        /// Writes into the shared AppData.RouterDetails, so callers see MacFilter blocking and
        /// per-device blocking as available as soon as the controller exists. RouterDetails must be
        /// non-null at this point and its IpAddress already set.
        /// </summary>
        public Router026(AppData appData)
        {
            AppData = appData;
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            BlockedDeviceList = new List<DeviceDetails>();
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            // The base URL is fixed here from IpAddress, so a later change to the router address
            // needs a new instance.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Keeps any cookies the router sets so they are sent back on the following requests
            // through this client.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }
        #endregion

        #region Device Specific

        public string DeviceSpecificInfo()
        {
            return "";
        }

        #endregion

        #region Login/Logout

        /// <summary>
        /// Overwrites the stored credentials with admin/admin and tries them. The return value is
        /// Success on both paths, so the outcome reaches callers only through
        /// IsUsingDefaultCredentials. The stored credentials stay as admin/admin even when the
        /// attempt fails.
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
        /// Maps DoLogin's bool to a LoginResult, so any failure, whether a wrong password or an
        /// unreachable router, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            var result = DoLogin();
            if(result == false)
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
            return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
        }
        /// <summary>
        /// Builds the Basic header from the stored credentials. For example, "user" and "pass" give
        /// "user:pass", which UTF-8 encodes and base64 turns into "Basic dXNlcjpwYXNz".
        /// </summary>
        private bool DoLogin()
        {
            var text = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            var result = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
            // Token is stored before the request is sent, so it holds the new credentials even
            // when the check below fails.
            this.Token = "Basic " + result;

            // Success is decided only by a 200 response from the status page; any other status,
            // including a connection failure, makes DoLogin return false.
            var request = new RestRequest("/status.html ", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // After a successful check, the basic navigation page and then the device-info page
            // are requested in that order. Their responses are not read.
            NavigationBasic();
            DeviceInfo();
            return true;
        }
        /// <summary>
        /// Requests the same device-info page that RouterVersionInfo parses; the only caller here,
        /// DoLogin, discards the response.
        /// </summary>
        private IRestResponse DeviceInfo()
        {
            var request = new RestRequest("/status/status_deviceinfo.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            return Client.Execute(request);
        }
        public void Logout()
        {
        }
        
        /// <summary>
        /// Spaces become hyphens first, then each listed character is removed in turn. For example,
        /// "Tom's PC (2)" becomes "Tom's-PC-(2)" and then "Toms-PC-2". Letters, digits, hyphens and
        /// underscores are kept. A null name throws on the first Replace.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }
        #endregion

        #region SyncParts

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Refreshes the known-device list first and then the blocked-rule scan. The scan also
        /// rebuilds BlockedDeviceList as a side effect.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Only the firmware, hardware and model fields are refreshed here.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// The scraped list is handed to AppData, and its return value is what callers receive.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices() => AppData.AllKnownDevicesAddAnyNewDevices(ConnectedDevices(), true);
        
        public List<DeviceDetails> ConnectedDevices()
        {
            return GetConnectedDevices();
        }

        /// <summary>
        /// Referer is the router root. DoLogin and GetConnectedDevices call this page before the
        /// pages listed under it.
        /// </summary>
        private IRestResponse NavigationBasic()
        {
            var request = new RestRequest("/navigation-basic.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            return Client.Execute(request);
        }

        /// <summary>
        /// Each access page sends the previously requested page as its Referer, matching the order
        /// getBlockedDevices calls them: navigation-access, then access_acl, then the IP filter
        /// page.
        /// </summary>
        private IRestResponse NavigationAccess()
        {
            var request = new RestRequest("/navigation-access.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/navigation-basic.html");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            return Client.Execute(request);
        }

        private IRestResponse AccessAcl()
        {
            var request = new RestRequest("/access/access_acl.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/navigation-access.html");
            return Client.Execute(request);
        }

        /// <summary>
        /// Returns an empty list when either the navigation page or the LAN page answers with
        /// anything other than 200, so callers cannot tell an empty network from a failed request.
        /// </summary>
        private List<DeviceDetails> GetConnectedDevices()
        {
            var response = NavigationBasic();
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            var request = new RestRequest("/basic/home_lan.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/navigation-basic.html");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var htmlDocument = new HtmlDocument();

             htmlDocument.LoadHtml(response.Content);

            var connectedDevices = new List<DeviceDetails>();
            // Takes the first table whose text contains "Hostname". If the page has no such table,
            // FirstOrDefault yields null and the Descendants call throws.
            var tableRowsNodeList = htmlDocument.DocumentNode.Descendants("table")
                .Where(table => table.InnerText.Contains("Hostname"))
                .FirstOrDefault()
                .Descendants("tr");

            var tableRows = tableRowsNodeList.ToArray();
            foreach (var tableRow in tableRowsNodeList)
            {
                // Header and DNS rows are recognised by these text markers and skipped before any
                // cells are read.
                if (tableRow.InnerHtml.Contains("MAC Address")
                    || tableRow.OuterHtml.Contains("ST_MACChangeFlag")
                    || tableRow.OuterHtml.Contains(">DNS<")
                    || tableRow.OuterHtml.Contains("uiViewDNSRelay")
                    || tableRow.OuterHtml.Contains("uiViewDns1Mark")
                    || tableRow.OuterHtml.Contains("uiViewDns2Mark"))
                {
                    continue;

                }

                // Only rows with exactly five cells count as devices. A MAC cell containing the
                // &nbsp; entity is treated as an empty row and skipped.
                var attributeNodes = tableRow.Descendants("td").ToArray();
                
                //col[0] Device Name
                //col[1] IP Address
                //col[2] Mac Address
                if (tableRow.Descendants("td").Count() == 5 && attributeNodes[2].InnerText.Contains("&nbsp;") == false)
                {
                    // Each value has newlines removed and then surrounding whitespace trimmed, so
                    // values spread over several source lines still come out as one string.
                    var newDevice = new DeviceDetails()
                    {
                        DeviceName = attributeNodes[0].InnerText.Replace("\n", "").Trim(),
                        MacAddress = attributeNodes[2].InnerText.Replace("\n", "").Trim(),
                        DeviceIpAddress = attributeNodes[1].InnerText.Replace("\n", "").Trim()
                    };
                    connectedDevices.Add(newDevice);
                }
            }
            return connectedDevices;
        }


        #endregion

        #region MAC Filtering
        
        /// <summary>
        /// Reports Allow without reading anything from the router.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }
        /// <summary>
        /// Reports Allow without reading the router's current setting.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        // Called to set white list or black list
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        public void WifiMacFilteringGetPageDetails()
        {
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        // Returns the devices in the wifi mac filter list
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        #endregion

        #region LeaveItAlone

        /// <summary>
        /// Delegates to RouterOnlineStatus, so both members give the same answer.
        /// </summary>
        public RouterStatus RouterStatusUpdate() => RouterOnlineStatus(); 

        /// <summary>
        /// Returns Online without sending any request.
        /// </summary>
        public RouterStatus RouterOnlineStatus()
        {
            return RouterStatus.Online;
        }
        #endregion
        #region RouterVersionHandler
        /// <summary>
        /// Fills FwVersion, HwVersion and Model from the device-info page. On a non-200 response it
        /// returns without changing the fields, so they keep their earlier values.
        /// </summary>
        public void RouterVersionInfo()
        {
            var request = new RestRequest("/status/status_deviceinfo.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var htmlDocument = new HtmlDocument();

            htmlDocument.LoadHtml(response.Content);

            var connectedDevices = new List<DeviceDetails>();
            // Takes the first table whose text contains "Device Info". If no such table exists,
            // FirstOrDefault yields null and the Descendants call throws.
            var tableRowsNodeList = htmlDocument.DocumentNode.Descendants("table")
                .Where(table => table.InnerText.Contains("Device Info"))
                .FirstOrDefault()
                .Descendants("tr");

            
            foreach (var tableRow in tableRowsNodeList)
            {
                
                // The value is read from the last cell of the matching row. A row with no td cells
                // would make LastOrDefault null and throw here.
                if (tableRow.InnerHtml.Contains("Firmware Version"))
                {
                    var attributeNodes = tableRow.Descendants("td").ToArray();
                    AppData.RouterDetails.FwVersion = attributeNodes.LastOrDefault().InnerText.Trim();
                }
                if (tableRow.InnerHtml.Contains("Hardware Version"))
                {
                    var attributeNodes = tableRow.Descendants("td").ToArray();
                    AppData.RouterDetails.HwVersion = attributeNodes.LastOrDefault().InnerText.Trim();
                    // Model is HwVersion up to its first space; for example, "X1 v2" gives a Model
                    // of "X1". A value without spaces is used whole.
                    AppData.RouterDetails.Model = AppData.RouterDetails.HwVersion.Split(' ')[0];
                }
            }
        }

        #endregion

        #region Wireless
        public WirelessNetwork GetWirelessNetworkPrimary()
        {
            return getPrimaryWirelessNetwork();
        }

        /// <summary>
        /// Always a one-element list holding the primary network.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork>() { GetWirelessNetworkPrimary() };
        }

        /// <summary>
        /// Reads the wireless form and takes the VALUE of the first input named PreSharedKey and of
        /// the first input named ESSID. Either stays null when no such input exists.
        /// </summary>
        private WirelessNetwork getPrimaryWirelessNetwork()
        {
            var request = new RestRequest("/basic/home_wlan.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;

            string ssid = "";
            string passphrase = "";
            // Security is never read from the page, so it is always reported as "unknown".
            string security = "unknown";

            var htmlDocument = new HtmlDocument();

            htmlDocument.LoadHtml(response.Content);
            // PreSharedKey
            passphrase = htmlDocument.DocumentNode.Descendants("input") // Gets input tags
                .Where(input3 => input3.GetAttributeValue("NAME", "") == "PreSharedKey")
                .Select(input3 => input3.Attributes["VALUE"].Value).FirstOrDefault();
            // ESSID
            ssid = htmlDocument.DocumentNode.Descendants("input") // Gets input tags
                .Where(input3 => input3.GetAttributeValue("NAME", "") == "ESSID")
                .Select(input3 => input3.Attributes["VALUE"].Value).FirstOrDefault();

            // Enabled, SsidBroadcast and Name are fixed values. Only Ssid and Passphrase come from
            // the router.
            var primaryNetwork = new WirelessNetwork
            {
                Enabled = true,                 // Enabled
                Ssid = ssid,     // SSID
                SsidBroadcast = true,                 // broadcaster
                Name = "2.4Ghz Primary",         // Hardcoded
                Passphrase = passphrase,         // Password
                Security = security,
                WirelessNetworkType = WirelessNetworkType.Primary
            };
            return primaryNetwork;
        }
        #endregion
        #region DeviceBlockAndUnblock
        /// <summary>
        /// Each call rescans all twelve filter sets and replaces BlockedDeviceList.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Plain GET of the IP filter page. The response is returned without a status check, and
        /// several callers use it only to reload the page between posts.
        /// </summary>
        private IRestResponse GetIpFilterPage()
        {
            var request = new RestRequest("/access/access_ipfilter.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/navigation-access.html");

            return Client.Execute(request);
        }

        /// <summary>
        /// Posts the filter form with IPFILTERSET_index set to index, which selects that filter
        /// set. Redirects are turned off so the router's 303 answer is visible; any other status is
        /// returned directly.
        /// </summary>
        private IRestResponse GetIpFilterPage(int index)
        {
            Client.FollowRedirects = false;
            var request = new RestRequest("/Forms/access_ipfilter_1", Method.POST, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/access/access_ipfilter.htm");

            request.AddParameter("FILTERTYPE_index", "IP / MAC Filter");
            request.AddParameter("IPFILTERSET_index", index);
            request.AddParameter("IPFILTER_interface", "PVC0");
            request.AddParameter("IPFILTER_direction", "Outgoing");
            request.AddParameter("IPFILTER_rule_index", "1");
            request.AddParameter("FILTERRULETYPE_index", "MAC");
            request.AddParameter("RuleIndex_active", "1");
            request.AddParameter("MACFILTER_MACAddress", "40:40:40:40:40:40");
            request.AddParameter("IPFILTER_unmatched", "Forward");
            request.AddParameter("IPFILTERSET_index", index);
            request.AddParameter("FULL", "");
            request.AddParameter("RuleTypeChange", 0);
            var response = Client.Execute(request);
            // RedirectMethod is HTTP 303. Here it marks the set selection as accepted.
            if (response.StatusCode != HttpStatusCode.RedirectMethod)
            {
                return response;
            }

            // After the 303, the filter page is fetched. If that fetch returns 200, the page is
            // fetched again, and callers parse this second response.
            response = GetIpFilterPage();
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return response;
            }

            return GetIpFilterPage();
        }

        /// <summary>
        /// Requests the navigation-access, access_acl and filter pages in that order, then selects
        /// each filter set and collects its active MAC rules. BlockedDeviceList is replaced before
        /// the loop, so a failed page leaves only the sets read so far.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            NavigationAccess();
            AccessAcl();
            GetIpFilterPage();
            BlockedDeviceList = new List<DeviceDetails>();
            // Sets 1 to 12 are scanned, the same range FindFreeSlot searches.
            for (int Page=1;Page<=12;Page++)
            {
                var resp = GetIpFilterPage(Page);

                var htmlDoc = new HtmlDocument();

                htmlDoc.LoadHtml(resp.Content);
                // Rule rows are picked by having exactly nine child nodes. HtmlAgilityPack counts
                // text nodes as well as cells, so a change in the page's whitespace changes which
                // rows match.
                var trList = htmlDoc.DocumentNode.Descendants("tr").Where(input3 => input3.ChildNodes.Count == 9);
               
                foreach (var trNode in trList)
                {
                    // Header rows are recognised by their column titles and skipped.
                    if (trNode.InnerHtml.Contains("MAC Filter") || trNode.InnerHtml.Contains("Active"))
                    {
                        continue;
                    }
                    var tdArray = trNode.Descendants("td").ToArray();
                    // A rule counts as blocked when cell 1 contains "YES" in any letter case. Cell
                    // 0 holds the rule index and cell 2 holds the MAC.
                    if(tdArray[1].InnerText.ToUpper().Contains("YES"))
                    {
                        var blockedDevice = new DeviceDetails();
                        // Vm2Index stores the set number and VmStorageSegment the rule index text.
                        // That text has to equal the plain number, for example "3", for
                        // FindFreeSlot to treat the slot as taken.
                        blockedDevice.Vm2Index = Page;
                        blockedDevice.VmStorageSegment = tdArray[0].InnerText.Replace("\n", "");
                        blockedDevice.MacAddress = (tdArray[2].InnerText.Replace("\n", ""));
                        blockedDevice.Blocked = true;
                        blockedDevice.RestrictMode = RestrictMode.Block;
                        BlockedDeviceList.Add(blockedDevice);
                    }
                }
            }

            return BlockedDeviceList;
        }

        public void BlockAll(bool airplaneMode)
        {
        }

        /// <summary>
        /// Always rescans first, so the decision below and FindFreeSlot both work from the router's
        /// current rules. List.Contains uses DeviceDetails' Equals, so whether a scanned rule
        /// matches the caller's device depends on that type's equality.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var blockedList = getBlockedDevices();

            if (block)
            {
                if(blockedList.Contains(blockDevice))
                {
                    return;
                }
                blockMacAddress(blockDevice);
            }
            else
            {
                if (!blockedList.Contains(blockDevice))
                {
                    return;
                }
                // The scanned rule is found again by MAC, compared after ToUpper so letter case
                // does not matter, and its set and rule indexes are written into the caller's
                // object. If Contains matched but no MAC matches, FirstOrDefault yields null and
                // this line throws.
                blockDevice.Vm2Index = blockedList.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).Vm2Index;
                blockDevice.VmStorageSegment = blockedList.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).VmStorageSegment;
                unblockMacAddress(blockDevice);
            }
        }

        /// <summary>
        /// Walks set 1 to 12 and, within each set, rule 1 to 6, returning the first pair with no
        /// entry in BlockedDeviceList. For example, if set 1 holds rules 1 and 2, the result is
        /// page 1, rule 3. Both values stay 0 when all 72 pairs are taken.
        /// </summary>
        private void FindFreeSlot(out int pageIndex,out int deviceIndex )
        {
            pageIndex=0;
            deviceIndex=0;
            for (int pIndex = 1; pIndex <= 12;pIndex++)
            {
                for(int dIndex = 1; dIndex<=6;dIndex++)
                {
                    // A slot is taken when a cached rule has the same set number and the same rule
                    // index string.
                    var dev = BlockedDeviceList.FindAll(m =>
                    m.Vm2Index == pIndex &&
                    m.VmStorageSegment == dIndex.ToString()).FirstOrDefault();
                    if (dev == null)
                    {
                        pageIndex = pIndex;
                        deviceIndex =dIndex;
                        return; ;
                    }
                }
            }
        }
        /// <summary>
        /// Writes a block rule in four form posts, sent in order. Each post must return 303, and
        /// the filter page is reloaded between posts. A failure throws after the earlier posts have
        /// already reached the router.
        /// </summary>
        private void blockMacAddress(DeviceDetails blockDevice)
        {
            var pageIndex = 0;
            var deviceIndex = 0;
            FindFreeSlot(out pageIndex, out deviceIndex);
            // Zeros from FindFreeSlot mean all 12 sets of 6 rules are in use.
            if(pageIndex==0 || deviceIndex ==0)
            {
                throw new Exception("Device List Full. No block slots available");
            }
            Client.FollowRedirects = false;
            var request = new RestRequest("/Forms/access_ipfilter_1", Method.POST, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/access/access_ipfilter.htm");

            // The first post selects the chosen set, using the same fields as
            // GetIpFilterPage(int).
            request.AddParameter("FILTERTYPE_index", "IP / MAC Filter");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("IPFILTER_interface", "PVC0");
            request.AddParameter("IPFILTER_direction", "Outgoing");
            request.AddParameter("IPFILTER_rule_index", "1");
            request.AddParameter("FILTERRULETYPE_index", "MAC");
            request.AddParameter("RuleIndex_active", "1");
            request.AddParameter("MACFILTER_MACAddress", "40:40:40:40:40:40");
            request.AddParameter("IPFILTER_unmatched", "Forward");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("FULL", "");
            request.AddParameter("RuleTypeChange", 0);
            var response = Client.Execute(request);
            // Any status other than 303 aborts the block with an exception that carries the status
            // code.
            if (response.StatusCode != HttpStatusCode.RedirectMethod)
            {
                
                throw new Exception("Blocking Device Exception : " + response.StatusCode);
            }
            GetIpFilterPage();
            //Resetting the rule page
            request = new RestRequest("/Forms/access_ipfilter_1", Method.POST, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/access/access_ipfilter.htm");
           
            // The second post targets the chosen rule index as an inactive IP rule with empty
            // address fields and zero ports.
            request.AddParameter("FILTERTYPE_index", "IP / MAC Filter");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("IPFILTER_interface", "PVC0");
            request.AddParameter("IPFILTER_direction", "Outgoing");
            request.AddParameter("IPFILTER_rule_index", deviceIndex);
            request.AddParameter("FILTERRULETYPE_index", "IP");
            request.AddParameter("RuleIndex_active", "0");
            request.AddParameter("IPFILTER_srcIP", "");
            request.AddParameter("IPFILTER_srcMask", "");
            request.AddParameter("IPFILTER_srcPort", "0");
            request.AddParameter("IPFILTER_destIP", "");
            request.AddParameter("IPFILTER_destMask", "");
            request.AddParameter("IPFILTER_destPort", "0");
            request.AddParameter("IPFILTER_protocol", "TCP");
            request.AddParameter("IPFILTER_unmatched", "Forward");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("FULL", "");
            request.AddParameter("RuleTypeChange", 0);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.RedirectMethod)
            {

                throw new Exception("Blocking Device Exception : " + response.StatusCode);
            }
            GetIpFilterPage();
            request = new RestRequest("/Forms/access_ipfilter_1", Method.POST, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/access/access_ipfilter.htm");

            // The third post keeps the rule inactive and switches its type to MAC. RuleTypeChange
            // is 1 only in this post.
            request.AddParameter("FILTERTYPE_index", "IP / MAC Filter");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("IPFILTER_interface", "PVC0");
            request.AddParameter("IPFILTER_direction", "Outgoing");
            request.AddParameter("IPFILTER_rule_index", deviceIndex);
            request.AddParameter("FILTERRULETYPE_index", "MAC");
            request.AddParameter("RuleIndex_active", "0");
            request.AddParameter("IPFILTER_srcIP", "");
            request.AddParameter("IPFILTER_srcMask", "");
            request.AddParameter("IPFILTER_srcPort", "0");
            request.AddParameter("IPFILTER_destIP", "");
            request.AddParameter("IPFILTER_destMask", "");
            request.AddParameter("IPFILTER_destPort", "0");
            request.AddParameter("IPFILTER_protocol", "TCP");
            request.AddParameter("IPFILTER_unmatched", "Forward");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("FULL", "");
            request.AddParameter("RuleTypeChange", 1);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.RedirectMethod)
            {

                throw new Exception("Blocking Device Exception : " + response.StatusCode);
            }
            GetIpFilterPage();
            Client.FollowRedirects = false;
            request = new RestRequest("/Forms/access_ipfilter_1", Method.POST, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/access/access_ipfilter.htm");

            // The final post makes the rule active with the caller's MAC. It is the only post
            // carrying IpFilterApply=SAVE, so the rule is stored only if all three earlier posts
            // succeeded.
            request.AddParameter("FILTERTYPE_index", "IP / MAC Filter");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("IPFILTER_interface", "PVC0");
            request.AddParameter("IPFILTER_direction", "Outgoing");
            request.AddParameter("IPFILTER_rule_index", deviceIndex);
            request.AddParameter("FILTERRULETYPE_index", "MAC");
            request.AddParameter("RuleIndex_active", "1");
            request.AddParameter("MACFILTER_MACAddress", blockDevice.MacAddress);
            request.AddParameter("IPFILTER_unmatched", "Forward");
            request.AddParameter("IPFILTERSET_index", pageIndex);
            request.AddParameter("IpFilterApply", "SAVE");
            request.AddParameter("FULL", "");
            request.AddParameter("RuleTypeChange", 0);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.RedirectMethod)
            {
                
                throw new Exception("Blocking Device Exception : " + response.StatusCode);
            }
            // The filter page is reloaded after the save, and its response is not checked.
            GetIpFilterPage();

            return;
        }

        /// <summary>
        /// Selects the rule's set through GetIpFilterPage(Vm2Index), then posts the rule with
        /// IpFilterDelete. Vm2Index and VmStorageSegment must already hold the values from the last
        /// scan, as BlockDevice sets them.
        /// </summary>
        private void unblockMacAddress(DeviceDetails blockDevice)
        {
            var response = GetIpFilterPage(blockDevice.Vm2Index);
            Client.FollowRedirects = false;
            var request = new RestRequest("/Forms/access_ipfilter_1", Method.POST, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/access/access_ipfilter.htm");
   
            request.AddParameter("FILTERTYPE_index", "IP / MAC Filter");
            request.AddParameter("IPFILTERSET_index", blockDevice.Vm2Index);
            request.AddParameter("IPFILTER_interface", "PVC0");
            request.AddParameter("IPFILTER_direction", "Outgoing");
            request.AddParameter("IPFILTER_rule_index", blockDevice.VmStorageSegment);
            request.AddParameter("FILTERRULETYPE_index", "MAC");
            request.AddParameter("RuleIndex_active", blockDevice.Vm2Index);
            request.AddParameter("MACFILTER_MACAddress", blockDevice.MacAddress);
            request.AddParameter("IPFILTER_unmatched", "Forward");
            request.AddParameter("IPFILTERSET_index",blockDevice.Vm2Index);
            // IpFilterDelete takes the place of IpFilterApply, so this post removes the addressed
            // rule instead of saving it.
            request.AddParameter("IpFilterDelete", "DELETE");
            request.AddParameter("FULL", "");
            request.AddParameter("RuleTypeChange", "0");

            response = Client.Execute(request);

           // A non-303 answer to the delete, or a non-200 reload afterwards, throws with the
           // status code.
           if (response.StatusCode != HttpStatusCode.RedirectMethod)
            {

                throw new Exception("Blocking Device Exception : " + response.StatusCode);
            }
            response = GetIpFilterPage();
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("Blocking Device Exception : " + response.StatusCode);
            }
            return;
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {

        }
        #endregion

        #region Misc Routines
        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        public string RouterFactoryResetInstructions()
        {
            // Fixed text shown to the user; nothing is read from the router.
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are printed on the sticker on the back of the device.";
        }

        public string RouterCredentialsInstructions()
        {
            // Fixed help text. The \n sequences separate the lines for display.
            return "Enter the 'Router Password' and press Return\nYou've changed the default password from 'admin'\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\nNOTE: This is NOT the WiFi Password!";
        }

        /// <summary>
        /// reboot router
        /// </summary>
        /// <returns></returns>
        public bool Reboot()
        {
            // Returns false without sending any request.
            return false;
        }
        /// <summary>
        /// Gets address reservation list
        /// </summary>
        /// <returns>List of DeviceDetails</returns>
        public List<DeviceDetails> GetAddressReservation() {
            // A new empty list on every call; no request is made.
            return new List<DeviceDetails>();
        }
        /// <summary>
        /// Use router as DHCP server
        /// </summary>
        /// <param name="enable">Enable flag</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool UseRouterAsDHCPServer(bool enable) {
            // Reports false without changing the router.
            return false; }
        /// <summary>
        /// Adds Mac address and IP address to DHCP reservation list
        /// </summary>
        /// <param name="deviceDetails">List of DeviceDetails</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails) { return false; }
        /// <summary>
        /// Removes all Mac and IP address mapping in DHCP reservation list
        /// </summary>
        /// <returns>Flag indicating successful configuration</returns>
        public bool AddressReservationRemoveAll() { return false; }
        /// <summary>
        /// Sets a generic firewall rule to block an IP range of IpStartAddress and NumIp addresses
        /// </summary>
        /// <param name="ipStartAddress">Starting IP of address range</param>
        /// <param name="ipAddressEndRange"></param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            // Reports false without sending a rule to the router.
            return false;
        }
        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }
        /// <summary>
        /// Creates a schedule
        /// </summary>
        /// <param name="schedule">A schedule</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool ScheduleCreate(Schedule schedule)
        {
            return false;
        }
        /// <summary>
        /// Gets a list of configured schedules
        /// </summary>
        /// <returns>A list of schedules</returns>
        public List<Schedule> SchedulesGet()
        {
            // A new empty list on every call.
            return new List<Schedule>();
        }
        /// <summary>
        /// Deletes a schedule
        /// </summary>
        /// <param name="schedule">A schedule</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool ScheduleDelete(Schedule schedule)
        {
            return false;
        }
        /// <summary>
        /// Updates a schedule
        /// </summary>
        /// <param name="schedule">A schedule</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool ScheduleUpdate(Schedule schedule)
        {
            return false;
        }
        /// <summary>
        /// Gets a list of devices and schedules they are using
        /// </summary>
        /// <returns>An DeviceDetails list containing configured attributes for the devices</returns>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return new List<DeviceDetails>();
        }
        /// <summary>
        /// Sets a list of devices and schedule they are using
        /// </summary>
        /// <param name="devices">List of DeviceDetails</param>
        /// <param name="schedule">A Schedule</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            return false;
        }
        /// <summary>
        /// Enables a schedule for a device in the list
        /// </summary>
        /// <param name="schedule">A schedule</param>
        /// <param name="device">A DeviceDetails</param>
        /// <param name="enable">Enable flag</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            return false;
        }
        /// <summary>
        /// Enables or disables a schedule
        /// </summary>
        /// <param name="schedule">A schedule</param>
        /// <param name="enable">Enable flag</param>
        /// <returns>Flag indicating successful configuration</returns>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            return false;
        }

        /// <summary>
        /// Restricts devices for a list of access categories: Default, Guest, Trusted, Restricted, Blocked, Managed, or StandardAccess using a list of DeviceDetails
        /// </summary>
        /// <param name="blockDevice">A list of devices</param>
        /// <param name="restrictMode">Restricted access categories</param>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }
        /// <summary>
        /// Removes devices from the network
        /// </summary>
        /// <param name="devices">list of devices</param>
        /// <returns>Flag indicating whether the devices were removed</returns>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// The members from here to the end of the class send nothing to the router. Each one
        /// returns false or a new empty list, or has an empty body.
        /// </summary>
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
