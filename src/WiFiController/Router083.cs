/*
 * Drives a router's web admin pages over HTTP so the app can list devices, block them or apply
 * per-device time schedules, reboot, and read firmware, wireless settings and the system log. All
 * requests share one RestClient and cookie container created in Init, and most reads scrape script
 * variables or hidden inputs from the returned HTML, one line at a time. Logging in scrapes an RSA
 * public key from the root page, encrypts the admin password with it and posts the form. Pages
 * that come back titled Home, or with a non-OK status, trigger Login and one resend.
 * State-changing POSTs carry a SessionKey scraped from the latest page, and restrictions are
 * stored on the router as one rule per MAC address, so every change removes the old rule before
 * adding a new one.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using System.Linq;
using System.Net;
using WiFiController.Cryptography;
using System.Web;
using HtmlAgilityPack;
/*
 * Control a Telus ActionTec T3200 / Sagemcom F@st 5352 / ARRIS TG862
 */
namespace WifiController
{
    /// <summary>
    /// Implements IControllerInterface against the router's HTML pages. Members the router cannot
    /// support return fixed values, do nothing or throw NotImplementedException, and the capability
    /// flags set in Init describe which features this class offers.
    /// </summary>
    public class Router083 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public string Token { get; set; }

        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        /// <summary>
        /// Created once in Init with its own cookie container, so cookies set during login are sent
        /// with every later request; replacing the client would drop the session.
        /// </summary>
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        private string MotoWlanBasicChannel { get; set; }
        private string MotoWlanBasicBandwidth { get; set; }
        private string MotoWlanBasicProtMgmtFrm { get; set; }
        private string Pid { get; set; }
        /// <summary>
        /// Holds the last rule list read through WifiMacFilteringFilterList or Restrictions, with
        /// both blocked and scheduled devices; each read replaces it rather than merging into it.
        /// </summary>
        private List<DeviceDetails> BlockedDeviceList { get; set; }
        private bool _useMd5 { get; set; }
        private string _sessionToken { get; set; }
        private string _removeUsername { get; set; }
        /// <summary>
        /// Sent as the sessionKey form field with every state-changing POST. GetSessionKey,
        /// getRestrictions and getSessionInfo overwrite it from the last page that defines it, and
        /// loginRouter forces it to 0 for the login form. A stale key is only replaced when a later
        /// page read supplies a new one.
        /// </summary>
        private string SessionKey { get; set; }
        private string SessionId { get; set; }
        /// <summary>
        /// RsaKey and RsaExp hold the key and exponent text scraped by getSessionInfo; loginRouter
        /// hands them to RSAHelper, so they stay null until the root page has been read at least
        /// once.
        /// </summary>
        private string RsaKey { get; set; }
        private string RsaExp { get; set; }
        /// <summary>
        /// Init reads AppData.RouterDetails.IpAddress to build the client's base URL, so
        /// RouterDetails and its IP address must be set before construction; a later IP change does
        /// not reach the existing Client.
        /// </summary>
        public Router083(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Set Router Specific Abilities
            AppData.RouterDetails.Operator = "Telus";
            // Blocking is done through per-MAC access rules on the router, and schedules are kept
            // on the router as well, which is why the scheduler type is Router and the count is
            // capped.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.Model = "Telus ActionTec T3200";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsBlockAppsAvailable = false;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Thrity;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 12;

            // Plain HTTP to the router's IP; every RestRequest below uses a relative path against
            // this base.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
            Client.CookieContainer = new System.Net.CookieContainer();
            BlockedDeviceList = new List<DeviceDetails>();
            SessionId = "589088204";
        }

