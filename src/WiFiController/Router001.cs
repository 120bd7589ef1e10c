/*
 * Drives a router's web admin pages over plain HTTP with RestSharp, scraping the returned HTML
 * with HtmlAgilityPack to log in, list connected devices, read version and wireless details, and
 * add or remove MAC-based access control rules. One RestClient with a cookie container carries the
 * session. Hidden form fields scraped by LoginPage and UpdatePageDetails are kept in fields and
 * posted back in later requests. Login fills the Main-page copies that Logout and GetOnlineStatus
 * use. Blocking goes through BlockDevice(device, block), which re-reads the rule list through
 * MacFilteringList so that AccessControlRules and the page tokens are current before a rule is
 * added or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    /// <summary>
    /// Each instance is bound to one AppData; the constructor builds the client at once, so the
    /// router IP must already be set.
    /// </summary>
    public class Router001 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Replaced with a new list on every getConnectedDevices call and holds the rows from the
        /// last scrape of that page, including MAC addresses.
        /// </summary>
        private List<DeviceDetails> CurrentGetDevices { get; set; }
        /// <summary>
        /// Rules parsed from the access control page by processMacFilterResponse, holding the same
        /// objects as the list it returns. UnblockDevice reads it for the rule index and resends
        /// every entry, so MacFilteringList must refresh it first.
        /// </summary>
        private List<DeviceDetails> AccessControlRules { get; set; }

        /// <summary>
        /// Values of hidden inputs from the last page passed to UpdatePageDetails; each is null
        /// when that page has no such input.
        /// </summary>
        string active_page { get; set; }
        /// <summary>
        /// Set by LoginPage from the login form and replaced by UpdatePageDetails, so the add-rule
        /// and remove-rule posts send the token of the page most recently parsed.
        /// </summary>
        string session_key { get; set; }
        string active_page_str { get; set; }
        string page_title { get; set; }
        string button_value { get; set; }
        string strip_page_top { get; set; }
        string main_route { get; set; }
        /// <summary>
        /// Name attribute of the login form's password input, read at runtime; LoginDo posts an
        /// empty value under this name.
        /// </summary>
        string passwordName { get; set; }
        /// <summary>
        /// Value scraped from the login form that is appended to the admin password before hashing
        /// and also posted back unchanged.
        /// </summary>
        string auth_key { get; set; }
        bool AccessControlEnabled { get; set; }
        string post_id { get; set; }
        /// <summary>
        /// Copies of the hidden fields, taken only when a parsed page is titled Main; Logout posts
        /// these rather than the latest page's values, so visiting other pages does not change
        /// them.
        /// </summary>
        string active_page_main { get; set; }
        string session_key_main { get; set; }
        string active_page_str_main { get; set; }
        string page_title_main { get; set; }
        string button_value_main { get; set; }
        string strip_page_top_main { get; set; }

        /// <summary>
        /// Init runs here, so RouterDetails.IpAddress must be set before construction or the base
        /// URL is built from an empty or null address.
        /// </summary>
        public Router001(AppData appData)
        {
            AppData = appData;
            Init();
        }
        /// <summary>
        /// Holds the same page marker text that SessionTimeoutCheck tests for literally.
        /// </summary>
        private string LoginErrorProblem { get; } = "Page(9071)";

        private void Init()
        {


            AppData.RouterDetails.Operator = "Verizon";



            // Tells the rest of the app that this router blocks by MAC filter, one device at a
            // time.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The base URL uses the stored IP with plain HTTP; the cookie container keeps the
            // router's session cookies across every request made through Client.
            Client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            // Tokens start as empty strings, so a request built before any login sends empty
            // values rather than null.
            session_key = "";
            passwordName = "";
            auth_key = "";
            AccessControlRules = new List<DeviceDetails>();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; credentials are only checked in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Fetches the root page and scrapes the three login-form values that LoginDo needs. It
        /// returns false on a non-200 status, on a missing password input or auth_key, or on any
        /// exception while parsing.
        /// </summary>
        private bool LoginPage()
        {
            RestRequest request = new RestRequest("/", Method.GET, DataFormat.Xml);
            var LoginPageResponse = Client.Execute(request);
            if (LoginPageResponse.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }



            try
            {

                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(LoginPageResponse.Content);
                // The first INPUT named session_key supplies the value; with none, session_key
                // becomes null but login still continues.
                var session_key_list = doc
                    .DocumentNode
                    .Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "session_key")
                    .Select(input => input.Attributes["value"].Value);
                session_key = session_key_list.FirstOrDefault();


                // The password input is found by its type, PASSWORD, and its name attribute is
                // read so that LoginDo can post under whatever name the page uses.
                var password_name_list = doc
                    .DocumentNode
                    .Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("type", "") == "PASSWORD")
                    .Select(input => input.Attributes["name"].Value);
                passwordName = password_name_list.FirstOrDefault();


                // Without a password field there is nothing to post under, so login stops here.
                if (string.IsNullOrEmpty(passwordName))
                {
                    return false;
                }

                var auth_key_list = doc
                    .DocumentNode
                    .Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "auth_key")
                    .Select(input => input.Attributes["value"].Value);
                auth_key = auth_key_list.FirstOrDefault();

                // The hash in LoginDo needs auth_key, so a missing value stops login.
                if (string.IsNullOrEmpty(auth_key))
                {
                    return false;
                }




                return true;
            }
            catch (Exception e)
            {

                // Any exception counts as a failed login, for example an INPUT that has a matching
                // name but no value attribute, whose Attributes lookup throws.
                return false;
            }
        }

        /// <summary>
        /// Throws a plain Exception with the message SessionTimeout when content shows the login
        /// marker or the page footer text. Callers that do not catch it pass it up to their own
        /// callers.
        /// </summary>
        private void SessionTimeoutCheck(string content)
        {
            if (content.Contains("=[Login]") || content.Contains("-- Page(9071)")) throw
                    new Exception("SessionTimeout");

            return;

        }


        /// <summary>
        /// Logs in with a freshly scraped form and, on success, parses the landing page so that the
        /// Main tokens and main_route are set.
        /// </summary>
        private bool LoginDo()
        {



            // The form is fetched again before each login because the hash below uses the auth_key
            // from this fetch.
            if (LoginPage() == false)
            {
                return false;
            }

            var LoginRequest = new RestRequest("/index.cgi", Method.POST, DataFormat.Xml);


            LoginRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            LoginRequest.AddHeader("Cache-Control", "max-age=0");
            LoginRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            LoginRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            LoginRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            LoginRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");

            // The admin password and auth_key are joined before hashing; for example, password abc
            // and key 123 hash the string abc123. The result is lowercased and posted as md5_pass,
            // while the visible password field stays empty.
            var pass_md5 = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword + auth_key);

            LoginRequest.AddParameter("active_page", "9074");
            LoginRequest.AddParameter("session_key", session_key);
            LoginRequest.AddParameter("active_page_str", "page_login");
            LoginRequest.AddParameter("page_title", "Login");
            LoginRequest.AddParameter("mimic_button_field", "submit_button_login_submit: ..");
            LoginRequest.AddParameter("button_value", "");
            LoginRequest.AddParameter("strip_page_top", 0);
            LoginRequest.AddParameter("user_name_defval", "");
            // The user name is always admin; only the password comes from RouterDetails.
            LoginRequest.AddParameter("user_name", "admin");
            LoginRequest.AddParameter(passwordName, "");
            LoginRequest.AddParameter("md5_pass", pass_md5.ToLower());
            LoginRequest.AddParameter("auth_key", auth_key);



            var responseLogin = Client.Execute(LoginRequest);

            if (responseLogin.StatusCode == HttpStatusCode.OK)
            {
                // A 200 response that still contains the =[Login] marker means the router rejected
                // the credentials.
                if (responseLogin.Content.Contains("=[Login]"))
                {
                    return false;
                }
                /* Get current session keys to logout */
                UpdatePageDetails(responseLogin.Content);


                // By this point UpdatePageDetails has stored the landing page's fields and, when
                // that page is titled Main, the Main copies that Logout and GetOnlineStatus depend
                // on.
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Reads six hidden inputs from any router page into the shared fields. For each one, the
        /// first INPUT with that name supplies the value, or null when absent. An INPUT with a
        /// matching name but no value attribute throws to the caller.
        /// </summary>
        private void UpdatePageDetails(string content)
        {

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(content);
            var active_page_list = doc
            .DocumentNode
            .Descendants("INPUT")
            .Where(input => input.GetAttributeValue("name", "") == "active_page")
            .Select(input => input.Attributes["value"].Value);
            active_page = active_page_list.FirstOrDefault();

            var session_key_list = doc
                .DocumentNode
                .Descendants("INPUT")
            .Where(input => input.GetAttributeValue("name", "") == "session_key")
            .Select(input => input.Attributes["value"].Value);
            session_key = session_key_list.FirstOrDefault();

            var active_page_str_list = doc
                .DocumentNode
                .Descendants("INPUT")
           .Where(input => input.GetAttributeValue("name", "") == "active_page_str")
           .Select(input => input.Attributes["value"].Value);
            active_page_str = active_page_str_list.FirstOrDefault();



            var page_title_list = doc
            .DocumentNode
                .Descendants("INPUT")
            .Where(input => input.GetAttributeValue("name", "") == "page_title")
            .Select(input => input.Attributes["value"].Value);
            page_title = page_title_list.FirstOrDefault();

            var button_value_list = doc
            .DocumentNode
                .Descendants("INPUT")
            .Where(input => input.GetAttributeValue("name", "") == "button_value")
            .Select(input => input.Attributes["value"].Value);
            button_value = button_value_list.FirstOrDefault();


            var strip_page_top_list = doc
            .DocumentNode
                .Descendants("INPUT")
            .Where(input => input.GetAttributeValue("name", "") == "strip_page_top")
            .Select(input => input.Attributes["value"].Value);
            strip_page_top = strip_page_top_list.FirstOrDefault();


            // Only a page titled Main refreshes the Main copies and main_route; other pages, such
            // as the access control page, change only the current-page fields.
            if (page_title == "Main")
            {
                active_page_main = active_page;
                session_key_main = session_key;
                active_page_str_main = active_page_str;
                page_title_main = page_title;
                button_value_main = button_value;
                strip_page_top_main = strip_page_top;

                // main_route is built from the Main page's values; for example, active_page 9 and
                // active_page_str x give /index.cgi?active_page=9&active_page_str=x followed by
                // the fixed parameters.
                main_route = $"/index.cgi?active_page={active_page}&active_page_str={active_page_str}&req_mode=0&mimic_button_field=submit_button_login_submit: ..&strip_page_top=0&button_value={button_value}";
            }
        }

        /// <summary>
        /// Logs out with the stored Main tokens and logs in again; the result of the new login is
        /// discarded.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Turns LoginDo's bool into a result. Every failure, including a network error or a
        /// missing form field, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (LoginDo() == true)
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }


        /// <summary>
        /// Posts the logout button using the Main tokens captured at login; if no login reached the
        /// Main page, these are still null. The response is not examined.
        /// </summary>
        public void Logout()
        {


            var LogoutRequest = new RestRequest("/index.cgi", Method.POST, DataFormat.Xml);


            LogoutRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            LogoutRequest.AddHeader("Cache-Control", "max-age=0");
            LogoutRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            LogoutRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            LogoutRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            LogoutRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");


            LogoutRequest.AddParameter("active_page", active_page_main);
            LogoutRequest.AddParameter("session_key", session_key_main);
            LogoutRequest.AddParameter("active_page_str", active_page_str_main);
            LogoutRequest.AddParameter("page_title", page_title_main);
            LogoutRequest.AddParameter("mimic_button_field", "logout: ...");
            LogoutRequest.AddParameter("button_value", "strip_page_top=0");

            var responseLogout = Client.Execute(LogoutRequest);
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Runs a device scan, which passes new devices to AppData, then reads the access control
        /// list, which refreshes AccessControlRules. Both results are discarded, and either call
        /// can throw SessionTimeout.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            var foundDevices = ScanForNewDevices();
            var restricted = Restrictions();
        }


        /// <summary>
        /// Refreshes the model and version details in AppData.RouterDetails; it can throw
        /// SessionTimeout or fail on a page that lacks a label.
        /// </summary>
        public void SyncRouter()
        {

            RouterVersionInfo();
        }

        /// <summary>
        /// Turns spaces into hyphens, then removes each listed character. For example, "Tom's PC
        /// (2)" becomes "Tom's-PC-(2)" and then "Toms-PC-2". Letters, digits, hyphens and
        /// underscores are kept.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string>
            {
                "\'",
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
                "\'",
                ",",
                ".",
                "<",
                ">",
                "/",
                "?"
            }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }


        /// <summary>
        /// Passes the freshly scraped device list to AppData.AllKnownDevicesAddAnyNewDevices and
        /// returns whatever that call returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var getDevices = getConnectedDevices();
            var newDevices = AppData.AllKnownDevicesAddAnyNewDevices(getDevices, true);
            return newDevices;
        }




        public List<DeviceDetails> ConnectedDevices()
        {
            var connectedDevices = getActiveDevices();
            return connectedDevices;
        }

        /// <summary>
        /// Lists devices whose Status reads Active on the active_page=9132 page. Each device's MAC
        /// is taken from the getConnectedDevices scrape by a case-insensitive name match, because
        /// no MAC is read from this page.
        /// </summary>
        private List<DeviceDetails> getActiveDevices()
        {
            // This is fetched first so that its MACs can be matched by name below; it can throw
            // SessionTimeout before this page is requested.
            var allConnectedDevices = getConnectedDevices();
            var activeConnectedDevices = new List<DeviceDetails>();



            var HomeNetworkRequest = new RestRequest("/index.cgi?active_page=9132", Method.GET, DataFormat.Xml);

            HomeNetworkRequest.AddHeader("Accept", "application/json, text/plain, */*");
            HomeNetworkRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");


            var homeNetworkResponse = Client.Execute(HomeNetworkRequest);
            if (homeNetworkResponse.StatusCode != HttpStatusCode.OK)
            {
                // A non-200 status returns the empty list, even though the device scrape above
                // succeeded.
                return activeConnectedDevices;
            }


            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(homeNetworkResponse.Content);

                // Takes the last table whose text mentions Connection Type: and yields its rows.
                // If there is no such table, LastOrDefault returns null, the chain throws, and the
                // outer catch leaves the list empty.
                var content = doc.DocumentNode
                    .Descendants("table")
                    .Where(input => input.InnerText.Contains("Connection Type:"))
                    .LastOrDefault()
                    .Descendants("tr")
                    .Select(rowData => new { rowData, allTds = rowData.Descendants("td").ToArray() })
                    .Select(c => c.rowData);


                // These are lazy queries, so each Count and ElementAt filters the rows again. The
                // sequences are paired by position: the x-th Host row goes with the x-th Status,
                // IP and connection type rows.
                var rowsHosts = content.Where(m => m.InnerHtml.Contains("Host:")).Select(rowsHost => rowsHost);
                var connectionTypes = content.Where(m => m.InnerHtml.Contains("Connection Type:")).Select(connectionType => connectionType);
                var IpAddresses = content.Where(m => m.InnerHtml.Contains("IP Address:")).Select(IpAddress => IpAddress);
                // This keeps only rows whose visible text, not just their markup, mentions IP
                // Address.
                var OurIpAddresses = IpAddresses.Where(m => m.InnerText.Contains("IP Address")).Select(OurIpAddress => OurIpAddress);
                var StatusInputs = content.Where(m => m.InnerHtml.Contains("Status:")).Select(StatusInput => StatusInput);


                for (var x = 0; x < rowsHosts.Count(); x++)
                {
                    // If a matching sequence is shorter than the Host rows, ElementAt throws. The
                    // inner catch skips just that row, and the loop goes on.
                    try
                    {
                        // After the label and &nbsp; are removed, the text must be exactly Active;
                        // "Status:&nbsp;Active" passes, while "Status: Inactive" is skipped.
                        var active = StatusInputs.ElementAt(x).InnerText.Replace("Status:", "").Replace("&nbsp;", "").Trim() == "Active";
                        if (active == false)
                        {
                            continue;
                        }
                        DeviceDetails newConnectedDevice = new DeviceDetails();
                        // Label text and every colon are removed. For example, "Host: PC Name:
                        // laptop" becomes " PC Name laptop" and then trims to "laptop". A real
                        // colon in a device name is lost as well.
                        newConnectedDevice.DeviceName = rowsHosts.ElementAt(x).InnerText.Replace("Host:", "").Replace(":", "").Replace("&nbsp;", "").Replace("PC Name", "").Replace("Device Name:", "").Trim();
                        newConnectedDevice.Connected = active;
                        newConnectedDevice.DeviceIpAddress = OurIpAddresses.ElementAt(x).InnerText.Replace("IP Address:", "").Replace("&nbsp;", "").Trim();
                        newConnectedDevice.WireType = connectionTypes.ElementAt(x).InnerText.Contains("Wireless") ? WireType.Wireless : WireType.Wired;

                        // When names repeat, the last match supplies the MAC. With no match or an
                        // empty MAC, the device is stored with Unknown.
                        var foundDevice = allConnectedDevices.FindLast(m => m.DeviceName.ToUpper() == newConnectedDevice.DeviceName.ToUpper());
                        var mac = foundDevice?.MacAddress;
                        if (string.IsNullOrEmpty(mac))
                        {
                            newConnectedDevice.MacAddress = "Unknown";
                        }
                        else
                        {
                            newConnectedDevice.MacAddress = mac;
                        }

                        activeConnectedDevices.Add(newConnectedDevice);
                    }
                    catch (Exception e)
                    {
                    }
                }


                return activeConnectedDevices;
            }
            catch (Exception e)
            {
            }

            return activeConnectedDevices;
        }

        /// <summary>
        /// Scrapes the device list page at the long query URL into name, MAC, IP and connection
        /// type for each Host row. The result is also kept in CurrentGetDevices.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {

            // A new list is made on each call, so a failed request returns an empty list rather
            // than the previous scrape.
            CurrentGetDevices = new List<DeviceDetails>();

            var MyNetworkDevicesRequest = new RestRequest(
                "index.cgi?active_page=6002&active_page_str=page_act_vz_mynetwork&req_mode=0&mimic_button_field=sidebar%3a+actiontec_topbar_HNM%2e%2e&strip_page_top=0&button_value=actiontec_topbar_HNM", Method.GET);

            MyNetworkDevicesRequest.AddHeader("Accept", "application/json, text/plain, */*");
            MyNetworkDevicesRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");

            var myNetworkDevicesResponse = Client.Execute(MyNetworkDevicesRequest);
            if (myNetworkDevicesResponse.StatusCode != HttpStatusCode.OK)
            {
                return CurrentGetDevices;
            }

            // This runs outside the try, so a login-page response throws SessionTimeout to the
            // caller instead of returning an empty list.
            SessionTimeoutCheck(myNetworkDevicesResponse.Content);



            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(myNetworkDevicesResponse.Content);

                // This selects the same table as in getActiveDevices; if no table matches, the
                // null result throws into the catch below and the list stays empty.
                var content = doc.DocumentNode
                    .Descendants("table")
                    .Where(input => input.InnerText.Contains("Connection Type:"))
                    .LastOrDefault()
                    .Descendants("tr")
                    .Select(rowData => new { rowData, allTds = rowData.Descendants("td").ToArray() })
                    .Select(c => c.rowData);



                var rowsHosts = content.Where(m => m.InnerHtml.Contains("Host:")).Select(rowsHost => rowsHost);
                var connectionTypes = content.Where(m => m.InnerHtml.Contains("Connection Type:")).Select(connectionType => connectionType);
                var IpAddresses = content.Where(m => m.InnerHtml.Contains("IP Address:")).Select(IpAddress => IpAddress);
                var OurIpAddresses = IpAddresses.Where(m => m.InnerText.Contains("IP Address")).Select(OurIpAddress => OurIpAddress);
                var macAddresses = content.Where(m => m.InnerHtml.Contains("MAC Address:")).Select(MaacAddress => MaacAddress);



                // There is no per-row catch here. One misaligned row throws into the outer catch,
                // which returns the devices added before it.
                for (var x = 0; x < rowsHosts.Count(); x++)
                {
                    var newConnectedDevice = new DeviceDetails();
                    // Only the Host label and colons are removed, so "Host: laptop" becomes
                    // "laptop".
                    newConnectedDevice.DeviceName = rowsHosts.ElementAt(x).InnerText.Replace("Host:", "").Replace(":", "").Trim();
                    newConnectedDevice.MacAddress = macAddresses.ElementAt(x).InnerText.Replace("MAC Address:", "").Trim();
                    newConnectedDevice.DeviceIpAddress = OurIpAddresses.ElementAt(x).InnerText.Replace("IP Address:", "").Trim();
                    // Text that mentions Wireless counts as wireless; everything else, including
                    // blank text, counts as wired.
                    newConnectedDevice.WireType = connectionTypes.ElementAt(x).InnerText.Contains("Wireless") ? WireType.Wireless : WireType.Wired;

                    CurrentGetDevices.Add(newConnectedDevice);
                }

                return CurrentGetDevices;
            }
            catch (Exception e)
            {
            }

            return CurrentGetDevices;
        }

        /// <summary>
        /// Both mode getters report Deny without reading the router, and the setter below does not
        /// use its argument.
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
        }

        /// <summary>
        /// None of these MAC filter list members send a request; blocking is done through
        /// BlockDevice(DeviceDetails, bool) instead.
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

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Reports Online without sending any request.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Requests main_route and reports Offline only when a 200 response contains the word
        /// Disconnected. Any other status, including a failed request, counts as Online. main_route
        /// is set only once UpdatePageDetails has parsed the Main page.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            var OnlineStatusRequest = new RestRequest(main_route, Method.GET, DataFormat.Xml);


            OnlineStatusRequest.AddHeader("Accept", "application/json, text/plain, */*");
            OnlineStatusRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            var OnlineStatusResponse = Client.Execute(OnlineStatusRequest);



            if (OnlineStatusResponse.StatusCode == HttpStatusCode.OK)
            {
                if(OnlineStatusResponse.Content.Contains("Disconnected"))
                   return RouterStatus.Offline;
            }

            return RouterStatus.Online;
        }

        /// <summary>
        /// Reads firmware, model and hardware versions from the active_page=9091 table rows into
        /// AppData.RouterDetails; a non-200 response leaves them unchanged.
        /// </summary>
        public void RouterVersionInfo()
        {

            var RouterInfoRequest = new RestRequest("/index.cgi?active_page=9091", Method.GET, DataFormat.Xml);



            RouterInfoRequest.AddHeader("Accept", "application/json, text/plain, */*");
            RouterInfoRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");

            var RouterInfoResponse = Client.Execute(RouterInfoRequest);

            if (RouterInfoResponse.StatusCode == HttpStatusCode.OK)
            {
                // There is no try here, so SessionTimeout and any parse error go straight to the
                // caller.
                SessionTimeoutCheck(RouterInfoResponse.Content);


                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(RouterInfoResponse.Content);
                var fw_version = doc.DocumentNode
                    .Descendants("TR")
                    .Where(input => input.InnerText.Contains("Firmware Version:"))
                    .Select(input => input.InnerText);
                // For each label the last matching row is used, and the label is removed; for
                // example, "Model Name:  ABC " becomes "ABC". If no row matches, LastOrDefault
                // returns null and Replace throws.
                AppData.RouterDetails.FwVersion = fw_version.LastOrDefault().Replace("Firmware Version:", "").Trim();

                var model_name = doc.DocumentNode
                    .Descendants("TR")
                    .Where(input => input.InnerText.Contains("Model Name:"))
                    .Select(input => input.InnerText);
                AppData.RouterDetails.Model = model_name.LastOrDefault().Replace("Model Name:", "").Trim();

                var hw_version = doc.DocumentNode
                    .Descendants("TR")
                    .Where(input => input.InnerText.Contains("Hardware Version:"))
                    .Select(input => input.InnerText);
                AppData.RouterDetails.HwVersion = hw_version.LastOrDefault().Replace("Hardware Version:", "").Trim();
            }
        }


        ///<response>
        /// Return Wifi settings
        /// </response>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            // Only the primary 2.4 GHz entry is reported. A failed read still puts one default
            // WirelessNetwork into the list.
            return new List<WirelessNetwork>
            {
                GetWireless2p4Ghz()
            };
        }

        /// <summary>
        /// Scrapes the active_page=9120 page. A non-200 status or a parse failure returns a default
        /// WirelessNetwork, while a login-page response throws SessionTimeout.
        /// </summary>
        private WirelessNetwork GetWireless2p4Ghz()
        {

            var GetWirelessRuquest =
                new RestRequest("/index.cgi?active_page=9120", Method.GET);

            GetWirelessRuquest.AddHeader("Accept", "application/json, text/plain, */*");
            GetWirelessRuquest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            var GetWirelessResponse = Client.Execute(GetWirelessRuquest);
            if (GetWirelessResponse.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }

            SessionTimeoutCheck(GetWirelessResponse.Content);


            try
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(GetWirelessResponse.Content);
                // Name, Enabled and type are fixed values; only the SSID, passphrase and broadcast
                // flag come from the page.
                WirelessNetwork wifi = new WirelessNetwork
                {
                    Name = "Primary 2.4Ghz",
                    Enabled = true,
                    WirelessNetworkType = WirelessNetworkType.Primary
                };
                var ssid = doc.DocumentNode
                    .Descendants("TR")
                    .Where(input => input.InnerText.Contains("SSID:"))
                    .Select(input => input.InnerText);

                // The last row whose text contains SSID: supplies the value, with the label
                // removed and the result trimmed.
                wifi.Ssid = ssid.LastOrDefault().Replace("SSID:", "").Trim();

                var passphrase = doc.DocumentNode
                    .Descendants("TR")
                    .Where(input => input.InnerText.Contains("WPA2:"))
                    .Select(input => input.InnerText);
                // The passphrase comes from the row labelled WPA2:, with &nbsp; entities removed
                // as well as the label.
                wifi.Passphrase = passphrase.LastOrDefault().Replace("WPA2:", "").Replace("&nbsp;", "").Trim();

                var ssidBroadcast = doc.DocumentNode
                    .Descendants("TR")
                    .Where(input => input.InnerText.Contains("SSID Broadcast:"))
                    .Select(input => input.InnerText);
                // The flag is true only when the trimmed text is exactly Enabled; any other
                // wording counts as false.
                wifi.SsidBroadcast = ssidBroadcast.LastOrDefault().Replace("SSID Broadcast:", "").Trim() == "Enabled";
                return wifi;
            }
            catch (Exception)
            {
                // ignore
            }

            return new WirelessNetwork();
        }


        /// <summary>
        /// Parses the last table mentioning Networked Computer into rule entries. It resets
        /// AccessControlRules and fills it with the same objects as the returned list. Any
        /// exception ends parsing and returns the rules gathered so far.
        /// </summary>
        private List<DeviceDetails> processMacFilterResponse(IRestResponse response)
        {


            AccessControlRules = new List<DeviceDetails>();

            List<DeviceDetails> devices = new List<DeviceDetails>();


            try
            {

                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                var flist = doc.DocumentNode.Descendants("Table")
                    .Where(input => input.InnerText.Contains("Networked Computer")).LastOrDefault();

                // Direct child nodes are walked. Input nodes, empty rows and the header row are
                // skipped, and only rows with exactly five child nodes are read as rules.
                foreach (var nodes in flist.ChildNodes)
                {

                    if (nodes.Name == "input") continue;
                    if (string.IsNullOrEmpty(nodes.InnerText)) continue;
                    if (nodes.InnerText.Contains("Networked Computer")) continue;

                    var cols = nodes.ChildNodes;


                    if (cols.Count != 5) continue;

                    // The row whose first cell reads Add is skipped.
                    if (cols.ElementAt(0).InnerText == "Add") continue;

                    var td0Html = cols.ElementAt(0).OuterHtml;

                    HtmlDocument td0 = new HtmlDocument();
                    td0.LoadHtml(td0Html);
                    // The last HIDDEN input in the first cell names the rule's storage field, and
                    // its number becomes the rule index.
                    var hidden_tag_name = td0.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("type", "") == "HIDDEN")
                        .Select(input => input.Attributes["name"].Value).LastOrDefault();

                    // For example, entry_num_0_3_defval gives index 3. A name that does not reduce
                    // to an integer, or no hidden input at all, throws and ends the loop.
                    var vm2_index = int.Parse(hidden_tag_name.Replace("entry_num_0_", "").Replace("_defval", "").Trim());

                    // Rows whose second cell has no colon are skipped; the cell text is kept
                    // untrimmed as the MAC.
                    if (cols.ElementAt(1).InnerText.Contains(":") == false) continue;


                    var mac = cols.ElementAt(1).InnerText;



                    DeviceDetails ad = new DeviceDetails();
                    ad.MacAddress = mac;
                    // Blocked is true only when the fourth cell reads exactly Active. A rule is
                    // still listed, and still counts as present, when it is not Active.
                    ad.Blocked = cols.ElementAt(3).InnerText == "Active";
                    ad.Vm2Index = vm2_index;
                    // The full field name, including _defval, is kept so that UnblockDevice can
                    // post both it and its shortened form.
                    ad.VmStorageSegment = hidden_tag_name;


                    devices.Add(ad);
                    AccessControlRules.Add(ad);
                }
            }
            catch (Exception e)
            {
            }

            return devices;
        }

        /// <summary>
        /// Loads the active_page=9002 page. A non-200 status, or a page without [Access Control],
        /// clears AccessControlRules and returns an empty list. A valid page refreshes the
        /// current-page form fields that UnblockDevice and the add-rule post then send.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            var MacFilterRequest =
                new RestRequest("/index.cgi?active_page=9002", Method.GET);

            MacFilterRequest.AddHeader("Accept", "application/json, text/plain, */*");
            MacFilterRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            var MacFilterResponse = Client.Execute(MacFilterRequest);
            if (MacFilterResponse.StatusCode != HttpStatusCode.OK)
            {
                AccessControlRules = new List<DeviceDetails>();
                return new List<DeviceDetails>();
            }

            if (MacFilterResponse.Content.Contains("[Access Control]") == false)
            {
                AccessControlRules = new List<DeviceDetails>();
                return new List<DeviceDetails>();
            }


            // The [Access Control] check runs first, so this throws only when the page has that
            // text and also a login marker.
            SessionTimeoutCheck(MacFilterResponse.Content);



            /* Update Page Elements for new page */
            UpdatePageDetails(MacFilterResponse.Content);
            /* END PAGE DETAILS UPDATE */
            return processMacFilterResponse(MacFilterResponse);
        }

        /// <summary>
        /// Posts the add-rule form. Its stack_set field holds a nested parenthesised expression
        /// that creates an enabled rule on the access_ctrl_block chain, matching the device's MAC
        /// with a full mask and the description WIFIBLOCKER.
        /// </summary>
        private void BlockDevice(DeviceDetails device)
        {
            // The device's MAC is placed into the payload exactly as stored, with no formatting.
            var entry_add =
            "(stack_set\r\n  (0\r\n    (path(fw/policy/0/chain/access_ctrl_block/rule))\r\n    (index(-1))\r\n    (set\r\n      (-1\r\n        (enabled(1))\r\n        (match\r\n          (services)\r\n          (src\r\n            (0\r\n              (item\r\n                (0\r\n                  (mac(" + device.MacAddress + "))\r\n                  (mask(ff:ff:ff:ff:ff:ff))\r\n                )\r\n              )\r\n              (description(WIFIBLOCKER))\r\n            )\r\n          )\r\n          (dst)\r\n        )\r\n      )\r\n    )\r\n  )\r\n)\r\n";

            var BlockDeviceRequest = new RestRequest("/index.cgi", Method.POST, DataFormat.Xml);


            BlockDeviceRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            BlockDeviceRequest.AddHeader("Cache-Control", "max-age=0");
            BlockDeviceRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            BlockDeviceRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            BlockDeviceRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            BlockDeviceRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");


            BlockDeviceRequest.AddParameter("active_page", "9004");
            // This sends the session_key of the last parsed page, which BlockDevice(device, block)
            // has just refreshed through MacFilteringList.
            BlockDeviceRequest.AddParameter("session_key", session_key);
            BlockDeviceRequest.AddParameter("page_title", "Add Access Control Rule");
            BlockDeviceRequest.AddParameter("mimic_button_field", "submit_button_submit: ..");
            BlockDeviceRequest.AddParameter("button_value", "net_obj_type");
            BlockDeviceRequest.AddParameter("strip_page_top", 0);
            BlockDeviceRequest.AddParameter("sym_net_obj_src", "ADD");
            BlockDeviceRequest.AddParameter("sym_net_obj_src_defval", "ADD");
            BlockDeviceRequest.AddParameter("svc_service_combo", "ANY");
            BlockDeviceRequest.AddParameter("svc_service_combo_defval", "ANY");
            BlockDeviceRequest.AddParameter("schdlr_rule_id", "ALWAYS");
            BlockDeviceRequest.AddParameter("schdlr_rule_id_defval", "ALWAYS");
            BlockDeviceRequest.AddParameter("rule_type", 1);
            BlockDeviceRequest.AddParameter("stack_set", entry_add);
            var entry_add_resp = Client.Execute(BlockDeviceRequest);
            // Only the login marker is checked; an HTTP error status is not reported to the
            // caller.
            SessionTimeoutCheck(entry_add_resp.Content);
        }

        /// <summary>
        /// Submits the access control page with a remove button for the device's rule index, and
        /// resends each known rule's flag under both of its field names.
        /// </summary>
        private void UnblockDevice(DeviceDetails blockDevice)
        {


            var MacFilterRequest =
                new RestRequest("/index.cgi", Method.POST, DataFormat.Xml);

            MacFilterRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            MacFilterRequest.AddHeader("Cache-Control", "max-age=0");
            MacFilterRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            MacFilterRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            MacFilterRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            MacFilterRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");

            // The index comes from the last rule with the same MAC, ignoring case; if none
            // matches, the device's own Vm2Index is used.
            if (AccessControlRules.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
            {
                blockDevice.Vm2Index = AccessControlRules
                .FindLast(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).Vm2Index;
            }

            MacFilterRequest.AddParameter("active_page", "9002");
            MacFilterRequest.AddParameter("session_key", session_key);
            MacFilterRequest.AddParameter("active_page_str", active_page_str);
            MacFilterRequest.AddParameter("page_title", page_title);
            // For example, index 3 produces the button value "remove: 0_3..".
            MacFilterRequest.AddParameter("mimic_button_field", "remove: 0_" + blockDevice.Vm2Index + "..");
            MacFilterRequest.AddParameter("button_value", "9002");
            MacFilterRequest.AddParameter("strip_page_top", 0);
            MacFilterRequest.AddParameter("tab4_selected", 1);
            MacFilterRequest.AddParameter("tab4_visited_1", 1);
            MacFilterRequest.AddParameter("chain_path_0", "fw/policy/0/chain/access_ctrl_block");
            MacFilterRequest.AddParameter("chain_path_1", "fw/policy/0/chain/access_ctrl_allow");

            // Each rule posts 1 when Blocked and 0 otherwise, under both its stored name and that
            // name with _defval removed; for example, entry_num_0_3_defval and entry_num_0_3.
            foreach (var rule in AccessControlRules)
            {
                MacFilterRequest.AddParameter(rule.VmStorageSegment, rule.Blocked ? 1 : 0);

                MacFilterRequest.AddParameter(rule.VmStorageSegment.Replace("_defval", ""),
                    rule.Blocked ? 1 : 0);
            }


            List<int> vm2_indexes = new List<int>();
            foreach (var rule in AccessControlRules)
            {
                vm2_indexes.Add(rule.Vm2Index);
            }

            // entry_max_0 carries the largest known index. This method is reached only after
            // MacFilteringList found a matching rule, so the list has at least one entry and Max
            // has a value.
            MacFilterRequest.AddParameter("entry_max_0", vm2_indexes.Max());

            var MacFilterResponse = Client.Execute(MacFilterRequest);
            SessionTimeoutCheck(MacFilterResponse.Content);


        }


        /// <summary>
        /// Returns the parsed access control rules. As a side effect, it refreshes
        /// AccessControlRules and the current-page form fields.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var getDevices = MacFilteringList();

            return getDevices;
        }

        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reads the rule list fresh, then adds a rule only when no rule has the MAC, or removes
        /// one only when a rule has it, ignoring case. A rule counts as present whether it is
        /// active or not.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var getDevices = MacFilteringList();

            if (block)
            {
                if (getDevices.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
                {
                    return; /* Already Blocked */
                }

                BlockDevice(blockDevice);
            }
            else
            {
                if (!getDevices.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
                {
                    return; /* Already Unblocked */
                }

                // Errors while unblocking, including SessionTimeout, are swallowed here. Errors
                // from the list read or from adding a rule reach the caller.
                try
                {

                    UnblockDevice(blockDevice);
                }
                catch (Exception e)
                {
                    /* ignore */
                }
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        public bool SchedulesApply()
        {
            return false;
        }

        /// <summary>
        /// Block removes any existing rule and then adds a new one, so a device with a single rule
        /// ends up with a fresh enabled one. Each BlockDevice call re-reads the rule list. Modes
        /// other than these three leave the switch without any action.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    BlockDevice(blockDevice, false);
                    BlockDevice(blockDevice, true);
                    break;

                case RestrictMode.Unrestrict:
                    BlockDevice(blockDevice, false);
                    break;

                case RestrictMode.Schedule:
                    return;
            }
        }

        /// <summary>
        /// Devices are handled in order, and an exception stops the rest of the list.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        public bool IsBlockAllEnabled()
        {
            /* Not Supporting block all feature */
            return false;
        }

        /// <summary>
        /// Unrestricts every device that AppData knows about; each one costs at least one page
        /// fetch, and an exception stops the loop.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            foreach (var device in AppData.AllKnownDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        public void FactoryReset()
        {
        }


        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Fixed help text that is returned without any router call.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router 'Admin' Password then press Return\nThe password is found on the label at the back of the Router just under 'Admin Password for Hub Manager'  and is a eight alphanumeric password.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }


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

        public List<UrlService> GetKnownServiceBlacklist()
        {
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

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotImplementedException();
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
