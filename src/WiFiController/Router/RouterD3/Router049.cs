/*
 * Drives a router's web admin pages over HTTP to read connected devices, keep an IP-MAC binding
 * for every known device, read wireless network names and block or unblock devices through a
 * wireless MAC access list on each band. Login posts the Base64-encoded username and password with
 * a random form token. The shared RestClient keeps the session cookies, and the token is appended
 * to later form posts and to logout. Every read splits the page body on ';', finds a named
 * variable, then splits again on '##', spaces, commas or quotes at fixed positions. Blocking reads
 * both band lists first, because getBlockedDevices refills the cached lists that the add and
 * remove methods post back in full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using System.Net;

namespace WiFiController.Router.RouterD3
{
    public class Router049 : IControllerInterface
    {
        public AppData AppData { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// Single client shared by every request, so the session cookie set by login is sent on all
        /// later calls.
        /// </summary>
        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Form token created by loginRouter and sent with every form post, with logout and with
        /// the variable.js reads; it is empty until the first login.
        /// </summary>
        private string sFormAuthStr { get; set; }

        private Random random { get; set; }

        /// <summary>
        /// Cache of the 2.4 Ghz access list as last read by getBlockedDevices; the 2.4 Ghz add and
        /// remove methods rebuild the whole list from it.
        /// </summary>
        private List<DeviceDetails> BlockedList2p4Ghz { get; set; }

        /// <summary>
        /// Cache of the 5 Ghz access list, filled and used the same way as the 2.4 Ghz cache.
        /// </summary>
        private List<DeviceDetails> BlockedList5Ghz { get; set; }

        /// <summary>
        /// Set as a side effect of DhcpAddressReservations parsing the binding page.
        /// </summary>
        private bool IsIpMacBindingEnabled { get; set; }

        private string sIpBndMacStrict { get; set; }

        private string txtStrict { get; set; }

        /// <summary>
        /// All setup happens in Init, so the client and caches exist before any other member is
        /// called.
        /// </summary>
        public Router049(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Overwrites the shared router details with this router's fixed values: MAC-filter
        /// blocking, the "admin" username and per-device blocking. The base URL is fixed here from
        /// the IP address known at construction.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            // The token starts empty and stays so until loginRouter runs, so requests sent before
            // a login carry an empty token.
            sFormAuthStr = "";
            random = new Random();

            // Both caches start empty so the add and remove methods can iterate before the first
            // read.
            BlockedList2p4Ghz = new List<DeviceDetails>();
            BlockedList5Ghz = new List<DeviceDetails>();
        }

        /// <summary>
        /// Returns an empty string; this router adds no device-specific text.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Always asks the user for a username and password; no login is tried at this stage.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.RequireUsernamePassword;
        }

        /// <summary>
        /// Maps the boolean from loginRouter to a status. Every failure, whether a bad HTTP status
        /// or a page that sends the browser back to the login form, is reported as a credential
        /// mismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter())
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

        /// <summary>
        /// Builds the string one character at a time by picking a uniform index into the alphabet;
        /// Random.Next has an exclusive upper bound, so every index is valid. A length of 15 gives
        /// 15 characters drawn from the alphabet, repeats allowed.
        /// </summary>
        private string RandomString(int length)
        {
            const string chars = "ABCDEFGHJKMNPQRSTWXYZabcdefhijkmnprstwxyz2345678";

            int charsLength = chars.Length;
            string randomString = "";
            for (int i = 0; i < length; i++)
            {
                int rnd = random.Next(0, charsLength);
                randomString += chars[rnd];
            }
            return randomString;
        }

        /// <summary>
        /// A new token is made on every login and replaces the old one, so requests must not reuse
        /// a token captured before the latest login. The credentials are sent as Base64 of their
        /// UTF-8 bytes, for example "admin" becomes "YWRtaW4=".
        /// </summary>
        private bool loginRouter()
        {
            sFormAuthStr = RandomString(15);
            var request = new RestRequest("/cgi-bin/wlogin.cgi", Method.POST, DataFormat.Xml);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/weblogin.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // The username is read from the router details, which Init sets to "admin".
            var byteArray2 = Convert.ToBase64String(Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminUsername));
            var byteArray1 = Convert.ToBase64String(Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminPassword));

            request.AddParameter("aa", byteArray2);
            request.AddParameter("ab", byteArray1);
            request.AddParameter("src_ip", "");
            request.AddParameter("target_url", "");
            request.AddParameter("mode", "3");
            request.AddParameter("fw_set", "0");
            request.AddParameter("fw_rule", "0");
            request.AddParameter("sslgroup", "-1");
            request.AddParameter("sFormAuthStr", sFormAuthStr);

            // The response is checked in three steps; a 200 status alone does not prove success.
            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            // A non-200 status, for example a failed connection, ends the login as a failure
            // before the body is read.
            if (statusCode != HttpStatusCode.OK)
                return false;

            // A 200 page that links back to weblogin.htm or shows the login page title means the
            // router rejected the credentials and served the login form again.
            if (response.Content.Contains("HREF=\"/weblogin.htm"))
                return false;

            if (response.Content.Contains("Vigor Login Page"))
                return false;

            return true;
        }

        /// <summary>
        /// Sends the current token in the query string; the status is read but not acted on, so a
        /// failed logout is silent.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/cgi-bin/wlogout.cgi?sFormAuthStr=" + sFormAuthStr, Method.GET, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
        }

        /// <summary>
        /// Delegates to DeviceNameFormat, which swaps spaces for hyphens and strips punctuation.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// At launch only the binding table is brought in line with the known devices; no scan is
        /// made.
        /// </summary>
        public void SyncLaunch()
        {
            // Ensure current known devices are in the dhcp reservation list
            EnsureAllDevicesInDhcpReservation();
        }

        /// <summary>
        /// Scanning merges new devices into the known list and already runs
        /// EnsureAllDevicesInDhcpReservation. Restrictions then refreshes both cached block lists,
        /// and the last call runs the binding check again.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            // Get Devices
            ScanForNewDevices();

            // Get all restrictions
            Restrictions();

            // Ensure current known devices are in the dhcp reservation list
            EnsureAllDevicesInDhcpReservation();

            return;

        }

        /// <summary>
        /// Only the firmware version is refreshed, and getAbout also re-reads the connected devices
        /// to set the model.
        /// </summary>
        public void SyncRouter()
        {
            //Get firmware version
            RouterVersionInfo();
        }

        #region DHCP Reservations

        /// <summary>
        /// Each device that has an IP address goes through DhcpAddAddressReservation, which reads
        /// the binding page again every time. With N such devices that makes N page reads, plus one
        /// post for each device not yet bound.
        /// </summary>
        private void EnsureAllDevicesInDhcpReservation()
        {
            // Get All Known Devices
            foreach (var device in AppData.AllKnownDevices)
            {
                // do we have ip address?
                if (string.IsNullOrWhiteSpace(device.DeviceIpAddress))
                    continue;

                // try to add device to the dhcp reservation if it is not already on it
                DhcpAddAddressReservation(device);
            }
        }

        /// <summary>
        /// Reads the current binding table and returns true at once if the MAC is already present,
        /// compared case-insensitively. Otherwise the whole table is posted back with the new entry
        /// appended, because the form replaces the table rather than adding to it. Parsed entries
        /// have '-' turned into ':', so the match works when device MACs use colons.
        /// </summary>
        private bool DhcpAddAddressReservation(DeviceDetails addReservation)
        {
            List<DeviceDetails> fixedDevices = DhcpAddressReservations();

            // if already there then we done.
            if (fixedDevices.Any(m => m.MacAddress.ToUpper() == addReservation.MacAddress.ToUpper()))
                return true;

            // To add ip bnd mac
            var request = new RestRequest("/cgi-bin/v2x00.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/doc/ipbmac.htm");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("sIpBndMacEnable", "1");
            request.AddParameter("txtStrict", "");
            request.AddParameter("sIpAddress", "");
            request.AddParameter("txtMac1", "");
            request.AddParameter("txtMac2", "");
            request.AddParameter("txtMac3", "");
            request.AddParameter("txtMac4", "");
            request.AddParameter("txtMac5", "");
            request.AddParameter("txtMac6", "");
            request.AddParameter("sComment", "");

            string sIpBndMac = "";
            foreach (var device in fixedDevices)
            {
                sIpBndMac += device.DeviceIpAddress + " " + device.MacAddress.Replace(":", "-") + " " + device.VmStorageSegment + "@";
            }
            // Add new device on the end
            sIpBndMac += addReservation.DeviceIpAddress + " " + addReservation.MacAddress.Replace(":", "-") + " " + addReservation.VmStorageSegment + "@";

            request.AddParameter("sIpBndMac", sIpBndMac);

            request.AddParameter("webchange", "1");
            request.AddParameter("fid", "126");
            request.AddParameter("idxStrict", "");

            request.AddParameter("sFormAuthStr", sFormAuthStr);

            IRestResponse response = Client.Execute(request);

            var statusCode = response.StatusCode;

            // Only the HTTP status is checked; the page body is not inspected for a rejection.
            if (statusCode != HttpStatusCode.OK)
                return false;

            return true;
        }

        /// <summary>
        /// Returns an empty list when the page cannot be read, so callers then see no existing
        /// bindings. Each statement is matched by name: the enable flag sets IsIpMacBindingEnabled,
        /// and the binding list is split into entries on "##".
        /// </summary>
        private List<DeviceDetails> DhcpAddressReservations()
        {
            List<DeviceDetails> fixedDevices = new List<DeviceDetails>();

            // To check ip bnd mac
            var request = new RestRequest("/doc/ipbmac.htm", Method.GET, DataFormat.Xml);

            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            if (statusCode != HttpStatusCode.OK)
                return fixedDevices;

            var results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("var sIpBndMacEnable"))
                {
                    // The text after '=' must be exactly "1" to count as enabled; any spacing or
                    // quoting makes it false.
                    IsIpMacBindingEnabled = result.Split('=')[1] == "1" ? true : false;
                    continue;
                }
                if (result.Contains("var sIpBindMac"))
                {
                    var devices = result.Split(new[] { "##" }, StringSplitOptions.None);
                    foreach (var device in devices)
                    {
                        // Fragments holding the variable name or header text are skipped, so only
                        // data rows are parsed.
                        if (device.Contains("sIpBindMac") || device.Contains("ip bind mac") || device.Contains("Show all IP"))
                            continue;

                        // After the trailing quote is removed the row is split on runs of spaces,
                        // and fixed positions are read: token 2 is the IP, token 6 the dashed MAC
                        // and token 10 the name, or the word "Comment" when there is no name.
                        var innerResult = device.Replace("\";", "").Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        DeviceDetails knownDevice = new DeviceDetails
                        {
                            DeviceIpAddress = innerResult[2],
                            MacAddress = innerResult[6].Replace("-", ":"),
                        };
                        // When token 10 is the literal "Comment" no name was stored, so "unknown"
                        // is used.
                        if (innerResult[10] == "Comment")
                        {
                            knownDevice.DeviceName = "unknown";
                        }
                        else
                        {
                            knownDevice.DeviceName = innerResult[10];
                        }
                        // Scans from token 10 for the first "Comment" and takes the token two
                        // places after it as the segment. When the row ends too early, the
                        // IndexOutOfRangeException is caught and the segment is set to empty.
                        for (int i = 10; i < innerResult.Length; i++)
                        {
                            if (innerResult[i] == "Comment")
                            {
                                try
                                {
                                    knownDevice.VmStorageSegment = innerResult[i + 2];
                                }
                                catch (Exception)
                                {
                                    knownDevice.VmStorageSegment = "";
                                }
                                break;
                            }
                        }
                        fixedDevices.Add(knownDevice);
                    }
                }
            }
            return fixedDevices;
        }
        #endregion DHCP Address Reservation

        /// <summary>
        /// Cuts the string into equal chunks; str.Length / chunkSize uses integer division, so a
        /// trailing partial chunk is not returned. With a chunk size of 12, a 24-character string
        /// gives 2 chunks and 25 characters also gives 2.
        /// </summary>
        private static IEnumerable<string> Split(string str, int chunkSize)
        {
            return Enumerable.Range(0, str.Length / chunkSize)
                .Select(i => str.Substring(i * chunkSize, chunkSize));
        }


        /// <summary>
        /// Reads the ARP-based device list, merges it into the app's known devices and makes sure
        /// every known device with an IP is bound. It returns the merged known list rather than
        /// only the devices now online.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> availableDevices = ConnectedDevices();

            // add device names from list
            var dbBaseKnownDevices = AppData.AllKnownDevicesAddAnyNewDevices(availableDevices, true);

            // make sure all devices are in DHCP reservation list
            EnsureAllDevicesInDhcpReservation();

            // show devices in gui which will check for restrictions etc
            return dbBaseKnownDevices;
        }

        /// <summary>
        /// The list comes from the dashboard's ARP table, as parsed by getConnectedDevices.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            // get online devices from dhcp reservation list
            return getConnectedDevices();
        }

        /// <summary>
        /// Reads dashboard.js, which also sets the router model from the single-quoted sPresetModel
        /// value. ARP rows are split out of the sIpArpTable statement on "##". Header rows and any
        /// row containing '#' are skipped. The result is an empty list if the page cannot be read.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            List<DeviceDetails> availableDevices = new List<DeviceDetails>();

            // To login OK
            var request = new RestRequest("/js/dashboard.js", Method.GET, DataFormat.Xml);

            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            if (statusCode != HttpStatusCode.OK)
                return availableDevices;

            var results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("sPresetModel"))
                {
                    AppData.RouterDetails.Model = result.Split('\'')[1];
                }

                if (result.Contains("sIpArpTable"))
                {
                    var devices = result.Split(new[] { "##" }, StringSplitOptions.None);
                    foreach (var device in devices)
                    {
                        if (device.Contains("sIpArpTable") || device.Contains("#") || device.Contains("[ARP Table]") || device.Contains("MAC Address"))
                            continue;

                        // Rows are split on runs of spaces; token 1 is the IP and token 2 the
                        // dashed MAC, which is converted to colons.
                        var innerResult = device.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        DeviceDetails knownDevice = new DeviceDetails
                        {
                            DeviceIpAddress = innerResult[1],
                            MacAddress = innerResult[2].Replace("-", ":"),

                        };
                        // A 6-token row has no host name, so the interface is token 3; longer rows
                        // carry the name at token 3 and the interface at token 4. An interface
                        // containing LAN or WAN marks the device as wired, and anything else as
                        // wireless.
                        if (innerResult.Length == 6)
                        {
                            knownDevice.DeviceName = "unknown";
                            knownDevice.WireType =  (innerResult[3].Contains("LAN") || innerResult[3].Contains("WAN") ? WireType.Wired : WireType.Wireless);
                        }
                        else
                        {
                            knownDevice.DeviceName = innerResult[3];
                            knownDevice.WireType = (innerResult[4].Contains("LAN") || innerResult[4].Contains("WAN") ? WireType.Wired : WireType.Wireless);
                        }
                            availableDevices.Add(knownDevice);
                    }
                }

            }
            return availableDevices;
        }


        #region WifiMacFiltering

        /// <summary>
        /// Both the preferred and the current mode are reported as Deny, and the setter ignores its
        /// argument, so the access lists are always treated as block lists.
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
            // ignore we use deny
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            addMacFiltering(addDevice);
        }

        /// <summary>
        /// Does nothing; only the single-device overload writes to the router.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// Removes the device from both bands in turn through removeMacFiltereering.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            removeMacFiltereering(removeDevice);
        }
        /// <summary>
        /// Rebuilds the whole 5 Ghz list from BlockedList5Ghz and appends the new MAC, so the cache
        /// must be fresh from getBlockedDevices first. MACs are joined without separators at 12 hex
        /// digits each, and the index and enable strings get one character per entry. For example,
        /// one cached MAC plus the new one gives ac "00", chxApplSsid "11" and sAclComment
        /// "device0&amp;device1&amp;".
        /// </summary>
        private void addMacFiltering5Ghz(DeviceDetails addDevice)
        {
            string sAclMac = "", sAclIdx = "", sAclEnable = "", sAclComment = "";
            for (int i = 0; i < BlockedList5Ghz.ToList().Count; i++)
            {
                sAclMac += BlockedList5Ghz[i].MacAddress.Replace(":", "");
                sAclIdx += "0";
                sAclEnable += "1";
                sAclComment += "device" + i + "&";
            }
            sAclMac += addDevice.MacAddress.Replace(":", "");
            sAclIdx += "0";
            sAclEnable += "1";
            sAclComment += "device" + BlockedList5Ghz.Count + "&";

            // To block the mac address
            var request = new RestRequest("/cgi-bin/dualwl.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/doc/wlaccess_5g.htm");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // The 5 Ghz form goes to dualwl.cgi with fid "5", aa "0" and webchange "0", unlike the
            // 2.4 Ghz form, which uses v2x00.cgi, fid "9", aa "1" and webchange "1".
            request.AddParameter("fid", "5");
            request.AddParameter("aa", "0");
            request.AddParameter("ae", "0");
            request.AddParameter("ab", sAclMac);
            request.AddParameter("ac", sAclIdx);
            request.AddParameter("af", sAclIdx);
            request.AddParameter("ag", sAclIdx);
            request.AddParameter("ad", ""); // Hour
            request.AddParameter("ah", "255"); // Day

            // The same enable string is sent for all four SSID slots, so each blocked MAC applies
            // to every SSID on the band.
            request.AddParameter("chxApplSsid0", sAclEnable);
            request.AddParameter("chxApplSsid1", sAclEnable);
            request.AddParameter("chxApplSsid2", sAclEnable);
            request.AddParameter("chxApplSsid3", sAclEnable);

            request.AddParameter("sAclComment", sAclComment);

            // Fields obj14 to obj49, 36 in all, are posted empty along with the list.
            for (int i = 14; i <= 49; i++)
                request.AddParameter("obj" + i, "");

            request.AddParameter("webchange", "0");
            request.AddParameter("sFormAuthStr", sFormAuthStr);

            // The response status is read but not checked, so a rejected post is not reported.
            IRestResponse response = Client.Execute(request);

            var statusCode = response.StatusCode;

        }

        /// <summary>
        /// Same list rebuild as the 5 Ghz method, taken from BlockedList2p4Ghz. The comment string
        /// here ends without a trailing '&amp;', so one cached MAC plus the new one gives
        /// "device0&amp;device1".
        /// </summary>
        private void addMacFiltering2p4Ghz(DeviceDetails addDevice)
        {
            string sAclMac = "", sAclIdx = "", sAclEnable = "", sAclComment = "";
            for (int i = 0; i < BlockedList2p4Ghz.ToList().Count; i++)
            {
                sAclMac += BlockedList2p4Ghz[i].MacAddress.Replace(":", "");
                sAclIdx += "0";
                sAclEnable += "1";
                sAclComment += "device" + i + "&";
            }
            sAclMac += addDevice.MacAddress.Replace(":", "");
            sAclIdx += "0";
            sAclEnable += "1";
            sAclComment += "device" + BlockedList2p4Ghz.Count;

            // To block the mac address
            var request = new RestRequest("/cgi-bin/v2x00.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/doc/WAccessS.htm");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("fid", "9");
            request.AddParameter("aa", "1");
            request.AddParameter("ae", "0");
            request.AddParameter("ab", sAclMac);
            request.AddParameter("ac", sAclIdx);
            request.AddParameter("af", sAclIdx);
            request.AddParameter("ag", sAclIdx);
            request.AddParameter("ad", ""); // Hour
            request.AddParameter("ah", "255"); // Day

            request.AddParameter("chxApplSsid0", sAclEnable);
            request.AddParameter("chxApplSsid1", sAclEnable);
            request.AddParameter("chxApplSsid2", sAclEnable);
            request.AddParameter("chxApplSsid3", sAclEnable);

            request.AddParameter("sAclComment", sAclComment);

            for (int i = 14; i <= 49; i++)
                request.AddParameter("obj" + i, "");

            request.AddParameter("webchange", "1");
            request.AddParameter("sFormAuthStr", sFormAuthStr);

            IRestResponse response = Client.Execute(request);

            var statusCode = response.StatusCode;

        }

        /// <summary>
        /// The 2.4 Ghz post runs first, then the 5 Ghz one. Neither checks its result, so a failure
        /// on one band does not stop the other.
        /// </summary>
        private void addMacFiltering(DeviceDetails addDevice)
        {
            addMacFiltering2p4Ghz(addDevice);
            addMacFiltering5Ghz(addDevice);
        }

        /// <summary>
        /// Posts the 2.4 Ghz list with every entry matching the MAC left out, compared
        /// case-insensitively. Comment numbers keep each entry's original index, so removing index
        /// 0 of three gives "device1&amp;device2&amp;". If nothing remains, empty strings are
        /// posted, which clears the list.
        /// </summary>
        private void removeMacFiltering2p4Ghz(DeviceDetails removeDevice)
        {
            string sAclMac = "", sAclIdx = "", sAclEnable = "", sAclComment = "";
            for (int i = 0; i < BlockedList2p4Ghz.ToList().Count; i++)
            {
                if (removeDevice.MacAddress.ToUpper() == (BlockedList2p4Ghz[i].MacAddress.ToUpper()))
                {
                    continue;
                }
                else
                {
                    sAclMac += BlockedList2p4Ghz[i].MacAddress.Replace(":", "");
                    sAclIdx += "0";
                    sAclEnable += "1";
                    sAclComment += "device" + i + "&";
                }
            }

            // To block the mac address
            var request = new RestRequest("/cgi-bin/v2x00.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/doc/WAccessS.htm");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("fid", "9");
            request.AddParameter("aa", "1");
            request.AddParameter("ae", "0");
            request.AddParameter("ab", sAclMac);
            request.AddParameter("ac", sAclIdx);
            request.AddParameter("af", sAclIdx);
            request.AddParameter("ag", sAclIdx);
            request.AddParameter("ad", ""); // Hour
            request.AddParameter("ah", "255"); // Day

            request.AddParameter("chxApplSsid0", sAclEnable);
            request.AddParameter("chxApplSsid1", sAclEnable);
            request.AddParameter("chxApplSsid2", sAclEnable);
            request.AddParameter("chxApplSsid3", sAclEnable);

            request.AddParameter("sAclComment", sAclComment);

            for (int i = 14; i <= 49; i++)
                request.AddParameter("obj" + i, "");

            request.AddParameter("webchange", "1");
            request.AddParameter("sFormAuthStr", sFormAuthStr);

            IRestResponse response = Client.Execute(request);

            var statusCode = response.StatusCode;
        }

        /// <summary>
        /// Mirrors the 2.4 Ghz removal for the 5 Ghz list, posting to the 5 Ghz form with the same
        /// field values as addMacFiltering5Ghz.
        /// </summary>
        private void removeMacFiltering5Ghz(DeviceDetails removeDevice)
        {
            string sAclMac = "", sAclIdx = "", sAclEnable = "", sAclComment = "";
            for (int i = 0; i < BlockedList5Ghz.ToList().Count; i++)
            {
                if (removeDevice.MacAddress.ToUpper() == (BlockedList5Ghz[i].MacAddress.ToUpper()))
                {
                    continue;
                }
                else
                {
                    sAclMac += BlockedList5Ghz[i].MacAddress.Replace(":", "");
                    sAclIdx += "0";
                    sAclEnable += "1";
                    sAclComment += "device" + i + "&";
                }
            }

            // To block the mac address
            var request = new RestRequest("/cgi-bin/dualwl.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/doc/wlaccess_5g.htm");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("fid", "5");
            request.AddParameter("aa", "0");
            request.AddParameter("ae", "0");
            request.AddParameter("ab", sAclMac);
            request.AddParameter("ac", sAclIdx);
            request.AddParameter("af", sAclIdx);
            request.AddParameter("ag", sAclIdx);
            request.AddParameter("ad", ""); // Hour
            request.AddParameter("ah", "255"); // Day

            request.AddParameter("chxApplSsid0", sAclEnable);
            request.AddParameter("chxApplSsid1", sAclEnable);
            request.AddParameter("chxApplSsid2", sAclEnable);
            request.AddParameter("chxApplSsid3", sAclEnable);

            request.AddParameter("sAclComment", sAclComment);

            for (int i = 14; i <= 49; i++)
                request.AddParameter("obj" + i, "");

            request.AddParameter("webchange", "0");
            request.AddParameter("sFormAuthStr", sFormAuthStr);

            IRestResponse response = Client.Execute(request);

            var statusCode = response.StatusCode;
        }
        /// <summary>
        /// Removes from 2.4 Ghz and then from 5 Ghz, with no result checks, like addMacFiltering.
        /// </summary>
        private void removeMacFiltereering(DeviceDetails removeDevice)
        {
            removeMacFiltering2p4Ghz(removeDevice);
            removeMacFiltering5Ghz(removeDevice);
        }

        /// <summary>
        /// Does nothing; devices are removed one at a time through WifiMacFilteringRemoveDevice.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
        }


        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            // Actually list the mac filtering instead of NapTime being only for PerDevice checkmate
            return getBlockedDevices();
        }

        /// <summary>
        /// Both caches are reset before any request, so a failed read leaves them empty. The 2.4
        /// Ghz list is read from variable.js, with the token as query, where sWlessAccMac is
        /// double-quoted. The 5 Ghz list comes from wlaccess_5g.htm, where the value is
        /// single-quoted. Each value is cut into 12-character MACs and passed to
        /// Common.MacAddressDisplay.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            List<DeviceDetails> availableDevices = new List<DeviceDetails>();
            BlockedList2p4Ghz = new List<DeviceDetails>();
            BlockedList5Ghz = new List<DeviceDetails>();

            /////////////////////////////////////////////////////////////////////////////////////////////// 2.4 Ghz
            var request = new RestRequest("/js/variable.js?" + sFormAuthStr, Method.GET, DataFormat.Xml);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/doc/WAccessS.htm");

            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            if (statusCode != HttpStatusCode.OK)
                return availableDevices;

            var results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("var sWlessAccMac"))
                {
                    string filteredDevices = result.Split('"')[1];
                    // An empty list ends the scan of this page at once; later statements on the
                    // page are not examined.
                    if (filteredDevices.Length == 0)
                    {
                        break;
                    }
                    foreach (string macAddress in Split(filteredDevices, 12))
                    {
                        DeviceDetails blockedDevice = new DeviceDetails
                        {
                            MacAddress = Common.MacAddressDisplay(macAddress)
                        };
                        availableDevices.Add(blockedDevice);
                        BlockedList2p4Ghz.Add(blockedDevice);
                    }
                }
            }





            /////////////////////////////////////////////////////////////////////////////////////////////// 5 Ghz
            request = new RestRequest("/doc/wlaccess_5g.htm", Method.GET, DataFormat.Xml);

            response = Client.Execute(request);
            statusCode = response.StatusCode;

            // If the 5 Ghz page fails, the 2.4 Ghz result is returned and the 5 Ghz cache stays
            // empty.
            if (statusCode != HttpStatusCode.OK)
                return availableDevices;

            results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("var sWlessAccMac"))
                {
                    string filteredDevices = result.Split('\'')[1];
                    if (filteredDevices.Length == 0)
                    {
                        break;
                    }
                    foreach (string macAddress in Split(filteredDevices, 12))
                    {
                        DeviceDetails blockedDevice = new DeviceDetails
                        {
                            MacAddress = Common.MacAddressDisplay(macAddress)
                        };
                        // don't doubleup - its the prototype I know
                        if (!availableDevices.Contains(blockedDevice))
                            availableDevices.Add(blockedDevice);

                        BlockedList5Ghz.Add(blockedDevice);
                    }
                }
            }


            return availableDevices;
        }

        #endregion WifiMacFiltering

        #region General Helpers

        /// <summary>
        /// Spaces are first turned into hyphens, then each listed character is removed. For example
        /// "Kid's Tablet (2)" becomes "Kid's-Tablet-(2)" and then "Kids-Tablet-2". The inserted
        /// hyphens are kept because '-' is not in the removal list.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            List<string> charactersToRemove = new List<string>() { "'", "\"", "~",
                "!", "@", "#", "$","%", "^", "&", "*", "(", ")", "=", "+",
                "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            return charactersToRemove.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }
        #endregion General Helpers

        #region Status

        /// <summary>
        /// Both status members return the same dashboard-based check.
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
            //Can't get the Usage Status so hide downloaded counter.
            return getDeviceInfo();
        }

        /// <summary>
        /// On a 401 response it logs in once and repeats the same request; any status other than
        /// 200 after that means Offline. The aryBwColor array is stripped of its brackets and split
        /// on commas, and only element 1 is tested: "red" there gives Offline, and anything else
        /// Online. For example [green,red,green] gives Offline, and a page with no such array also
        /// gives Offline.
        /// </summary>
        private RouterStatus getDeviceInfo()
        {
            //Can't get the Usage Status
            var request = new RestRequest("/js/dashboard.js", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            var statusCode = response.StatusCode;

            if (statusCode != HttpStatusCode.OK)
                return RouterStatus.Offline;

            var results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("var aryBwColor="))
                {
                    // Don't even know what the yellow is for but it is not internet being off
                    // Maybe it is part of the newer version of the firmware
                    bool hasRedColor = result.Replace("var aryBwColor=[","").Replace("]","").Split(',')[1].Contains("red");
                    if (hasRedColor)
                        return RouterStatus.Offline;
                    else
                        return RouterStatus.Online;
                }
            }

            return RouterStatus.Offline;
        }

        #endregion Status

        #region Version and GeneralInfo
        /// <summary>
        /// Fills AppData.RouterDetails.FwVersion from header.htm through getAbout.
        /// </summary>
        public void RouterVersionInfo()
        {
            getAbout();
        }

        /// <summary>
        /// The single-quoted sSysVer value is taken from the first matching statement. A failed
        /// read leaves the previous firmware version in place.
        /// </summary>
        private void getAbout()
        {
            // hack hack we need the model number before possibly setting up restrictions
            getConnectedDevices();

            var request = new RestRequest("/header.htm", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            if (statusCode != HttpStatusCode.OK)
                return;

            var results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("var sSysVer="))
                {
                    AppData.RouterDetails.FwVersion = result.Split('\'')[1];
                    break;
                }
            }
            return;
        }

        #endregion

        #region Wireless

        /// <summary>
        /// Fills every slot with a new instance so later code can set properties on any index
        /// without null checks.
        /// </summary>
        private T[] InitializeArray<T>(int length) where T : new()
        {
            var array = new T[length];
            for (var i = 0; i < length; ++i)
            {
                array[i] = new T();
            }

            return array;
        }


        /// <summary>
        /// Uses eight slots: 0 to 3 for 2.4 Ghz and 4 to 7 for 5 Ghz, with slots 0 and 4 marked
        /// Primary. A failed page read returns the slots filled so far.
        /// </summary>
        private List<WirelessNetwork> FindWirelessNetworks()
        {
            WirelessNetwork[] wirelessNetworks = InitializeArray<WirelessNetwork>(8); ;

            var request = new RestRequest("/doc/WGeneraS.htm", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            var statusCode = response.StatusCode;

            if (statusCode != HttpStatusCode.OK)
                return wirelessNetworks.ToList();

            var results = response.Content.Split(';');
            foreach (var result in results)
            {
                if (result.Contains("aryEssid="))
                {
                    // Each SSID from aryEssid fills one 2.4 Ghz slot as a hidden-passphrase guest
                    // network, enabled when its name is non-empty.
                    var ssids = result.Replace("var aryEssid=[", "").Replace("]", "").Replace("\"", "").Split(',');
                    for (var i = 0; i < ssids.Length; i++)
                    {
                        wirelessNetworks[i].Ssid = ssids[i];
                        wirelessNetworks[i].Name = "2.4 Ghz";
                        wirelessNetworks[i].Passphrase = "Hidden";
                        wirelessNetworks[i].SsidBroadcast = true;
                        wirelessNetworks[i].WirelessNetworkType = WirelessNetworkType.Guest;
                        if (string.IsNullOrEmpty(wirelessNetworks[i].Ssid))
                        {
                        }
                        else
                        {
                            wirelessNetworks[i].Enabled = true;
                        }
                    }
                    wirelessNetworks[0].WirelessNetworkType = WirelessNetworkType.Primary;
                }
                if (result.Contains("iSSIDOff="))
                {
                    // iSSIDOff is a double-quoted bitmask in which bit i set enables slot i. For
                    // example 5, binary 101, enables slots 0 and 2 and disables 1 and 3; slot 0 is
                    // then forced on.
                    int exclusionList = int.Parse(result.Split('"')[1]);
                    for (var i = 0; i <= 3; i++)
                        wirelessNetworks[i].Enabled = ((((exclusionList >> i) & 1) == 0) ? false : true);
                    // Force the main network to always be on
                    wirelessNetworks[0].Enabled = true;
                }
            }
            ///////////////////////// wifi1
            var request2 = new RestRequest("/js/variable.js?" + sFormAuthStr, Method.GET, DataFormat.Xml);
            IRestResponse response2 = Client.Execute(request2);
            var statusCode2 = response2.StatusCode;

            if (statusCode2 != HttpStatusCode.OK)
                return wirelessNetworks.ToList();

            var results2 = response2.Content.Split(';');
            foreach (var result in results2)
            {
                // The SSID from variable.js replaces slot 0's name, overriding the one read from
                // the general page.
                if (result.Contains("var sWlessESSID="))
                {
                    wirelessNetworks[0].Ssid = result.Split('"')[1];
                    break;
                }
            }



            /////////////////////////////////////////////////////////////////////////////////////////// 5 Ghz
            request2 = new RestRequest("/doc/wlgen_5g.htm", Method.GET, DataFormat.Xml);
            response2 = Client.Execute(request2);
            statusCode2 = response2.StatusCode;

            if (statusCode2 != HttpStatusCode.OK)
                return wirelessNetworks.ToList();

            results2 = response2.Content.Split(';');
            foreach (var result in results2)
            {
                if (result.Contains("iSSIDOff="))
                {
                    try
                    {
                        // On the 5 Ghz page the mask is single-quoted and drives slots 4 to 7. A
                        // parse failure is swallowed, which leaves those flags as they were.
                        int exclusionList = int.Parse(result.Split('\'')[1]);
                        for (var i = 0; i <= 3; i++)
                            wirelessNetworks[i + 4].Enabled = ((((exclusionList >> i) & 1) == 0) ? false : true);
                    }
                    catch (Exception)
                    {
                    }

                }

                if (result.Contains("var arySsid=[["))
                {
                    // arySsid is a nested array. After the outer brackets and quotes are removed,
                    // rows are split on "],[" and field 1 of each row is the SSID. For example
                    // [['1','Home5G']] gives "1,Home5G" and the SSID Home5G.
                    var ssids = result.Replace("var arySsid=[[", "").Replace("]]", "").Replace("'", "").Split(new[] { "],[" }, StringSplitOptions.None);
                    for (var i = 0; i < ssids.Length; i++)
                    {
                        var ssid = ssids[i].Split(',')[1];
                        wirelessNetworks[i+4].Ssid = ssid;
                        wirelessNetworks[i+4].Name = "5 Ghz";
                        wirelessNetworks[i+4].Passphrase = "Hidden";
                        wirelessNetworks[i+4].SsidBroadcast = true;
                        wirelessNetworks[i+4].WirelessNetworkType = WirelessNetworkType.Guest;
                        if (string.IsNullOrEmpty(wirelessNetworks[i+4].Ssid))
                        {
                        }
                        else
                        {
                            wirelessNetworks[i+4].Enabled = true;
                        }
                    }
                    wirelessNetworks[4].WirelessNetworkType = WirelessNetworkType.Primary;
                }
            }

            return wirelessNetworks.ToList();
        }

        /// <summary>
        /// Only slots whose Ssid equals the empty string are removed; the rest are returned in slot
        /// order.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            // 8 networks
            var wireless = FindWirelessNetworks().Where(m => m.Ssid != "");
            wirelessNetworks.AddRange(wireless);
            return wirelessNetworks;
        }

        #endregion Wireless

        #region Restrictions

        /// <summary>
        /// Same read as WifiMacFilteringFilterList, so it also refreshes both cached band lists.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            // Actually list the mac-filtering instead of NapTime being only for PerDevice checkmate
            return getBlockedDevices();
        }

        public void BlockAll(bool block)
        {
            // Not available on this router
        }

        /// <summary>
        /// Reads both lists first, which refreshes the caches that the add and remove methods
        /// rebuild from, then returns early if the device is already in the requested state. That
        /// check uses List.Contains, so it depends on DeviceDetails equality.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var existingBlockedDevices = getBlockedDevices();

            if (block)
            {
                if (existingBlockedDevices.Contains(blockDevice))
                    return;

                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                if (!existingBlockedDevices.Contains(blockDevice))
                    return;

                WifiMacFilteringRemoveDevice(blockDevice);
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        #endregion Restrictions

        #region Reboot Factory Reset

        /// <summary>
        /// Performs no action; a reset is described to the user by RouterFactoryResetInstructions.
        /// </summary>
        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Fixed text shown to the user; nothing is sent to the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";

        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings password and press Return\n" +
            "The 'Admin' settings password is found on a label on the base of the Router\n" +
            "NOTE: This is NOT the Wifi Password!\n";
        }


        /// <summary>
        /// Always returns false without contacting the router.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        #endregion Reboot Factory Reset

        #region Todo

        /// <summary>
        /// Returns a new empty list; the binding table read by DhcpAddressReservations is not
        /// exposed through this member.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// This member and the address-range, firewall and schedule members below return false or
        /// an empty list without contacting the router.
        /// </summary>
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

        /// <summary>
        /// Performs no action for this router; blocking goes through BlockDevice.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            // for virtual routers where there are multiple "devices" that correspond to a single device 
            // in the actual router
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// Always reports that block-all is off, which matches BlockAll doing nothing.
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
        /// <summary>
        /// Returns an empty log; no event page is read.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }
        /// <summary>
        /// Guest Wi-Fi is always reported as off, and SetGuestWiFi always returns false.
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
        /// The service blacklist members below return empty lists or false without any request.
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
        /// The prioritization members return false and send nothing to the router.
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
        /// Returns an empty list, since no bitrate figures are read from the router.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }


}
