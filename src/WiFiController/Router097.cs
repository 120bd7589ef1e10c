/*
 * Drives the router's /cgi-bin/luci web pages over HTTP with RestSharp to log in, list connected
 * clients, read and rewrite the 2.4 GHz and 5 GHz MAC block lists, read primary and guest Wi-Fi
 * settings, switch a guest network, read the event log and reboot. Login posts the admin
 * credentials and takes a session token from the reply into Stok. Every later request puts that
 * token in its path as ;stok=<token>/ and in its Referer header. Page readers check each reply for
 * a login page or a non-OK status, then log in again and replay once through ExecuteAfterLogin.
 * Replies are parsed either as HTML with HtmlAgilityPack or line by line as JavaScript literals,
 * and parse failures end in empty or partial results. Blocking reads a band's current list, merges
 * or removes the requested MACs and posts the whole list back, one band at a time.
 */
using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    /// <summary>
    /// All working members share one RestClient, its cookie container and the Stok token, so a
    /// re-login inside any call replaces Stok for every later call on the same instance.
    /// </summary>
    public class Router097 : IControllerInterface
    {
        /// <summary>
        /// Init writes this router's capabilities into AppData.RouterDetails, and requests read
        /// IpAddress, AdminPassword and HttpType from the same place.
        /// </summary>
        public AppData AppData { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Session token parsed at login and empty until loginRouter finds a stok= segment;
        /// requests sent before a successful Login carry an empty token and depend on the re-login
        /// retry.
        /// </summary>
        public string Stok { get; set; }
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        /// <summary>
        /// Built once in Init; its CookieContainer keeps any cookies the router sets and sends them
        /// on every later request.
        /// </summary>
        public RestClient Client { get; set; }
        WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        string SessionKey { get; set; }
        /// <summary>
        /// Init runs here because it builds Client from RouterDetails.IpAddress; changing the
        /// address later does not rebuild the client.
        /// </summary>
        public Router097(AppData appData)
        {
            AppData = appData;
            Init();
        }
        /// <summary>
        /// Advertises what this controller supports: MAC-filter blocking, per-device blocking,
        /// reboot, event log and guest network are on, while app blocking is off. AdminUsername is
        /// set to root, replacing any stored value.
        /// </summary>
        void Init()
        {
            AppData.RouterDetails.Operator = "";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.Model = "";
            AppData.RouterDetails.AdminUsername = "root";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsBlockAppsAvailable = false;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;

            // The base URL always uses http, while SetMacFilter builds its Referer from
            // RouterDetails.HttpType.
            Client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
            Client.UserAgent = Common.ClientHeader;
            Client.CookieContainer = new System.Net.CookieContainer();
        }
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; the credentials are first checked in
        /// Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Maps loginRouter's bool onto LoginResult, so any failure, including a non-OK status from
        /// an unreachable router, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter() == true)
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };

        }

        /// <summary>
        /// Counts a login as successful when the form post returns 200 and the body has no "login"
        /// in any letter case. It then takes the first line containing stok=, splits it on '/', and
        /// strips stok= and ';' from the matching segment. Example: a line holding
        /// /cgi-bin/luci/;stok=abc123/expert gives the segment ;stok=abc123 and Stok abc123.
        /// </summary>
        bool loginRouter()
        {
            // On a POST, RestSharp sends the AddParameter values below as the form body described
            // by the Content-Type header.
            var request = new RestRequest("/cgi-bin/luci/easy/firmware_check", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Origin",  $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("username", AppData.RouterDetails.AdminUsername);
            request.AddParameter("password", AppData.RouterDetails.AdminPassword);
            request.AddParameter("login", "Login");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            // A reply that still shows the login form means the credentials were not accepted;
            // because the test ignores case, any page text containing the word fails it.
            if (response.Content.ToLower().Contains("login"))
                return false;
            // Stok is cleared before parsing, so a successful login whose reply has no stok= line
            // leaves an empty token and still returns true.
            Stok = "";
           
            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while((line = reader.ReadLine())!=null)
                {
                    if (line.Contains("stok="))
                    {
                        foreach (var value in line.Split('/'))
                        {
                            if (value.Contains("stok="))
                            {
                                Stok = value.Replace("stok=", "").Replace(";", "");
                                return true;
                            }
                        }
                        // Only the first line containing stok= is examined; if none of its '/'
                        // segments holds the token, the method returns with Stok still empty.
                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Requests the logout page with the current token and returns without acting on the
        /// outcome; Stok keeps its old value, so later page requests rely on the login check to
        /// start a new session.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/easy/logout", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/top");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sss = response.StatusCode;
        }

        /// <summary>
        /// Any reply whose text contains "login" in any case counts as an expired session; most
        /// page readers run this test before retrying through ExecuteAfterLogin.
        /// </summary>
        bool IsSessionTimeout(IRestResponse response)
        {
            if (response.Content.ToLower().Contains("login"))
                return true;
            return false;
        }

        /// <summary>
        /// Logs in again and sends the same request once more with the new token. The old token is
        /// replaced in the resource path and in every string header, which covers the Referer, but
        /// only where it appears as ;stok=&lt;old&gt;/ with the trailing slash. Example:
        /// /cgi-bin/luci/;stok=abc/expert/status becomes /cgi-bin/luci/;stok=def/expert/status. The
        /// request is replayed exactly once whatever Login returns, and the caller receives that
        /// reply.
        /// </summary>
        IRestResponse ExecuteAfterLogin(RestRequest request)
        {
            var oldStok = Stok;
            Login();
            request.Resource = request.Resource.Replace($";stok={oldStok}/", $";stok={Stok}/");
            foreach (var header in request.Parameters.Where(p => p.Type == ParameterType.HttpHeader && p.Value is string))
                header.Value = ((string)header.Value).Replace($";stok={oldStok}/", $";stok={Stok}/");
            return Client.Execute(request);
        }

        /// <summary>
        /// Returns the name in the form DeviceNameFormat produces.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {

        }
        /// <summary>
        /// Scans for devices and reads both block lists; the Restrictions result is discarded, so
        /// only the router requests and the AppData update inside ScanForNewDevices have any
        /// effect.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }
        /// <summary>
        /// Refreshes FwVersion and Model in RouterDetails through getModemStatus.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }
        /// <summary>
        /// Parses the router's client table and passes it to
        /// AppData.AllKnownDevicesAddAnyNewDevices, returning that call's result.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var devices = getConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }
        /// <summary>
        /// getConnectedDevices sets Connected on every entry it builds, so this filter returns the
        /// whole parsed list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var connected = getConnectedDevices();
            return connected.FindAll(m => m.Connected == true);
        }

        /// <summary>
        /// Reads the status page and copies the text after "Firmware Version:" and "Model Number:"
        /// from the last table row holding each label. It retries on a non-OK status and again if
        /// the body contains "Login" with that exact capital, so up to three requests can go out. A
        /// missing label gives null from LastOrDefault, Replace throws, and the catch leaves that
        /// field and any later one unchanged; a missing firmware row therefore leaves Model
        /// untouched too.
        /// </summary>
        void getModemStatus()
        {

            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/status", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/status/frame_status");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.Content.Contains("Login"))
            {
                response = ExecuteAfterLogin(request);
            }
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                var data1 = doc.DocumentNode.Descendants("TR")
                                .Where(input => input.InnerText.Contains("Firmware Version:"))
                                .Select(input => input.InnerText);
                // Example: a row whose text is "Firmware Version: 1.2.3" gives FwVersion "1.2.3"
                // once the label is removed and the ends are trimmed.
                AppData.RouterDetails.FwVersion = data1.LastOrDefault().Replace("Firmware Version:", "").Trim();
                var data2 = doc.DocumentNode.Descendants("TR")
                               .Where(input => input.InnerText.Contains("Model Number:"))
                                .Select(input => input.InnerText);
                AppData.RouterDetails.Model = data2.LastOrDefault().Replace("Model Number:", "").Trim();

            }catch(Exception){}

        }

        /// <summary>
        /// Finds each script line containing dhcpClients.push(, HTML-decodes it, strips the call
        /// wrapper and splits it on '}' so each piece holds one client object. Splitting a piece on
        /// '"' puts the k-th quoted string at index 2k-1: index 1 (first) is the MAC, 5 (third) the
        /// interface, 9 (fifth) the IP and 13 (seventh) the name. An exception outside the
        /// per-entry loop makes the method return the empty results list instead of the partial
        /// one.
        /// </summary>
        List<DeviceDetails> getConnectedDevices()
        {

            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/status/client_tables", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/status/menu_status");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            // The session check runs before the status check, so a login page served with 200
            // causes one re-login and replay; a non-OK reply after that gives an empty list.
            if(IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();
            var results = new List<DeviceDetails>();
            try
            {
                var devices = new List<DeviceDetails>();
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("dhcpClients.push("))
                        {
                            // Replace removes every ");" and every dhcpClients.push( in the line,
                            // so several push calls on one line are split together as one list of
                            // pieces.
                            string[] clients = HttpUtility.HtmlDecode(line).Replace("dhcpClients.push(", "").Replace(");","").Trim().Split('}');

                            foreach (var data in clients)
                            {
                                if (string.IsNullOrEmpty(data))
                                    continue;
                                try
                                {
                                    var values = data.Split('"');
                                    // Pieces with fewer than 13 parts are skipped here; a piece
                                    // with exactly 13 has no index 13, so reading the name throws
                                    // and the inner catch skips that entry.
                                    if (values.Count() < 13)
                                        continue;
                                    var devc = new DeviceDetails();
                                    devc.MacAddress = values[1];
                                    devc.DeviceIpAddress = values[9];
                                    devc.Connected = true;
                                    devc.DeviceName = values[13];
                                    // Interface text containing "eth" in any case counts as wired;
                                    // anything else, including an empty string, counts as
                                    // wireless.
                                    devc.WireType = values[5].ToLower().Contains("eth")? WireType.Wired: WireType.Wireless;
                                    devices.Add(devc);
                                }catch(Exception){}

                            }
                        }
                    }
                }
                return devices;
            }catch(Exception){}
            return results;
        }

        /// <summary>
        /// Merges the 2.4 GHz and 5 GHz block lists, comparing MACs as exact strings and costing
        /// two page requests. A MAC on both bands keeps its 2.4 GHz entry, so its VmStorageSegment
        /// reads "2.4Ghz Blocked"; MACs that differ only in letter case stay as separate entries.
        /// </summary>
        List<DeviceDetails> getRestrictions()
        {
            var picks2p4 = getRestrictions(true);

            foreach(var device in getRestrictions(false))
            {
                if (!picks2p4.Any(m => m.MacAddress == device.MacAddress))
                    picks2p4.Add(device);
            }
            return picks2p4;
        }

        /// <summary>
        /// Reads one band's MAC-filter page, mac_filter for 2.4 GHz or mac_filter5G for 5 GHz, and
        /// parses each line containing aclMac=" as a ';'-separated MAC list. Example:
        /// aclMac="AA;BB"; becomes AA;BB once the prefix and the closing "; are removed, giving two
        /// blocked entries AA and BB. Empty pieces, as after a trailing ';', are skipped, and
        /// matches on several lines are added together without removing duplicates.
        /// </summary>
        List<DeviceDetails> getRestrictions(bool twop4)
        {

            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/wireless/{(twop4 ? "mac_filter" : "mac_filter5G")}", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/wireless/menu_wireless");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();
            var restrictedDevices = new List<DeviceDetails>();
            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("aclMac=\""))
                        {
                            var restrictions = HttpUtility.HtmlDecode(line).Replace("aclMac=\"", "").Replace("\";", "").Trim().Split(';');

                            foreach (var mac in restrictions)
                            {
                                try
                                {
                                    if (string.IsNullOrEmpty(mac))
                                        continue;
                                    var devc = new DeviceDetails();
                                    devc.MacAddress = mac;
                                    devc.Blocked = true;
                                    devc.RestrictMode = RestrictMode.Block;
                                    // VmStorageSegment records which band's list the MAC came
                                    // from; getRestrictions() keeps the 2.4 GHz label for MACs
                                    // listed on both bands.
                                    devc.VmStorageSegment = twop4 ? "2.4Ghz Blocked" : "5Ghz Blocked";
                                    restrictedDevices.Add(devc);
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
                return restrictedDevices;
            }catch(Exception) { }
            return restrictedDevices;
        }
        
        /// <summary>
        /// The filtering-mode members neither query nor change the router: they report Disabled and
        /// ignore their argument, while per-band block lists are changed through Restrict and
        /// BlockDevice.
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
        /// <summary>
        /// These add and remove members have empty bodies, so callers get neither an error nor a
        /// change on the router.
        /// </summary>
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

        /// <summary>
        /// Returns the merged block list of both bands, the same data as Restrictions.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getRestrictions();
        }

        /// <summary>
        /// Turns spaces into hyphens, then deletes each listed character in turn. Example: "My iPad
        /// (2)" becomes "My-iPad-(2)" and then "My-iPad-2". Characters not in the list, such as
        /// '-', '_' and '}', are kept.
        /// </summary>
        string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            string[] removeChars = new string[] { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            return removeChars.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }
        /// <summary>
        /// Reports Online without sending any request.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }
        /// <summary>
        /// Passes through GetOnlineStatus and getDeviceInfo, which refresh FwVersion and Model and
        /// then return Online whatever the status page request produced.
        /// </summary>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }
        RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }
        RouterStatus getDeviceInfo()
        {
            getModemStatus();
            return RouterStatus.Online;
        }
        public void RouterVersionInfo()
        {
            getModemStatus();
        }

        //#################### WIFI #######################

        List<WirelessNetwork> GetWirelessNetworkPrimary(bool fiveG)
        {
            // Builds the single primary entry for one band, with Enabled and SsidBroadcast set
            // true and Security empty, then fills Ssid and Passphrase from the inputs whose name
            // and id are both SSID_value or both PSKey. A missing input leaves that field null,
            // while an input without a value attribute throws and the method returns an empty
            // list.
            var networks = new List<WirelessNetwork>();
            var net = new WirelessNetwork();
            net.Enabled = true;
            net.Name = fiveG ? "Primary 5Ghz" : "Primary 2.4";
            net.Security = "";
            net.SsidBroadcast = true;
            net.WirelessNetworkType = WirelessNetworkType.Primary;
            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/wireless/{(fiveG ? "wlan5G" : "wlan")}", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            // Both bands send the 2.4 GHz wlan page as the Referer.
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/wireless/wlan");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<WirelessNetwork>();
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                var data1 = doc.DocumentNode.Descendants("input")
                                .Where(input => input.GetAttributeValue("name", "") == "SSID_value")
                                .Where(input => input.GetAttributeValue("id", "") == "SSID_value")
                                .Select(input => input.Attributes["value"].Value);

                net.Ssid = data1.FirstOrDefault();

                var data2 = doc.DocumentNode.Descendants("input")
                               .Where(input => input.GetAttributeValue("name", "") == "PSKey")
                               .Where(input => input.GetAttributeValue("id", "") == "PSKey")
                                .Select(input => input.Attributes["value"].Value);

                net.Passphrase = data2.FirstOrDefault();

                networks.Add(net);
            }
            catch (Exception) { }


            return networks;

       }


        /// <summary>
        /// Reads three JavaScript arrays from the multi-SSID page (SSIDs, disabled flags and
        /// security modes) and fills three ready-made guest slots by position. Slot i gets
        /// InterfaceId i+1, so the slots stand for interfaces 1 to 3. Each array must have at most
        /// three items, since a fourth would index past the slots and throw out of this method.
        /// Slots the page leaves unfilled keep their defaults and are still returned.
        /// </summary>
        List<WirelessNetwork> GetGuestNetworks()
        {
            
            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/wireless/wlan_multissid", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/wireless/menu_wireless");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<WirelessNetwork>();
            var networks = new List<WirelessNetwork>()
            {
                new WirelessNetwork(){WirelessNetworkType = WirelessNetworkType.Guest},
                new WirelessNetwork(){WirelessNetworkType = WirelessNetworkType.Guest},
                new WirelessNetwork(){WirelessNetworkType = WirelessNetworkType.Guest}
            };

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var guests_ssid_list = ["))
                    {
                        // Example: var guests_ssid_list = ["A","B","C"]; loses its wrapper, tabs
                        // and quotes to become A,B,C and splits into three SSIDs.
                        var ssids = line.Replace("var guests_ssid_list = [","").Replace("];", "").Replace("\t", "").Replace("\"", "").Trim().Split(',');
                        for(var index=0; index < ssids.Count(); index++)
                        {
                            networks[index].Ssid = ssids[index].Replace("\t", "").Replace("\"", "");
                            networks[index].InterfaceId = index + 1;
                        }
                        
                    } 
                    
                    if (line.Contains("var guests_disabled_list = ["))
                    {
                        var enabled = line.Replace("var guests_disabled_list = [", "").Replace("];", "").Replace("\t", "").Replace("\"", "").Trim().Split(',');
                        for (var index = 0; index < enabled.Count(); index++)
                        {
                            // "0" in the disabled list means enabled, so ["0","1","1"] gives
                            // Enabled true, false, false.
                            networks[index].Enabled = enabled[index].Trim()=="0";
                        }

                    }
                    if (line.Contains("var guests_security_list = ["))
                    {
                        // Each item other than NONE costs one extra page request in
                        // GetWirelessPassword to fetch that interface's key.
                        var pwds = line.Replace("var guests_security_list = [", "").Replace("];", "").Split(',');
                        for (var index = 0; index < pwds.Count(); index++)
                        {
                            var isPwd = pwds[index].Replace("\t", "").Replace("\"", "").Trim() != "NONE";
                            // Security keeps the text with tabs and quotes removed but untrimmed,
                            // while isPwd compares the trimmed text.
                            networks[index].Security = pwds[index].Replace("\t", "").Replace("\"", "");

                            if (isPwd)
                            {
                                networks[index].Passphrase = GetWirelessPassword(index + 1);
                            }
                            else
                            {
                                networks[index].Passphrase = "";
                            }

                        }
                    }


                }
            }
            return networks;
        }


        /// <summary>
        /// Fetches the edit page for one guest interface and returns the value of the input whose
        /// name and id are both PSKey. It returns "" on a non-OK reply or a parse exception, and
        /// null when no such input exists.
        /// </summary>
        string GetWirelessPassword(int interfaceId)
        {

            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/wireless/multissid_edit?interface={interfaceId}", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/wireless/wlan_multissid");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return "";
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                var data = doc.DocumentNode.Descendants("input")
                               .Where(input => input.GetAttributeValue("name", "") == "PSKey")
                               .Where(input => input.GetAttributeValue("id", "") == "PSKey")
                                .Select(input => input.Attributes["value"].Value);

                return data.FirstOrDefault();
            }
            catch (Exception) { }
            return "";

        }
        /// <summary>
        /// The order is fixed: 2.4 GHz primary, 5 GHz primary, then the guest slots. A full read
        /// costs at least three page requests, plus one for each secured guest network and any
        /// re-logins.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<WirelessNetwork>();
            networks.AddRange(GetWirelessNetworkPrimary(false));
            networks.AddRange(GetWirelessNetworkPrimary(true));            
            networks.AddRange(GetGuestNetworks());
            return networks;
        }

        /// <summary>
        /// BlockAll does nothing, and IsBlockAllEnabled always reports false.
        /// </summary>
        public void BlockAll(bool block)
        {
           
        }
        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// Entries come back with Blocked set and RestrictMode.Block, merged across both bands.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return getRestrictions();
        }
        /// <summary>
        /// Wraps one device in a list so both overloads share DoRestrict.
        /// </summary>
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            var devices = new List<DeviceDetails>();
            devices.Add(device);
            DoRestrict(devices,restrictMode);
        }
        public void Restrict(List<DeviceDetails> devices,RestrictMode restrictMode)
        {
            DoRestrict(devices, restrictMode);
        }
        /// <summary>
        /// Block adds the devices to both bands' lists and Unrestrict removes them; Schedule and
        /// any other mode send nothing.
        /// </summary>
        void DoRestrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            switch(restrictMode)
            {
                case RestrictMode.Block:
                    DoUpdateRestrictedDevices(devices, true);
                    break;
                case RestrictMode.Unrestrict:
                    DoUpdateRestrictedDevices(devices, false);
                    break;
                case RestrictMode.Schedule:
                default:
                    break;
            }
        }
        /// <summary>
        /// Rewrites both bands' block lists, comparing MACs as exact strings. For 2.4 GHz it posts
        /// only on a change: blocking appends unlisted devices, unblocking keeps listed MACs not in
        /// devices. Example with list {A,B}: blocking [B,C] posts A,B,C, unblocking [B] posts A,
        /// and unblocking [D] posts nothing. For 5 GHz the result is always posted, even if
        /// unchanged, so unblocking the last MAC posts an empty list. Duplicate unlisted MACs in
        /// devices are posted twice.
        /// </summary>
        void DoUpdateRestrictedDevices(List<DeviceDetails> devices, bool block)
        {
            var devices2p4 = getRestrictions(true);
            var restrictedDevicesMacs = new HashSet<string>(devices2p4.Select(s => s.MacAddress));
            
            var devicesMacs = new HashSet<string>(devices.Select(s => s.MacAddress));
            
            var data = new List<DeviceDetails>();
            if (block==true)
            {
                data.AddRange(devices2p4);
                var extra = devices.Where(m => restrictedDevicesMacs.Contains(m.MacAddress) == false).ToList();
                if (extra.Count > 0)
                {
                    data.AddRange(extra);
                    // SetMacFilter receives the complete list for the band, not only the changes.
                    SetMacFilter(data, true, true);
                }
            }else
            {
                if (devices2p4.Count > 0)
                {
                    var need = devices2p4.Where(m => devicesMacs.Contains(m.MacAddress) == false).ToList();
                    if (need.Count != devices2p4.Count)
                    {
                        data.AddRange(need);
                        SetMacFilter(data, true, true);
                    }
                }
            }

            // The 5 GHz list is read only after any 2.4 GHz post has been sent.
            var restricted=getRestrictions(false);
            restrictedDevicesMacs = new HashSet<string>(restricted.Select(s => s.MacAddress));

            devicesMacs = new HashSet<string>(devices.Select(s => s.MacAddress));

            data = new List<DeviceDetails>();
            if (block == true)
            {
                data.AddRange(restricted);
                data.AddRange(devices.Where(m => restrictedDevicesMacs.Contains(m.MacAddress) == false).ToList());
            }
            else
            {
                data.AddRange(restricted.Where(m => devicesMacs.Contains(m.MacAddress) == false).ToList());
            }
            SetMacFilter(data, false, true);
        }
        /// <summary>
        /// Posts one band's full MAC list as a form to the mac_filter path and picks the band with
        /// band=24g or 5g rather than by path. Example: MACs A and B give count=2 and MacAddrs=A,B,
        /// and an empty list gives count=0 with an empty MacAddrs. A non-OK reply causes one
        /// re-login and replay, and the outcome is not passed back to the caller.
        /// </summary>
        void SetMacFilter(List<DeviceDetails> devices, bool twop4Ghz, bool apply)
        {
            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/wireless/mac_filter", Method.POST, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            // This Referer takes its scheme from RouterDetails.HttpType, while the client itself
            // always uses http.
            request.AddHeader("Referer", $"{AppData.RouterDetails.HttpType.ToString()}://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/wireless/mac_filter");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("apply", apply ? "1" : "0");
            request.AddParameter("count", devices.Count);
            request.AddParameter("band", twop4Ghz ? "24g" : "5g");
            request.AddParameter("MACfilter_ON", "1");
            request.AddParameter("filter_act", "2");
            request.AddParameter("MacAddrs", string.Join(",", devices.Select(m => m.MacAddress)));
            IRestResponse response = Client.Execute(request);
            if(response.StatusCode != HttpStatusCode.OK)
            {
                response = ExecuteAfterLogin(request);
            }
        }
        /// <summary>
        /// Reads both bands' block lists and discards them, so no schedule is written to the
        /// router.
        /// </summary>
        void DoScheduleDevice(DeviceDetails device)
        {
            var devicesList = getRestrictions();
        }
        /// <summary>
        /// RestrictionsRemoveAll, BlockGroup, FactoryReset and DisableApp have empty bodies and
        /// send nothing.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
        }
        /// <summary>
        /// Blocks or unblocks one device on both bands through the same merge as Restrict.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            DoUpdateRestrictedDevices(new List<DeviceDetails>() { device },block);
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
            // Fixed text shown to the user; returning it does not reset anything.
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings Password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }
        public bool Reboot()
        {
            return DoReboot();
        }
        /// <summary>
        /// Loads the reboot page, then posts a hand-built multipart form with field
        /// restartsystem=Restart to the same path. The Content-Type boundary starts with four
        /// dashes and the body lines with six, because a multipart delimiter is "--" plus the
        /// boundary and the closing one adds a trailing "--". Each step retries once after a
        /// re-login on a non-OK status, and the method returns true whatever the replies were.
        /// </summary>
        bool DoReboot()
        {
            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/maintenance/Systemrebooting", Method.GET, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html, */*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/maintenance/menu_maintenance");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if(response.StatusCode != HttpStatusCode.OK)
            {
                response = ExecuteAfterLogin(request);
            }
            string boundary = "------WebKitFormBoundaryydEcmMMhK29SfBgf";
            string boundaryTail = boundary + "--";
            string content = boundary + "\r\n" + @"Content-Disposition: form-data; name=""restartsystem""" + "\r\n" + "\r\n" + @"Restart" + "\r\n" + boundaryTail + "\r\n";
            // The POST is built after the GET and its retry, so a token replaced by a re-login is
            // already in its path and Referer.
            request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/maintenance/Systemrebooting", Method.POST, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Content-Type", "multipart/form-data; boundary=----WebKitFormBoundaryydEcmMMhK29SfBgf");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/maintenance/Systemrebooting");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("text/xml", content, ParameterType.RequestBody);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = ExecuteAfterLogin(request);
            }
            return true;
        }

        /// <summary>
        /// Address reservation, DHCP and firewall-range members return an empty list or false
        /// without sending any request.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            var devices = new List<DeviceDetails>();
            return devices;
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
        /// Schedule creation sends nothing and reports success.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }
        bool DoScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }

        /// <summary>
        /// Wraps each scheduled entry's ScheduleAssigned in a new Schedule, one per device, so
        /// devices that share a schedule produce repeated entries.
        /// </summary>
        List<Schedule> DoScheduleGet()
        {
            var schedules = new List<Schedule>();
            foreach (var device in SchedulesPerDeviceGet())
            {
                schedules.Add(new Schedule(device.ScheduleAssigned));
            }
            return schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Finds every known device assigned this schedule by Id and unblocks those devices on both
        /// bands; nothing schedule-specific is sent to the router.
        /// </summary>
        bool DoScheduleDelete(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            DoUpdateRestrictedDevices(devices, false);
            return true;
        }
        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }
        /// <summary>
        /// Unblocks the schedule's devices and then calls DoScheduleDevice for each, which only
        /// reads the block lists, so the unblock is the only change on the router.
        /// </summary>
        bool DoScheduleUpdate(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            DoUpdateRestrictedDevices(devices, false);
            foreach (var device in devices)
            {
                DoScheduleDevice(device);
            }
            return true;
        }
       
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }
        /// <summary>
        /// Keeps the merged block-list entries whose RestrictMode is Schedule.
        /// </summary>
        List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            return getRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Unblocks the devices on both bands, then sets the schedule on each in-memory
        /// DeviceDetails; the router receives only the unblock.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            DoUpdateRestrictedDevices(devices, false);
            foreach (var device in devices)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }
            return true;
        }
        /// <summary>
        /// Both branches unblock the device; enabling also assigns the schedule to the in-memory
        /// device and calls DoScheduleDevice.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable == true)
            {
                device.ScheduleAssigned = schedule;
                DoUpdateRestrictedDevices(new List<DeviceDetails>() { device }, false);
                DoScheduleDevice(device);
            }
            else
            {
               
                DoUpdateRestrictedDevices(new List<DeviceDetails>() { device }, false);
            }
            return true;
        }


        /// <summary>
        /// Unblocks every device carrying this schedule's Id; enabling adds only DoScheduleDevice
        /// calls, which read lists but write nothing.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            DoUpdateRestrictedDevices(devices, false);
            if (enable == true)
            {
                foreach (var device in devices)
                {
                    DoScheduleDevice(device);
                }
            }
            return true;
        }



        /// <summary>
        /// Matches the device's MAC against the scheduled entries ignoring letter case and returns
        /// the first match's ScheduleAssigned.Enabled. No match gives false through the count
        /// check, since FindAll returns an empty list rather than null, and an exception while
        /// reading the flag also gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var list = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (list == null)
                return false;
            if (list.Count() == 0)
                return false;
            try
            {
                return list.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// SchedulesApply and the service blacklist members report false or an empty list without
        /// contacting the router.
        /// </summary>
        public bool SchedulesApply()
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

        /// <summary>
        /// Posts to the log page with the log options sent as request headers and turns each table
        /// row whose text contains ':' into a list of its non-blank lines. Rows that split into
        /// more than 20 lines are dropped, and kept pieces keep their surrounding spaces. Example:
        /// row text "\n 12:00 \n\n Event \n" splits into 5 pieces and yields [" 12:00 ", " Event
        /// "].
        /// </summary>
        public List<List<string>> GetEventLog()
        {

            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/maintenance/log", Method.POST, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/maintenance/log");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("LogFirmware", "on");
            request.AddHeader("LogAccessCtrl", "on");
            request.AddHeader("ViewLogType", "AllLogs");
            request.AddHeader("ViewLogSubmitType", "Refresh");

            IRestResponse response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<List<string>>();
            var rows = new List<List<string>>();
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                var data1 = doc.DocumentNode.Descendants("tr")
                                .Where(input => input.InnerText.Contains(":"))
                                .Select(input => input.InnerText);
                foreach (var log in data1)
                {
                    var col = log.Split('\n');
                    if (col.Count() <= 20)
                    {
                        var cols = new List<string>();
                        foreach (var cc in col)
                        {
                            if (!string.IsNullOrEmpty(cc.Trim()))
                                cols.Add(cc);
                        }
                        rows.Add(cols);
                    }
                }
            }
            catch (Exception) { }
            return rows;
        }


        /// <summary>
        /// Reads every network, primaries included, just to test the guest slots; a guest page that
        /// returns non-OK yields no guest entries and so gives false.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetWirelessNetworks().FindAll(m => m.WirelessNetworkType == WirelessNetworkType.Guest).Any(m => m.Enabled);
        }

        /// <summary>
        /// Re-reads the guest slots and rewrites the last one (interface 3 when the page listed
        /// three SSIDs), posting its current SSID, security and passphrase back through the edit
        /// form. ssid_state=1 is sent only when enabling, and disabling leaves that field out. Any
        /// Security other than exactly NONE is posted as WPA2PSK with the stored passphrase.
        /// Returns false when no slots came back or the final reply is not 200.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            var networks = GetGuestNetworks();
            if (networks.Count < 1)
                return false;
            var net = networks.Last();
            var request = new RestRequest($"/cgi-bin/luci/;stok={Stok}/expert/wireless/multissid_edit", Method.POST, DataFormat.Xml);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/luci/;stok={Stok}/expert/wireless/multissid_edit?interface={net.InterfaceId}");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("sysSubmit", "Apply");
            if(enable==true)
                request.AddParameter("ssid_state", "1");
            request.AddParameter("interface", net.InterfaceId.ToString());
            request.AddParameter("SSID_value", net.Ssid);
            request.AddParameter("Intra_BSS", "1");
            request.AddParameter("wmm_value", "1");
            if (net.Security != "NONE")
            {                                
                request.AddParameter("security_mode", $"WPA2PSK");
                request.AddParameter("security_value", $"");
                request.AddParameter("PSKey", net.Passphrase);
            }
            else
            {
                request.AddParameter("security_mode", "NONE");
                request.AddParameter("security_value", "");
                request.AddParameter("PSKey", "");
            }
            request.AddParameter("keyRenewalInterval", "3600");
            IRestResponse response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                response = ExecuteAfterLogin(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            return true;
        }
        
        /// <summary>
        /// Prioritization, bitrate and device-removal members return false or an empty list without
        /// sending any request.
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
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
