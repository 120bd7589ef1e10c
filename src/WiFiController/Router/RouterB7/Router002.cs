/*
 * Controls one family of routers by scraping the HTML of their web admin pages and replaying the
 * form posts a browser would send, behind the controller interface. Login reads the start page and
 * the login page to capture request_id, auth_key, post_token, post_id and the password field name,
 * then posts a salted hash. The cookie container keeps that session for every later call. Read
 * methods fetch index.cgi pages by active_page and request_id and parse inputs and tables; when a
 * body shows the not-logged-in marker they log in and repeat the request once. Blocking and
 * scheduling share AccessControlRules and the page-level hour fields: each list read refills them,
 * and each add, delete or toggle post replays every stored rule before re-reading the page.
 * Restrictions and BlockDevice choose the Hub4 methods or the others from the Model text that
 * RouterVersionInfo stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterB7
{
    // This is a bit of a mish mash of some complexities of the login I have tried to keep that and allowed for methods to retry the login or simply login.
    public partial class Router002 : IControllerInterface
    {
        /// <summary>
        /// Marker text that identifies the login page inside a response body. LoginDo treats it as
        /// a failed login. Every read or write that checks for it calls Login and then executes the
        /// same request object once more, with no second retry, so a second failed login leaves the
        /// login page as the response that is parsed.
        /// </summary>
        private const string NOT_LOGGED_IN = "=[Login]";

        #region Properties

        /// <summary>
        /// Shared application state. Init writes this router's capabilities into RouterDetails, and
        /// RouterVersionInfo writes Model, FwVersion and Operator there. Restrictions and
        /// BlockDevice call Contains on Model, so Model has to be non-null before either runs;
        /// SyncRouter is what fills it.
        /// </summary>
        public AppData AppData { get; set; }

        /// <summary>
        /// A single RestClient per instance. The CookieContainer set in Init keeps the session
        /// cookie from the login post, and every later request goes through the same client so that
        /// cookie is sent again.
        /// </summary>
        public RestClient Client { get; set; }
        
        private string loginRequired { get; } = "Hub Manager by entering a password";

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private List<DeviceDetails> CurrentGetDevices { get; set; }

        /// <summary>
        /// Snapshot of the per-device rows parsed from the access control page, each linked to its
        /// DeviceDetails through deviceDetails. Each call to processMacFilterResponse or
        /// processMacFilterResponseHub4 replaces the whole list instead of merging into it. Every
        /// write post loops over this list to send each existing row back, so it has to come from a
        /// recent read of the page.
        /// </summary>
        private List<Bt5AccessControlRules> AccessControlRules { get; set; }

        /// <summary>
        /// Form token that is placed in every page URL and in every post. LoginPage takes it from
        /// the start page, and getConnectedDevices replaces it with the value on the device page.
        /// Until then it is "", which gives URLs ending in "request_id=".
        /// </summary>
        private string request_id { get; set; }

        /// <summary>
        /// Hidden form value added to posts only when it is non-null. LoginPage and
        /// getConnectedDevices both set it, and FirstOrDefault makes it null when the page has no
        /// such input.
        /// </summary>
        private string post_id { get; set; }

        /// <summary>
        /// Name of the password input, found by its type on the login page. LoginDo sends this
        /// field empty and carries the credential in md5_pass.
        /// </summary>
        private string passwordName { get; set; }

        /// <summary>
        /// Salt that the login page issues. LoginDo appends it to the admin password before hashing
        /// and also sends it back unchanged as auth_key.
        /// </summary>
        private string auth_key { get; set; }

        private bool AccessControlEnabled { get; set; }

        /// <summary>
        /// Hidden token that is sent with posts when non-null. It is refreshed by LoginPage,
        /// getConnectedDevices and each access control parse, so every post carries the token from
        /// the most recent page that was read.
        /// </summary>
        private string post_token { get; set; }

        private string hijack_page_id { get; set; }

        /// <summary>
        /// Page-level values of the access control add row. The underscore fields hold the
        /// displayed "HH:mm" text and the plain fields hold the numeric form. The parsers set all
        /// four, and the write posts send them back as the add-row values and defaults.
        /// </summary>
        private string _hours_start { get; set; }

        private string hours_start { get; set; }

        private string _hours_end { get; set; }

        private string hours_end { get; set; }

        #endregion

        #region CTORInit
        /// <summary>
        /// Needs an AppData whose RouterDetails already holds IpAddress, because Init builds the
        /// client's base URL from it right away. Init also writes capability flags into that same
        /// RouterDetails.
        /// </summary>
        public Router002(AppData appData)
        {
            AppData = appData;

            Init();
        }

        /// <summary>
        /// Tells the app which features this router supports: blocking is per device, and schedules
        /// run on the router, are daily, are set to the minute, apply to every day, treat the time
        /// range as the blocked span and are capped at 16. It then resets the session state. Tokens
        /// start as "" rather than null so URL concatenation before login stays well formed.
        /// </summary>
        private void Init()
        {

            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Minute;

            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;

            AppData.RouterDetails.MaxSchedules = 16;
            AppData.RouterDetails.ScheduleAppliesEveryDay = true;
            // The base URL is plain http built from the stored address, so every relative request
            // path below, such as "/index.cgi", resolves against it.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);

            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            request_id = "";
            passwordName = "";
            auth_key = "";
            post_token = "";
            post_id = "";
            _hours_start = "";
            hours_start = "";
            _hours_end = "";
            hours_end = "";
            // Starting with an empty list lets the write methods loop over AccessControlRules
            // before any read. They then send only the page-level fields.
            AccessControlRules = new List<Bt5AccessControlRules>();
        }
        #endregion

        #region General

        /// <summary>
        /// Returns an empty string and does not contact the router.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; a real session is only created later,
        /// when Login runs.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits in array order, with the builder sized to
        /// exactly twice the input length. For example, { 0x0A, 0xFF } becomes "0aff". An empty
        /// array gives "".
        /// </summary>
        private static string ByteArrayToString(byte[] ba)
        {
            var hex = new StringBuilder(ba.Length*2);
            foreach (var b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        #endregion

        #region Authorization

        private void CheckAndLogIn()
        {
        }

        /// <summary>
        /// First step of a login. It GETs the start page to obtain request_id, then GETs login page
        /// 9100 with that id and captures the password field name, auth_key, post_token and post_id
        /// into fields for LoginDo to use. It returns false on a non-200 reply, on a missing
        /// password field or auth_key, or on any exception while parsing.
        /// </summary>
        private bool LoginPage()
        {
            var request = new RestRequest("/", Method.GET);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            try
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                // Takes the value of the first input named request_id. FirstOrDefault gives null
                // when there is none, and the concatenation on the next request then adds nothing
                // after "request_id=".
                var values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "request_id")
                    .Select(input => input.Attributes["value"].Value);
                request_id = values.FirstOrDefault();

                request = new RestRequest("/?active_page=9100&request_id=" + request_id, Method.GET);
                response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }
                htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                // The password input is found by an exact, case-sensitive match of its type
                // attribute to "PASSWORD", because the string comparison is ordinal. Its name is
                // stored instead of being hard-coded, since LoginDo has to post under that name.
                values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("type", "") == "PASSWORD")
                    .Select(input => input.Attributes["name"].Value);
                passwordName = values.FirstOrDefault();
                if (String.IsNullOrEmpty(passwordName)) return false;

                // post_token and post_id are taken the same way but are optional: they may stay
                // null, and LoginDo then leaves those fields out. Only a missing auth_key fails
                // the step.
                values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "auth_key")
                    .Select(input => input.Attributes["value"].Value);
                auth_key = values.FirstOrDefault();

                var values2 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "post_token")
                    .Select(input => input.Attributes["value"].Value);
                post_token = values2.FirstOrDefault();

                var values3 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "post_id")
                    .Select(input => input.Attributes["value"].Value);
                post_id = values3.FirstOrDefault();

                if (String.IsNullOrEmpty(auth_key)) return false;

                return true;
            }
            catch (Exception) {}
            return false;
        }

        /// <summary>
        /// Second step of a login. It posts the login form to index.cgi as page 9146 with the
        /// mimicked submit button, using the tokens LoginPage just captured. It returns false right
        /// away if LoginPage fails, so a failure there never reaches the post.
        /// </summary>
        private bool LoginDo()
        {
            if (!LoginPage())
            {
                return false;
            }

            var request = new RestRequest("/index.cgi", Method.POST);

            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/?active_page=9100&request_id=" +
                                         request_id + "&nav_clear=1");
            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9146");
            request.AddParameter("active_page_str", "bt_login");
            request.AddParameter("mimic_button_field", "submit_button_login_submit: ..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request.AddParameter("post_id", post_id);
            }
            // The visible password field is sent empty. The credential goes in md5_pass as the
            // lowercase hash of the admin password followed by auth_key; for example, password
            // "abc" with auth_key "123" hashes the string "abc123".
            request.AddParameter(passwordName, "");
            var md5Pass = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword + auth_key); // Hash
            request.AddParameter("md5_pass", md5Pass.ToLower());
            request.AddParameter("auth_key", auth_key);

            var response = Client.Execute(request);

            // Success is judged from body markers. The not-logged-in marker is checked first and
            // wins, and then any one of three settings or page markers means success. A 200 reply
            // with none of them, or any other status code, means failure.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                if (response.Content.Contains(NOT_LOGGED_IN))
                {
                    return false;
                }
                if (response.Content.Contains("=[Basic Settings]"))
                {
                    return true;
                }
                if (response.Content.Contains("Page(9100)"))
                {
                    return true;
                }
                if (response.Content.Contains("=[Advanced Settings]"))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Logout sends nothing, so this amounts to calling Login and ignoring its result.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Every failure in LoginDo, whether a network error, missing tokens or rejected
        /// credentials, is reported as LoginFailMismatch. Callers therefore cannot tell a wrong
        /// password from a page that could not be parsed.
        /// </summary>
        public LoginResult Login()
        {
            if (LoginDo())
            {
                return new LoginResult
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }
            return new LoginResult
            {
                LoginResultStatus = LoginResultStatus.LoginFailMismatch
            };
        }

        /// <summary>
        /// Sends no request and keeps the cookie container, so the router session is not ended
        /// here.
        /// </summary>
        public void Logout()
        {
        }

        #endregion

        #region Basic Settings

        /// <summary>
        /// Runs DeviceNameFormat, so the caller sees a name with the same transformation that this
        /// class applies.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        #endregion

        #region SyncLaunch

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Reads the device table first and then the access control list. Restrictions depends on
        /// Model being set, so SyncRouter has to have run earlier.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();

        }

        /// <summary>
        /// Only reads the model, firmware and operator. This fills the Model text that later
        /// selects the Hub4 or the other access control path.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }
        #endregion

        #region SyncDevices

        /// <summary>
        /// Replaces each space with a hyphen, then removes every listed punctuation character in
        /// turn. For example, "Tom's Phone (2)" becomes "Tom's-Phone-(2)" and then "Toms-Phone-2".
        /// Hyphens, underscores, letters and digits are kept.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string>
            {
                "\'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";",
                ":", "\'", ",", ".", "<", ">", "/", "?"
            }.Aggregate(deviceName,
                (current, charsToRemove) => current.Replace(charsToRemove, String.Empty));
        }



        /// <summary>
        /// Reads the DHCP table twice, once with a plain GET and once after posting the refresh
        /// button, and passes each result to AllKnownDevicesAddAnyNewDevices. It returns the two
        /// lists that call produced, joined together.
        /// </summary>
        public System.Collections.Generic.List<WiFiController.Models.RouterModels.DeviceDetails> ScanForNewDevices()
        {
            var allDevices = getAllDevices();

            var discoveredDevices = AppData.AllKnownDevicesAddAnyNewDevices(allDevices);

            var connectedDevices = ConnectedDevices();
            discoveredDevices.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices));

            return discoveredDevices;
        }

        /// <summary>
        /// GETs page 9140 and turns the rows of its DHCP table into devices that carry name, MAC
        /// and IP. A non-200 reply or any parse exception returns whatever has been collected so
        /// far, which may be empty or partial.
        /// </summary>
        private List<DeviceDetails> getAllDevices() {
            var devices = new List<DeviceDetails>();

            var request = new RestRequest("/index.cgi?active_page=9140&request_id=" + request_id + "&nav_clear=1", Method.GET,
                DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            var response = Client.Execute(request);
            // Retry pattern: if the login page came back, log in and execute the same request
            // object once more.
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return devices;
            }
            try
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);
                // Uses the last table whose InnerText contains "DHCP TableDevice". InnerText joins
                // text with no spaces, so enclosing tables match too, and LastOrDefault picks the
                // last one in document order. The td array built in the projection is dropped; the
                // filter counts the row's direct child nodes, including text nodes, and keeps rows
                // where that count is 4. When no table matches, the null from LastOrDefault throws
                // and the catch returns an empty list.
                var values5 = htmlDoc.DocumentNode.Descendants("table")
                    .Where(input => input.InnerText.Contains("DHCP TableDevice")).LastOrDefault()
                    .Descendants("tr").Select(rowData => new
                    {
                        rowData,
                        ChildNodes = rowData.Descendants("td").ToArray()
                    }).Select(m => m.rowData).Where(r => r.ChildNodes.Count == 4);
                
                foreach (var values in values5)
                {
                    // following is deep in the dom
                    var values2 = values.Descendants("td")
                        .Select(fuck => new
                        {
                            fuck,
                            Ancestors = fuck.Ancestors().ToArray()
                        }).Select(m => m.fuck);
                    // The Ancestors projection is dropped as well, so row is simply the row's td
                    // cells in order. Cells 0, 1 and 2 supply name, MAC and IP, and any further
                    // cell is ignored. A row with fewer than three cells throws inside the try,
                    // which ends the loop and returns only the devices already added.
                    var row = values2.ToArray();
                    if (row.Count() > 0)
                    {
                        DeviceDetails device = new DeviceDetails();
                        device.DeviceName = row[0].InnerText;
                        device.MacAddress = row[1].InnerText;
                        device.DeviceIpAddress = row[2].InnerText;
                        devices.Add(device);
                    }
                }

                return devices;
            }
            catch (Exception)
            {
            }
            return devices;
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Like getAllDevices, but it first GETs page 9140 to collect fresh tokens, then posts that
        /// page's refresh button and parses the DHCP table from the reply to the post. It also
        /// replaces the shared request_id, post_token and post_id, which changes every later
        /// request.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices() {
            var devices = new List<DeviceDetails>();

            var request = new RestRequest(
                "/index.cgi?active_page=9140&request_id=" + request_id + "&nav_clear=1", Method.GET,
                DataFormat.Xml);
            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            // The first response is parsed without a status check, because it is only used here to
            // read hidden inputs.
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(response.Content);
            //refresh with new request id
            var values = htmlDoc.DocumentNode.Descendants("INPUT")
                .Where(input => input.GetAttributeValue("name", "") == "request_id")
                .Select(input => input.Attributes["value"].Value);
            // Overwrites the shared request_id. If the page has no such input it becomes null, and
            // every later URL then ends in an empty "request_id=" until LoginPage runs again.
            request_id = values.FirstOrDefault();

            var values2 = htmlDoc.DocumentNode.Descendants("INPUT")
                .Where(input => input.GetAttributeValue("name", "") == "post_token")
                .Select(input => input.Attributes["value"].Value);
            post_token = values2.FirstOrDefault();

            var values3 = htmlDoc.DocumentNode.Descendants("INPUT")
                .Where(input => input.GetAttributeValue("name", "") == "post_id")
                .Select(input => input.Attributes["value"].Value);
            post_id = values3.FirstOrDefault();

            // A form post to index.cgi that presses the page's refresh button, using the tokens
            // just read. post_token and post_id are sent only when they were found.
            request = new RestRequest("/index.cgi", Method.POST);

            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9140");
            request.AddParameter("active_page_str", "page_settings_a_dhcp");
            request.AddParameter("mimic_button_field", "submit_button_bt_refresh: ..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request.AddParameter("post_id", post_id);
            }

            response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return devices;
            }
            try
            {
                htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);
                //value is actually a row of the table.
                var values5 = htmlDoc.DocumentNode.Descendants("table")
                    .Where(input => input.InnerText.Contains("DHCP TableDevice")).LastOrDefault()
                    .Descendants("tr").Select(rowData => new
                    {
                        rowData,
                        ChildNodes = rowData.Descendants("td").ToArray()
                    }).Select(m => m.rowData).Where(r => r.ChildNodes.Count == 4);
                
                // Uses the same row selection and column mapping as getAllDevices, but on the page
                // returned after the refresh.
                foreach (var tableRow in values5)
                {
                    // following is deep in the dom
                    var cellNodes = tableRow.Descendants("td")
                        .Select(fuck => new
                        {
                            fuck,
                            Ancestors = fuck.Ancestors().ToArray()
                        }).Select(m => m.fuck);
                    var row = cellNodes.ToArray();
                    if (row.Count() > 0)
                    {
                        DeviceDetails device = new DeviceDetails();
                        device.DeviceName = row[0].InnerText;
                        device.MacAddress = row[1].InnerText;
                        device.DeviceIpAddress = row[2].InnerText;
                        devices.Add(device);
                    }
                }

                return devices;
            }
            catch (Exception)
            {
            }
            return devices;
        }

        #endregion

        #region WiFiMacFiltering

        /// <summary>
        /// MAC filtering is not used on this router; blocking goes through access control. The mode
        /// is fixed at Deny, the setters below send nothing, and the filter list is always empty.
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

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        public void WifiMacFilteringAddDevice(System.Collections.Generic.List<DeviceDetails> addDevices)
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
            return new System.Collections.Generic.List<WiFiController.Models.RouterModels.DeviceDetails>();
        }

        #endregion

        #region RouterStatus

        /// <summary>
        /// Uses the same check as RouterOnlineStatus.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterOnlineStatus();

        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// GETs page 9121 and returns Offline only when a 200 body contains "Disconnected". Any
        /// other 200 body, and any non-200 reply, count as Online. There is no login retry, so a
        /// login page without that word reads as Online.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {

            var request = new RestRequest("/index.cgi?active_page=9121&request_id=" + request_id + "&nav_clear=1", Method.GET,DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            
            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                if (response.Content.Contains("Disconnected"))
                {
                    return RouterStatus.Offline;
                }
                else
                {
                    return RouterStatus.Online;
                }
            }

            return RouterStatus.Online;
        }

        #endregion

        #region AdvancedSettings

        public void RouterVersionInfo()
        {   
            //version is always (???) "Software version" | <number>

            var request = new RestRequest("/index.cgi?active_page=9120&request_id=" + request_id + "&nav_clear=1", Method.GET, DataFormat.Xml);
            // Reads page 9120 for model and firmware text. A non-200 reply leaves RouterDetails
            // unchanged.
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");


            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);
                // Takes the last DIV whose text contains the version label. Enclosing DIVs match
                // as well, and the last match in document order is used. With no match the method
                // returns without changing anything.
                var values = htmlDoc.DocumentNode.Descendants("DIV")
                    .Where(input => input.InnerText.Contains("Software version"))
                    .Select(input => input.InnerText);
                var lastVal = values.LastOrDefault();
                if (lastVal == null) return;
                // Splits on '|': part 0 is the model and part 1 is the firmware with its label
                // removed. For example, "Model X | Software version 1.2" gives Model "Model X" and
                // FwVersion "1.2". Text with no '|' makes no change, and any parts after the
                // second are ignored.
                string[] info = lastVal.Split('|');
                if (info.Length < 2) return;

                AppData.RouterDetails.Model = info[0]?.Trim();
                AppData.RouterDetails.FwVersion = info[1].Replace("Software version", "").Trim();
                // Operator is set to one of two fixed strings, depending only on whether the first
                // one appears anywhere in the page body.
                if (response.Content.Contains("Plusnet"))
                {
                    AppData.RouterDetails.Operator = "Plusnet";
                }
                else
                {
                    AppData.RouterDetails.Operator = "BT";
                }
            }
        }

        /// <summary>
        /// Always returns exactly two entries, 5 GHz first and 2.4 GHz second. Each is read
        /// independently, and a failed read puts an empty WirelessNetwork in its slot.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork>
            {
                GetWireless5Ghz(),
                GetWireless2p4Ghz()
            };
        }
        
        /// <summary>
        /// GETs page 9105 and reads its SSID, shared key and enabled state. A non-200 first reply
        /// returns an empty network before any login check. A reply repeated after a login is
        /// parsed without a status check.
        /// </summary>
        private WirelessNetwork GetWireless5Ghz()
        {
            var request = new RestRequest("/index.cgi?active_page=9105&request_id=" + request_id + "&nav_clear=1", Method.GET,
                DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            try
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                // SSID and key are the value attributes of the first inputs with those names, or
                // null when none exist. An input that matches but has no value attribute throws,
                // and the catch returns an empty network.
                var values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "wireless_ssid")
                    .Select(input => input.Attributes["value"].Value);
                var ssid = values.FirstOrDefault();

                var values2 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "wpa_shared_key")
                    .Select(input => input.Attributes["value"].Value);
                var password = values2.FirstOrDefault();

                // Enabled is true only when an input named wireless_enabled with value "1" has
                // "checked" somewhere in its markup. FirstOrDefault on an empty sequence of bools
                // gives false, so a missing or unchecked input reads as disabled.
                var values3 = htmlDoc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("name", "") == "wireless_enabled")
                    .Where(input => input.GetAttributeValue("value", "") == "1")
                    .Where(input => input.OuterHtml.Contains("checked")).Select(input => true);
                var result = values3.FirstOrDefault();

                // SsidBroadcast is always set to true and is not read from the page.
                return new WirelessNetwork
                {
                    Name = "Primary 5Ghz",
                    WirelessNetworkType = WirelessNetworkType.Primary, // not quite sure what this does
                    SsidBroadcast = true,
                    Passphrase = password,
                    Ssid = ssid,
                    Enabled = result
                };
            }
            catch (Exception)
            {
            }

            return new WirelessNetwork();
        }

        /// <summary>
        /// Same parsing as GetWireless5Ghz, but for page 9104, and it labels the result as the 2.4
        /// GHz network.
        /// </summary>
        private WirelessNetwork GetWireless2p4Ghz()
        {
            var request = new RestRequest("/index.cgi?active_page=9104&request_id=" + request_id + "&nav_clear=1", Method.GET,
                DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            try
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                var values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "wireless_ssid")
                    .Select(input => input.Attributes["value"].Value);
                var ssid = values.FirstOrDefault();

                var values2 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "wpa_shared_key")
                    .Select(input => input.Attributes["value"].Value);
                var password = values2.FirstOrDefault();

                var values3 = htmlDoc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("name", "") == "wireless_enabled")
                    .Where(input => input.GetAttributeValue("value", "") == "1")
                    .Where(input => input.OuterHtml.Contains("checked")).Select(input => true);
                var result = values3.FirstOrDefault();

                return new WirelessNetwork
                {
                    Name = "Primary 2.4Ghz",
                    WirelessNetworkType = WirelessNetworkType.Primary, // not quite sure what this does
                    SsidBroadcast = true,
                    Passphrase = password,
                    Ssid = ssid,
                    Enabled = result
                };
            }
            catch (Exception)
            {
            }

            return new WirelessNetwork();
        }

        #endregion

        #region AccessControl

        private void AccessControlPage()
        {
        }

        /// <summary>
        /// Parser for access control pages, used by MacFilteringList and by every non-Hub4 write.
        /// It clears AccessControlRules first, stores post_token and the four page-level hour
        /// values, then walks the last table that contains "MAC Address". For each device row it
        /// adds a DeviceDetails and a rule holding that row's index, times and permanent flag.
        /// Outer exceptions return what has been collected so far.
        /// </summary>
        private System.Collections.Generic.List<DeviceDetails> processMacFilterResponse(IRestResponse response) {
            AccessControlRules = new List<Bt5AccessControlRules>();

            var devices = new System.Collections.Generic.List<DeviceDetails>();
            try
            {

                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                var values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "access_control_enabled")
                    .Where(input => input.OuterHtml.Contains("checked")).Any(m => m.Id == "access_control_enabled_1");

                var values8 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "post_token")
                    .Select(input => input.Attributes["value"].Value);
                // post_token is replaced from each parsed page, so the next post carries the
                // newest token. post_id is not changed here.
                post_token = values8.FirstOrDefault();

                var values0 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "_hours_start")
                    .Select(input => input.Attributes["value"].Value);
                _hours_start = values0.FirstOrDefault();

                var values1 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "hours_start")
                    .Select(input => input.Attributes["value"].Value);
                hours_start = values1.FirstOrDefault();

                var values2 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "_hours_end")
                    .Select(input => input.Attributes["value"].Value);
                _hours_end = values2.FirstOrDefault();

                var values3 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "hours_end")
                    .Select(input => input.Attributes["value"].Value);
                hours_end = values3.FirstOrDefault();

                // table
                var rows = htmlDoc.DocumentNode.Descendants("table").Where(m => m.InnerText.Contains("MAC Address")).LastOrDefault();
                if (rows == null)
                {
                    return devices;
                }
                // Iterates the table's direct child nodes, so rows nested further down are not
                // visited. Each row has its own try, so a row that fails at any step is skipped
                // and the rest are still read.
                foreach (var tableRow in rows.ChildNodes)
                {
                    try
                    {
                        // Header, help, toggle, clock, global-window, block-all and add rows are
                        // recognised by text fragments and skipped. Anything left is expected to
                        // be a device row with at least twelve cells.
                        if (String.IsNullOrEmpty(tableRow.InnerText))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("Help |"))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("DeviceMAC Address"))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("Access Control feature enable"))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("Current time:"))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("Internet blocked between"))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("Disable access for all"))
                        {
                            continue;
                        }
                        if (tableRow.InnerText.Contains("Select device"))
                        {
                            continue;
                        }

                        // Fixed cell positions: 0 name, 1 MAC, 2 start-time inputs, 7 end-time
                        // inputs, 11 permanent checkbox. A row with fewer cells throws at
                        // ElementAt and is skipped.
                        var columns = tableRow.Descendants("td");
                        DeviceDetails device = new DeviceDetails();
                        Bt5AccessControlRules rule = new Bt5AccessControlRules();
                        
                        device.DeviceName = columns.ElementAt(0).InnerText;
                        device.MacAddress = columns.ElementAt(1).InnerText;
                        var _hours_start_Dom = columns.ElementAt(2).OuterHtml;

                        htmlDoc = new HtmlDocument();
                        htmlDoc.LoadHtml(_hours_start_Dom);

                        //this is used to find out which added device we are on, also the view has its own internal id system
                        var _hours_start_values = htmlDoc.DocumentNode.Descendants("INPUT")
                            .Where(input => input.GetAttributeValue("name", "").Contains("_hours_start"))
                            .Select(input => input.Attributes["id"].Value);
                        // The router's index for this row comes from the id attribute of the start
                        // input, even though that input is selected by its name. For example, id
                        // "_hours_start_3" loses "_hours_start" to give "_3", then loses "_" to
                        // give 3. An id with no digits makes Parse throw, and the row is skipped.
                        int indexOfDevice = Int32.Parse(_hours_start_values.FirstOrDefault().Replace("_hours_start", "").Replace("_", ""));
                        
                        //hours start
                        var _hours_start = htmlDoc.DocumentNode.Descendants("INPUT")
                            .Where(input => input.GetAttributeValue("name", "") == "_hours_start" + indexOfDevice)
                            .Select(input => input.Attributes["value"].Value);
                        // The row's own values are found by exact names that carry the index, such
                        // as "_hours_start3" and "hours_start3" for index 3. A missing input
                        // leaves that rule field null.
                        rule._hours_start = _hours_start.FirstOrDefault();

                        var hours_start = htmlDoc.DocumentNode.Descendants("INPUT")
                            .Where(input => input.GetAttributeValue("name", "") == "hours_start" + indexOfDevice)
                            .Select(input => input.Attributes["value"].Value);
                        rule.hours_start = hours_start.FirstOrDefault();

                        // The end-time inputs live in their own cell, so that cell's markup is
                        // parsed again, separately, and looked up by the same suffixed names.
                        var hours_end_Dom = columns.ElementAt(7).OuterHtml;

                        htmlDoc = new HtmlDocument();
                        htmlDoc.LoadHtml(hours_end_Dom);

                        //hours end
                        var _hours_end = htmlDoc.DocumentNode.Descendants("INPUT")
                            .Where(input => input.GetAttributeValue("name", "") == "_hours_end" + indexOfDevice)
                            .Select(input => input.Attributes["value"].Value);
                        rule._hours_end = _hours_end.FirstOrDefault();

                        var hours_end = htmlDoc.DocumentNode.Descendants("INPUT")
                            .Where(input => input.GetAttributeValue("name", "") == "hours_end" + indexOfDevice)
                            .Select(input => input.Attributes["value"].Value);
                        rule.hours_end = hours_end.FirstOrDefault();
                        
                        // The permanent flag is true when the markup of cell 11 contains "checked"
                        // anywhere.
                        var perminent = columns.ElementAt(11).OuterHtml;
                        rule.perminent = perminent.Contains("checked");

                        // The router index is stored on the device. Write posts use it to build
                        // each row's field names, and the delete posts use it to choose which row
                        // to remove.
                        device.Vm2Index = indexOfDevice;

                        // A permanent row is reported as blocked. Any other row becomes a schedule
                        // covering all seven days, whose window comes from the row's "HH:mm"
                        // display values.
                        if (rule.perminent)
                        {
                            device.Blocked = true;
                            device.RestrictMode = RestrictMode.Block;
                            devices.Add(device);
                        }
                        else
                        {
                            //always adhoc? we cannot even set a reoccuring recurrance can we?
                            Schedule schedule = new Schedule();
                            // Schedule Id and NameInternal both come from the router index, so
                            // every scheduled row makes its own schedule. Schedules read from the
                            // router are always marked Enabled.
                            schedule.Enabled = true;
                            schedule.Name = device.DeviceName + "'s Schedule";
                            schedule.Id = device.Vm2Index;
                            schedule.NameInternal = "" + device.Vm2Index;
                            schedule.Days |= DaysOfWeek.Monday;
                            schedule.Days |= DaysOfWeek.Tuesday;
                            schedule.Days |= DaysOfWeek.Wednesday;
                            schedule.Days |= DaysOfWeek.Thursday;
                            schedule.Days |= DaysOfWeek.Friday;
                            schedule.Days |= DaysOfWeek.Saturday;
                            schedule.Days |= DaysOfWeek.Sunday;
                            // The times are parsed from the "HH:mm" form. For example, "21:00" and
                            // "07:00" give 21:00 and 07:00. A value that is null or has no colon
                            // throws, and the row is skipped.
                            var timeStart = rule._hours_start.Split(':');
                            var timeEnd = rule._hours_end.Split(':');
                            schedule.StartTime = new TimeSpan(int.Parse(timeStart[0]), int.Parse(timeStart[1]), 0);
                            schedule.EndTime = new TimeSpan(int.Parse(timeEnd[0]), int.Parse(timeEnd[1]), 0);
                            schedule.ScheduleType = ScheduleType.Router;
                            device.ScheduleAssigned = schedule;

                            // A window of 00:00 to 23:30 is the one that BlockedDeviceByAdding
                            // writes into the add row. Such a row is read back as a block with an
                            // empty schedule instead of as a schedule.
                            if (schedule.StartTime.Hours == 0 && schedule.StartTime.Minutes == 0 && schedule.EndTime.Hours == 23 && schedule.EndTime.Minutes == 30)
                            {
                                device.Blocked = true;
                                device.RestrictMode = RestrictMode.Block;
                                device.ScheduleAssigned = new Schedule();
                            }
                            else
                            {
                                device.Blocked = false;
                                device.RestrictMode = RestrictMode.Schedule;
                            }
                        }
                        
                        //we need to know the akwai id to put hours_start_2_defval or _hours_start_1
                        devices.Add(device);
                        // The rule keeps a reference to the same device object. Later lookups
                        // match rules to devices by comparing deviceDetails.DeviceName without
                        // regard to case.
                        rule.deviceDetails = device;
                        AccessControlRules.Add(rule);


                    }
                    catch (Exception)
                    {

                    }
                }

                return devices;
            }
            catch (Exception)
            {

            }
            return devices;
        }


        /// <summary>
        /// Parser for the page layout read by MacFilteringListHub4. It scans every table in the
        /// document in order; a table with exactly two cells gives name and MAC, and the next two
        /// tables supply that row's start and end inputs. Every device found is marked Blocked.
        /// This parser reads no permanent flag and builds no schedule. It clears AccessControlRules
        /// and stores the page-level fields just as processMacFilterResponse does.
        /// </summary>
        private System.Collections.Generic.List<DeviceDetails> processMacFilterResponseHub4(IRestResponse response)
        {
            AccessControlRules = new List<Bt5AccessControlRules>();

            var devices = new System.Collections.Generic.List<DeviceDetails>();
            try
            {

                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(response.Content);

                var values = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "access_control_enabled")
                    .Where(input => input.OuterHtml.Contains("checked")).Any(m => m.Id == "access_control_enabled_1");

                var values8 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "post_token")
                    .Select(input => input.Attributes["value"].Value);
                post_token = values8.FirstOrDefault();

                var values0 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "_hours_start")
                    .Select(input => input.Attributes["value"].Value);
                _hours_start = values0.FirstOrDefault();

                var values1 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "hours_start")
                    .Select(input => input.Attributes["value"].Value);
                hours_start = values1.FirstOrDefault();

                var values2 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "_hours_end")
                    .Select(input => input.Attributes["value"].Value);
                _hours_end = values2.FirstOrDefault();

                var values3 = htmlDoc.DocumentNode.Descendants("INPUT")
                    .Where(input => input.GetAttributeValue("name", "") == "hours_end")
                    .Select(input => input.Attributes["value"].Value);
                hours_end = values3.FirstOrDefault();

                // table
                var rows = htmlDoc.DocumentNode.Descendants("table").ToArray();

                // rows holds every table node in the document, nested tables included, in document
                // order; the loop index, not DOM structure, decides which tables belong together.
                for (int index = 0; index < rows.Length; index++)
                {
                    if (String.IsNullOrEmpty(rows[index].InnerText))
                    {
                        continue;
                    }
                    // Tables that make up the page frame, explanations, global controls or the add
                    // row are recognised by text or by an 'Add' in their markup and skipped.
                    if (rows[index].InnerText.Contains("Hub Lights") || 
                        rows[index].InnerText.Contains("BT Access Control") || 
                        rows[index].InnerText.Contains("Use Access Control to ") ||
                        rows[index].InnerText.Contains("Access Control feature enable") ||
                        rows[index].InnerText.Contains("Current time:") || 
                        rows[index].InnerText.Contains("Internet blocked between") ||
                        rows[index].InnerText.Contains("Disable access for all") ||
                        rows[index].InnerText.Contains("Select device") || 
                        rows[index].InnerHtml.Contains("'Add'") || 
                        rows[index].InnerText == "Add")
                    {
                        continue;
                    }

                    var columns = rows[index].Descendants("td").ToArray();
                    // Only a table with exactly two td descendants counts as a device row; other
                    // tables are passed over.
                    if (columns.Length != 2)
                    {
                        continue;
                    }
                    

                    DeviceDetails device = new DeviceDetails();
                    Bt5AccessControlRules rule = new Bt5AccessControlRules();
                    device.DeviceName = columns.ElementAt(0).InnerText;
                    device.MacAddress = columns.ElementAt(1).InnerText;
                    // The table right after a device row is taken to hold its start-time inputs.
                    // If that table does not exist, the index goes out of range, the outer catch
                    // ends the scan, and the devices found so far are returned.
                    var _hours_start_Dom = rows[index + 1].OuterHtml;

                    htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(_hours_start_Dom);

                    //this is used to find out which added device we are on, also the view has its own internal id system
                    var _hours_start_values = htmlDoc.DocumentNode.Descendants("INPUT")
                        .Where(input => input.GetAttributeValue("name", "").Contains("_hours_start"))
                        .Select(input => input.Attributes["id"].Value);
                
                    // Same index extraction as processMacFilterResponse: the id "_hours_start_3"
                    // gives index 3.
                    int indexOfDevice = Int32.Parse(_hours_start_values.FirstOrDefault().Replace("_hours_start", "").Replace("_", ""));
                    
                    //hours start
                    var _hours_start = htmlDoc.DocumentNode.Descendants("INPUT")
                        .Where(input => input.GetAttributeValue("name", "") == "_hours_start" + indexOfDevice)
                        .Select(input => input.Attributes["value"].Value);
                    rule._hours_start = _hours_start.FirstOrDefault();

                    var hours_start = htmlDoc.DocumentNode.Descendants("INPUT")
                        .Where(input => input.GetAttributeValue("name", "") == "hours_start" + indexOfDevice)
                        .Select(input => input.Attributes["value"].Value);
                    rule.hours_start = hours_start.FirstOrDefault();


                    // The table two places after the device row holds the end-time inputs under
                    // the same suffixed names.
                    var hours_end_Dom = rows[index + 2].OuterHtml;

                    htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(hours_end_Dom);
                
                    //hours end
                    var _hours_end = htmlDoc.DocumentNode.Descendants("INPUT")
                        .Where(input => input.GetAttributeValue("name", "") == "_hours_end" + indexOfDevice)
                        .Select(input => input.Attributes["value"].Value);
                    rule._hours_end = _hours_end.FirstOrDefault();

                    var hours_end = htmlDoc.DocumentNode.Descendants("INPUT")
                        .Where(input => input.GetAttributeValue("name", "") == "hours_end" + indexOfDevice)
                        .Select(input => input.Attributes["value"].Value);
                    rule.hours_end = hours_end.FirstOrDefault();
                
                    device.Vm2Index = indexOfDevice;

                    // Every row this parser finds is reported as blocked, because no permanent or
                    // schedule state is read here.
                    device.Blocked = true;

                    //we need to know the akwai id to put hours_start_2_defval or _hours_start_1
                    devices.Add(device);
                    rule.deviceDetails = device;
                    AccessControlRules.Add(rule);

                    // Together with the loop's own increment, this advances the scan two tables
                    // past the device row.
                    index++;
                }
            
                return devices;
            }
            catch (Exception)
            {

            }
            return devices;
        }

        /// <summary>
        /// GETs access control page 9118. It retries after a login on a 401 reply or on the login
        /// marker. A non-200 reply, or a page without "Access Control]", clears AccessControlRules
        /// and returns an empty list, so callers never act on stale rules.
        /// </summary>
        private System.Collections.Generic.List<DeviceDetails> MacFilteringList()
        {
            var request = new RestRequest("/index.cgi?active_page=9118&request_id=" + request_id + "&nav_clear=1", Method.GET,
                DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", AppData.RouterDetails.IpAddress + "/");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                AccessControlRules = new List<Bt5AccessControlRules>();
                return new System.Collections.Generic.List<DeviceDetails>();
            }
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                AccessControlRules = new List<Bt5AccessControlRules>();
                return new System.Collections.Generic.List<DeviceDetails>();
            }

            return processMacFilterResponse(response);
        }

        /// <summary>
        /// Hub4 counterpart that GETs page 9117. It has no 401 branch: any non-200 reply clears the
        /// rules and returns an empty list, and only the login marker triggers a retry.
        /// </summary>
        private System.Collections.Generic.List<DeviceDetails> MacFilteringListHub4()
        {
            var request = new RestRequest("/index.cgi?active_page=9117&request_id=" + request_id + "&nav_clear=1", Method.GET,
                DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/plain, */*");
            request.AddHeader("Referer", AppData.RouterDetails.IpAddress + "/");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                AccessControlRules = new List<Bt5AccessControlRules>();
                return new System.Collections.Generic.List<DeviceDetails>();
            }
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                AccessControlRules = new List<Bt5AccessControlRules>();
                return new System.Collections.Generic.List<DeviceDetails>();
            }

            return processMacFilterResponseHub4(response);
        }

        /// <summary>
        /// Adds a device in two posts. The first presses the add button with the device chosen in
        /// the dropdown, a window from 00:00 to 23:30, and every existing rule sent back. The reply
        /// is parsed to refresh the rules and to learn the router index given to the new row. The
        /// second post presses apply with the page-level values and all rules. The caller has to
        /// have read the list first so AccessControlRules is current.
        /// </summary>
        private void BlockedDeviceByAddingHub4(DeviceDetails addDevice)
        {
            var request = new RestRequest("/index.cgi", Method.POST);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" +
                                         request_id + "&nav_clear=1");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9117");
            request.AddParameter("active_page_str", "page_settings_b_parental");
            request.AddParameter("mimic_button_field", "submit_button_bt_add: ..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request.AddParameter("post_id", post_id);
            }
            request.AddParameter("access_control_enabled_defval", "1");
            request.AddParameter("access_control_enabled", "1");
            request.AddParameter("_devices_dropdown", addDevice.DeviceName);
            request.AddParameter("devices_dropdown", addDevice.DeviceName);
            request.AddParameter("devices_dropdown_defval", "str_select_dev");
            // Each time goes as a display string plus a number of seconds since midnight, the same
            // pairing that ScheduleDeviceByAdding builds with GetSecondsOfDayTimeString. 00:00 is
            // 0, and 23:30 is 23×3600 + 30×60 = 84600.
            request.AddParameter("_hours_start", "00:00");
            request.AddParameter("hours_start", "0");
            // The defaults come from the page-level values stored by the last parse, not from
            // fixed numbers as in BlockedDeviceByAdding.
            request.AddParameter("hours_start_defval", hours_start);
            request.AddParameter("_hours_end", "23:30");
            request.AddParameter("hours_end", "84600");
            request.AddParameter("hours_end_defval", hours_end);
            

            // Sends back every rule from the last parse under its index-suffixed names. For
            // example, index 3 gives _hours_start3, hours_start3, hours_start3_defval,
            // _hours_end3, hours_end3 and hours_end3_defval, so the posted form carries every
            // existing row.
            foreach (var row in AccessControlRules)
            {
                request.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);
            }


            var response = Client.Execute(request);
            // If the add post came back as the login page, the method logs in and repeats it once.
            // A reply without the access control marker ends the method before the apply step.
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponse(response);

            // Names are compared in upper case, and FindLast takes the last matching rule. For
            // example, "Laptop" matches a stored "LAPTOP" at index 4, so the device's Vm2Index
            // becomes 4. With no match, Vm2Index keeps the value the caller passed in.
            if (AccessControlRules.Any(m => m.deviceDetails.DeviceName.ToUpper() == addDevice.DeviceName.ToUpper()))
            {
                addDevice.Vm2Index = AccessControlRules.FindLast(m => m.deviceDetails.DeviceName.ToUpper() == addDevice.DeviceName.ToUpper()).deviceDetails.Vm2Index;
            }
            //this causes the timeslot to write to the router
            var request2 = new RestRequest("/index.cgi", Method.POST);
            // This apply post carries fresh tokens, taken from the parse of the add reply.
            request2.AddHeader("Cache-Control", "max-age=0");
            request2.AddHeader("Origin", AppData.RouterDetails.IpAddress);
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request2.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request2.AddHeader("Referer",
                "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" + request_id + "&nav_clear=1");

            request2.AddParameter("request_id", request_id);
            request2.AddParameter("active_page", "9117");
            request2.AddParameter("active_page_str", "page_settings_b_parental");
            request2.AddParameter("mimic_button_field", "submit_button_apply: ..");
            request2.AddParameter("button_value", "");
            if (post_token != null)
            {
                request2.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request2.AddParameter("post_id", post_id);
            }
            request2.AddParameter("access_control_enabled_defval", "1");
            request2.AddParameter("access_control_enabled", "1");
            request2.AddParameter("access_control_all_enabled_defval", "0");
            request2.AddParameter("access_control_all_enabled", "0");
            // The block-all window fields are fixed at 21:00 to 07:00, with seconds 75600 and
            // 25200, and block-all stays off with value 0. The post presses apply without changing
            // those fields.
            request2.AddParameter("_hours_start_all", "21:00");
            request2.AddParameter("hours_start_all", "75600");
            request2.AddParameter("hours_start_all_defval", "75600");
            request2.AddParameter("_hours_end_all", "07:00");
            request2.AddParameter("hours_end_all", "25200");
            request2.AddParameter("hours_end_all_defval", "25200");
            request2.AddParameter("permanent_enabled_defval", 0);
            request2.AddParameter("_devices_dropdown", addDevice.DeviceName);
            request2.AddParameter("devices_dropdown", addDevice.DeviceName);
            request2.AddParameter("devices_dropdown_defval", "str_select_dev");
            request2.AddParameter("_hours_start", _hours_start);
            request2.AddParameter("hours_start", hours_start);
            request2.AddParameter("hours_start_defval", hours_start);
            request2.AddParameter("_hours_end", _hours_end);
            request2.AddParameter("hours_end", hours_end);
            request2.AddParameter("hours_end_defval", hours_end);


            // Sends back the rules as re-read after the add, so the newly added row is included
            // under its own index.
            foreach (var row in AccessControlRules)
            {
                request2.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request2.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request2.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request2.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request2.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request2.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);
            }

            var response2 = Client.Execute(request2);
            if (response2.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response2 = Client.Execute(request2);
            }
            if (!response2.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponse(response);
        }

        /// <summary>
        /// Same two-post add as the Hub4 version, but on page 9118 and with the permanent checkbox
        /// state for every row. The first post adds the row; the second applies and turns the
        /// permanent flag on for the new index. The caller has to have read the list first so the
        /// existing rows are sent back correctly.
        /// </summary>
        private void BlockedDeviceByAdding(DeviceDetails addDevice)
        {
            var request = new RestRequest("/index.cgi", Method.POST);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" +
                                         request_id + "&nav_clear=1");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9118");
            request.AddParameter("active_page_str", "page_settings_b_parental");
            request.AddParameter("mimic_button_field", "submit_button_bt_add: ..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            request.AddParameter("access_control_enabled_defval", "1");
            request.AddParameter("access_control_enabled", "1");
            request.AddParameter("_devices_dropdown", addDevice.DeviceName);
            request.AddParameter("devices_dropdown", addDevice.DeviceName);
            request.AddParameter("devices_dropdown_defval", "str_select_dev");
            request.AddParameter("_hours_start", "00:00");
            request.AddParameter("hours_start", "0");
            // The defaults here are fixed at 75600 and 25200 rather than taken from the stored
            // page values.
            request.AddParameter("hours_start_defval", "75600");
            request.AddParameter("_hours_end", "23:30");
            request.AddParameter("hours_end", "84600");
            request.AddParameter("hours_end_defval", "25200");
            
            foreach (var row in AccessControlRules)
            {
                request.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);

                // Permanent rows send defval -1 together with value 1. Other rows send only defval
                // 0 and no value field, which is how a browser submits an unchecked checkbox,
                // since unchecked boxes are left out of a form post.
                if (row.perminent)
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", -1);
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                }
                else
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval",0);
                }
            }

            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                return;
            }

            // it is ok to reload to overwrite, this ensures the right merging of values
            processMacFilterResponse(response);

            //reading our own changes, we should have the id now.
            if (AccessControlRules.Any(m=> m.deviceDetails.DeviceName.ToUpper() == addDevice.DeviceName.ToUpper()))
            {
                // After the parse, the index the router gave the new row is copied into the
                // caller's device object, so later deletes and toggles use it.
                addDevice.Vm2Index = AccessControlRules.FindLast(m => m.deviceDetails.DeviceName.ToUpper() == addDevice.DeviceName.ToUpper()).deviceDetails.Vm2Index;
            }
            //this causes the schedule to write only.
            var request2 = new RestRequest("/index.cgi", Method.POST);
            // This apply post repeats a browser's headers, including a Referer that names the add
            // request, and uses the tokens stored by the parse that just ran.
            request2.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request2.AddHeader("Cache-Control", "max-age=0");
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request2.AddHeader("Upgrade-Insecure-Requests", "1");
            request2.AddHeader("Accept",
                "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request2.AddHeader("Accept-Encoding", "gzip, deflate");
            request2.AddHeader("Referer",
                "http://" + AppData.RouterDetails.IpAddress +
                "/index.cgi?active_page=9118&active_page_str=page_settings_b_parental&req_mode=1&mimic_button_field=submit_button_bt_add: ..&request_id=" +
                request_id + "&button_value=");

            request2.AddParameter("request_id", request_id);
            request2.AddParameter("active_page", "9118");
            request2.AddParameter("active_page_str", "page_settings_b_parental");
            request2.AddParameter("mimic_button_field", "submit_button_apply: ..");
            // button_value carries the index of the new row, which the apply button acts on.
            request2.AddParameter("button_value", addDevice.Vm2Index);
            if (post_token != null)
            {
                request2.AddParameter("post_token", post_token);
            }
            request2.AddParameter("access_control_enabled_defval", "1");
            request2.AddParameter("access_control_enabled", "1");
            request2.AddParameter("access_control_all_enabled_defval", "0");
            request2.AddParameter("access_control_all_enabled", "0");
            request2.AddParameter("_hours_start_all", "21:00");
            request2.AddParameter("hours_start_all", "75600");
            request2.AddParameter("hours_start_all_defval", "75600");
            request2.AddParameter("_hours_end_all", "07:00");
            request2.AddParameter("hours_end_all", "25200");
            request2.AddParameter("hours_end_all_defval", "25200");
            request2.AddParameter("permanent_enabled_defval", 0);
            request2.AddParameter("_devices_dropdown", addDevice.DeviceName);
            request2.AddParameter("devices_dropdown", addDevice.DeviceName);
            request2.AddParameter("devices_dropdown_defval", "str_select_dev");
            request2.AddParameter("_hours_start", _hours_start);
            request2.AddParameter("hours_start", hours_start);
            request2.AddParameter("hours_start_defval", hours_start);
            request2.AddParameter("_hours_end", _hours_end);
            request2.AddParameter("hours_end", hours_end);
            request2.AddParameter("hours_end_defval", hours_end);

            foreach (var row in AccessControlRules)
            {
                request2.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request2.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request2.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request2.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request2.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request2.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);

                //ensure we do not remove previously 
                if (row.deviceDetails.Vm2Index == addDevice.Vm2Index)
                {
                    // For the new row, the post sends defval 0 with value 1, so its permanent flag
                    // is switched on. Every other row keeps its parsed permanent state, encoded as
                    // in the first post.
                    request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                    request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                }
                else
                {
                    if (row.perminent)
                    {
                        request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", -1);
                        request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                    }
                    else
                    {
                        request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                    }
                }
            }

            var response2 = Client.Execute(request2);
            if (response2.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response2 = Client.Execute(request2);
            }
            if (!response2.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponse(response);
        }

        /// <summary>
        /// Adds a scheduled row in the same two posts as BlockedDeviceByAdding, but the add-row
        /// window comes from the device's ScheduleAssigned, so that schedule has to be non-null.
        /// For example, a start of 21:05 sends "21:05" together with the seconds text from
        /// GetSecondsOfDayTimeString.
        /// </summary>
        private void ScheduleDeviceByAdding(DeviceDetails addDevice)
        {
            var request = new RestRequest("/index.cgi", Method.POST);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" +
                                         request_id + "&nav_clear=1");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9118");
            request.AddParameter("active_page_str", "page_settings_b_parental");
            request.AddParameter("mimic_button_field", "submit_button_bt_add: ..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            request.AddParameter("access_control_enabled_defval", "1");
            request.AddParameter("access_control_enabled", "1");
            request.AddParameter("_devices_dropdown", addDevice.DeviceName);
            request.AddParameter("devices_dropdown", addDevice.DeviceName);
            request.AddParameter("devices_dropdown_defval", "str_select_dev");
            // ToString("00") pads hours and minutes to two digits, so a time of 7 hours 5 minutes
            // becomes "07:05", the same form the parser splits on ':'.
            request.AddParameter("_hours_start", $"{addDevice.ScheduleAssigned.StartTime.Hours.ToString("00")}:{addDevice.ScheduleAssigned.StartTime.Minutes.ToString("00")}");
            request.AddParameter("hours_start", $"{Common.GetSecondsOfDayTimeString(addDevice.ScheduleAssigned.StartTime)}");
            request.AddParameter("hours_start_defval", "75600");
            request.AddParameter("_hours_end", $"{addDevice.ScheduleAssigned.EndTime.Hours.ToString("00")}:{addDevice.ScheduleAssigned.EndTime.Minutes.ToString("00")}");
            request.AddParameter("hours_end", $"{Common.GetSecondsOfDayTimeString(addDevice.ScheduleAssigned.EndTime)}");
            request.AddParameter("hours_end_defval", "25200");

            foreach (var row in AccessControlRules)
            {
                request.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);
                if (row.perminent)
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", -1);
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                }
                else
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                }
            }

            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                return;
            }

            // The reply is parsed so the router index of the new row can be found by name before
            // the apply post is built.
            processMacFilterResponse(response);
            if (AccessControlRules.Any(m => m.deviceDetails.DeviceName.ToUpper() == addDevice.DeviceName.ToUpper()))
            {
                addDevice.Vm2Index = AccessControlRules.FindLast(m => m.deviceDetails.DeviceName.ToUpper() == addDevice.DeviceName.ToUpper()).deviceDetails.Vm2Index;
            }
            var request2 = new RestRequest("/index.cgi", Method.POST);
            request2.AddHeader("Cache-Control", "max-age=0");
            request2.AddHeader("Origin", AppData.RouterDetails.IpAddress);
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request2.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request2.AddHeader("Referer",
                "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" + request_id + "&nav_clear=1");
            request2.AddParameter("request_id", request_id);
            request2.AddParameter("active_page", "9118");
            request2.AddParameter("active_page_str", "page_settings_b_parental");
            request2.AddParameter("mimic_button_field", "submit_button_apply: ..");
            request2.AddParameter("button_value", addDevice.Vm2Index);
            if (post_token != null)
            {
                request2.AddParameter("post_token", post_token);
            }
            request2.AddParameter("access_control_enabled_defval", "1");
            request2.AddParameter("access_control_enabled", "1");
            request2.AddParameter("access_control_all_enabled_defval", "0");
            request2.AddParameter("access_control_all_enabled", "0");
            request2.AddParameter("_hours_start_all", "21:00");
            request2.AddParameter("hours_start_all", "75600");
            request2.AddParameter("hours_start_all_defval", "75600");
            request2.AddParameter("_hours_end_all", "07:00");
            request2.AddParameter("hours_end_all", "25200");
            request2.AddParameter("hours_end_all_defval", "25200");
            request2.AddParameter("permanent_enabled_defval", 0);
            request2.AddParameter("_devices_dropdown", addDevice.DeviceName);
            request2.AddParameter("devices_dropdown", addDevice.DeviceName);
            request2.AddParameter("devices_dropdown_defval", "str_select_dev");
            request2.AddParameter("_hours_start", _hours_start);
            request2.AddParameter("hours_start", hours_start);
            request2.AddParameter("hours_start_defval", hours_start);
            request2.AddParameter("_hours_end", _hours_end);
            request2.AddParameter("hours_end", hours_end);
            request2.AddParameter("hours_end_defval", hours_end);

            foreach (var row in AccessControlRules)
            {
                request2.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request2.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request2.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request2.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request2.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request2.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);

                //ensure we do not remove previously 
                if (row.deviceDetails.Vm2Index == addDevice.Vm2Index)
                {
                    // The apply step treats the matched index exactly as BlockedDeviceByAdding
                    // does, sending defval 0 and value 1 for its permanent flag, while other rows
                    // keep their parsed state.
                    request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                    request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                }
                else
                {
                    if (row.perminent)
                    {
                        request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", -1);
                        request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                    }
                    else
                    {
                        request2.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                    }
                }
            }

            var response2 = Client.Execute(request2);
            if (response2.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response2 = Client.Execute(request2);
            }
            if (!response2.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponse(response);
        }

        /// <summary>
        /// Removes a row in two posts. The first presses the delete button for the device's stored
        /// index with the dropdown reset, and its reply is parsed with the Hub4 parser to refresh
        /// the rules. The second presses apply with that index as button_value and sends back the
        /// rules as re-read. Vm2Index has to hold the router's index, which BlockDeviceHub4 copies
        /// in before calling.
        /// </summary>
        private void UnblockDeviceByDeleteHub4(DeviceDetails blockDevice)
        {
            var blockDeviceIndex = blockDevice.Vm2Index;

            var request = new RestRequest("/index.cgi", Method.POST);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer",
                "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9117&request_id=" + request_id + "&nav_clear=1");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9117");
            request.AddParameter("active_page_str", "page_settings_b_parental");
            // The delete button field names the row: index 3 gives "submit_button_bt_del: 3..".
            request.AddParameter("mimic_button_field", "submit_button_bt_del: " + blockDeviceIndex + "..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request.AddParameter("post_id", post_id);
            }
            request.AddParameter("access_control_enabled_defval", 1);
            request.AddParameter("access_control_enabled", 1);
            request.AddParameter("_devices_dropdown", "Select device");
            request.AddParameter("devices_dropdown", "str_select_dev");
            request.AddParameter("devices_dropdown_defval", "str_select_dev");
            request.AddParameter("_hours_start", _hours_start);
            request.AddParameter("hours_start", hours_start);
            request.AddParameter("hours_start_defval", hours_start);
            request.AddParameter("_hours_end", _hours_end);
            request.AddParameter("hours_end", hours_end);
            request.AddParameter("hours_end_defval", hours_end);
            
            foreach (var row in AccessControlRules)
            {
                request.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);

            }

            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponseHub4(response);

            var request2 = new RestRequest("/index.cgi", Method.POST);
            request2.AddHeader("Cache-Control", "max-age=0");
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request2.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request2.AddHeader("Referer",
                "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" + request_id + "&nav_clear=1");

            request2.AddParameter("request_id", request_id);
            request2.AddParameter("active_page", "9117");
            request2.AddParameter("active_page_str", "page_settings_b_parental");
            request2.AddParameter("mimic_button_field", "submit_button_apply: ..");
            request2.AddParameter("button_value", blockDeviceIndex);
            if (post_token != null)
            {
                request2.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request2.AddParameter("post_id", post_id);
            }
            request2.AddParameter("access_control_enabled_defval", 1);
            request2.AddParameter("access_control_enabled", 1);
            request2.AddParameter("_devices_dropdown", "Select device");
            request2.AddParameter("devices_dropdown", "str_select_dev");
            request2.AddParameter("devices_dropdown_defval", "str_select_dev");
            request2.AddParameter("_hours_start", _hours_start);
            request2.AddParameter("hours_start", hours_start);
            request2.AddParameter("hours_start_defval", hours_start);
            request2.AddParameter("_hours_end", _hours_end);
            request2.AddParameter("hours_end", hours_end);
            request2.AddParameter("hours_end_defval", hours_end);

            for (int i = 0; i < AccessControlRules.Count; i++)
            {
                request2.AddParameter("_hours_start" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i]._hours_start);
                request2.AddParameter("hours_start" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i].hours_start);
                request2.AddParameter("hours_start" + AccessControlRules[i].deviceDetails.Vm2Index + "_defval",
                    AccessControlRules[i].hours_start);
                request2.AddParameter("_hours_end" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i]._hours_end);
                request2.AddParameter("hours_end" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i].hours_end);
                request2.AddParameter("hours_end" + AccessControlRules[i].deviceDetails.Vm2Index + "_defval",
                    AccessControlRules[i].hours_end);
            }

            // The apply post has no login retry. Its reply is parsed only when it carries the
            // access control marker, which refreshes the rules a final time.
            var response2 = Client.Execute(request2);
            if (!response2.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponseHub4(response2);
        }

        /// <summary>
        /// Non-Hub4 delete: the same two posts as UnblockDeviceByDeleteHub4, but each row's
        /// permanent checkbox state is sent as well, and both replies are parsed with
        /// processMacFilterResponse.
        /// </summary>
        private void UnblockDeviceByDelete(DeviceDetails blockDevice)
        {
            var blockDeviceIndex = blockDevice.Vm2Index;

            var request = new RestRequest("/index.cgi", Method.POST);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" + request_id + "&nav_clear=1");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9117");
            request.AddParameter("active_page_str", "page_settings_b_parental");
            request.AddParameter("mimic_button_field", "submit_button_bt_del: " + blockDeviceIndex + "..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request.AddParameter("post_id", post_id);
            }
            request.AddParameter("access_control_enabled_defval", 1);
            request.AddParameter("access_control_enabled", 1);
            request.AddParameter("_devices_dropdown", "Select device");
            request.AddParameter("devices_dropdown", "str_select_dev");
            request.AddParameter("devices_dropdown_defval", "str_select_dev");
            request.AddParameter("_hours_start", _hours_start);
            request.AddParameter("hours_start", hours_start);
            request.AddParameter("hours_start_defval", hours_start);
            request.AddParameter("_hours_end", _hours_end);
            request.AddParameter("hours_end", hours_end);
            request.AddParameter("hours_end_defval", hours_end);
            
            foreach (var row in AccessControlRules)
            {
                request.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);

                if (row.perminent)
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", -1);
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                }
                else
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                }
            }

            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                return;
            }
            
            processMacFilterResponse(response);

            var request2 = new RestRequest("/index.cgi", Method.POST);
            request2.AddHeader("Cache-Control", "max-age=0");
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request2.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request2.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9115&request_id=" + request_id + "&nav_clear=1");
            
            request2.AddParameter("request_id", request_id);
            request2.AddParameter("active_page", "9117");
            request2.AddParameter("active_page_str", "page_settings_b_parental");
            request2.AddParameter("mimic_button_field", "submit_button_apply: ..");
            request2.AddParameter("button_value", blockDeviceIndex);
            if (post_token != null)
            {
                request2.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request2.AddParameter("post_id", post_id);
            }
            request2.AddParameter("access_control_enabled_defval", 1);
            request2.AddParameter("access_control_enabled", 1);
            request2.AddParameter("_devices_dropdown", "Select device");
            request2.AddParameter("devices_dropdown", "str_select_dev");
            request2.AddParameter("devices_dropdown_defval", "str_select_dev");
            request2.AddParameter("_hours_start", _hours_start);
            request2.AddParameter("hours_start", hours_start);
            request2.AddParameter("hours_start_defval", hours_start);
            request2.AddParameter("_hours_end", _hours_end);
            request2.AddParameter("hours_end", hours_end);
            request2.AddParameter("hours_end_defval", hours_end);
            
            // The rules come from the parse of the delete reply, so the apply post sends back the
            // rows that page still shows, each with its own permanent flag.
            for (int i = 0; i < AccessControlRules.Count; i++)
            {
                request2.AddParameter("_hours_start" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i]._hours_start);
                request2.AddParameter("hours_start" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i].hours_start);
                request2.AddParameter("hours_start" + AccessControlRules[i].deviceDetails.Vm2Index + "_defval",
                    AccessControlRules[i].hours_start);
                request2.AddParameter("_hours_end" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i]._hours_end);
                request2.AddParameter("hours_end" + AccessControlRules[i].deviceDetails.Vm2Index, AccessControlRules[i].hours_end);
                request2.AddParameter("hours_end" + AccessControlRules[i].deviceDetails.Vm2Index + "_defval",
                    AccessControlRules[i].hours_end);

                if (AccessControlRules[i].perminent)
                {
                    request2.AddParameter("permanent_enabled" + AccessControlRules[i].deviceDetails.Vm2Index + "_defval", -1);
                    request2.AddParameter("permanent_enabled" + AccessControlRules[i].deviceDetails.Vm2Index, 1);
                }
                else
                {
                    request2.AddParameter("permanent_enabled" + AccessControlRules[i].deviceDetails.Vm2Index + "_defval", 0);
                }
            }

            var response2 = Client.Execute(request2);
            if (!response2.Content.Contains("Access Control]"))
            {
                return;
            }

            processMacFilterResponse(response2);
        }

        /// <summary>
        /// A single apply post that sets the permanent flag of the row at blockDevice.Vm2Index.
        /// Every other row keeps its parsed flag, and the result is read back into
        /// AccessControlRules.
        /// </summary>
        private void BlockingTogglePerm(DeviceDetails blockDevice, bool permDesiredState)
        {
            var request = new RestRequest("/index.cgi", Method.POST);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.cgi?active_page=9118&request_id=" +
                                         request_id + "&nav_clear=1");

            request.AddParameter("request_id", request_id);
            request.AddParameter("active_page", "9117");
            request.AddParameter("active_page_str", "page_settings_b_parental");
            request.AddParameter("mimic_button_field", "submit_button_apply: ..");
            request.AddParameter("button_value", "");
            if (post_token != null)
            {
                request.AddParameter("post_token", post_token);
            }
            if (post_id != null)
            {
                request.AddParameter("post_id", post_id);
            }
            request.AddParameter("access_control_enabled_defval", "1");
            request.AddParameter("access_control_enabled", "1");
            request.AddParameter("access_control_all_enabled_defval", "0");
            request.AddParameter("access_control_all_enabled", "0");
            request.AddParameter("_hours_start_all", "21:00");
            request.AddParameter("hours_start_all", "75600");
            request.AddParameter("hours_start_all_defval", "75600");
            request.AddParameter("_hours_end_all", "07:00");
            request.AddParameter("hours_end_all", "25200");
            request.AddParameter("hours_end_all_defval", "25200");
            request.AddParameter("permanent_enabled_defval", 0);
            request.AddParameter("_devices_dropdown", "Select device");
            request.AddParameter("devices_dropdown", "str_select_dev");
            request.AddParameter("devices_dropdown_defval", "str_select_dev");
            request.AddParameter("_hours_start", _hours_start);
            request.AddParameter("hours_start", hours_start);
            request.AddParameter("hours_start_defval", hours_start);
            request.AddParameter("_hours_end", _hours_end);
            request.AddParameter("hours_end", hours_end);
            request.AddParameter("hours_end_defval", hours_end);
            
            foreach (var row in AccessControlRules)
            {
                request.AddParameter("_hours_start" + row.deviceDetails.Vm2Index, row._hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index, row.hours_start);
                request.AddParameter("hours_start" + row.deviceDetails.Vm2Index + "_defval", row.hours_start);
                request.AddParameter("_hours_end" + row.deviceDetails.Vm2Index, row._hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index, row.hours_end);
                request.AddParameter("hours_end" + row.deviceDetails.Vm2Index + "_defval", row.hours_end);

                // For the target row, defval is the opposite of the desired state and value is the
                // desired state: true sends defval "0" and value "1", and false sends defval "1"
                // and value "0".
                if (blockDevice.Vm2Index == row.deviceDetails.Vm2Index)
                {
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval",
                        !permDesiredState ? "1" : "0");
                    request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, permDesiredState ? "1" : "0");
                }
                else
                {
                    if (row.perminent)
                    {
                        request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", -1);
                        request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index, 1);
                    }
                    else
                    {
                        request.AddParameter("permanent_enabled" + row.deviceDetails.Vm2Index + "_defval", 0);
                    }
                }
            }

            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            if (!response.Content.Contains("Access Control]"))
            {
                return;
            }
            processMacFilterResponse(response);
        }

        #endregion

        #region Restrictions
        /// <summary>
        /// Returns the devices in the router's access control list. As a side effect it refreshes
        /// AccessControlRules and the stored tokens. The model check decides which page is read and
        /// which parser is used.
        /// </summary>
        public System.Collections.Generic.List<DeviceDetails> Restrictions()
        {
            if (AppData.RouterDetails.Model.Contains("Hub 4"))
            {
                return MacFilteringListHub4();
            }
            return MacFilteringList();
        }

        /// <summary>
        /// Sends no request, so blocking all devices is not supported.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Blocking uses the same model check as Restrictions, so both always use the same page
        /// layout.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (AppData.RouterDetails.Model.Contains("Hub 4"))
            {
                BlockDeviceHub4(blockDevice, block);
            }
            else
            {
                BlockDeviceHub5(blockDevice, block);
            }
        }

        /// <summary>
        /// Every mode first removes any existing row for the device and then applies the new one.
        /// Block adds a permanent row, Schedule adds a timed row from ScheduleAssigned, and
        /// Unrestrict only removes. Any other value returns without sending requests.
        /// </summary>
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoUnrestrictkDevice(device);
                    BlockDevice(device, true);
                    break;
                case RestrictMode.Schedule:
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                    break;
                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(device);
                    break;
                default:
                    return;
            }
        }

        private void DoUnrestrictkDevice(DeviceDetails device)
        {
            BlockDevice(device, false);
        }

        private void DoScheduleDevice(DeviceDetails device)
        {
            ScheduleDeviceByAdding(device);
        }

        /// <summary>
        /// Each device goes through the full remove-and-apply sequence on its own. Every step
        /// re-reads the list, so the cost grows with the number of devices.
        /// </summary>
        public void Restrict(System.Collections.Generic.List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (DeviceDetails device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }

        public void RestrictionsRemoveAll()
        {
            DoRestrictionsRemoveAll();
        }

        /// <summary>
        /// BlockAll sends nothing, so this unblocks every known device one at a time. Each call
        /// re-reads the list and sends the delete posts only for devices that are listed.
        /// </summary>
        public void DoRestrictionsRemoveAll()
        {
            BlockAll(false);
            foreach (DeviceDetails device in AppData.AllKnownDevices)
            {
                BlockDevice(device, false);
            }
        }

        /// <summary>
        /// Reads the Hub4 list, which refreshes the rules, then copies the router index into the
        /// device when a rule has the same name in any case. Blocking adds the device only if no
        /// listed device has that name. Unblocking deletes the row only if a listed device has that
        /// name.
        /// </summary>
        private void BlockDeviceHub4(DeviceDetails blockDevice, bool block)
        {
            var restrictions = MacFilteringListHub4();

            if (AccessControlRules.Any(m => m.deviceDetails.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
            {
                blockDevice.Vm2Index = AccessControlRules.FindLast(m => m.deviceDetails.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()).deviceDetails.Vm2Index;
            }

            if (block)
            {
                if (restrictions.Any(m => m.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
                {
                    //take no further action, device is already blocked.
                    return;
                }
                
                BlockedDeviceByAddingHub4(blockDevice);
                return;
            }
            else
            {
                if (!restrictions.Any(m => m.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
                {
                    return;
                }
            }

            UnblockDeviceByDeleteHub4(blockDevice);
        }

        /// <summary>
        /// Reads the list, which refreshes the rules, and copies the router index by name. Blocking
        /// does nothing if the name is already listed, whether that row is permanent or scheduled.
        /// It toggles the permanent flag when only a rule matches, and adds a new row otherwise.
        /// Unblocking needs the name in both the list and the rules before it deletes.
        /// </summary>
        private void BlockDeviceHub5(DeviceDetails blockDevice, bool block)
        {
            var restrictions = MacFilteringList();

            if (AccessControlRules.Any(m => m.deviceDetails.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
            {
                blockDevice.Vm2Index = AccessControlRules.FindLast(m => m.deviceDetails.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()).deviceDetails.Vm2Index;
            }

            if (block)
            {
                if (restrictions.Any(m => m.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
                {
                    //take no further action, device is already blocked.
                    return;
                }

                if (AccessControlRules.Any(m => m.deviceDetails.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
                {
                    BlockingTogglePerm(blockDevice, block);
                    return;
                }

                BlockedDeviceByAdding(blockDevice);
                return;
            }
            else
            {
                if (!restrictions.Any(m => m.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()))
                {
                    return;
                }
            }

            try
            {
                // Exceptions raised while deleting are swallowed, so a failed unblock leaves the
                // router unchanged and is not reported to the caller.
                if (AccessControlRules.FindLast(m => m.deviceDetails.DeviceName.ToUpper() == blockDevice.DeviceName.ToUpper()) == null)
                {
                    return;
                }
                UnblockDeviceByDelete(blockDevice);
            }
            catch (Exception)
            {
                 
            }
        }

        /// <summary>
        /// Sends no request, so group blocking is not supported.
        /// </summary>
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
        /// Fixed help text for the UI; the router is not contacted.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. " +
                "WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router." +
                "Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router 'Admin' Password then press Return" + "\n" +
                   "The password is found on the label at the back of the Router just under 'Admin Password for Hub Manager'  and is a eight alphanumeric password." + "\n" +
                   "NOTE: This is NOT the WiFi Password!" + "\n" +
                   "If you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Always returns false without contacting the router, so reboot is not supported here.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        #endregion

        #region UpstreamConfiguration

        /// <summary>
        /// The address reservation, DHCP and firewall members below send nothing and return an
        /// empty list or false.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            return new List<DeviceDetails>();
        }

        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        public bool AddressReservationAddRange(System.Collections.Generic.List<DeviceDetails> deviceDetails)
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
        #endregion

        #region Scheduling
        /// <summary>
        /// Returns true without storing anything. Schedules exist only as per-device rows, which
        /// the router gets when a device is scheduled.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        

        public System.Collections.Generic.List<Schedule> SchedulesGet()
        {
            return DoSchedulesGet();
        }

        /// <summary>
        /// Builds one Schedule per scheduled device, copied from its ScheduleAssigned. Because the
        /// parser sets each Id to the router index, two devices with the same times still give two
        /// schedules.
        /// </summary>
        public List<Schedule> DoSchedulesGet()
        {
            var schedules = new System.Collections.Generic.List<Schedule>();

            var devices = SchedulesPerDeviceGet();
            foreach (var device in devices)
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
        /// Unrestricts every known device whose ScheduleAssigned.Id equals the given Id. Every
        /// known device has to have a non-null ScheduleAssigned, because the filter reads its Id.
        /// It returns true whatever the posts did.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            foreach (var device in AppData.AllKnownDevices.FindAll(
                    m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictkDevice(device);
            }

            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Removes and re-adds the rows of matching devices. The posted times come from each
        /// device's own ScheduleAssigned rather than from the schedule argument, so callers have to
        /// update the devices first.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            foreach (var device in AppData.AllKnownDevices.FindAll(
                    m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictkDevice(device);
                DoScheduleDevice(device);
            }

            return true;
        }

        public System.Collections.Generic.List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// Filters the full restriction list down to rows the parser marked as schedules. Each call
        /// re-reads the router page.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            return Restrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        } 
        public bool SchedulesPerDeviceSet(
            System.Collections.Generic.List<DeviceDetails> devices, 
            Schedule schedule)
        {
            //set all to the same schedule id. that is, all devices are using the same schedule.
            foreach (var device in devices)
            {
                // Each device is unrestricted and then given the same schedule object, so its row
                // is written with that schedule's window.
                DoUnrestrictkDevice(device);
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }
            return true;
        }

        /// <summary>
        /// The device is always unrestricted first, and it is scheduled again only when enable is
        /// true, so disabling simply removes its row.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            DoUnrestrictkDevice(device);

            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }

            return true;
        }

        /// <summary>
        /// Finds devices by schedule Id as DoScheduleDelete does. Enabling removes and re-adds each
        /// row, and disabling only removes it. It returns true in both cases.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);

            if (enable)
            {
                foreach (var device in devices)
                {
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                }
            }
            else
            {
                foreach (var device in devices)
                {
                    DoUnrestrictkDevice(device);
                }
            }
            return true;
        }

        public bool SchedulesApply()
        {
            // does not need to do anything
            return false;
        }

        /// <summary>
        /// Matches scheduled rows by MAC address, ignoring case, and returns the Enabled flag of
        /// the first match. Rows parsed by processMacFilterResponse always have Enabled set, so any
        /// matching scheduled row gives true. No match, or an exception while reading, gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var deviceRestrictions = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (deviceRestrictions == null)
            {
                return false;
            }
            if (deviceRestrictions.Count() == 0)
            {
                return false;
            }
            try
            {
                return deviceRestrictions.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Event Log

        /// <summary>
        /// Returns an empty log without contacting the router.
        /// </summary>
        public System.Collections.Generic.List<System.Collections.Generic.List<string>> GetEventLog()
        {
            return new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
        }
        #endregion

        #region DeviceManagement

        /// <summary>
        /// Returns false and sends nothing, so removing devices is not supported.
        /// </summary>
        public bool DeviceRemove(System.Collections.Generic.List<DeviceDetails> devices)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// The guest Wi-Fi, blacklist, prioritization and bitrate members below send nothing and
        /// return false or an empty list.
        /// </summary>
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
