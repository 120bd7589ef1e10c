/*
 * Drives one router model's web admin pages over HTTP to implement the controller interface. It
 * logs in with a form post and scrapes HTML and script pages for the firmware version, model,
 * Wi-Fi settings and client lists. It blocks or unblocks devices by posting a rewritten
 * parental-control MAC list. One RestClient with a shared CookieContainer carries the session, so
 * Login must succeed before the other requests, and several readers call Login and retry once when
 * the router answers 401. Blocking needs Restrictions to run first, because it refreshes
 * MyBlockedDevices and the parental-control flag that the block path reads. Most other interface
 * members are stubs that return empty lists, false or fixed values without contacting the router.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterA
{
    /// <summary>
    /// Construction calls Init straight away, so AppData and its RouterDetails must be set before
    /// the constructor runs. One client and several mutable list fields are reused across calls.
    /// </summary>
    public class Router033 : IControllerInterface
    {
        /// <summary>
        /// Cookie store shared with Client. DoLogin adds the session token cookie here so later
        /// requests send it. Init replaces the container, which drops the session.
        /// </summary>
        private CookieContainer _cookieJar;
        private Cookie _cookie_token;
        /// <summary>
        /// Set on each MacFilteringFilterList call from the page's hidden MULTIFILTER_ALL input,
        /// and true only when that value is "1". BlockDevice reads it to decide whether to post the
        /// enable request first.
        /// </summary>
        private bool IsParentalControlEnabled;

        /// <summary>
        /// Every request in the class goes through this client, so its cookie container carries the
        /// login session. Init replaces it.
        /// </summary>
        public RestClient Client { get; set; }
        public AppData AppData { get; set; }
        /// <summary>
        /// Blocked MAC entries as last read from the router. MacFilteringFilterList replaces the
        /// list on every call, and DoBlockDevice rebuilds the posted list from it, so it must be
        /// refreshed just before a block.
        /// </summary>
        public List<DeviceDetails> MyBlockedDevices { get; set; }
        /// <summary>
        /// Scheme used for the client's base URL and for the Origin and Referer headers. The base
        /// URL is fixed in Init, which the constructor runs. Changing this later affects the
        /// headers but not the request target until Init runs again.
        /// </summary>
        public string HttpType { get; set; } = "http";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appData"></param>
        public Router033(AppData appData)
        {
            AppData = appData;

            // Init dereferences AppData.RouterDetails, so a null appData or RouterDetails throws
            // here.
            Init();
        }

        #region Login / Logout / Init

        /// <summary>
        /// Initisation function
        /// </summary>
        public void Init()
        {
            // Set base router features
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            // Advertises MAC-filter blocking with per-device control, which BlockDevice implements
            // through the parental-control list.
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            _cookie_token = new Cookie();

            _cookieJar = new CookieContainer();
            // The base URL is built once from HttpType and the router IP, and each request's
            // relative path, such as "/login.cgi", is resolved against it. Cookies set by
            // responses are kept in _cookieJar for later requests.
            Client = new RestClient(HttpType + "://" + AppData.RouterDetails.IpAddress) { UserAgent = Common.ClientHeader, CookieContainer = _cookieJar };
            // Starts empty and is filled only by MacFilteringFilterList.
            MyBlockedDevices = new List<DeviceDetails>();
        }

        /// <summary>
        /// Device Specific Custom Commands
        /// </summary>
        /// <returns></returns>
        public string DeviceSpecificInfo()
        {
            // No device-specific commands exist for this model, so the result is always an empty
            // string.
            return "";
        }

        /// <summary>
        /// The different models each behave differently wrt to Initial Login
        /// </summary>
        /// <returns></returns>
        public InitialLoginResult InitialLogin()
        {
            // Tells callers that this model needs an admin username and password before Login.
            return InitialLoginResult.RequireUsernamePassword;
        }
        
        /// <summary>
        /// Handles the general login to the router
        /// </summary>
        /// <returns></returns>
        public LoginResult Login()
        {
            // Get a new auth_token

            if (!DoPreLogin())
            {
                // Error
                return new LoginResult {LoginResultStatus = LoginResultStatus.LoginFailMismatch};
            }

            // Main Login
            var loginResult = DoLogin();

            // A failed pre-login and rejected credentials both map to LoginFailMismatch. Callers
            // therefore cannot tell a connection problem from wrong credentials by this status.
            return loginResult
                ? new LoginResult {LoginResultStatus = LoginResultStatus.Success}
                : new LoginResult {LoginResultStatus = LoginResultStatus.LoginFailMismatch};
        }

        /// <summary>
        /// Set Cookies ready for Login
        /// </summary>
        private bool DoPreLogin()
        {
            // Initial Request
            var request = new RestRequest("/", Method.GET, DataFormat.Json);
            // First step: the root page is fetched with browser-like headers, and any cookies it
            // sets stay in the shared jar for the login post. Any answer other than 200 stops the
            // login.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            // Second step: the login page, with a Referer pointing at the root, following the same
            // navigation a browser makes.
            request = new RestRequest("/Main_Login.asp", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            // Only status codes are checked here; the page content is ignored.
            return true;
        }

        /// <summary>
        /// Handles the general login to the router
        /// </summary>
        /// <returns></returns>
        private bool DoLogin()
        {
            // Base64 encode credentials
            var creds = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            // The credentials are sent as "username:password", UTF-8 encoded then Base64, in the
            // login_authorization form field rather than in an Authorization header.
            creds = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(creds));

            var request = new RestRequest("/login.cgi", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/Main_Login.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // The remaining form fields copy the login page's form; only login_authorization
            // carries user data.
            request.AddParameter("group_id", "");
            request.AddParameter("action_mode", "");
            request.AddParameter("action_script", "");
            request.AddParameter("action_wait", "5");
            request.AddParameter("current_page", "Main_Login.asp");
            request.AddParameter("next_page", "index.asp");
            request.AddParameter("login_authorization", creds);

            var response = Client.Execute(request);

            // A 200 alone is not treated as success; the body must also contain "index.asp".
            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            // Successful login returns context 'http://router.local.ip/index.asp'
            if (!response.Content.Contains("index.asp"))
                return false;

            // Store the new auth_token on successful login
            var token = response.Cookies.SingleOrDefault(x => x.Name == "asus_token");

            // The token cookie is copied into the jar with path "/" so it goes out with every
            // request under the root, along with a clock_type cookie set to "1". With no such
            // cookie, login continues on whatever the jar already holds. SingleOrDefault throws if
            // two response cookies share that name.
            if (token != null)
            {
                _cookieJar.Add(new Cookie(token.Name, token.Value, "/", token.Domain));
                _cookieJar.Add(new Cookie("clock_type", "1", "/", token.Domain));
            }

            // Check post login url request
            request = new RestRequest("/index.asp", Method.GET, DataFormat.Json);
            // Final check: the index page must load with status 200 and contain a fixed product
            // string, otherwise the session is treated as not established.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/login.cgi");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            if (!response.Content.Contains("ASUS"))
                return false;

            return true;
        }

        /// <summary>
        /// Handles the general logout to the router
        /// </summary>
        public void Logout()
        {
            // Prepare the Http headers
            var request = new RestRequest("/Logout.asp", Method.GET, DataFormat.Json);
            // Logout requests the logout page and then the login page. Neither status code is
            // acted on, so Logout reports nothing to the caller.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var statusCode = Client.Execute(request).StatusCode;

            request = new RestRequest("/Main_Login.asp", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/Logout.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            statusCode = Client.Execute(request).StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            // Delegates to the shared helper; this model adds no naming rules of its own.
            return Common.GetRouterFormattedDeviceName(deviceName);
        }

        #endregion

        #region General router sync

        /// <summary>
        /// Called at the start of each sync session
        /// </summary>
        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Order matters: the scan registers new devices in AppData first, and then Restrictions
        /// reloads the router's blocked list and the parental-control flag.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            // Scan for any new devices and add any found, regardless of the setup status
            ScanForNewDevices();

            // Only get the block devices from the app if setup wizard has been completed
            Restrictions();
        }

        public void SyncRouter()
        {
            // Only the firmware version and the model are refreshed on sync.
            RouterVersionInfo();
        }

        /// <summary>
        /// Makes two requests to the same client-list endpoint. The first pass keeps only devices
        /// marked connected. The second reads the nmpClient section, which lists devices whether or
        /// not they are online. Both results go through AllKnownDevicesAddAnyNewDevices with true.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            // Get a list of all connected devices
            var connectedDevices = ConnectedDevices();

            // Check for any new devices
            var addedDevices = AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);

            // Check for any newly connected devices that this app has already discovered previously but there is a new address pool
            var allDevices = DoAllDevices();

            // Check for any new devices
            addedDevices.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(allDevices, true));

            // Devices added by the connected pass come first, followed by those from the full
            // list.
            return addedDevices;
        }

        #endregion

        #region WirelessMacFilteringMode

        /// <summary>
        /// Returns the ideal Wifi Mac filtering mode for the router
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Blocking on this model goes through the parental-control list, not Wi-Fi MAC
            // filtering, so the mode is reported as Deny as a fixed answer.
            return WirelessMacFilteringMode.Deny;
        }

        /// <summary>
        /// Returns the currently active Wifi Mac Filtering mode
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
        }
        /// <summary>
        /// The Wi-Fi MAC filtering setters do nothing and the filter list is always empty;
        /// BlockDevice handles blocking instead.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode) { }
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice) { }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) { }
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice) { }
        public void WifiMacFilteringRemoveAllDevices() { }
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        #endregion

        #region Get/Set Router Details

        public RouterStatus RouterStatusUpdate()
        {
            // Status is never queried from the router; both status methods always report Online.
            return RouterOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            DoRouterVersionInfo();
        }

        /// <summary>
        /// Reads state.js line by line. A 401 triggers one Login and one retry of the same request.
        /// Any other status than 200 leaves FwVersion and Model unchanged.
        /// </summary>
        private void DoRouterVersionInfo()
        {
            // Get FW Version Number
            // x_exFwVerion  = '3.0.0.4 376_3933-g9f6808e-abe6502'

            var request = new RestRequest("/state.js", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string s;
                    while ((s = reader.ReadLine()) != null)
                    {
                        // Read available lines
                        if (s.Contains("var exist_firmver"))
                        {
                            try
                            {
                                // Takes the text between the first pair of double quotes, so var
                                // exist_firmver="abc"; gives abc. A line without quotes throws
                                // IndexOutOfRangeException, which is swallowed and leaves the old
                                // value.
                                AppData.RouterDetails.FwVersion = s.Split('\"')[1];
                            }
                            catch (Exception)
                            {
                                //
                            }
                        }

                        if (s.Contains("var productid"))
                        {
                            try
                            {
                                // Same scan for the model, but this value sits between single
                                // quotes, so var productid = 'abc'; gives abc.
                                AppData.RouterDetails.Model = s.Split('\'')[1];
                            }
                            catch (Exception)
                            {
                                //
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Primary networks come first (5 GHz, then 2.4 GHz), followed by any guest networks. This
        /// makes at least three requests to the router.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<WirelessNetwork>();

            networks.AddRange(DoGetWirelessPrimary());
            networks.AddRange(DoGetWirelessGuests());

            return networks;
        }

        /// <summary>
        /// Returns both the 5G and 2.4G details
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> DoGetWirelessPrimary()
        {
            var networks = new List<WirelessNetwork>();

            // Both entries start out enabled, broadcasting and with empty Security. Only Ssid and
            // Passphrase are read from the router, so these flags never reflect its settings.
            var netwk5G = new WirelessNetwork { Name = "5Ghz Primary", WirelessNetworkType = WirelessNetworkType.Primary, SsidBroadcast = true, Security = "", Enabled = true };
            var netwk2G = new WirelessNetwork { Name = "2.4Ghz Primary", WirelessNetworkType = WirelessNetworkType.Primary, SsidBroadcast = true, Security = "", Enabled = true };

            // Unlike the other state.js readers, this one does not retry after a 401. A failed
            // fetch leaves both SSIDs unset, but the password is still fetched below.
            var request = new RestRequest("/state.js", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string s;
                    while ((s = reader.ReadLine()) != null)
                    {
                        // The trailing space in the key stops it matching longer names that begin
                        // the same way. The SSID is the single-quoted value, URL-decoded, so
                        // 'My%20Net' becomes My Net.
                        if (s.Contains("var ssid_status_2g "))
                        {
                            try
                            {
                                netwk2G.Ssid = WebUtility.UrlDecode(s.Split('\'')[1]);
                            }
                            catch (Exception)
                            {
                                //
                            }
                        }

                        if (s.Contains("var ssid_status_5g "))
                        {
                            try
                            {
                                netwk5G.Ssid = WebUtility.UrlDecode(s.Split('\'')[1]);
                            }
                            catch (Exception)
                            {
                                //
                            }
                        }
                    }
                }
            }

            // Get both passwords
            var pw = DoGetWirelessPassword();

            // The single passphrase read from the advanced wireless page is assigned to both
            // bands.
            netwk5G.Passphrase = pw;
            netwk2G.Passphrase = pw;

            networks.Add(netwk5G);
            networks.Add(netwk2G);

            // Always exactly two entries, 5 GHz first, even when the page could not be read.
            return networks;
        }

        /// <summary>
        /// Get the primary Wifi password for 2.4G and 5G as they share the same password
        /// </summary>
        /// <returns></returns>
        private string DoGetWirelessPassword()
        {
            // Scrapes the advanced wireless page's HTML rather than state.js. A 401 triggers one
            // Login and one retry.
            var request = new RestRequest("/Advanced_Wireless_Content.asp", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var htmlDoc = new HtmlDocument();

                    htmlDoc.LoadHtml(response.Content);

                    // Takes the value of the first hidden input named wl_wpa_psk_org and
                    // URL-decodes it. A parse error, or an input with no value attribute, falls to
                    // the catch and gives an empty string.
                    return WebUtility.UrlDecode(htmlDoc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("type", "") == "hidden")
                        .Where(input => input.GetAttributeValue("name", "") == "wl_wpa_psk_org")
                        .Select(input => input.Attributes["value"].Value)
                        .FirstOrDefault());
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else
            {
                // Any final status other than 200 also gives an empty string, so callers cannot
                // tell a failed read from an empty passphrase.
                return "";
            }
        }

        /// <summary>
        /// Returns both the 5G and 2.4G details
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> DoGetWirelessGuests()
        {
            // Builds one WirelessNetwork per entry in each band's guest array from state.js. A 401
            // triggers one Login and one retry.
            var networks = new List<WirelessNetwork>();

            // 2.4G - gn_array_2g = '[["0", "Guest_2G", "2", "wpa2-psk", "<password>", "2", "", "frequncy", "frequency_subunit", "0", "wl0.1", "0.1", "1"]]';
            // 5G - gn_array_5g = '[["0", "Guest_5G", "0", "wpa2-psk", "<password>", "3", "", "frequncy", "frequency_subunit", "0", "wl1.1", "1.1", "1"]]';

            var request = new RestRequest("/state.js", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string s;
                    while ((s = reader.ReadLine()) != null)
                    {
                        if (s.Contains("var gn_array_2g ="))
                        {
                            // The try wraps the whole loop, so an exception on any entry abandons
                            // the rest of that band's entries while keeping those already added.
                            try
                            {
                                // Strips the assignment prefix and the closing "]];", then splits
                                // on "], [" so that each element holds one guest network's fields.
                                var split = s.Replace("var gn_array_2g = [[", "").Replace("]];", "").Split(new[] { "], [" }, StringSplitOptions.None);

                                // Split never returns null, so the loop runs once per entry. With
                                // no separator present there is exactly one entry.
                                if (split != null)
                                    for (var i = 0; i < split.Count(); i++)
                                    {
                                        // Fields are split on plain commas: index 0 is the enabled
                                        // flag, 1 the SSID and 4 the passphrase. For "1", "G1",
                                        // "0", "wpa2-psk", "pw" this gives enabled true, SSID G1
                                        // and passphrase pw.
                                        var split2 = split[i].Split(',');

                                        // Field 0 is not trimmed because it comes first and has no
                                        // leading space; only exactly 1 counts as enabled.
                                        var enabled = split2[0].Replace("\"", "") == "1";
                                        var ssid = split2[1].Trim().Replace("\"", "");
                                        var wepPassword = split2[4].Trim().Replace("\"", "");

                                        // Every 2.4 GHz entry gets the same display name, so
                                        // several guest networks on one band differ only by Ssid.
                                        var guestNetwork = new WirelessNetwork { Name = "2.4Ghz Guest", WirelessNetworkType = WirelessNetworkType.Guest, SsidBroadcast = true, Security = "", Ssid = ssid, Passphrase = wepPassword, Enabled = enabled };

                                        networks.Add(guestNetwork);
                                    }
                            }
                            catch (Exception)
                            {
                                //
                            }
                        }

                        // Same parsing for the 5 GHz array. Its entries follow the 2.4 GHz ones
                        // only when its line comes later in state.js.
                        if (s.Contains("var gn_array_5g ="))
                        {
                            try
                            {
                                var split = s.Replace("var gn_array_5g = [[", "").Replace("]];", "").Split(new[] { "], [" }, StringSplitOptions.None);

                                if (split != null)
                                    for (var i = 0; i < split.Count(); i++)
                                    {
                                        var split2 = split[i].Split(',');

                                        var enabled = split2[0].Replace("\"", "") == "1";
                                        var ssid = split2[1].Trim().Replace("\"", "");
                                        var wepPassword = split2[4].Trim().Replace("\"", "");

                                        var guestNetwork = new WirelessNetwork { Name = "5Ghz Guest", WirelessNetworkType = WirelessNetworkType.Guest, SsidBroadcast = true, Security = "", Ssid = ssid, Passphrase = wepPassword, Enabled = enabled };

                                        networks.Add(guestNetwork);
                                    }
                            }
                            catch (Exception)
                            {
                                //
                            }
                        }
                    }
                }
            }

            // Empty when state.js cannot be read or neither array line matches.
            return networks;
        }

        #endregion

        #region Devices

        /// <summary>
        /// Get the current time in milliseconds (since 1970)
        /// Used to bypass caching issues
        /// </summary>
        /// <returns></returns>
        private long currentTimestamp()
        {
            // Milliseconds since the Unix epoch in UTC. It is appended as the _ query parameter so
            // each client-list URL differs and no cached response is reused.
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Get all connected devices
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            // Keeps only entries whose Connected flag is true. In the older page format every
            // parsed entry is marked connected.
            return DoConnectedDevices().Where(m => m.Connected).ToList();
        }

        /// <summary>
        /// Parses the client-list response in one of two formats. One is an older single line
        /// holding a single-quoted fromNetworkmapd string. The other is a multi-line originData
        /// JSON object, used only when that string is absent.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevices()
        {
            var connectedDevices = new List<DeviceDetails>();

            var requestUrl = $"/update_clients.asp?_={currentTimestamp()}";

            var request = new RestRequest(requestUrl, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            // One Login and one retry on a 401; any other status than 200 gives an empty list.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    // Are we on a client that uses the traditional browser view client list?
                    string s;
                    while ((s = reader.ReadLine()) != null)
                    {
                        // Older format: the first matching line is parsed and the break stops
                        // reading, so nothing after it is looked at.
                        if (s.Contains("fromNetworkmapd: '"))
                        {
                            // Takes the text between the first two single quotes and splits it on
                            // '<', giving one piece per client.
                            var split = s.Split('\'')[1].Split('<');

                            foreach (var s1 in split)
                            {
                                if (string.IsNullOrEmpty(s1))
                                    continue;

                                // Each piece is split on '>' with the name at index 1, the IP at 2
                                // and the MAC at 3, so 0>laptop>IP>MAC> gives DeviceName laptop. A
                                // piece with fewer than four fields throws, and nothing in this
                                // method catches it.
                                var splitA = s1.Split('>');

                                var connectedDevice = new DeviceDetails
                                {
                                    DeviceIpAddress = splitA[2],
                                    DeviceIpV6Address = "",
                                    MacAddress = splitA[3],
                                    DeviceName = splitA[1],
                                    Connected = true
                                };

                                connectedDevices.Add(connectedDevice);
                            }

                            break;
                        }

                        // Mesh mode
                        if (!s.Contains("originData = {") || response.Content.Contains("fromNetworkmapd: '")) continue;
                        {
                            // Mesh format: lines from the originData line onward are concatenated
                            // without newlines until a line that is exactly "}". The text minus
                            // the "originData = " prefix is then parsed as one JSON object.
                            var clientList = "";
                            do
                            {
                                clientList += s;
                                // In a do-while, continue jumps to the loop condition, which reads
                                // the next line and keeps accumulating.
                                if (s != "}") continue;
                                {
                                    var jsonDoc = clientList.Replace("originData = ", "");

                                    try
                                    {
                                        var json = JObject.Parse(jsonDoc);
                                        var parent = json.Descendants().First();
                                        // Clients are the children of the first element of the
                                        // fromNetworkmapd array. Each child property's value is
                                        // deserialized, and any property whose path contains
                                        // maclist is skipped.
                                        var t = json["fromNetworkmapd"][0].Children();

                                        foreach (var prop in t)
                                        {
                                            if (prop == null || prop.Path == null || prop.Path.Contains("maclist")) continue;

                                            try
                                            {
                                                // A property that fails to deserialize is skipped on
                                                // its own without ending the scan.
                                                var monkey = JsonConvert.DeserializeObject<AsusDevice>(prop.First().ToString());

                                                // Connected only when isOnline is exactly "1". Any
                                                // isWL other than "0", null included, counts as
                                                // wireless.
                                                var connectedDevice = new DeviceDetails
                                                {
                                                    MacAddress = monkey.mac,
                                                    DeviceIpAddress = monkey.ip,
                                                    DeviceName = monkey.name,
                                                    Connected = monkey.isOnline == "1",
                                                    WireType = monkey.isWL != "0" ? WireType.Wireless : WireType.Wired
                                                };

                                                connectedDevices.Add(connectedDevice);
                                            }
                                            catch (Exception)
                                            {
                                                // not able to handle this device, just skip it for now
                                                
                                            }
                                        }

                                        // Returns right after the first complete JSON block. If
                                        // that block fails to parse, the catch returns the list as
                                        // it stands, which is still empty at that point.
                                        return connectedDevices;
                                    }
                                    catch (Exception)
                                    {
                                        // Exception when filtering for ROOT device for a DSL-AC56U
                                        return connectedDevices;
                                    }
                                }
                            } while ((s = reader.ReadLine()) != null);

                            // Reached only when the input ends before any line equal to "}", which
                            // leaves the list empty.
                            break;
                        }
                    }


                }

                return connectedDevices;
            }

            return connectedDevices;
        }

        /// <summary>
        /// Get all devices no matter if connected at this precise moment in time
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> DoAllDevices()
        {
            var allDevices = new List<DeviceDetails>();

            // Same endpoint and originData JSON as DoConnectedDevices, but reads the nmpClient
            // section. There is no 401 retry and no older-format parsing.
            var requestUrl = $"/update_clients.asp?_={currentTimestamp()}";

            var request = new RestRequest(requestUrl, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    // Read available lines
                    string s;
                    while ((s = reader.ReadLine()) != null)
                    {
                        if (!s.Contains("originData = {")) continue;
                        {
                            var clientList = "";
                            do
                            {
                                clientList += s;
                                if (s != "}") continue;
                                {
                                    var jsonDoc = clientList.Replace("originData = ", "");

                                    try
                                    {
                                        var json = JObject.Parse(jsonDoc);
                                        var parent = json.Descendants().First();
                                        // Uses the children of nmpClient[0], skipping maclist as
                                        // above. A missing nmpClient key makes the indexer throw,
                                        // and the catch returns the empty list.
                                        var t = json["nmpClient"][0].Children();

                                        foreach (var prop in t)
                                        {
                                            if (prop == null || prop.Path.Contains("maclist")) continue;

                                            try
                                            {
                                                var monkey = prop.First().ToObject<AsusDevice>();

                                                // Wire type here comes from the type field ("0" is
                                                // wired, anything else wireless), and Connected
                                                // keeps its default.
                                                var connectedDevice = new DeviceDetails
                                                {
                                                    MacAddress = monkey.mac,
                                                    DeviceIpAddress = monkey.ip,
                                                    DeviceName = monkey.name,
                                                    WireType = monkey.type == "0" ? WireType.Wired : WireType.Wireless,
                                                };

                                                allDevices.Add(connectedDevice);
                                            }
                                            catch (Exception)
                                            {
                                                // not able to handle this device, just skip it for now
                                                
                                            }
                                        }

                                        // This break leaves the do-while once the block is parsed,
                                        // and the break below leaves the outer line loop.
                                        break;
                                    }
                                    catch (Exception)
                                    {
                                        // Exception when filtering for ROOT device for a DSL-AC56U
                                        return allDevices;
                                    }
                                }
                            } while ((s = reader.ReadLine()) != null);

                            break;
                        }
                    }
                }

                return allDevices;
            }

            return allDevices;
        }

        /// <summary>
        /// Get the list of restricted Mac Addresses
        /// </summary>
        private List<DeviceDetails> MacFilteringFilterList()
        {
            // The list is replaced before the request, so after any failure callers see an empty
            // blocked list rather than the previous one.
            MyBlockedDevices = new List<DeviceDetails>();

            var request = new RestRequest("/ParentalControl.asp", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/index.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            // One Login and one retry on a 401; any other failure returns the empty list.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();

                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return MyBlockedDevices;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                // Parental control counts as on only when the hidden MULTIFILTER_ALL input's value
                // is "1". With no such input FirstOrDefault gives null and the flag is false.
                var multi = htmlDoc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("type", "") == "hidden")
                    .Where(input => input.GetAttributeValue("name", "") == "MULTIFILTER_ALL")
                    .Select(input => input.Attributes["value"].Value);

                IsParentalControlEnabled = multi.FirstOrDefault() == "1";

                using (var reader = new StringReader(response.Content))
                {
                    // Read available lines
                    string s;
                    while ((s = reader.ReadLine()) != null)
                    {
                        // The blocked list is a script variable on the same page: the value
                        // between the first pair of single quotes, with entries separated by '&'.
                        // Every matching line is processed, not just the first.
                        if (!s.Contains("var MULTIFILTER_MAC = ")) continue;
                        {
                            var results = s.Split('\'');

                            if (results.Length < 2)
                                return MyBlockedDevices;

                            // For example, 'X#62&&Y' gives two entries, X and Y, after every "#62"
                            // is removed. Empty pieces from leading, trailing or doubled '&' are
                            // skipped.
                            var split = results[1].Split('&');
                            foreach (var blockedDevice in split)
                            {
                                if (string.IsNullOrEmpty(blockedDevice)) continue;

                                var m = new DeviceDetails();
                                m.MacAddress = blockedDevice.Replace("#62", "");
                                m.Blocked = true;
                                m.RestrictMode = RestrictMode.Block;
                                // MAC casing is kept as the router sends it; callers compare with
                                // ToUpper.
                                MyBlockedDevices.Add(m);
                            }
                        }
                    }
                }

                return MyBlockedDevices;
            }

            return MyBlockedDevices;
        }

        /// <summary>
        /// Return all block devices on the router
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> Restrictions()
        {
            // Each call fetches the parental-control page again and refreshes both
            // MyBlockedDevices and IsParentalControlEnabled.
            return MacFilteringFilterList();
        }

        /// <summary>
        /// Enables parental controls
        /// </summary>
        private void EnableParentalControls()
        {
            // Posts the parental-control form with MULTIFILTER_ALL set to "1", all list fields
            // empty and a firewall restart as the action script. The resulting status is not
            // checked.
            var request = new RestRequest("/start_apply.htm", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/ParentalControl.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // Local time rather than UTC; day and month names follow the current culture.
            var d = DateTime.Now;

            // The spaces inside " MMM" and " dd" are literal, so each adds an extra space before
            // the month and the day. The result is abbreviated day, comma, month, two-digit day,
            // 24-hour time and four-digit year.
            var s = string.Format("{0:ddd}, {1: MMM} {2: dd} {3:HH:mm} {4:yyyy}", d, d, d, d, d);

            // productid and firmver echo whatever RouterVersionInfo last stored in RouterDetails.
            request.AddParameter("productid", AppData.RouterDetails.Model);
            request.AddParameter("current_page", "ParentalControl.asp");
            request.AddParameter("next_page", "");
            request.AddParameter("modified", "0");
            request.AddParameter("action_wait", "5");
            request.AddParameter("action_mode", "apply");
            request.AddParameter("action_script", "restart_firewall");
            request.AddParameter("firmver", AppData.RouterDetails.FwVersion);
            request.AddParameter("MULTIFILTER_ALL", "1");
            request.AddParameter("MULTIFILTER_ENABLE", "");
            request.AddParameter("MULTIFILTER_MAC", "");
            request.AddParameter("MULTIFILTER_DEVICENAME", "");
            request.AddParameter("MULTIFILTER_MACFILTER_DAYTIME", "");
            request.AddParameter("system_time", s);
            request.AddParameter("PC_mac", "");

            var statusCode = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Reads the router's current list first. That both answers whether the MAC is already
        /// listed and refreshes MyBlockedDevices for DoBlockDevice.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // Check if already blocked
            var devices = Restrictions();

            // The enable request is posted whenever the flag was off, even when the block or
            // unblock below then returns early.
            if (!IsParentalControlEnabled)
            {
                EnableParentalControls();
            }

            if (block)
            {
                // MACs are matched case-insensitively through ToUpper. Blocking an already-listed
                // MAC sends nothing further.
                if (devices.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
                {
                    // Error, already blocked
                    return;
                }

                DoBlockDevice(blockDevice);

                // Blocks the calling thread for one second after the apply post.
                Task.Delay(1000).GetAwaiter().GetResult();
            }
            else
            {
                // Check we have this device present
                if (!devices.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
                    return;

                // Unblocking goes ahead only when the router's list holds the MAC, but the posted
                // list is then rebuilt from AppData.
                DoUnblockDevice(blockDevice);

                Task.Delay(1000).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Block a device
        /// </summary>
        /// <param name="deviceToBlock"></param>
        private void DoBlockDevice(DeviceDetails deviceToBlock)
        {
            // Builds four '>'-separated parallel fields from MyBlockedDevices plus the new device,
            // with one position per device in each field.
            var MULTIFILTER_ENABLE = "";
            var MULTIFILTER_MAC = "";
            var MULTIFILTER_DEVICENAME = "";
            var MULTIFILTER_MACFILTER_DAYTIME = "";

            foreach (var device in MyBlockedDevices.Where(m => m.Blocked).ToList())
            {
                MULTIFILTER_ENABLE += "1" + ">";
                MULTIFILTER_MAC += device.MacAddress + ">";
                // Names are looked up in AppData.AllKnownDevices by MAC. An unknown MAC adds an
                // empty name, which keeps the positions aligned.
                var deviceName = AppData.AllKnownDevices.Where(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).Select(n => n.DeviceName).FirstOrDefault();
                MULTIFILTER_DEVICENAME += deviceName + ">";
                MULTIFILTER_MACFILTER_DAYTIME += "<" + ">";
            }

            // Add the new blocked device
            MULTIFILTER_ENABLE += "1";
            // The new device goes last with no trailing '>' and an upper-cased MAC. With one
            // existing entry A and new B: ENABLE "1>1", MAC "A>B", DEVICENAME "nameA>nameB",
            // DAYTIME "<><".
            MULTIFILTER_MAC += deviceToBlock.MacAddress.ToUpper();
            MULTIFILTER_DEVICENAME += deviceToBlock.DeviceName;
            MULTIFILTER_MACFILTER_DAYTIME += "<";

            // Perform the actual block
            var request = new RestRequest("/start_apply.htm", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/ParentalControl.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("productid", AppData.RouterDetails.Model);
            request.AddParameter("current_page", "ParentalControl.asp");
            request.AddParameter("next_page", "");
            request.AddParameter("modified", "0");
            request.AddParameter("action_wait", "5");
            request.AddParameter("action_mode", "apply");
            request.AddParameter("action_script", "restart_firewall");
            request.AddParameter("firmver", AppData.RouterDetails.FwVersion);
            request.AddParameter("MULTIFILTER_ALL", "1");
            request.AddParameter("MULTIFILTER_ENABLE", MULTIFILTER_ENABLE);
            request.AddParameter("MULTIFILTER_MAC", MULTIFILTER_MAC);
            request.AddParameter("MULTIFILTER_DEVICENAME", MULTIFILTER_DEVICENAME);
            request.AddParameter("MULTIFILTER_MACFILTER_DAYTIME", MULTIFILTER_MACFILTER_DAYTIME);

            // Same system_time format as in EnableParentalControls.
            var d = DateTime.Now;
            var s = string.Format("{0:ddd}, {1: MMM} {2: dd} {3:HH:mm} {4:yyyy}", d, d, d, d, d);
            request.AddParameter("system_time", s);
            request.AddParameter("PC_mac", "");

            // The status is discarded; BlockDevice's one-second wait follows.
            var statusCode = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Unblock a device
        /// </summary>
        /// <param name="deviceToUnblock"></param>
        private void DoUnblockDevice(DeviceDetails deviceToUnblock)
        {
            // Find device in list and set Blocked = false
            var index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == deviceToUnblock.MacAddress.ToUpper());

            // Unblocking depends on the app's own device records. A MAC unknown to
            // AppData.AllKnownDevices posts nothing. Otherwise the flag is cleared before the
            // post, whatever its outcome.
            if (index < 0) return;

            AppData.AllKnownDevices[index].Blocked = false;

            // Get list that are blocked
            var MULTIFILTER_ENABLE = "";
            var MULTIFILTER_MAC = "";
            var MULTIFILTER_DEVICENAME = "";
            var MULTIFILTER_MACFILTER_DAYTIME = "";

            // The posted list is built from the app's Blocked flags, not from MyBlockedDevices as
            // read from the router. MACs keep their stored casing.
            var blockedDevices = AppData.AllKnownDevices.Where(m => m.Blocked).ToList();

            foreach (var device in blockedDevices)
            {
                MULTIFILTER_ENABLE += "1" + ">";
                MULTIFILTER_MAC += device.MacAddress + ">";
                MULTIFILTER_DEVICENAME += device.DeviceName + ">";
                MULTIFILTER_MACFILTER_DAYTIME += "<" + ">";
            }

            // Remove the last '>'
            if (blockedDevices.Count != 0)
            {
                // Drops the trailing '>' from each field. Two remaining devices give ENABLE "1>1>"
                // → "1>1" and DAYTIME "<><>" → "<><". With none left, all four fields stay empty.
                MULTIFILTER_ENABLE = MULTIFILTER_ENABLE.Remove(MULTIFILTER_ENABLE.Length - 1);
                MULTIFILTER_MAC = MULTIFILTER_MAC.Remove(MULTIFILTER_MAC.Length - 1);
                MULTIFILTER_DEVICENAME = MULTIFILTER_DEVICENAME.Remove(MULTIFILTER_DEVICENAME.Length - 1);
                MULTIFILTER_MACFILTER_DAYTIME = MULTIFILTER_MACFILTER_DAYTIME.Remove(MULTIFILTER_MACFILTER_DAYTIME.Length - 1);
            }

            // Perform the actual unblock
            var request = new RestRequest("/start_apply.htm", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", HttpType + "://" + AppData.RouterDetails.IpAddress + "/ParentalControl.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // Same fixed form fields as the block post; only the four list fields differ.
            request.AddParameter("productid", AppData.RouterDetails.Model);
            request.AddParameter("current_page", "ParentalControl.asp");
            request.AddParameter("next_page", "");
            request.AddParameter("modified", "0");
            request.AddParameter("action_wait", "5");
            request.AddParameter("action_mode", "apply");
            request.AddParameter("action_script", "restart_firewall");
            request.AddParameter("firmver", AppData.RouterDetails.FwVersion);
            request.AddParameter("MULTIFILTER_ALL", "1");
            request.AddParameter("MULTIFILTER_ENABLE", MULTIFILTER_ENABLE);
            request.AddParameter("MULTIFILTER_MAC", MULTIFILTER_MAC);
            request.AddParameter("MULTIFILTER_DEVICENAME", MULTIFILTER_DEVICENAME);
            request.AddParameter("MULTIFILTER_MACFILTER_DAYTIME", MULTIFILTER_MACFILTER_DAYTIME);

            var d = DateTime.Now;
            var s = string.Format("{0:ddd}, {1: MMM} {2: dd} {3:HH:mm} {4:yyyy}", d, d, d, d, d);
            request.AddParameter("system_time", s);
            request.AddParameter("PC_mac", "");

            // The status is discarded; BlockDevice's one-second wait follows.
            var statusCode = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Block the entire group
        /// </summary>
        /// <param name="blockGroup"></param>
        /// <param name="block"></param>
        public void BlockGroup(DeviceGroups blockGroup, bool block) { }
        
        /// <summary>
        /// Block All devices except for the Block Exception devices for each device
        /// </summary>
        /// <param name="blockAll"></param>
        public void BlockAll(bool blockAll) { }

        #endregion

        #region Reset router / Instructions

        /// <summary>
        /// Not supported; returns without contacting the router.
        /// </summary>
        public void FactoryReset()
        {
            // Do Nothing, no command for this
        }

        /// <summary>
        /// Does nothing for this model.
        /// </summary>
        public void DisableApp(bool disableApp)
        {
            
        }

        /// <summary>
        /// Fixed user-facing text; nothing is sent to the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: On the Asus Router there is a 'reset' pin hole. While powered on, hold a pin or similar object in the pin hole button. Keep held in and power cycle the modem router (Keeping the pin held in for around 60 seconds during boot up until the leds turn solid), then release pin. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also to the settings on the router label. Alternatively speak to Virgin Media and reset your Router Modem Admin Settings password from their technical support helpline";
        }

        /// <summary>
        /// Fixed user-facing text shown when asking for the credentials that DoLogin sends.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router 'Username' and 'Password' and press Return\nThe Router Credentials are found on the sticker at the back of the Router labelled 'Router Admin Username and Password'.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router password use your new password.\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Reboot is not implemented and always reports failure.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        #endregion

        #region DHCP Server

        /// <summary>
        /// The DHCP reservation members are stubs. They return an empty list or false and send
        /// nothing.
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

        #endregion

        #region Firewall Rules

        /// <summary>
        /// Firewall range rules are not supported; both methods return false.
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

        #region Schedules

        /// <summary>
        /// Schedules are not supported: the getters return empty lists and every setter returns
        /// false without contacting the router.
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

        #endregion

        /// <summary>
        /// Service blacklists are not supported; the getters return empty lists and the setters
        /// return false.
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

        /// <summary>
        /// No event log is read; the result is always an empty list.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }

        /// <summary>
        /// Always reports guest Wi-Fi as off, whatever Enabled flags DoGetWirelessGuests parsed.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }

        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }

        public bool SchedulesApply()
        {
            return false;
        }

        /// <summary>
        /// Restriction modes other than plain blocking are not supported; both overloads do
        /// nothing.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
        }

        /// <summary>
        /// Prioritization is not supported; all three members return false.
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

        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            
        }

        /// <summary>
        /// Always false, consistent with BlockAll doing nothing.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// Does nothing; the router's parental-control list is left unchanged.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
        }

        /// <summary>
        /// No bitrate data is read; the result is always an empty list.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        /// <summary>
        /// Device removal is not supported and always reports false.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