        /// <summary>
        /// Router Specific Info
        /// </summary>
        /// <returns></returns>
        public string DeviceSpecificInfo()
        {
            return "";
        }
        public InitialLoginResult InitialLogin()
        {
            // Reports success without contacting the router. The real login happens in Login,
            // which the request methods also call when a page comes back titled Home or with a bad
            // status.
            return InitialLoginResult.Success;
        }
        /// <summary>
        /// Returns "LOGGEDIN" when the root page reports an active auto-login session, otherwise an
        /// empty string. As side effects it stores SessionKey and the RSA key text found on the
        /// page. A non-OK status or any parsing exception also yields an empty string, which makes
        /// loginRouter go on to post credentials.
        /// </summary>
        private string getSessionInfo()
        {
            // The root page is read before any login; its script variables carry the auto-login
            // state, the session key and the RSA key pair.
            RestRequest request = new RestRequest("/", Method.GET);
            // Set HTTP Headers
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // execute the request
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return "";
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return "";
            }
            List<DeviceDetails> DeviceList = new List<DeviceDetails>();

            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("var autologin_sessionId = "))
                        {
                            // Only the text between the first and second '=' is checked. For a
                            // line ending in "= -1;" the value trims to "-1;" and then becomes
                            // "-1", so scanning continues. Any other value, such as "= 7;",
                            // returns at once, before later lines can set SessionKey or the RSA
                            // fields.
                            if (strContent.Split('=')[1].Trim().Replace(";", "") != "-1")
                            {
                                return "LOGGEDIN";
                            }
                        }
                        // Takes the first single-quoted string on the line: for var sessionKey =
                        // 'K'; Split('\'')[1] is K.
                        if (strContent.Contains("var sessionKey = '"))
                        {
                            SessionKey = strContent.Split('\'')[1];
                        }
                        // Splitting a line shaped like RSAKeyPair("A", "B", "C") on double quotes
                        // puts A at index 1 and C at index 5, so RsaExp gets the first argument
                        // and RsaKey the third. A line with fewer quoted parts throws
                        // IndexOutOfRangeException, and the catch below then returns an empty
                        // string.
                        if (strContent.Contains("RSAKeyPair("))
                        {
                            RsaKey = strContent.Split('"')[5];
                            RsaExp = strContent.Split('"')[1];
                        }
                    }
                }
                return "";
            }
            catch (Exception cex)
            {
            }
            return "";
        }
        /// <summary>
        /// Maps every false result of loginRouter, including an HTTP failure, to LoginFailMismatch,
        /// so this status cannot tell a wrong password from an unreachable router. Most internal
        /// callers ignore the result and simply resend their request.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }
        /// <summary>
        /// Returns true without posting when the root page shows a live session. Otherwise the same
        /// getSessionInfo call has just refreshed RsaKey and RsaExp, which the password encryption
        /// below needs, so the two steps must stay in this order.
        /// </summary>
        private bool loginRouter()
        {
            if ("LOGGEDIN" == getSessionInfo())
            {
                return true;
            }
            RestRequest request = new RestRequest("/login.cgi", Method.POST);
            // Set HTTP Headers
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_warning.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddCookie("css_js_update", "20160406_telus");

            string encryptedPassword;
            // The admin password is posted only in RSA-encrypted form, using the key and exponent
            // scraped from the root page and a 2048 key-size argument.
            encryptedPassword = RSAHelper.RSAEncryptTelus(
                RsaKey,
                RsaExp,
                AppData.RouterDetails.AdminPassword,
                2048);
            // Overrides any key scraped from the root page, so the login form is always sent with
            // sessionKey 0; the key used by later POSTs comes from pages read after login.
            SessionKey = "0";
            request.AddParameter("sessionKey", SessionKey);
            request.AddParameter("inputUserName", AppData.RouterDetails.AdminUsername);
            request.AddParameter("inputPassword", encryptedPassword);
            request.AddParameter("nothankyou", 1);
            // execute the request
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }
            // A 200 response can still be a failed login, so the body is searched for the router's
            // error text and for the loginfailed marker.
            if (response.Content.Contains("password entered is not valid"))
            {
                return false;
            }
            if (response.Content.Contains("loginfailed"))
            {
                return false;
            }
            // This script redirect also signals failure. The error page is fetched as a browser
            // would fetch it, its response is not examined, and false is returned.
            if (response.Content.Contains("window.top.location.href=\"index.html?msg=err\";"))
            {
                request = new RestRequest("/index.html?msg=err", Method.GET);
                // Set HTTP Headers
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                response = Client.Execute(request);

                return false;
            }
            // Any other 200 response counts as success; nothing here confirms that a session
            // cookie was actually set.
            return true;
        }
        /// <summary>
        /// Refreshes SessionKey from /index.html first, because the logout POST must carry the
        /// current key. The response status is read but not acted on, so Logout reports nothing to
        /// its caller.
        /// </summary>
        public void Logout()
        {
            GetNewSessionKey();
            RestRequest request = new RestRequest("/logout.cgi", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/modemstatus_home.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey
            // execute the request
            IRestResponse response = Client.Execute(request);

            HttpStatusCode statusCode = response.StatusCode;
        }
        /// <summary>
        /// Treats a body titled Home as a lost session. Callers respond by calling Login and
        /// resending the same request once, and they judge any other body by its status code.
        /// </summary>
        private bool IsSessionTimeout(IRestResponse response)
        {
            if (response.Content.Contains("<title>Home</title>"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Applies the same character rules as DeviceNameFormat, so names the app stores match what
        /// this router accepts.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        /// <summary>
        /// Runs in background after App and Router is initialised - Good Time to actually call the router
        /// </summary>
        public void SyncLaunch()
        {

        }
        /// <summary>
        /// Runs in background after SetupWizard has finished 
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            // Scans and merges devices first, then reads the router's rules into
            // BlockedDeviceList, which also refreshes SessionKey; both return values are dropped.
            ScanForNewDevices();
            this.Restrictions();
        }
        /// <summary>
        /// Runs in background after LAN and WAN Address are available - Do Router init that is interested in new IP Settings
        /// </summary>
        public void SyncRouter()
        {
            // Only the firmware version is refreshed here, through getModemStatus.
            RouterVersionInfo();
        }
        /// <summary>
        /// Returns whatever AllKnownDevicesAddAnyNewDevices returns for the freshly scraped list.
        /// An HTTP failure or a parse error yields an empty list, so nothing new is merged.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> NewDevices = getConnectedDevices();
            // OK New Devices found - Add Any new devices to AllKnownDevices
            return this.AppData.AllKnownDevicesAddAnyNewDevices(NewDevices, true);
        }
        
        /// <summary>
        /// For telus they return connected AND unconnected devices
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            // getConnectedDevices sets Connected on every entry it builds, so this filter keeps
            // the whole parsed list.
            return getConnectedDevices().FindAll(m => m.Connected == true);
        }
        /// <summary>
        /// Scrapes the firmware version into RouterDetails.FwVersion. It logs in and resends once
        /// on a non-OK status, and once more if the body contains the word Login. FwVersion stays
        /// unchanged when no line matches or parsing throws.
        /// </summary>
        private void getModemStatus()
        {
            RestRequest request = new RestRequest("/modemstatus_home.html", Method.GET);
            // Set HTTP Headers
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.cgi");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }
            // This is checked even after a successful resend above, so one call can log in and
            // resend up to twice.
            if (response.Content.Contains("Login"))
            {
                Login();
                response = Client.Execute(request);
            }
            try
            {
                List<DeviceDetails> DeviceList = new List<DeviceDetails>();
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("var soft_ver"))
                        {
                            // Entities are decoded before splitting, and the text between the
                            // first pair of single quotes is kept: var soft_ver = 'X'; gives X.
                            // Scanning stops at the first match.
                            string decodedString = HttpUtility.HtmlDecode(strContent);
                            AppData.RouterDetails.FwVersion = decodedString.Split('\'')[1];
                            return;
                        }
                    }
                }
            }
            catch (Exception cex)
            {
            }
        }
        /// <summary>
        /// Reads the connected-devices page and turns the brinfo script variable into
        /// DeviceDetails. Returns an empty list on a non-OK status or on any parsing exception,
        /// even one that comes after some entries were parsed.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            RestRequest request = new RestRequest("/connectedhome.html", Method.GET);

            // Set HTTP Headers
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/modemstatus_home.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            // A page titled Home means the session expired; Login runs and the same request object
            // is sent once more.
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }
            // Checked after the resend, so a failed relogin ends in an empty list rather than an
            // exception.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            List<DeviceDetails> DeviceList = new List<DeviceDetails>();
            try
            {
                List<DeviceDetails> connectedDevices = new List<DeviceDetails>();
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("var brinfo = "))
                        {
                            string decodedString = HttpUtility.HtmlDecode(strContent);
                            // The variable holds every device in one string. The prefix and the
                            // closing '; are stripped, then entries are split on '|', and empty
                            // entries, such as one after a trailing separator, are skipped.
                            foreach (string strBRInfo in decodedString.Replace("var brinfo = '", "").Replace("';", "").Trim().Split('|'))
                            {
                                if (String.IsNullOrEmpty(strBRInfo))
                                {
                                    continue;
                                }
                                // Each entry is slash-separated as name with IP, IP, MAC, then
                                // further fields. For "tv (IP)/IP/MAC/Ethernet" the IP and
                                // parentheses are removed from the name, giving tv, and the device
                                // is wired because Ethernet must match a whole field. An entry
                                // with fewer than three fields throws, and the whole list is
                                // discarded.
                                string[] values = strBRInfo.Split('/');

                                DeviceDetails device = new DeviceDetails
                                {
                                    Connected = true,
                                    DeviceIpAddress = values[1],
                                    MacAddress = values[2],
                                    WireType = (values.Contains("Ethernet") ? WireType.Wired : WireType.Wireless),
                                    DeviceName = values[0].Replace(values[1], "").Replace("(", "").Replace(")", "").Trim(),
                                };
                                connectedDevices.Add(device);
                            }
                        }
                    }
                }
                // Split never yields null strings, so every parsed device passes this filter,
                // including one with an empty MAC.
                return connectedDevices.Where(m => m.MacAddress != null).ToList();
            }
            catch (Exception cex)
            {
            }
            return DeviceList;
        }
        /// <summary>
        /// Reads the scheduling-access page and turns each g_rules entry into a DeviceDetails that
        /// is either blocked or carries a Schedule. Lines other than the rules line are scanned for
        /// a session key, so reading this page also refreshes SessionKey for the POSTs that follow.
        /// </summary>
        private List<DeviceDetails> getRestrictions()
        {
            RestRequest request = new RestRequest("/advancedsetup_schedulingaccess.html", Method.GET);

            // Set HTTP Headers
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_schedulingaccess.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            
            IRestResponse response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }
            // A non-OK status after the possible relogin yields an empty list, which callers read
            // as no rules on the router.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            List<DeviceDetails> DeviceList = new List<DeviceDetails>();
            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("var g_rules = '"))
                        {
                            string decodedString = HttpUtility.HtmlDecode(strContent);
                            // Prefix and closing '; are stripped, then rules are split on '|' and
                            // empty ones are skipped.
                            string[] rules = decodedString.Replace("var g_rules = '", "").Replace("';", "").Trim().Split('|');
                            foreach (string rule in rules)
                            {
                                if (String.IsNullOrEmpty(rule))
                                {
                                    continue;
                                }
                                // Fields in order: rule id (kept as VmStorageSegment and later
                                // sent as rmLst to delete the rule), MAC, day names, start time
                                // and end time.
                                string[] values = rule.Split('/');

                                DeviceDetails device = new DeviceDetails();
                                device.VmStorageSegment = values[0];
                                device.MacAddress = values[1];
                                string scheduledDays = values[2];
                                // Times use h:m with AM/PM and no space, so 9:30PM parses to
                                // 21:30. Any other shape throws FormatException, and the catch
                                // returns only the rules parsed before it. Despite their names,
                                // sun holds the rule's start time and monday its end time.
                                var sunTs = DateTime.ParseExact(values[3], "h:mtt", CultureInfo.InvariantCulture);
                                var sun = sunTs.TimeOfDay;
                                var mondayTs = DateTime.ParseExact(values[4], "h:mtt", CultureInfo.InvariantCulture);
                                var monday = mondayTs.TimeOfDay;
                                // A rule starting in hour 2 and ending at 2:15 is read as a block.
                                // The start minutes and the days field are not checked for this
                                // case.
                                if (sun.Hours == 2 && monday.Hours == 2 && monday.Minutes == 15)
                                {
                                    // Special case - blocked!
                                    device.Blocked = true;
                                    device.RestrictMode = RestrictMode.Block;
                                }
                                else
                                {
                                    device.RestrictMode = RestrictMode.Schedule;
                                    Schedule schedule = new Schedule();
                                    schedule.Enabled = true;
                                    schedule.NameInternal = device.MacAddress;
                                    schedule.Id = 1;
                                    schedule.Name = device.MacAddress;
                                    schedule.ScheduleType = ScheduleType.Router;
                                    schedule.Days = DaysOfWeek.None;
                                    // Days are matched by three-letter substrings, so a field
                                    // listing Mon and Wed sets Monday and Wednesday; text with no
                                    // known abbreviation leaves Days at None.
                                    if (scheduledDays.Contains("Sun"))
                                    {
                                        schedule.Days |= DaysOfWeek.Sunday; 
                                    }
                                    if (scheduledDays.Contains("Mon"))
                                    {
                                        schedule.Days |= DaysOfWeek.Monday; 
                                    }
                                    if (scheduledDays.Contains("Tue"))
                                    {
                                        schedule.Days |= DaysOfWeek.Tuesday;
                                    }
                                    if (scheduledDays.Contains("Wed"))
                                    {
                                        schedule.Days |= DaysOfWeek.Wednesday;
                                    }
                                    if (scheduledDays.Contains("Thu"))
                                    {
                                        schedule.Days |= DaysOfWeek.Thursday; 
                                    }
                                    if (scheduledDays.Contains("Fri"))
                                    {
                                        schedule.Days |= DaysOfWeek.Friday; 
                                    }
                                    if (scheduledDays.Contains("Sat"))
                                    {
                                        schedule.Days |= DaysOfWeek.Saturday; 
                                    }
                                    // TELUS adjust to 15 mins
                                    if (sun.Minutes == 14 | sun.Minutes == 29 | sun.Minutes == 44 | sun.Minutes == 59)
                                    {
                                        // Times at minute 14, 29, 44 or 59 move up one minute to
                                        // the next quarter hour, so 9:29PM becomes 21:30 and can
                                        // equal an app schedule's time. An end of 23:59 becomes a
                                        // TimeSpan of one whole day, not 00:00.
                                        sun = sun.Add(new TimeSpan(0, 1, 0));
                                    }
                                    if (monday.Minutes == 14 | monday.Minutes == 29 | monday.Minutes == 44 | monday.Minutes == 59)
                                    {
                                        monday = monday.Add(new TimeSpan(0, 1, 0));
                                    }
                                    schedule.StartTime = sun;
                                    schedule.EndTime = monday;

                                    // Reusing an app schedule with the same days and times gives
                                    // the device a known schedule Id. Without a match the new
                                    // schedule keeps Id 1 and the MAC as its name, so every
                                    // unmatched rule shares Id 1.
                                    Schedule matchSchedule = ScheduleFindMatchingSchedule(schedule);
                                    if (matchSchedule == null)
                                    {
                                        matchSchedule = schedule;
                                    }

                                    device.ScheduleAssigned = matchSchedule;
                                }
                                DeviceList.Add(device);
                            }
                        }
                        else
                        {
                            // Both spacings of the variable occur; each match overwrites
                            // SessionKey, so the last one on the page wins.
                            if (strContent.Contains("var sessionKey='"))
                            {
                                SessionKey = strContent.Split('\'')[1]; 
                            }
                            if (strContent.Contains("var sessionKey = '"))
                            {
                                SessionKey = strContent.Split('\'')[1];
                            }
                        }
                    }
                }
                return DeviceList;
            }
            catch (Exception cex)
            {
            }
            return DeviceList;
        }
        /// <summary>
        /// Compares only Days, StartTime and EndTime, not Enabled or the name. Returns a new
        /// Schedule constructed from the first match in AppData.Schedules order rather than the
        /// stored instance, or null when nothing matches.
        /// </summary>
        private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule)
        {
            foreach (var schedule in AppData.Schedules)
            {
                if (mySchedule.Days == schedule.Days &&
                    mySchedule.StartTime == schedule.StartTime &&
                    mySchedule.EndTime == schedule.EndTime)
                {
                    return new Schedule(schedule);
                }
            }
            return null;
        }
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // MAC filtering is reported as deny mode by both getters, and the setter and the add
            // and remove methods below do nothing; blocking goes through the access rules instead.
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
        /// <summary>
        /// Clears _sessionToken and always returns an empty string without making a request.
        /// </summary>
        private string GetSessionToken()
        {
            _sessionToken = "";
            return ("");
        }
        public void WifiMacFilteringRemoveAllDevices()
        {
        }
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            // Reads the router's access rules rather than a MAC filter list, so scheduled devices
            // appear here as well as blocked ones.
            BlockedDeviceList = getRestrictions();
            return BlockedDeviceList;
        }
        private string DeviceNameFormat(string deviceName)
        {
            // Spaces become hyphens before the removal pass, so word breaks survive as hyphens; a
            // null name throws here.
            deviceName = deviceName.Replace(" ", "-");
            // Each listed string is removed in turn from the hyphenated name, while hyphens,
            // underscores, backslashes, letters and digits remain. For example, "Kid's Tablet (2)"
            // becomes "Kid's-Tablet-(2)" and then "Kids-Tablet-2".
            string setFormattedDeviceName = new List<string>{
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
                "?"
            }
                                     .Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
            return setFormattedDeviceName;
        }
        public RouterStatus RouterStatusUpdate()
        {
            // Always reports Online without contacting the router.
            return RouterStatus.Online;
        }
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }
        private RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }
        /// <summary>
        /// Reads the modem status page only to refresh FwVersion, then reports Online whatever the
        /// request returned.
        /// </summary>
        private RouterStatus getDeviceInfo()
        {
            getModemStatus();
            return RouterStatus.Online;
        }
        public void RouterVersionInfo()
        {
            getModemStatus(); // FW in here
        }
        /// <summary>
        /// Builds the primary and guest entries and fills them from the hidden inputs of the basic
        /// wireless page. Only the wl0 inputs are read.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            WirelessNetwork primary = new WirelessNetwork
            {
                Enabled = true,
                Name = "Primary 2.4/5Ghz",
                Security = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Primary
            };
            // Enabled is left at its default until a wlEnbl_wl0v1 input sets it.
            WirelessNetwork guest = new WirelessNetwork
            {
                Name = "Guest 2.4/5Ghz",
                Security = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Guest
            };
            // The parser below writes by position, so the primary must stay at index 0 and the
            // guest at index 1.
            wirelessNetworks.Add(primary);
            wirelessNetworks.Add(guest);
            RestRequest request = new RestRequest("/wirelesssetup_basic.html", Method.GET);

            // Set HTTP Headers
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wirelesssetup_radiosetup.html?wlIndex=0");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }
            // A non-OK status returns no networks at all, while a parse failure returns both
            // default entries with whatever was filled in before the exception.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }
            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("<input type=\"hidden\" name=\"wlSsid_wl0v0\""))
                        {
                            // For <input type="hidden" name="wlSsid_wl0v0" value="X"> splitting on
                            // double quotes gives hidden at 1, the name at 3 and X at 5. The value
                            // must be the third quoted attribute.
                            wirelessNetworks[0].Ssid = strContent.Split('"')[5];
                        }
                        else if (strContent.Contains("<input type=\"hidden\" name=\"wlWpaPsk_wl0v0\""))
                        {
                            wirelessNetworks[0].Passphrase = strContent.Split('"')[5];
                        }
                        else if (strContent.Contains("<input type=\"hidden\" name=\"wlSsid_wl0v1\""))
                        {
                            wirelessNetworks[1].Ssid = strContent.Split('"')[5];
                        }
                        else if (strContent.Contains("<input type=\"hidden\" name=\"wlWpaPsk_wl0v1\""))
                        {
                            wirelessNetworks[1].Passphrase = strContent.Split('"')[5];
                        }
                        else if (strContent.Contains("<input type=\"hidden\" name=\"wlEnbl_wl0v1\""))
                        {
                            // Only the value 1 enables the guest network; any other value disables
                            // it. The primary's Enabled is never read from the page.
                            wirelessNetworks[1].Enabled = strContent.Split('"')[5] == "1" ? true : false;
                        }
                    }
                }
            }
            catch (Exception cex)
            {
            }
            return wirelessNetworks;
        }
        /// <summary>
        /// Telus supports Primary AND Guest Wifi
        /// We support 2.4 Ghz and 5Ghz
        /// Delta Band Steering is not supported
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            // Holds either exactly the primary and guest entries, or nothing when the page request
            // failed.
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            wirelessNetworks.AddRange(GetWirelessNetworkPrimary());
            return wirelessNetworks;
        }
		/// <summary>
		/// Block-all is not offered for this router: the setter does nothing and the query throws
		/// NotImplementedException.
		/// </summary>
		public void BlockAll(bool block) {
		}
		public bool IsBlockAllEnabled() {
			throw new NotImplementedException();
		}
		/// <summary>
        /// Gets all restricted devices known
        /// </summary>
        /// <returns>List of any restricted devices</returns>
        public List<DeviceDetails> Restrictions()
        {
            // Replaces BlockedDeviceList with a fresh read from the router, which also refreshes
            // SessionKey.
            BlockedDeviceList = getRestrictions();
            return BlockedDeviceList;
        }

		/// <summary>
		/// Restrict Device
		/// </summary>
		/// <param name="device">Device to restrict</param>
		/// <param name="restrictMode">Restriction to apply</param>
		public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            // Goes straight to DoRestrict, so each call removes the device's current rule before
            // applying the new mode.
            DoRestrict(device, restrictMode);
        }
		/// <summary>
		/// Restrict Devices
		/// </summary>
		/// <param name="blockDevice">Device list to restrict</param>
		/// <param name="restrictMode">Restriction to apply</param>
		public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            // Devices are handled one at a time, so each device costs its own rule-page reads and
            // POSTs.
            foreach(DeviceDetails device in blockDevice)
            {
                Restrict(device, restrictMode);
            }
        }
        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            // Every handled mode first deletes the device's existing rule, so block and schedule
            // replace the rule rather than adding a second one. A mode other than the three listed
            // does nothing.
            switch (restrictMode)
            {
                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(device);
                    return;
                case RestrictMode.Block:
                    DoUnrestrictkDevice(device);
                    DoBlockDevice(device);
                    return;
                case RestrictMode.Schedule:
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Loads /index.html only to harvest a fresh SessionKey; on a non-OK status the old key
        /// stays.
        /// </summary>
        private void GetNewSessionKey()
        {
            RestRequest request = new RestRequest("/index.html", Method.GET);

            // Set HTTP Headers
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                GetSessionKey(response);
            }
        }
        /// <summary>
        /// Every line matching either spacing overwrites the key, so the last one in the page wins,
        /// and a page with none leaves SessionKey unchanged. A null body throws inside the try and
        /// is swallowed.
        /// </summary>
        private void GetSessionKey(IRestResponse response)
        {
            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("var sessionKey='"))
                        {
                            SessionKey = strContent.Split('\'')[1];
                        }
                        if (strContent.Contains("var sessionKey = '"))
                        {
                            SessionKey = strContent.Split('\'')[1];
                        }
                    }
                }
            }
            catch (Exception cex)
            {
            }
        }
        /// <summary>
        /// Adds a block rule for one device with fixed days and times. Does nothing when the router
        /// already lists the MAC as blocked. The result of both POSTs is ignored, so callers learn
        /// nothing about failure.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device)
        {
            // MACs are compared case-insensitively, and a null MAC on the argument throws. The
            // read also refreshes SessionKey for the POST below. A device with only a schedule
            // rule is not skipped.
            DeviceDetails existing = getRestrictions().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).FirstOrDefault();
            if (existing != null)
            {
                if (existing.Blocked)
                {
                    return;
                }
            }
            RestRequest request = new RestRequest("/detail_access.tod", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_schedulingaccess.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // The days, start and end fields are fixed for a block. The username is the MAC plus
            // those three values joined, the same pattern DoScheduleDevice uses for its computed
            // values.
            request.AddParameter("action", "add"); 
            request.AddParameter("mac", device.MacAddress); 
            request.AddParameter("username", device.MacAddress + "_64120135");
            request.AddParameter("days", "64"); 
            request.AddParameter("start_time", "120"); 
            request.AddParameter("end_time", "135"); 
            request.AddParameter("needthankyou", "advancedsetup_schedulingaccess.html");
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // After a login the same request object is resent, so it still carries the session
                // key added before the login.
                Login();
                response = Client.Execute(request);
            }
            HttpStatusCode statusCode = response.StatusCode;
            // The key from the first response is stored before the second POST, which repeats the
            // rule without needthankyou and with the todthankyou_hide referer.
            GetSessionKey(response);
            request = new RestRequest("/detail_access.tod", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "add"); 
            request.AddParameter("mac", device.MacAddress); 
            request.AddParameter("username", device.MacAddress + "_64120135");
            request.AddParameter("days", "64"); 
            request.AddParameter("start_time", "120"); 
            request.AddParameter("end_time", "135"); 
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey
            response = Client.Execute(request);
            statusCode = response.StatusCode;
            return;
        }
        /// <summary>
        /// Adds a timed rule for one device from its ScheduleAssigned, which must be non-null. It
        /// sends two POSTs like DoBlockDevice and ignores their results.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            // Reading the rule page refreshes SessionKey before the POSTs below.
            List<DeviceDetails> bd = getRestrictions();
            // The days value and both times come from Common helpers, with the end time passed
            // through the RoundDown variant. All three are posted as fields and appended after an
            // underscore to the MAC to form the username.
            int dow = Common.GetDaysOfWeekFromMonday(device.ScheduleAssigned.Days);
            string startTime = Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.StartTime);
            string endTime = Common.GetMinutesOfDayTimeStringRoundDown(device.ScheduleAssigned.EndTime);

            RestRequest request = new RestRequest("/detail_access.tod", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "add");
            request.AddParameter("mac", device.MacAddress);
            // For days D, start S and end E the username is the MAC followed by _DSE, with the
            // values concatenated and no separators.
            request.AddParameter("username", device.MacAddress + string.Format("_{0}{1}{2}", dow, startTime, endTime));
            request.AddParameter("days", (dow));
            request.AddParameter("start_time", (startTime));
            request.AddParameter("end_time", (endTime));
            request.AddParameter("needthankyou", "advancedsetup_schedulingaccess.html");
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey

            // execute the request
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }
            HttpStatusCode statusCode = response.StatusCode;
            // The key in the first response is used for the second POST, which omits needthankyou.
            GetSessionKey(response);
            request = new RestRequest("/detail_access.tod", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "add");
            request.AddParameter("mac", device.MacAddress);
            request.AddParameter("username", device.MacAddress + string.Format("_{0}{1}{2}", dow, startTime, endTime));
            request.AddParameter("days", (dow));
            request.AddParameter("start_time", (startTime));
            request.AddParameter("end_time", (endTime));
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey
            response = Client.Execute(request);
            statusCode = response.StatusCode;
            return;
        }
        /// <summary>
        /// Removes the router's rule for one device by its rule id. Does nothing when no rule lists
        /// the MAC.
        /// </summary>
        private void DoUnrestrictkDevice(DeviceDetails device)
        {
            // Restrictions also replaces BlockedDeviceList and refreshes SessionKey. Only the
            // first rule for this MAC is removed per call; a null MAC on the argument throws.
            DeviceDetails restrictedDevice = Restrictions().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).FirstOrDefault();
            if (restrictedDevice == null)
            {
                return;
            }
            RestRequest request = new RestRequest("/detail_access.tod", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_schedulingaccess.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "remove");
            // Rules are deleted by the id read from the page, not by MAC, so the id must come from
            // a fresh read like the one above.
            request.AddParameter("rmLst", restrictedDevice.VmStorageSegment);
            request.AddParameter("needthankyou", "advancedsetup_schedulingaccess.html");
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }
            HttpStatusCode statusCode = response.StatusCode;
            GetSessionKey(response);
            request = new RestRequest("/detail_access.tod", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "remove");
            request.AddParameter("rmLst", restrictedDevice.VmStorageSegment);
            request.AddParameter("sessionKey", SessionKey); // This will auto set on GetSessionkey
            response = Client.Execute(request);
            // Unlike the add paths, this second POST is also resent after a login on a non-OK
            // status.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }
            statusCode = response.StatusCode;
            return;
        }
        /// <summary>
        /// Not offered for this router; nothing is removed.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
        }
        /// <summary>
        /// Blocking replaces any rule with a block. Unblocking reapplies the device's schedule when
        /// it is enabled and otherwise only removes the rule, so ScheduleAssigned must be non-null
        /// whenever block is false.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if (block)
            {
                DoUnrestrictkDevice(device);
                DoBlockDevice(device);
                return;
            }
            if (device.ScheduleAssigned.Enabled)
            {
                DoUnrestrictkDevice(device);
                DoScheduleDevice(device);
                return;
            }
            DoUnrestrictkDevice(device);
        }
        /// <summary>
        /// Group blocking is not offered; nothing is sent.
        /// </summary>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }
        /// <summary>
        /// Call Router Initiates Factory Reset
        /// </summary>
        public void FactoryReset()
        {
        }
        /// Not supported :(
        public void DisableApp(bool disableApp)
        {
        }
        /// <summary>
        /// Router Specific Custom Reset Instructions
        /// </summary>
        /// <returns></returns>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }
        /// <summary>
        /// Router Specific Custom Reset Instructions
        /// </summary>
        /// <returns></returns>
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings Password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }
        /// <summary>
        /// Blocking call to Reboot the router - do not use async task wrappers!
        /// </summary>
        /// <returns>true if successful or false if not</returns>
        public bool Reboot()
        {
            return DoReboot();
        }
        /// <summary>
        /// Refreshes SessionKey from /index.html, posts Reboot=1 with it and returns whether the
        /// final status was OK. A response titled Home triggers one login and resend.
        /// </summary>
        private bool DoReboot()
        {
            GetNewSessionKey();
            RestRequest request = new RestRequest("/rebootinfo.cgi", Method.POST);

            // Set HTTP Headers
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/rebootinfo_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("Reboot", 1); 
            request.AddParameter("sessionKey", SessionKey); 

            IRestResponse response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }

        public List<DeviceDetails> GetAddressReservation()
        {
            // Address reservation, DHCP and firewall-range operations are not offered for this
            // router; each returns an empty list or false without contacting it.
            return new List<DeviceDetails>();
        }
        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }
        /// <summary>
        /// Some routers allow you to create a range of IP addresses and assign a device to a lease
        /// </summary>
        /// <param name="deviceDetails"></param>
        /// <returns></returns>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            return false;
        }
        /// <summary>
        /// Remove all address reservations
        /// </summary>
        public bool AddressReservationRemoveAll()
        {
            return false;
        }
        /// <summary>
        /// For Routers who support the Firewall we can block an IP Range
        /// </summary>
        /// <param name="ipStartAddress"></param>
        /// <param name="ipAddressEndRange"></param>
        /// <returns></returns>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }
        /// <summary>
        /// For Routers who support the Firewall we can clear an Blocked IP Range
        /// </summary>
        /// <returns></returns>
        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }

        /// <summary>
        /// Schedules
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleCreate(Schedule schedule)
        {
            // Returns true without touching the router, because rules are only written when a
            // schedule is assigned to a device.
            return DoScheduleCreate(schedule);
        }
        private bool DoScheduleCreate(Schedule schedule)
        {
            // Not needed for TELUS - devices as assigned a schedule so that's all we need
            return true;
        }
        public List<Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }
        /// <summary>
        /// Builds one Schedule per timed rule from a fresh router read, so devices sharing a
        /// schedule give repeated entries and blocked devices give none.
        /// </summary>
        private List<Schedule> DoScheduleGet()
        {
            List<Schedule> schedules = new List<Schedule>();
            foreach(DeviceDetails device in SchedulesPerDeviceGet())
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
        /// Removes the rule of every known device whose ScheduleAssigned has this Id; a known
        /// device with a null ScheduleAssigned makes the predicate throw. Always returns true.
        /// </summary>
        private bool DoScheduleDelete(Schedule schedule)
        {
            foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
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
        /// Devices are chosen by the schedule's Id but each is re-sent with its own
        /// ScheduleAssigned, so new times reach the router only through those device objects.
        /// Returns true whatever the router answered.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictkDevice(device);
                DoScheduleDevice(device);
            }
            return true;
        }

        /// <summary>
        /// TELUS Does not support linking schedules to devices - they re created only for the device
        /// TELUS stores all device restrictions against the router config - identified by VM_x as the ID (the schedule)
        /// TELUS also supports a block
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            // Each returned device carries its own Schedule, matched to an app schedule where days
            // and times agree.
            return DoSchedulePerDeviceGet();
        }
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            // Only time restricted devices - blocked devices are left out
            return getRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }
        /// <summary>
        /// TELUS Does not support linking schedules to devices - they re created only for the device
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            // Assigns the schedule to each caller-supplied device object before rewriting its
            // rule, so the caller's objects are changed. The result is always true.
            foreach(DeviceDetails device in devices)
            {
                device.ScheduleAssigned = schedule;
                DoUnrestrictkDevice(device);
                DoScheduleDevice(device);
            }
            return true;
        }
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            // Each schedule is unique to the device
            if (enable)
            {
                // The device object is updated before its rule is rewritten, because
                // DoScheduleDevice reads the times from ScheduleAssigned.
                device.ScheduleAssigned = schedule;
                DoUnrestrictkDevice(device);
                DoScheduleDevice(device);
            }
            else
            {
                DoUnrestrictkDevice(device);
            }
            return true;
        }
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // Devices have a direct link to their schedule - so apply to every device assigned this schedule
            List<DeviceDetails> devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            // Enabling rewrites each rule from the device's own ScheduleAssigned. Disabling
            // removes the rule, so nothing of the schedule remains on the router until it is
            // applied again.
            if (enable)
            {
                foreach(DeviceDetails device in devices)
                {
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                }
            }
            else
            {
                foreach (DeviceDetails device in devices)
                {
                    DoUnrestrictkDevice(device);
                }
            }
            return true;
        }
        /// <summary>
        /// Reads the router fresh on every call and compares MACs case-insensitively. A rule with
        /// no matching app schedule reports true, because getRestrictions creates its schedule
        /// enabled.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            List<DeviceDetails> myDevice = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (myDevice == null)
            {
                return false;
            }
            // FindAll returns an empty list rather than null, so this count check is what handles
            // a device with no timed rule.
            if (myDevice.Count() == 0)
            {
                return false;
            }
            try
            {
                return myDevice.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch(Exception e)
            {
                // Any failure reading the first match's schedule is treated as not active.
                return false;
            }
        }
        public bool SchedulesApply()
        {
            // Schedule calls write rules immediately, and there is no separate apply step; this
            // always reports false.
            return false;
        }
        #region URL Black List Services - Unsupported
        /// <summary>
        /// URL blacklisting is not offered; every member in this region throws
        /// NotImplementedException.
        /// </summary>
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
        #endregion
        /// <summary>
        /// Get event log from Router
        /// </summary>
        /// <returns></returns>
        public List<List<string>> GetEventLog()
        {
            RestRequest request = new RestRequest("/utilities_systemlog.html", Method.GET);

            // Set HTTP Headers
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<List<string>>();
            }
            List<List<string>> SystemLog = new List<List<string>>();
            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strContent;
                    while ((strContent = reader.ReadLine()) != null)
                    {
                        if (strContent.Contains("var sysLog = htmlDecodeStr("))
                        {
                            // Entities are decoded first so the embedded markup becomes real tags.
                            // Then the htmlDecodeStr(' prefix and the ') suffix are stripped
                            // before HtmlAgilityPack parses the table.
                            string decodedString = HttpUtility.HtmlDecode(strContent);
                            decodedString = decodedString.Replace("var sysLog = htmlDecodeStr('", "").Replace("');", "").Trim();
                            try
                            {
                                HtmlDocument doc = new HtmlDocument();
                                doc.LoadHtml(decodedString);
                                // Each tr becomes one list of its td texts in order; a row with
                                // only th cells gives an empty list.
                                foreach (var table in doc.DocumentNode.Descendants("tr").ToArray())
                                {
                                    HtmlNode[] cells = table.Descendants("td").ToArray();
                                    List<string> line = new List<string>();
                                    foreach (var cell in cells)
                                    {
                                        line.Add(cell.InnerText);
                                    }
                                    SystemLog.Add(line);
                                }
                            }
                            catch(Exception ex)
                            {
                            }
                            // Returns at the first log line, even if parsing failed partway, with
                            // the rows collected so far.
                            return SystemLog;
                        }
                    }
                }
            }
            catch (Exception cex)
            {
            }
            return SystemLog;
        }
		public bool IsGuestWifiEnabled() {
			// Guest WiFi control, prioritization and bitrate statistics are not offered; these
			// members throw NotImplementedException.
			throw new NotImplementedException();
		}
		public bool SetGuestWiFi(bool enable) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Turn Prioritization On or Off
		/// </summary>
		/// <param name="enable">true = On, false = Off</param>
		/// <returns>true success, false = failed</returns>
		public bool PritoritizationEnable(bool enable) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Is Prioritization Enabled
		/// </summary>
		/// <returns>true if on</returns>
		public bool IsPrioritization() {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Prioritization for a device
		/// </summary>
		/// <param name="device"></param>
		/// <param name="prioritization"></param>
		/// <param name="priority"></param>
		/// <returns></returns>
		public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority) {
			throw new NotImplementedException();
		}

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot() {
            throw new NotImplementedException();
        }
		
		/// <summary>
		///  Device Remove is not supported
		/// </summary>
		/// <param name="devices"></param>
		/// <returns></returns>
		public bool DeviceRemove(List<DeviceDetails> devices) {
            // Device removal is not offered; always returns false without contacting the router.
            return false;
        }
    }
}
