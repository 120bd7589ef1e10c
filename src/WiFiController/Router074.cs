/*
 * Drives a router's web admin pages over HTTP, scraping CGI pages with HtmlAgilityPack and posting
 * form fields through one shared RestSharp client whose cookie container carries the login
 * session. Login tries two login-form styles in turn against the packet-filter page. Most page
 * requests check the reply for a login page, call Login and retry once. Device blocking works
 * through packet-filter firewall rules: the rule table is read first, its nonce is stored in
 * NoncePacketFilterRestrictions, and each later post sends that nonce and replaces it with the one
 * in the reply, so these calls depend on running in sequence.
 */
using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    /// <summary>
    /// Instances carry state between calls (cookies, nonces, the firewall flag and rule indexes
    /// written into AppData's known devices), so the order in which members are called affects what
    /// later requests send.
    /// </summary>
    public class Router074 : IControllerInterface
    {
        /// <summary>
        /// Shared router details and known-device list; Init writes capability flags into it, and
        /// firewall parsing writes Blocked and IndexFirewallRule back into its known devices in
        /// place.
        /// </summary>
        public AppData AppData { get; set; }

        public string Token { get; set; }

        public string PostSession { get; set; }

        public int MacFilterFirstEmptySlot { get; set; }

        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Nonce read from the login form; the first login path appends it to the password before
        /// hashing, the second sends it as a form field. It is only overwritten when a new
        /// non-empty nonce is found, so an older value can be reused.
        /// </summary>
        private string MyNonce { get; set; }

        /// <summary>
        /// Action URL of the login page's post form, stored only when the page provides a non-empty
        /// one.
        /// </summary>
        private string MyAction { get; set; }

        private string SessionTimestamp { get; set; } = "123412341234";

        private string NonceRestrictions { get; set; }

        /// <summary>
        /// Most recent nonce seen on any packet-filter page. Every firewall post sends it and then
        /// overwrites it with the nonce in the reply, which becomes null if that reply has no nonce
        /// input.
        /// </summary>
        private string NoncePacketFilterRestrictions { get; set; }

        /// <summary>
        /// Set by FirewallPacketFilterRestrictions from whether the page offers a "Disable" button;
        /// DoRestrictions posts an enable request while it is false.
        /// </summary>
        private bool IsFirewallEnabled { get; set; }

        private Schedule ScheduleBlockedSchedule { get; set; }


        /// <summary>
        /// Runs Init straight away, so AppData.RouterDetails must already hold the router IP
        /// address when the object is built.
        /// </summary>
        public Router074(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without any network call; the real credential check happens in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Turns DoLogin's boolean into a result; any false outcome is reported as
        /// LoginFailMismatch, whatever caused it.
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
        /// The hashed-password form is tried first and the plain username/password form only when
        /// that returns false; both use the same cookie container, so a session from either one
        /// persists for later requests.
        /// </summary>
        private bool DoLogin()
        {
            if (DoLoginArris210()) return true;

            if (DoLoginArris5xx()) return true;
    
            return false;
            
        }

        /// <summary>
        /// Requests the packet-filter page. If the session is already valid that page itself comes
        /// back containing "Packet Filter" and the method returns true without posting anything.
        /// </summary>
        private bool DoLoginArris210()
        {
            var request = new RestRequest("/cgi-bin/packetfilter.ha", Method.GET);

            var response = Client.Execute(request);

            if (response.Content.Contains("<title>Login</title>"))
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                // Takes the first form whose method attribute is exactly "post"; its action
                // attribute is the URL the login is posted to.
                var action =
                    doc.DocumentNode.Descendants("form").Where(
                        input => input.GetAttributeValue("method", "") == "post")
                              .Select(input => input.Attributes["action"].Value)
                              .FirstOrDefault();

                if (!string.IsNullOrEmpty(action))
                {
                    MyAction = action;
                }

                // Reads the value of the first input named "nonce"; when absent, MyNonce keeps
                // whatever an earlier login stored.
                var nonce =
                    doc.DocumentNode.Descendants("input")
                       .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                       .Select(nonce => nonce.Attributes["value"].Value)
                       .FirstOrDefault();

                if (!string.IsNullOrEmpty(nonce))
                {
                    MyNonce = nonce;
                }

                // The hash input is the admin password followed directly by the nonce, e.g.
                // password "abc" with nonce "n1" hashes the string "abcn1".
                var hashPassword = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword + MyNonce);

                // The visible password field carries one asterisk per password character, e.g. a
                // five-character password gives "*****"; URL-decoding leaves asterisks unchanged,
                // so only the hash carries the secret in this form.
                var bulletPassword = WebUtility.UrlDecode(new string('*', AppData.RouterDetails.AdminPassword.Length));

                // The form body is built by hand as name=value pairs joined with '&', and the
                // values are inserted without further encoding.
                var postData = "nonce=" + MyNonce + "&password=" + bulletPassword + "&hashpassword=" + hashPassword +
                               "&Continue=Continue";

                // Posts to the local action value read from this page; the headers mimic a browser
                // form submission from the packet-filter page.
                request = new RestRequest(action, Method.POST);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Accept",
                                  "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/packetfilter.ha");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                // Sends the hand-built postData string as the raw request body instead of as
                // separate form parameters.
                request.AddParameter("text", postData, ParameterType.RequestBody);

                response = Client.Execute(request);

                // A non-200 reply fails at once; a 200 reply counts as success only when it
                // contains "Packet Filter".
                if (response.StatusCode != HttpStatusCode.OK) {
                    return false;
                }

                if (response.Content.Contains("Packet Filter"))
                {
                    return true;
                }
            } else if (response.Content.Contains("Packet Filter"))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// The root page is requested first and its reply discarded; any cookies it sets enter the
        /// client's container before the packet-filter page is requested.
        /// </summary>
        private bool DoLoginArris5xx()
        {
            var request = new RestRequest("/", Method.GET);

            var response = Client.Execute(request);

            request = new RestRequest("/cgi-bin/packetfilter.ha", Method.GET);

            response = Client.Execute(request);

            if (response.Content.Contains("<title>Login</title>"))
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                // Same form and nonce extraction as the hashed login: the first "post" form's
                // action and the first input named "nonce".
                var action =
                    doc.DocumentNode.Descendants("form").Where(
                        input => input.GetAttributeValue("method", "") == "post")
                              .Select(input => input.Attributes["action"].Value)
                              .FirstOrDefault();

                if (!string.IsNullOrEmpty(action))
                {
                    MyAction = action;
                }


                var nonce =
                    doc.DocumentNode.Descendants("input")
                       .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                       .Select(nonce => nonce.Attributes["value"].Value)
                       .FirstOrDefault();

                if (!string.IsNullOrEmpty(nonce))
                {
                    MyNonce = nonce;
                }

                // This form sends the username and password as plain form parameters together with
                // the nonce, with no hashing.
                request = new RestRequest(action, Method.POST);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Accept",
                                  "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/ipalloc.ha");
                request.AddParameter("nonce", MyNonce);
                request.AddParameter("username", AppData.RouterDetails.AdminUsername);
                request.AddParameter("password", AppData.RouterDetails.AdminPassword);
                request.AddParameter("Continue", "Continue");

                response = Client.Execute(request);

                // As in the other login path, success needs both a 200 reply and the text "Packet
                // Filter" in it.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

                if (response.Content.Contains("Packet Filter"))
                {
                    return true;
                }
            }
            else if (response.Content.Contains("Packet Filter"))
            {
                return true;
            }
            return false;

        }

        public void Logout()
        {
            DoLogout();
        }

        /// <summary>
        /// Sends a GET to the logout page and ignores the reply.
        /// </summary>
        private void DoLogout()
        {
            var request = new RestRequest("/cgi-bin/logout.ha", Method.GET);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                              "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");

            Client.Execute(request);
        }

        /// <summary>
        /// Public entry point for the name cleaning done in DeviceNameFormat.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
            DoSyncLaunch();
        }

        /// <summary>
        /// Performs no requests; launch sync has nothing to fetch for this router.
        /// </summary>
        private void DoSyncLaunch()
        {
        }

        /// <summary>
        /// Scans devices first so AllKnownDevices already holds them when Restrictions matches
        /// firewall rules against that list by MAC address.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes only the firmware version and model number.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// The row-label parser is tried first and the column parser only when it yields no devices
        /// at all; the result is merged into AppData's known devices.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var deviceDetails = DoConnectedDevices();

            if (deviceDetails.Count == 0)
            {
                deviceDetails = DoConnectedDevicesLegacy();
            }

            return AppData.AllKnownDevicesAddAnyNewDevices(deviceDetails, true);
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WifiMacFilteringMode();
        }

        /// <summary>
        /// Always reports Deny. The Wi-Fi MAC filter setter, add, remove and list members below
        /// send no requests; per-device blocking goes through BlockDevice and the firewall rules.
        /// </summary>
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

        public void WifiMacFilteringRemoveAllDevices()
        {
            
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Replaces spaces with hyphens, then removes every listed character one at a time, e.g.
        /// "Tom's PC (2)" becomes "Tom's-PC-(2)" and then "Toms-PC-2". Letters, digits, hyphens and
        /// underscores survive; deviceName must not be null.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
 
            return new List<string>()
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
                "?",
            }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Unlike ScanForNewDevices, the fallback runs when the first parser finds no connected
        /// devices, even if it did find disconnected ones.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var deviceDetails = DoConnectedDevices().FindAll(m => m.Connected);

            if (deviceDetails.Count == 0)
            {
                deviceDetails = DoConnectedDevicesLegacy().FindAll(m => m.Connected);
            }


            return deviceDetails;
        }

        private List<DeviceDetails> DoConnnectedDevices2()
        {
            var deviceDetailsList = new List<DeviceDetails>();
            return deviceDetailsList;
        }

        /// <summary>
        /// Parses the devices page where each field sits in its own row labelled "MAC Address",
        /// "IPv4 Address", "Status" and so on, takes the last cell of each labelled row, and pairs
        /// the resulting sequences by position.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevices()
        {
            var deviceDetailsList = new List<DeviceDetails>();

            var request = new RestRequest("/cgi-bin/devices.ha", Method.GET);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                              "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/home.ha");

            IRestResponse response = Client.Execute(request);

            // Any occurrence of "Login" in the page triggers a login and one retry of the same
            // request; the retry's reply is used whether or not the login worked.
            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }


            if (response.StatusCode != HttpStatusCode.OK)
            {
                return deviceDetailsList;
            }

            // A 200 reply that lacks the word "Devices" is treated as the wrong page and gives an
            // empty list.
            if (!response.Content.Contains("Devices"))
            {
                return deviceDetailsList;
            }

            try
            {
                var doc = new HtmlDocument();

                doc.LoadHtml(response.Content);


                // Uses the first table whose text contains "MAC Address"; with no such table
                // myTable is null and the outer catch returns the empty list.
                var myTable =
                    doc.DocumentNode.Descendants("table").Where(input => input.InnerText.Contains("MAC Address"))
                       .FirstOrDefault();

                // Rows are picked by a substring test on their whole text, and each sequence holds
                // the last cell's text with newlines removed, in page order.
                var macAddresses =
                    myTable.Descendants("tr").Where(input => input.InnerText.Contains("MAC Address")).Select(
                        input => input.Descendants("td").LastOrDefault().InnerText.Replace("\n", ""));

                var ipAddresses =
                    myTable.Descendants("tr").Where(item => item.InnerText.Contains("IPv4 Address")).Select(
                        item => item.Descendants("td").LastOrDefault().InnerText.Replace("\n", ""));


                var lastActivities =
                    myTable.Descendants("tr").Where(item => item.InnerText.Contains("Last Activity")).Select(
                        item => item.Descendants("td").LastOrDefault().InnerText.Replace("\n", ""));

                var statuses =
                    myTable.Descendants("tr").Where(item => item.InnerText.Contains("Status")).Select(
                        item => item.Descendants("td").LastOrDefault().InnerText.Replace("\n", ""));

                var connectionTypes =
                    myTable.Descendants("tr").Where(item => item.InnerText.Contains("Connection Type")).Select(
                        item => item.Descendants("td").LastOrDefault().InnerText.Replace("\n", ""));

                // Entry i of every sequence is taken as the same device; if one sequence is
                // shorter, indexing throws and the inner catch skips only that device.
                for (int i = 0; i < macAddresses.Count(); i++)
                {
                    try
                    {
                        var macAddress = macAddresses.ToList()[i].Trim();
                        var ipAddress = ipAddresses.ToList()[i].Split('/')[0].Trim();
                        var deviceName = ipAddresses.ToList()[i].Split('/')[1].Trim();
                        // Connected is a substring test, so "on" gives true and "off" gives false.
                        var isConnected = statuses.ToList()[i].Contains("on");
                        // Any connection type containing "Ethernet" counts as wired; every other
                        // value counts as wireless.
                        var wireType = connectionTypes.ToList()[i].Contains("Ethernet") ? WireType.Wired : WireType.Wireless;
                        var lastActivity = lastActivities.ToList()[i];

                        // The parse result is thrown away and a parse failure is ignored; LastSeen
                        // below is set to the current UTC time instead.
                        try
                        {
                            var unused = DateTime.Parse(lastActivity);
                        }
                        catch (Exception)
                        {

                        }

                        var deviceDetails = new DeviceDetails()
                        {
                            MacAddress = macAddress,
                            DeviceIpAddress = ipAddress,
                            DeviceName = deviceName,
                            Connected = isConnected,
                            LastSeen = DateTime.UtcNow,
                            WireType = wireType,
                        };
                        deviceDetailsList.Add(deviceDetails);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                return deviceDetailsList;
            }

            return deviceDetailsList;
        }


        /// <summary>
        /// Parses the same devices page laid out with one device per row and cells in the order
        /// IP/name, MAC, status, connection type.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevicesLegacy()
        {
            var deviceDetailsList = new List<DeviceDetails>();

            var request = new RestRequest("/cgi-bin/devices.ha", Method.GET);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                              "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/home.ha");

            IRestResponse response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }


            if (response.StatusCode != HttpStatusCode.OK)
            {
                return deviceDetailsList;
            }

            if (!response.Content.Contains("Devices"))
            {
                return deviceDetailsList;
            }

            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);



                var myTable =
                    doc.DocumentNode.Descendants("table").Where(input => input.InnerText.Contains("MAC Address"))
                       .FirstOrDefault();

                // Each row is handled inside its own try, so a row with too few cells is skipped
                // without stopping the rest.
                foreach (var tr in myTable.Descendants("tr").Select(item => item))
                {
                    try
                    {
                        var cells = tr.Descendants("td").Select(item => item);

                        // The header row is recognised by its second cell reading exactly "MAC
                        // Address" and skipped.
                        if (cells.ToList()[1].InnerText.Trim() == "MAC Address")
                        {
                            continue;
                        }

                        var ipAddress = cells.ToList()[0].InnerText.Trim().Split('/')[0];
                        var deviceName = "unknown"; 
                        try
                        {
                            deviceName = cells.ToList()[0].InnerText.Trim().Split('/')[1]; 
                        }
                        catch (Exception)
                        {
                        }
                        var macAddress = cells.ToList()[1].InnerText.Trim();
                        // Unlike the first parser, status must equal "on" exactly after trimming,
                        // connection type must equal "Ethernet" exactly, and LastSeen is left
                        // unset.
                        var isConnected = cells.ToList()[2].InnerText.Trim();
                        var wireType = cells.ToList()[3].InnerText.Trim() == "Ethernet"
                                           ? WireType.Wired
                                           : WireType.Wireless;

                        var deviceDetails = new DeviceDetails()
                        {
                            MacAddress = macAddress,
                            DeviceIpAddress = ipAddress,
                            DeviceName = deviceName.Trim(),
                            Connected = isConnected == "on",
                            WireType = wireType,
                        };
                        deviceDetailsList.Add(deviceDetails);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                return deviceDetailsList;
            }

            return deviceDetailsList;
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
        /// Sends no request and always reports Unknown, so both public status members return
        /// Unknown.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Unknown;
        }

        /// <summary>
        /// Reads the system info page; firmware version and model each come from the last cell of
        /// the first row containing their label.
        /// </summary>
        public void RouterVersionInfo()
        {
            var request = new RestRequest("/cgi-bin/sysinfo.ha", Method.GET);

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                // Each value has its own try so one failure does not stop the other; with no
                // matching row FirstOrDefault stores null, while a matching row without cells
                // throws and leaves the old value in place.
                try
                {
                    var text =
                        doc.DocumentNode.Descendants("tr")
                           .Where(input => input.InnerText.Contains("Software Version"))
                           .Select(input => input.Descendants("td").LastOrDefault().InnerText);

                    AppData.RouterDetails.FwVersion = text.FirstOrDefault();
                }
                catch (Exception)
                {

                }

                try
                {
                    var text =
                        doc.DocumentNode.Descendants("tr")
                           .Where(input => input.InnerText.Contains("Model Number"))
                           .Select(input => input.Descendants("td").LastOrDefault().InnerText);

                    AppData.RouterDetails.Model = text.FirstOrDefault();
                }
                catch (Exception)
                {

                }

            }
        }

        /// <summary>
        /// Reads the Wi-Fi config page and builds one "2.4Ghz Primary" entry from the first inputs
        /// named "ssidname" and "key1".
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {

            var wirelessNetworks = new List<WirelessNetwork>();


            var request = new RestRequest("/cgi-bin/wconfig.ha", Method.GET);

            var response = Client.Execute(request);


            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                try
                {
                    IEnumerable<string> ssids =
                        doc.DocumentNode.Descendants("input")
                           .Where(input => input.GetAttributeValue("name", "") == "ssidname")
                           .Select(input => input.Attributes["value"].Value);
        
                    IEnumerable<string> passwords =
                        doc.DocumentNode.Descendants("input")
                           .Where(input => input.GetAttributeValue("name", "") == "key1")
                           .Select(input => input.Attributes["value"].Value);

                    // Added on every 200 reply even when neither input exists, in which case SSID
                    // and passphrase are null; an input lacking a value attribute throws instead
                    // and no entry is added.
                    var wifi = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "2.4Ghz Primary",
                        Passphrase = passwords.FirstOrDefault(),
                        Security = "",
                        Ssid = ssids.FirstOrDefault(),
                        SsidBroadcast = true,
                        WirelessNetworkType = WirelessNetworkType.Primary

                    };

                    wirelessNetworks.Add(wifi);
                }
                catch (Exception)
                {

                }

            }

            return wirelessNetworks;
        }

        /// <summary>
        /// Reads the home page, where each network appears as a row containing "Network Name
        /// (SSID)" and a matching row containing "Password".
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary5()
        {

            var wirelessNetworks = new List<WirelessNetwork>();


            var request = new RestRequest("/cgi-bin/home.ha", Method.GET);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/wconfig.ha");

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                try
                {
                    var windex = doc.DocumentNode.Descendants("tr").Where(input => input.InnerText.Contains("Network Name (SSID)"));

                    if (windex == null)
                    {
                        return wirelessNetworks;
                    }

                    var passwords =
                        doc.DocumentNode.Descendants("tr").Where(input => input.InnerText.Contains("Password"));

                    // The i-th SSID row is paired with the i-th password row; if there are fewer
                    // password rows, indexing throws and the catch ends the loop, keeping networks
                    // already added.
                    for (int i = 0; i < windex.Count(); i++)
                    {
                        // Removes the label, newlines and "&nbsp;" from the row text, e.g.
                        // "Network Name (SSID)&nbsp;HomeNet" becomes "HomeNet".
                        var ssid = windex.ToList()[i].InnerText.Replace("Network Name (SSID)", "").
                            Replace("\n", "").Replace("&nbsp;", "").Trim();

                        var password = passwords.ToList()[i].InnerText.Replace("Password", "").
                              Replace("\n", "").Replace("&nbsp;", "").Trim();

                        // A network is marked guest when its SSID contains "GUEST" in any letter
                        // case; display names are numbered from 1.
                        var isGuest = ssid.ToUpper().Contains("GUEST");


                        var wifi = new WirelessNetwork()
                        {
                            Enabled = true,
                            Name = $"WiFi Network #{i + 1}",
                            Passphrase = password,
                            Security = "",
                            Ssid = ssid,
                            SsidBroadcast = true,
                            WirelessNetworkType = isGuest ? WirelessNetworkType.Guest : WirelessNetworkType.Primary

                        };

                        wirelessNetworks.Add(wifi);

                    }
                }
                catch (Exception)
                {

                }

            }

            return wirelessNetworks;
        }

        /// <summary>
        /// Entries from the Wi-Fi config page come first, followed by those found on the home page.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworks = new List<WirelessNetwork>();

            wirelessNetworks.AddRange(GetWirelessNetworkPrimary());
            wirelessNetworks.AddRange(GetWirelessNetworkPrimary5());
            return wirelessNetworks;
        }

        /// <summary>
        /// Posts the "Enable Packet Filters" button with the current nonce and stores the reply's
        /// nonce; true means only a 200 reply, and IsFirewallEnabled is not updated here.
        /// </summary>
        private bool FirewallPacketFilteringEnable()
        {
            var request = new RestRequest("/cgi-bin/packetfilter.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("Enable", "Enable Packet Filters");

            var response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);


            var nonce =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce.FirstOrDefault();

            return true;
        }

        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }


        /// <summary>
        /// Reads the rules (which also updates known devices), enables packet filtering if it was
        /// off, then returns one entry per known device holding its MAC plus, when a rule matched,
        /// its blocked state, rule index and mode.
        /// </summary>
        public List<DeviceDetails> DoRestrictions()
        {

            // Read before enabling, so when filtering was off this list is empty and every device
            // comes back without rule details.
            var restrictedDevices = FirewallGetRestrictions();



            //Enable Firewall
            if (IsFirewallEnabled == false)
            {
                FirewallPacketFilteringEnable();
            }

            var deviceDetailsList = new List<DeviceDetails>();

            foreach (var knownDevice in AppData.AllKnownDevices)
            {
                var deviceDetail = new DeviceDetails()
                {
                    MacAddress = knownDevice.MacAddress
                };

                // MACs are compared in upper case, so "aa:bb" matches "AA:BB".
                var d = restrictedDevices.Find(m => m.MacAddress.ToUpper() == knownDevice.MacAddress.ToUpper());

                if (d != null)
                {
                    deviceDetail.Blocked = d.Blocked;
                    deviceDetail.IndexFirewallRule = d.IndexFirewallRule;
                    // An active drop rule maps to Block and an inactive one to Unrestrict.
                    deviceDetail.RestrictMode = deviceDetail.Blocked ? RestrictMode.Block : RestrictMode.Unrestrict;
                }

                deviceDetailsList.Add(deviceDetail);

            }

            return deviceDetailsList;
        }

        /// <summary>
        /// Sends no request; blocking everything at once is not done for this router.
        /// </summary>
        public void BlockAll(bool block)
        {
         
        }


        public void BlockDevice(DeviceDetails device, bool block)
        {
            DoBlockDevice(device, block);
        }

        /// <summary>
        /// Re-reads the firewall page first so rule indexes on known devices and the stored nonce
        /// are current before any post.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device, bool block)
        {
            FirewallGetRestrictions();

            if (block)
            {
                DoBlockDeviceFirewall(device);
            }
            else
            {
                DoUnBlockDeviceFirewall(device);
            }
        }

        /// <summary>
        /// Finds the known device by MAC ignoring case and does nothing if it is unknown. A device
        /// without a rule index gets a new drop rule; one with an index has that rule switched on.
        /// </summary>
        private void DoBlockDeviceFirewall(DeviceDetails device)
        {
            var d = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (d == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(d.IndexFirewallRule))
            {
                DoAddDeviceFirewall(d);
            }
            else
            {
                DoEnableDeviceFirewall(d);
            }

        }

        /// <summary>
        /// Creates a MAC drop rule in five posts: add a drop rule, press its "Add Match..." button,
        /// pick the source-MAC category, submit the MAC list, then enter the match. Each post sends
        /// the nonce from the previous reply, and a non-200 reply stops the sequence, leaving
        /// earlier steps applied on the router.
        /// </summary>
        private void DoAddDeviceFirewall(DeviceDetails device)
        {
            var request = new RestRequest("/cgi-bin/packetfilter.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("AddDropRule", "Add a 'Drop' Rule");

            var response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            var nonce =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce.FirstOrDefault();


            // The name of the last "Add Match..." button on the page is posted back as the pressed
            // button; if none exists the parameter name is empty.
            var matchesMac =
                doc.DocumentNode.Descendants("input")
                   .Where(input => input.GetAttributeValue("value", "") == "Add Match...")
                   .Select(input => input.Attributes["name"].Value).LastOrDefault();


            request = new RestRequest("/cgi-bin/packetfilter.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter(matchesMac ?? "", "Add Match...");

            response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var doc1 = new HtmlDocument();
            doc1.LoadHtml(response.Content);

            var nonce3 =
                doc1.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce3.FirstOrDefault();

            // Chooses the source host MAC category with an empty IP address field.
            request = new RestRequest("/cgi-bin/packetfilteredit.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("category", "src-host-mac");
            request.AddParameter("ipaddr", "");

            response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var doc2 = new HtmlDocument();
            doc2.LoadHtml(response.Content);

            var nonce2 =
                doc2.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce2.FirstOrDefault();


            // Sends the device's MAC in "maclist" with an empty "hostmac".
            request = new RestRequest("/cgi-bin/packetfilteredit.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("category", "src-host-mac");
            request.AddParameter("maclist", device.MacAddress);
            request.AddParameter("hostmac", "");

            response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var doc3 = new HtmlDocument();
            doc3.LoadHtml(response.Content);

            var nonce1 =
                doc3.DocumentNode.Descendants("input")
                    .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                    .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce1.FirstOrDefault();


            // Sends the MAC in "hostmac" with "RuleComplete" on and presses "Enter Match", which
            // finishes the rule.
            request = new RestRequest("/cgi-bin/packetfilteredit.ha", Method.POST);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("category", "src-host-mac");
            request.AddParameter("hostmac", device.MacAddress);
            request.AddParameter("RuleComplete", "on");
            request.AddParameter("EnterMatch", "Enter Match");


            response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            // Parses the final reply as a packet-filter page, updating the nonce,
            // IsFirewallEnabled and known devices' rule state; the returned list is discarded.
            FirewallPacketFilterRestrictions(response);
        }

        /// <summary>
        /// Presses the rule's "Complete_" button, e.g. rule index 3 posts a parameter named
        /// "Complete_3" with an empty value.
        /// </summary>
        private void DoEnableDeviceFirewall(DeviceDetails device)
        {
            var request = new RestRequest("/cgi-bin/packetfilter.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("Complete_" + device.IndexFirewallRule, "");


            var response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            var nonce =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce.FirstOrDefault();

        }

        /// <summary>
        /// Presses "UnComplete_" plus the rule index of the DeviceDetails passed in, without
        /// looking it up in AppData; an empty index gives the bare name "UnComplete_".
        /// </summary>
        private void DoUnBlockDeviceFirewall(DeviceDetails device)
        {
            var request = new RestRequest("/cgi-bin/packetfilter.ha", Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("nonce", NoncePacketFilterRestrictions);
            request.AddParameter("UnComplete_" + device.IndexFirewallRule, "");


            var response = Client.Execute(request);

            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            var nonce =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);

            NoncePacketFilterRestrictions = nonce.FirstOrDefault();

        }

        /// <summary>
        /// Get the Blocked device list from the router
        /// </summary>
        /// <returns>List of devices explicitly blocked</returns>
        private List<DeviceDetails> FirewallGetRestrictions()
        {
            // ToList forces the Select so every known device's rule index is cleared before
            // parsing; devices without a rule on the page therefore end with an empty index, and
            // blocking them adds a new rule. Blocked is not reset here.
            var known = AppData.AllKnownDevices.Select(c =>
                {
                    c.IndexFirewallRule = "";
                    return c;
                }).ToList();

            var response = FirewallPacketFilterPageGet();

            // With no usable page the stored nonce and the known devices' Blocked flags are left
            // as they were.
            if (response == null)
            {
                return new List<DeviceDetails>();
            }

            return FirewallPacketFilterRestrictions(response);
        }

     
        /// <summary>
        /// Returns null when the reply, after at most one re-login retry, is not 200 or lacks
        /// "Packet Filter".
        /// </summary>
        private IRestResponse FirewallPacketFilterPageGet()
        {
            var request = new RestRequest("/cgi-bin/packetfilter.ha", Method.GET);

            request.AddHeader("Upgrade-Insecure-Requests", "1");

            var response = Client.Execute(request);


            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            if (!response.Content.Contains("Packet Filter"))
            {
                return null;
            }
            return response;
        }

        /// <summary>
        /// Always stores the page's nonce first, even when filtering is off, so the next post has a
        /// fresh nonce.
        /// </summary>
        private List<DeviceDetails> FirewallPacketFilterRestrictions(IRestResponse response)
        {
            var restrictedDevices = new List<DeviceDetails>();

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);

            var nonce =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value);


            NoncePacketFilterRestrictions = nonce.FirstOrDefault();

            var enabled =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "Disable")
                   .Select(nonce => nonce.Attributes["value"].Value);

            if (enabled == null)
            {
                IsFirewallEnabled = false;
                return restrictedDevices;
            }

            // Filtering counts as on only when an input named "Disable" exists; without it no
            // rules are parsed.
            if (enabled.Count() == 0)
            {
                IsFirewallEnabled = false;
                return restrictedDevices;
            }

            IsFirewallEnabled = true;

            try
            {

                // Uses the first table with class "packetfilter"; if none exists the null table
                // throws and the catch returns the empty list.
                var tr =
                    doc.DocumentNode.Descendants("table")
                       .Where(m => m.HasClass("packetfilter"));

                var myTable = tr.FirstOrDefault();

                // Collects every input name containing "Complete_", which includes the
                // "UnComplete_" names because of the substring test.
                var firwallRuleIndexesDisabled = myTable.Descendants("input").Where(nonce => nonce.GetAttributeValue("name", "").Contains("Complete_"))
                       .Select(nonce => nonce.Attributes["name"].Value);

                // Each input whose value contains "MAC Address" stands for one rule's MAC match.
                foreach (var row in myTable.Descendants("input").
                    Where(nonce => nonce.GetAttributeValue("value", "").Contains("MAC Address")))
                {
                    // Removes "&quot" and takes the text after the first ';', e.g. 'MAC Address is
                    // &quot;AA:BB:CC:DD:EE:FF&quot;' becomes 'MAC Address is ;AA:BB:CC:DD:EE:FF;'
                    // and yields "AA:BB:CC:DD:EE:FF".
                    var macAddres = row.Attributes["value"].Value.Replace("&quot", "").Split(';')[1];
                    // The rule index is the part after the first '_' in the input's name, e.g. a
                    // name "X_4" gives "4".
                    var firewallRuleIndex = row.Attributes["name"].Value.Split('_')[1];

                    // A rule counts as blocking exactly when the page has an input named
                    // "UnComplete_" with the same index.
                    var deviceActive = firwallRuleIndexesDisabled.Contains("UnComplete_" + firewallRuleIndex);

                    // A matching known device is updated in place, while rules for unknown MACs
                    // are still returned; an exception ends the loop and keeps the rows already
                    // read.
                    var index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == macAddres.ToUpper());

                    if (index >= 0)
                    {
                        AppData.AllKnownDevices[index].Blocked = deviceActive;
                        AppData.AllKnownDevices[index].IndexFirewallRule = firewallRuleIndex;
                    }

                    var deviceFirewall = new DeviceDetails()
                    {
                        MacAddress = macAddres,
                        IndexFirewallRule = firewallRuleIndex,
                        Blocked = deviceActive
                    };


                    restrictedDevices.Add(deviceFirewall);


                }
            }
            catch (Exception)
            {

            }


            return restrictedDevices;
        }

        /// <summary>
        /// Sends no request; group blocking is not done for this router.
        /// </summary>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {

        }

        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(device, restrictMode);
        }

        /// <summary>
        /// Block switches the device's rule on; Schedule is handled like Unrestrict and switches it
        /// off; any other mode is ignored.
        /// </summary>
        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    BlockDevice(device, true);
                    break;
                case RestrictMode.Schedule:
                    BlockDevice(device, false);
                    break;
                case RestrictMode.Unrestrict:
                    BlockDevice(device, false);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Devices are handled one at a time, and each call re-reads the firewall page before
        /// posting.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
            
        }

        /// <summary>
        /// Fixed help text shown to the user; it makes no request.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: " +
                "If you change the password and have forgotten it, you can reset the device to its factory settings." +
                " WARNING All previous settings and data will be erased (SSID and paswords)" +
                " To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset." +
                " The default device passwords are printed on the sticker on the back of the device.";
        }


        public string RouterCredentialsInstructions()
        {
            return "Enter the 'Router Password' and press Return" +
                "\nThe 'Router Password' is found on the sticker at the back of the Router labelled 'Router Password'." +
                "\nNOTE: This is NOT the WiFi Password!" +
                "\nIf you have changed the Router password use your new password." +
                "\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Loads the restart page with one re-login retry, takes the first post form's action and
        /// the nonce, and posts the "Restart" button; true means only that the post returned 200.
        /// </summary>
        public bool Reboot()
        {
            var request = new RestRequest("/cgi-bin/restart.ha", Method.GET);

            var nonce = "";
            var actionUpdate = "";

            var response = Client.Execute(request);
            if (response.Content.Contains("Login"))
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);


            // If the page has no post form, actionUpdate is null and that value is used as the
            // request path below.
            actionUpdate =
                doc.DocumentNode.Descendants("form").Where(
                    input => input.GetAttributeValue("method", "") == "post")
                    .Select(input => input.Attributes["action"].Value)
                    .FirstOrDefault();


            nonce =
                doc.DocumentNode.Descendants("input")
                   .Where(nonce => nonce.GetAttributeValue("name", "") == "nonce")
                   .Select(nonce => nonce.Attributes["value"].Value)
                   .FirstOrDefault();

            request = new RestRequest(actionUpdate, Method.POST);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                              "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/ipalloc.ha");

            request.AddParameter("nonce", nonce);
            request.AddParameter("Restart", "Reboot+Gateway");

            response = Client.Execute(request);


            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Address reservation, DHCP, range firewall rules, schedules, service blacklists, event
        /// log, guest Wi-Fi, prioritisation, device removal and bitrate members from here on send
        /// no requests and return empty lists, false or nothing.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {

            var devicesList = new List<DeviceDetails>();
            return devicesList;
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
        /// Always false, so callers see no device as under an active schedule.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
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
        /// Returns a fresh empty list on each call.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            var serviceUnblocked = new List<UrlService>();
            return serviceUnblocked;
        }






        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            return false;

        }

        public List<string> GetServiceBlacklist()
        {

            var serviceList = new List<string>();
            return serviceList;
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            return false;

        }

        public List<List<string>> GetEventLog()
        {

            var eventLog = new List<List<string>>();
            return eventLog;
        }


        /// <summary>
        /// Guest Wi-Fi is always reported as off, and SetGuestWiFi below reports failure.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }

        public bool SetGuestWiFi(bool enable)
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

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// Always false, consistent with BlockAll not changing anything.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void RestrictionsRemoveAll()
        {
        }
        public bool SchedulesApply()
        {
            return false;
        }
        /// <summary>
        /// Returns an empty list, so no bitrate samples are ever reported.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
