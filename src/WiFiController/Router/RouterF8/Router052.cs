/*
 * Drives the router's web admin pages over HTTP to log in, list devices, read wireless settings
 * and manage per-device access profiles, schedules, guest Wi-Fi, a URL blacklist, reboot and
 * traffic statistics. Login fetches a challenge, posts a hashed response and scrapes a session id
 * out of the returned page. Nearly every later request carries that id in its query or form, so
 * Login must succeed before the other calls work. Reads fetch an HTML page and pick values out
 * with HtmlAgilityPack or by line-by-line string matching, and writes post form fields back. Each
 * change to a device's profile first re-reads the device-to-profile table and the schedules into
 * RestrictionsAppliedDeviceList and CurrentSchedules. Schedules are converted between a per-hour
 * character grid and the router's timer periods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterF8
{
    public partial class Router052 : IControllerInterface
    {
        /// <summary>
        /// Shared application state: the router address and admin credentials are read from
        /// RouterDetails, and this class writes capability flags, model and firmware text back into
        /// it.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Created in Init with a cookie container, so cookies set by the router are kept and sent
        /// again on every later request made through this client.
        /// </summary>
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Session id scraped by LoginPost from the page returned after a successful login; it is
        /// reset to empty at the start of each login post and appended to almost every URL or form
        /// field afterwards.
        /// </summary>
        private string sid;
        /// <summary>
        /// Script language value scraped by LoginPost; the login counts as successful if either
        /// this or sid was found in the response.
        /// </summary>
        private string language;

        public List<string> TimedAccessExtensionTickets { get; set; }

        private FritzDeviceDetails FritzDevices { get; set; }
        /// <summary>
        /// Rebuilt from scratch by every DoRestrictions call; MacFilterUpdateDevice posts one
        /// profile field per entry of this list.
        /// </summary>
        private List<DeviceDetails> RestrictionsAppliedDeviceList { get; set; }
        private List<DeviceDetails> KnownDeviceList { get; set; }
        /// <summary>
        /// Replaced on each DoScheduleGet call by the router's custom profiles, then filled with
        /// one grid string per day by GetDetailedScheduleInfo.
        /// </summary>
        public List<Schedule> CurrentSchedules { get; set; }
        /// <summary>
        /// Reset to a new list at the start of each bitrate snapshot, so a failed request returns
        /// an empty list rather than the previous data.
        /// </summary>
        private List<InternetUsDsBpsStats> FritzIInternetStats { get; set; }

        #region consts vars
        /// <summary>
        /// Internal ids of the four built-in access profiles; DoRestrictions, GetTopLevelSchedules
        /// and GetDetailedScheduleInfo treat any other profile id as a custom schedule.
        /// </summary>
        private readonly string _InternalNameBlockedProfile = "filtprof4";
        private readonly string _InternalNameStandardProfile = "filtprof1";
        private readonly string _InternalNameGuestProfile = "filtprof2";
        private readonly string _InternalNameUnrestrictedProfile = "filtprof3";
        #endregion //consts vars

        /// <summary>
        /// Init builds the HTTP client from AppData.RouterDetails.IpAddress, so the address must be
        /// set before this constructor runs.
        /// </summary>
        public Router052(AppData appData)
        {
            AppData = appData;
            AppData.RouterDetails.IsRebootAvailable = true;
            Init();
        }

        #region basic setup

        private void Init()
        {
            AppData.RouterDetails.Operator = "Fritz!Box";

            #region RouterDetails init
            // These flags tell the rest of the application which features this driver supports and
            // how it schedules, for example at most 32 custom schedules applied daily on the
            // router itself.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.IsGuestWiFiHotSpotAndPrivateAvailable = false;
            AppData.RouterDetails.IsGuestWiFiSsidNameConfigurable = true;
            AppData.RouterDetails.IsInternetStatsAvailable = true;
            AppData.RouterDetails.IsBlockAppsAvailable = true;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = true;
            AppData.RouterDetails.IsTimeExtendTokenAvailable = false;
            AppData.RouterDetails.IsWebFilterAvailable = true;
            AppData.RouterDetails.IsScheduleDayTimeBudgetAvailable = false;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Fifteen;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 32;
            #endregion //RouterDetails init

            // Every path below is relative to this base address over plain http, so requests use
            // the address that was in RouterDetails when Init ran.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            // Starts empty so that members reading the restriction list before the first
            // DoRestrictions call see no devices instead of null.
            RestrictionsAppliedDeviceList = new List<DeviceDetails>();
            FritzDevices = new FritzDeviceDetails();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        public InitialLoginResult InitialLogin()
        {
            // A root page that already shows the menu means the admin pages open without a
            // password, so no credentials are asked for.
            if (IsNoPasswordSet())
            {
                return InitialLoginResult.Success;
            }
            FritzLoginInfo loginResult = LoginGet();
            // When the login page has no hidden username field the router wants a user name typed
            // in, so the user is asked for both fields and the password is cleared.
            if (loginResult.showUser)
            {
                AppData.RouterDetails.AdminUsername = loginResult.username;
                AppData.RouterDetails.AdminPassword = "";
                return InitialLoginResult.RequireUsernamePassword;
            }

            // With a hidden username field only a password is needed; the user name is fixed to
            // "admin" and the password cleared for the user to fill in.
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "";

            return InitialLoginResult.RequirePassword;
        }

        private static string ByteArrayToString(byte[] ba)
        {
            // Each byte becomes two lowercase hex digits, so { 0x0A, 0xFF } becomes "0aff" and an
            // empty array gives "".
            var hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }
        #endregion //basic setup

        #region sessions, login, logout

        /// <summary>
        /// Gets basic info about connection and authentication methods for login ready step
        /// </summary>
        private FritzLoginInfo LoginGet()
        {
            // Reads the root page to decide whether a username field is needed, then reads
            // logincheck.lua and takes the challenge from its "g_challenge =" line; the challenge
            // stays unset if either request fails.
            var request = new RestRequest("/", Method.GET, DataFormat.Json);
            var response = Client.Execute(request);
            FritzLoginInfo loginResult = new FritzLoginInfo();
            // A hidden username input means the user name is not shown to the user, so showUser is
            // false; any other page, including an error page, sets it to true.
            if (response.Content.Contains("<input type=\"hidden\" id=\"username\""))
            {
                loginResult.showUser = false;
            }
            else
            {
                loginResult.showUser = true;
            }
            // The challenge is only requested after the root page answered OK; otherwise the
            // result carries no challenge and LoginPost falls back to IsNoPasswordSet.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                request = new RestRequest("/logincheck.lua", Method.GET, DataFormat.Json);
                response = Client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (var reader = new StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Contains("g_challenge ="))
                            {
                                // The challenge is the text between the first pair of double
                                // quotes: g_challenge = "a1b2c3"; yields a1b2c3, and a later
                                // matching line overwrites an earlier one.
                                loginResult.challenge = line.Split('"')[1];
                            }
                        }
                    }
                }
            }
            return loginResult;
        }

        private string makeDots(string password)
        {
            // Characters above 0xFF are replaced by a dot and all others are kept, so "ab"
            // followed by the euro sign (0x20AC) becomes "ab."; an empty password gives an empty
            // string.
            var passwordAsDots = "";
            //password to dots             16bit chars ( .. often namely html quoting)
            for (int i = 0; i < password.Length; i++)
            {
                if (0xff < password[i]) // chars which not fit in 1 byte (8bit)
                {
                    passwordAsDots += ".";
                }
                else
                {
                    passwordAsDots += password[i].ToString();
                }
            }
            return passwordAsDots;
        }

        private bool IsNoPasswordSet()
        {
            var request = new RestRequest("/", Method.GET, DataFormat.Json);
            var response = Client.Execute(request);
            // The menu navigation element only appears on a page shown after login, so finding it
            // on the root page means no password is set.
            if (response.Content.Contains("nav id=\"menuBox"))
            {
                return true;
            }
            return false;
        }

        private bool LoginPost()
        {
            FritzLoginInfo login = LoginGet();
            // No challenge means the login page was not offered; the post then succeeds only if
            // the admin pages are already open without a password.
            if (string.IsNullOrEmpty(login.challenge))
            {
                return IsNoPasswordSet();
            }
            // The response is the challenge, a dash and the hex digest from MD5Fb of
            // "challenge-password": challenge "c0ffee" and password "pw" hash "c0ffee-pw" and send
            // "c0ffee-" plus that digest.
            var newResponse = makeDots(AppData.RouterDetails.AdminPassword);
            var responseString = login.challenge + "-" + newResponse;

            MD5Fb crypto = new MD5Fb();
            var hash = login.challenge + "-" + crypto.hex(responseString);

            var request = new RestRequest("/login.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.lua");
            request.AddParameter("response", hash);
            request.AddParameter("page", login.lastPage);
            // The username field is always sent, but it only carries the stored admin name when
            // the login page asked for one; otherwise it is empty.
            if (login.showUser)
            {
                request.AddParameter("username", AppData.RouterDetails.AdminUsername);
            }
            else
            {
                request.AddParameter("username", "");
            }

            var response = Client.Execute(request);
            // A non-OK status is a failed login; sid and language keep whatever values they held
            // before this call.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // A page that still contains the login form means the router rejected the credentials
            // and showed the form again.
            if (response.Content.Contains("action=\"/login.lua\""))
            {
                return false;
            }
            // Both values are cleared before parsing so a session id from an earlier login is
            // never reused after this post.
            language = "";
            sid = "";
            if (response.Content.Contains("menu"))
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("lang="))
                        {
                            // The language is what remains of the popup script tag after removing
                            // its fixed prefix and suffix, for example src="/js/popup.js?lang=en"
                            // gives en.
                            language = line.Replace("<script type=\"text/javascript\" src=\"/js/popup.js?lang=", "").Replace("\"></script>", "");
                        }
                        if (line.Contains("<li><a href=\"/internet/inetstat_monitor.lua?"))
                        {
                            // The session id is cut from the monitor menu link: after removing the
                            // prefix, sid=abc123">Online-Monitor splits on the quote and keeps
                            // abc123.
                            var sidtemp = line.Replace("<li><a href=\"/internet/inetstat_monitor.lua?sid=", "");
                            sid = sidtemp.Split('"')[0];
                        }
                    }
                }

                // Either value being found counts as a logged-in page; the product table is then
                // read into RouterDetails before reporting success.
                if (!string.IsNullOrEmpty(sid) || !string.IsNullOrEmpty(language))
                {
                    UpdateSummaryInfo(response.Content);
                    return true;
                }
                return false;
            }
            return false;
        }

        private void UpdateSummaryInfo(string contents)
        {
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(contents);

                // Takes the last table with id tProdukt, its first row and that row's cells: cell
                // 0 becomes the model and cell 1 the firmware version. Any missing table, row or
                // cell throws, the exception is swallowed and the earlier values stay.
                var td = doc.DocumentNode.Descendants("table")
                    .Where(input => input.GetAttributeValue("id", "") == "tProdukt").LastOrDefault().Descendants("tr").FirstOrDefault().Descendants("td").ToArray();
                AppData.RouterDetails.Model = td[0].InnerText;
                AppData.RouterDetails.FwVersion = td[1].InnerText;
            }
            catch (Exception) { }
        }

        private void refreshLogin()
        {
            // Logout runs first because it uses the current sid, which Login then replaces with a
            // new one.
            Logout();
            Login();
        }

        /// <summary>
        /// Initiates the session with the router into an operable state
        /// </summary>
        /// <returns>Returns login result (success/fail)</returns>
        public LoginResult Login() //complete
        {
            // Any LoginPost failure, whether network, status or rejected credentials, is reported
            // as a credential mismatch.
            if (LoginPost())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Closes session with the router.
        /// </summary>
        public void Logout()//complete
        {
            // Ends the session by requesting the home page with logout=1 and the current sid; the
            // response is not checked and sid is left unchanged.
            var request = new RestRequest("/home/home.lua?sid=" + sid + "&logout=1", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/home/home.lua?sid=" + sid);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            var responseStatus = response.StatusCode;
        }

        #endregion //sessions, login, logout

        #region general

        public string GetRouterFormattedDeviceName(string deviceName) //complete
        {
            // Applies the same name cleanup as DeviceNameFormat so callers can store names in the
            // form this driver produces.
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        public void SyncSetupWizardComplete()
        {
            // New devices are added to AppData before reading restrictions because DoRestrictions
            // finds each restricted device's MAC by matching its name against
            // AppData.AllKnownDevices.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // RouterVersionInfo only calls GetSummaryInfo, which returns a constant, so this sync
            // makes no request; model and firmware are filled in during LoginPost instead.
            RouterVersionInfo();
        }
        #endregion //general

        #region dataMinding

        #region MacFiltering

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Blocking on this router goes through the per-device access profiles in
            // MacFilterUpdateDevice; the MAC-filter members here report Deny and the setters do
            // nothing.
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
        #endregion

        #region Devices

        private string DeviceNameFormat(string deviceName) //complete
        {
            // Spaces become hyphens and the listed punctuation is removed, so "Kid's iPad (2)"
            // becomes "Kid's-iPad-(2)" and then "Kids-iPad-2"; hyphens and underscores pass
            // through.
            deviceName = deviceName.Replace(" ", "-");
            return new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        public List<DeviceDetails> ScanForNewDevices() //complete
        {
            // Fetches the full device list from the router and returns whatever
            // AppData.AllKnownDevicesAddAnyNewDevices gives back after merging it into the known
            // devices.
            List<DeviceDetails> newDevices = getAllDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(newDevices, true);
        }

        private List<DeviceDetails> getAllDevices()
        {
            List<DeviceDetails> allDevices;
            allDevices = GetDevicesAll();

            return allDevices;
        }

        public List<DeviceDetails> ConnectedDevices() //complete
        {
            return getConnectedDevices();
        }

        private List<DeviceDetails> getConnectedDevices()
        {
            // Downloads the full device list on every call and keeps only entries whose active
            // flag was "1".
            return GetDevicesAll().Where(m => m.Connected == true).ToList();
        }

        private List<DeviceDetails> GetDevicesAll()
        {
            List<DeviceDetails> networkDevices = new List<DeviceDetails>();

            // The device page embeds the device table as script data; GetDevicesAll reads it in
            // two passes, first cutting out the device block and then parsing its key/value lines.
            var request = new RestRequest("/net/network_user_devices.lua?sid=" + sid, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/home/home.lua?sid=" + sid);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return networkDevices;
            }

            var responseText = "";

            using (var reader = new StringReader(response.Content))
            {
                string line;
                bool startDevices = false;
                while ((line = reader.ReadLine()) != null)
                {
                    // The start marker sets the flag before the line is tested for copying, so the
                    // marker line itself is kept in responseText.
                    if (line.Contains("[\"landevice:settings/landevice/list(name,ip,mac"))
                    {
                        startDevices = true;
                    }

                    // The first line mentioning landevice0 ends the block and is not copied; if
                    // the start marker never appears, responseText stays empty and an empty list
                    // is returned.
                    if (line.Contains("landevice:settings/landevice0"))
                    {
                        startDevices = false;
                        break;
                    }

                    if (startDevices)
                    {
                        responseText += line + Environment.NewLine;
                    }
                }
            }

            using (var reader = new StringReader(responseText))
            {
                string line;
                DeviceDetails device = new DeviceDetails();
                while ((line = reader.ReadLine()) != null)
                {
                    // A line containing "= {" opens a new device record, dropping any fields
                    // parsed since the previous record was stored.
                    if (line.Contains("= {"))
                    {
                        device = new DeviceDetails();
                    }

                    // A device is stored only when a line contains "},", so a record closed
                    // without that comma is not added.
                    if (line.Contains("},"))
                    {
                        networkDevices.Add(device);
                    }

                    if (line.Contains("[\"UID\"]"))
                    {
                        // Values are the fourth quote-separated piece: ["UID"] = "abc", splits
                        // into [, UID, ] = , abc, so index 3 is abc.
                        device.VmStorageSegment = line.Split('"')[3];
                    }

                    if (line.Contains("[\"active\"]"))
                    {
                        device.Connected = line.Split('"')[3] == "1";// true false
                    }
                    if (line.Contains("[\"ethernet\"]"))
                    {
                        device.WireType = line.Split('"')[3] == "1" ? WireType.Wired : WireType.Wireless;// true false
                    }
                    if (line.Contains("[\"guest\"]"))
                    {
                        device.Guest = line.Split('"')[3] == "1";// true false
                    }
                    if (line.Contains("[\"ip\"]"))
                    {
                        device.DeviceIpAddress = line.Split('"')[3];
                    }

                    if (line.Contains("[\"ipv6_ifid\"]"))
                    {
                        device.DeviceIpV6Address = line.Split('"')[3];
                    }

                    if (line.Contains("[\"mac\"]"))
                    {
                        // An empty MAC value is replaced by an all-zero address so later MAC
                        // comparisons never see an empty string.
                        device.MacAddress = string.IsNullOrEmpty(line.Split('"')[3]) ? "00:00:00:00:00:00" : line.Split('"')[3];
                    }

                    if (line.Contains("[\"name\"]"))
                    {
                        device.DeviceName = line.Split('"')[3];
                    }
                }
            }
            return networkDevices;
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

        #endregion //MacFiltering

        #region RouterOnlineStatus

        public RouterStatus RouterStatusUpdate()
        {
            // RouterStatusUpdate, RouterOnlineStatus and GetOnlineStatus all end in
            // GetSummaryInfo, so they report Online without contacting the router.
            return GetSummaryInfo();
        }

        public RouterStatus RouterOnlineStatus() //complete
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus() //complete
        {
            return GetSummaryInfo();
        }

        public void RouterVersionInfo() //complete
        {
            GetSummaryInfo();
        }
        #endregion //RouterOnlineStatus

        #region WirelessNetworks

        private RouterStatus GetSummaryInfo()
        {
            // Returns a constant; no request is made here.
            return RouterStatus.Online;
        }

        public List<WirelessNetwork> GetWirelessNetworks() //complete
        {
            // Holds zero or one primary network, depending on whether the settings page loaded,
            // followed by exactly one guest entry, which is an empty WirelessNetwork when the
            // guest page could not be read.
            List<WirelessNetwork> allNetWorks = new List<WirelessNetwork>();
            allNetWorks.AddRange(GetWirelessPrimary());
            allNetWorks.Add(GetGuestNetwork());
            return allNetWorks;
        }

        private List<WirelessNetwork> GetWirelessPrimary() //complete
        {
            // The single pre-shared key is copied onto every network from
            // GetWirelessPrimaryDetails; if the key page fails the passphrase is "", and if it
            // lacks the pskvalue input it is null.
            var password = GetWirelessKey();
            var networks = GetWirelessPrimaryDetails();
            for (int i = 0; i < networks.Count; i++)
            {
                networks[i].Passphrase = password;
            }
            return networks;
        }

        private string GetWirelessKey() //complete
        {
            var request = new RestRequest("/wlan/encrypt.lua?sid=" + sid, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wlan/wlan_settings.lua?sid=" + sid);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                // Takes the value attribute of the first input named pskvalue; null when there is
                // no such input.
                return doc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("name", "") == "pskvalue")
                    .Select(input => input.Attributes["value"].Value)
                    .FirstOrDefault();
            }
            return "";
        }

        private List<WirelessNetwork> GetWirelessPrimaryDetails()
        {
            var networks = new List<WirelessNetwork>();
            var request = new RestRequest("/wlan/wlan_settings.lua?sid=" + sid, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wlan/encrypt.lua?sid=" + sid);

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                // The SSID is the value of the first input named SSID, or null when the page has
                // none; the list returned holds this single network.
                var ssid = doc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("name", "") == "SSID")
                    .Select(input => input.Attributes["value"].Value)
                    .FirstOrDefault();

                var wn = new WirelessNetwork()
                {
                    Ssid = ssid,
                    SsidBroadcast = true,//API does not return which wifi channel(s) is set
                    Enabled = true,
                    Name = "Primary WiFi",
                    Security = "",
                    WirelessNetworkType = WirelessNetworkType.Primary
                };
                return new List<WirelessNetwork> { wn };
            }
            return networks;
        }

        public WirelessNetwork GetGuestNetwork()
        {
            // Reads the guest access page and builds one Guest network from its form: security
            // level, active checkbox, key and SSID.
            var request = new RestRequest("/wlan/guest_access.lua?sid=" + sid, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wlan/guest_access.lua?sid=" + sid);

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var encryptLevel = "";
                    // The security code depends on which option text is selected: a WPA2 option
                    // gives "3", a plain WPA option ("WPA" followed by a space) gives "4", and
                    // anything else "5". SetGuestWiFi posts this code back as sec_mode.
                    if (response.Content.Contains("selected=\"selected\">WPA2"))
                    {
                        encryptLevel = "3";
                    }
                    else if (response.Content.Contains("selected=\"selected\">WPA "))
                    {
                        encryptLevel = "4";
                    }
                    else
                    {
                        encryptLevel = "5";
                    }

                    var doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(response.Content);
                    // The guest network counts as enabled when the activate_guest_access input's
                    // HTML contains "checked"; a missing input throws, and the catch below then
                    // yields an empty network.
                    var isActive = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "activate_guest_access").FirstOrDefault()
                        .OuterHtml.Contains("checked");

                    var passphrase = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "wpa_key")
                        .Select(input => input.Attributes["value"].Value)
                        .FirstOrDefault();
                    var ssid = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "guest_ssid")
                        .Select(input => input.Attributes["value"].Value)
                        .FirstOrDefault();

                    return new WirelessNetwork()
                    {
                        Passphrase = passphrase,
                        Ssid = ssid,
                        SsidBroadcast = true,
                        Enabled = isActive,
                        Name = "Guest WiFi",
                        Security = encryptLevel,
                        WirelessNetworkType = WirelessNetworkType.Guest
                    };
                }
                catch (Exception) { }
            }
            // Reached on a non-OK status or any parse exception; callers such as SetGuestWiFi then
            // see null Passphrase and Ssid.
            return new WirelessNetwork();
        }

        #endregion //WirelessNetworks

        #region BlockDevicesAndServices
        /// <summary>
        /// Gets MAC Addresses of devices restricted their access to internet/wifi only
        /// </summary>
        /// <returns>Returns the list of restricted devices</returns>
        public List<DeviceDetails> Restrictions()//complete
        {
            // Rebuilds RestrictionsAppliedDeviceList from the router's device-to-profile page and
            // returns it.
            return DoRestrictions();
        }

        private List<DeviceDetails> DoRestrictions()
        {
            // Schedules are loaded first so that devices on a custom profile can be linked to
            // their Schedule object by profile id.
            List<Schedule> schedules = DoScheduleGet();
            RestrictionsAppliedDeviceList = new List<DeviceDetails>();

            var request = new RestRequest("/internet/kids_userlist.lua?sid=" + sid, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/internet_settings.lua?sid=" + sid);

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);
                var sidNew = doc.DocumentNode.Descendants("input")
                    .Where(input => input.GetAttributeValue("name", "") == "sid")
                    .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                //Add Devices Restricted below
                foreach (var line in doc.DocumentNode.Descendants("table").Where(input => input.OuterHtml.Contains("filtprof1")).LastOrDefault().Descendants("tr"))
                {
                    // Only rows with at least five cells are device rows; cell 0 holds the name
                    // and cell 4 holds the edit button, whose value and id carry the profile and
                    // row ids.
                    var lines = line.Descendants("td").ToArray();
                    if (lines.Count() >= 5)
                    {
                        var restrictedDevice = new DeviceDetails();
                        restrictedDevice.DeviceName = lines[0].InnerText.Replace("\n", "");
                        restrictedDevice.DefaultFilterProfile = lines[1].InnerText.Replace("\n", "");
                        string buttonLines = lines[4].OuterHtml;
                        var doc2 = new HtmlAgilityPack.HtmlDocument();
                        doc2.LoadHtml(buttonLines);

                        var defaultProfileList = doc2.DocumentNode.Descendants("button")
                            .Where(input => input.GetAttributeValue("name", "") == "edit")
                            .Select(input => input.Attributes["value"].Value);

                        restrictedDevice.DefaultFilterProfile = defaultProfileList.FirstOrDefault();

                        var fritzAccessProfileId = doc2.DocumentNode.Descendants("button")
                            .Where(input => input.GetAttributeValue("name", "") == "edit")
                            .Select(input => input.Attributes["id"].Value);

                        // The row id is the edit button's id without its prefix, "uiEdit:abc"
                        // giving "abc"; MacFilterUpdateDevice later posts it as "profile:abc".
                        restrictedDevice.VmStorageSegment = fritzAccessProfileId.FirstOrDefault().Replace("uiEdit:", "");

                        //Work out which state the device in and apply attributes and device grouping

                        if (restrictedDevice.DefaultFilterProfile == _InternalNameBlockedProfile)
                        {
                            // The built-in blocked profile marks the device as blocked.
                            restrictedDevice.Blocked = true;
                            restrictedDevice.RestrictMode = RestrictMode.Block;
                        }
                        else if (restrictedDevice.DefaultFilterProfile == _InternalNameStandardProfile || restrictedDevice.DefaultFilterProfile == _InternalNameGuestProfile || restrictedDevice.DefaultFilterProfile == _InternalNameUnrestrictedProfile)
                        {
                            // The standard, guest and unrestricted built-in profiles all count as
                            // no restriction.
                            restrictedDevice.Blocked = false;
                            restrictedDevice.RestrictMode = RestrictMode.Unrestrict;
                        }
                        else //Time restricted schedule
                        {
                            // Any other profile id is a custom schedule; ScheduleAssigned gets a
                            // copy of the matching schedule, or keeps its prior value when no
                            // schedule has that id.
                            restrictedDevice.Blocked = false;

                            restrictedDevice.RestrictMode = RestrictMode.Schedule;
                            var foundSchedule = schedules.Find(m => m.NameInternal == restrictedDevice.DefaultFilterProfile);

                            if (foundSchedule != null)
                            {
                                restrictedDevice.ScheduleAssigned = new Schedule(foundSchedule);
                            }
                        }

                        try
                        {
                            // The MAC comes from the first known device whose name matches
                            // case-insensitively; with no match the lookup throws, the catch skips
                            // it, and the device is left out of the list.
                            restrictedDevice.MacAddress = AppData.AllKnownDevices.FirstOrDefault(m => m.DeviceName.ToUpper() == restrictedDevice.DeviceName.ToUpper()).MacAddress;
                            RestrictionsAppliedDeviceList.Add(restrictedDevice);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return RestrictionsAppliedDeviceList;
        }

        private void MacFilterUpdateDevice(DeviceDetails changeDevice, RestrictMode restrictMode) //devices
        {
            // Re-reads the whole device-to-profile table, then posts one profile field per row so
            // the single apply carries the full table, changing only the row whose name matches
            // changeDevice.
            DoRestrictions();
            var request = new RestRequest("/internet/kids_userlist.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_userlist.lua?sid=" + sid);
            request.AddParameter("sid", sid);
            // With rows A (row id 1, filtprof1) and B (row id 2, filtprof4), blocking A posts
            // profile:1=filtprof4 and profile:2=filtprof4; if no row name matches changeDevice,
            // every row is posted unchanged.
            foreach (var ent in RestrictionsAppliedDeviceList)
            {
                if (ent.DeviceName.ToUpper() == changeDevice.DeviceName.ToUpper())
                {
                    switch (restrictMode)
                    {
                        case RestrictMode.Block:
                            request.AddParameter("profile:" + ent.VmStorageSegment, _InternalNameBlockedProfile);
                            break;

                        case RestrictMode.Schedule:
                            // The schedule mode needs changeDevice.ScheduleAssigned set to a
                            // schedule whose NameInternal is the router's profile id.
                            request.AddParameter("profile:" + ent.VmStorageSegment, changeDevice.ScheduleAssigned.NameInternal);
                            break;

                        case RestrictMode.Unrestrict:
                            request.AddParameter("profile:" + ent.VmStorageSegment, _InternalNameStandardProfile);
                            break;
                    }
                }
                else
                {
                    request.AddParameter("profile:" + ent.VmStorageSegment, ent.DefaultFilterProfile);
                }
            }
            // The empty apply field is sent to save the table; the response status is read but not
            // checked, so callers get no failure signal.
            request.AddParameter("apply", "");
            var response = Client.Execute(request);
            var responseStatus = response.StatusCode;
        }

        public void BlockAll(bool block)//complete
        {
        }

        public bool IsBlockAllEnabled() //complete
        {
            return false;//firewall all blocked?
        }

        public void BlockDevice(DeviceDetails device, bool block)
        {
            // Blocking sets the built-in blocked profile; unblocking restores the device's
            // schedule when its assigned schedule is enabled, otherwise the standard profile.
            if (block)
            {
                MacFilterUpdateDevice(device, RestrictMode.Block);
            }
            else//unblock
            {
                // device.ScheduleAssigned must not be null when unblocking, because its Enabled
                // flag is read to choose between Schedule and Unrestrict.
                if (device.ScheduleAssigned.Enabled)
                {
                    MacFilterUpdateDevice(device, RestrictMode.Schedule);
                }
                else
                {
                    MacFilterUpdateDevice(device, RestrictMode.Unrestrict);
                }
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)//complete
        {
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)//complete
        {
            // DoRestrict and the list overload below both go through MacFilterUpdateDevice, which
            // re-reads the table before each post.
            DoRestrict(blockDevice, restrictMode);
        }

        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(device, restrictMode);
        }

        public void Restrict(List<DeviceDetails> restrictDevices, RestrictMode restrictMode)//complete
        {
            // Each device costs a full re-read of schedules and restrictions plus one post, so
            // changing n devices makes n rounds of requests.
            foreach (var device in restrictDevices)
            {
                MacFilterUpdateDevice(device, restrictMode);
            }
        }

        public void RestrictionsRemoveAll()
        {
            throw new NotImplementedException();
        }

        #endregion //BlockDevicesAndServices

        #region RouterControl

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Username and Password then press Return\nIf 'admin' is set as username, enter the Fritz!Box factory password found at base of router,\nOtherwise enter your custom username and password you have setup.NOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Reboots the router
        /// </summary>
        /// <returns>returns result (true for success false for failed)</returns>
        public bool Reboot() //complete
        {
            // Posts the reboot form, then polls reboot.lua once; both response statuses are read
            // but not used for the return value.
            var request = new RestRequest("/system/reboot.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/system/reboot.lua?sid=" + sid);
            request.AddParameter("sid", sid);
            request.AddParameter("reboot", "");
            var response = Client.Execute(request);
            var result = response.StatusCode;

            // Milliseconds since the Unix epoch with the fraction cut off, for example 12345.678
            // becoming "12345", used to make the poll URL unique.
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            string timestamp = t.TotalMilliseconds.ToString().Split('.')[0];
            // The query key is "t" plus the timestamp, giving t12345=nocache, so each poll URL
            // differs from the previous one.
            request = new RestRequest("/reboot.lua?sid=" + sid + "&ajax=1&no_sidrenew=1&xhr=1&t" + timestamp + "=nocache", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            response = Client.Execute(request);
            result = response.StatusCode;
            return true;
        }


        #endregion //RouterControl

        #region DHCP

        public List<DeviceDetails> GetAddressReservation() //not implemented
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
        #endregion //DHCP

        #region GuestWifi

        public bool IsGuestWifiEnabled()
        {
            // Each call downloads and parses the guest access page again.
            return GetGuestNetwork().Enabled;
        }

        public bool SetGuestWiFi(bool enable)
        {
            // The current guest SSID, security code and key are read first and posted back
            // unchanged, so enabling keeps the existing settings; a blank key stops with an
            // exception before anything is sent.
            WirelessNetwork thisGuestNetwork = GetGuestNetwork();
            if (string.IsNullOrWhiteSpace(thisGuestNetwork.Passphrase))
            {
                throw new Exception("Need to prompt for password! and set WPA2...");
            }

            var request = new RestRequest("/wlan/guest_access.lua?sid=" + sid, Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            // The first post asks the page to validate the change before the second post applies
            // it.
            request.AddParameter("xhr", 1);
            request.AddParameter("autoupdate", "on");
            request.AddParameter("validate", "apply");

            // Disabling sends only the print field and no activate_guest_access field, the way an
            // unchecked HTML checkbox is left out of a form submission.
            if (!enable)
            {
                request.AddParameter("print", "");
            }
            else
            {
                request.AddParameter("activate_guest_access", "on");
                request.AddParameter("guest_ssid", thisGuestNetwork.Ssid);
                request.AddParameter("sec_mode", thisGuestNetwork.Security);
                request.AddParameter("wpa_key", thisGuestNetwork.Passphrase);
                request.AddParameter("portal_redirect_url", "");
            }
            var response = Client.Execute(request);
            var responseStatus = response.StatusCode;

            // The second post applies the change; enabling repeats the guest fields and adds
            // group_access, while disabling again leaves activate_guest_access out.
            request = new RestRequest("/wlan/guest_access.lua?sid=" + sid, Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wlan/guest_access.lua?sid=" + sid);

            request.AddParameter("autoupdate", "on");
            request.AddParameter("apply", "");

            if (enable)
            {
                request.AddParameter("activate_guest_access", "on");
                request.AddParameter("guest_ssid", thisGuestNetwork.Ssid);
                request.AddParameter("sec_mode", thisGuestNetwork.Security);
                request.AddParameter("wpa_key", thisGuestNetwork.Passphrase);
                request.AddParameter("group_access", "on");
            }
            var response2 = Client.Execute(request);
            var responseStatus2 = response2.StatusCode;

            // Only the status of the applying post decides the result; the validation post's
            // status is ignored.
            if (response2.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            return false;
        }

        #endregion //GuestWifi

        #region Logs

        public List<List<string>> GetEventLog()
        {
            return GetEventLogs();
        }
        #endregion //Logs

        #region ParentalControl
        public List<UrlService> GetKnownServiceBlacklist() //Not implemented
        {
            return new List<UrlService>();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            return false;
        }

        public List<string> GetServiceBlacklist()
        {
            List<string> urlBlackList = new List<string>();

            // Reads the black URL list page; the list is the text of the last textarea with id
            // uiUrllist.
            var request = new RestRequest("/internet/kids_urllist.lua?sid=" + sid + "&listtype=black", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/trafficappl.lua?sid=" + sid);

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                // The textarea text is split on newlines and blank lines are dropped, so
                // "a.com\n\nb.com\n" gives ["a.com", "b.com"]; the page must contain that textarea
                // or the chained calls throw.
                urlBlackList = doc.DocumentNode.Descendants("textarea")
                    .Where(input => input.GetAttributeValue("id", "") == "uiUrllist")
                    .Select(input => input.InnerText).LastOrDefault().Split('\n').ToList();

                urlBlackList = urlBlackList.Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                return urlBlackList;
            }
            return urlBlackList;
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            var request = new RestRequest("/internet/kids_urllist.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            // The whole list is sent in one urllist field joined by the platform newline; an empty
            // list sends an empty string.
            string thisBlackList = string.Join(Environment.NewLine, blackList);

            request.AddParameter("urllist", thisBlackList);
            request.AddParameter("sid", sid);
            request.AddParameter("listtype", "black");
            request.AddParameter("apply", "");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            return false;
        }

        #endregion //ParentalControl

        #region Scheduler
        public bool ScheduleCreate(Schedule schedule)
        {
            // Creates a custom profile in two posts, validation then apply with timer items, then
            // looks the new profile up by display name to learn its internal id.
            var timerControl = ScheduleSetGridGetPeriods(schedule);

            var request = new RestRequest("/internet/kids_profileedit.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_profileedit.lua?sid=" + sid + "&edit=&back_to_page=/internet/kids_profilelist.lua");

            // The first post carries validate=apply and xhr=1 but no timer items.
            request.AddParameter("sid", sid);
            request.AddParameter("back_to_page", "/internet/kids_profilelist.lua");
            request.AddParameter("edit", "");
            request.AddParameter("name", schedule.Name);
            request.AddParameter("time", "limited");
            request.AddParameter("budget", "unlimited");
            request.AddParameter("disallow_guest", "on");
            request.AddParameter("validate", "apply");
            request.AddParameter("xhr", 1);

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            request = new RestRequest("/internet/kids_profileedit.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_profileedit.lua?sid=" + sid + "&edit=&back_to_page=/internet/kids_profilelist.lua");

            request.AddParameter("sid", sid);
            request.AddParameter("back_to_page", "/internet/kids_profilelist.lua");
            request.AddParameter("edit", "");
            request.AddParameter("name", schedule.Name);
            request.AddParameter("time", "limited");
            request.AddParameter("budget", "unlimited");
            request.AddParameter("disallow_guest", "on");
            request.AddParameter("apply", "");

            // Each timer item is "start;access;days", for example timer_item_1 = "0700;1;1" for a
            // period starting at 07:00 on the day with value 1; items keep the order
            // ScheduleSetGridGetPeriods produced.
            for (int i = 0; i < timerControl.Count(); i++)
            {
                request.AddParameter(string.Format("timer_item_{0}", i), string.Format("{0};{1};{2}", timerControl[i].Time0000, timerControl[i].Access, timerControl[i].Days));
            }

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            //should modify schedule with profile name
            var modifySchedule = GetTopLevelSchedules().Find(m => m.Name == schedule.Name);
            // The lookup is by display name, so with two profiles of the same name the first one
            // listed is used; if none is found the schedule in AppData is left unchanged.
            if (modifySchedule == null)
            {
                return false;
            }

            // The schedule must already be in AppData.Schedules under the same name; FindIndex
            // returns -1 otherwise and the indexer throws.
            int appDataScheduleLocation = AppData.Schedules.FindIndex(m => m.Name == schedule.Name);
            AppData.Schedules[appDataScheduleLocation].NameInternal = modifySchedule.NameInternal;
            AppData.Schedules[appDataScheduleLocation].Enabled = true;
            return true;
        }

        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            return DoSchedulesPerDeviceSet(devices, schedule);
        }

        public bool DoSchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            // Each device is first moved to the standard profile, then onto the schedule only when
            // schedule.Enabled is true, so a disabled schedule leaves its devices unrestricted.
            foreach (var device in devices)
            {
                MacFilterUpdateDevice(device, RestrictMode.Unrestrict);
                if (schedule.Enabled)
                {
                    device.ScheduleAssigned = schedule;
                    MacFilterUpdateDevice(device, RestrictMode.Schedule);
                }
            }
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulesPerDeviceGet();
        }

        public List<DeviceDetails> DoSchedulesPerDeviceGet()
        {
            // Refreshes the restriction list from the router, then keeps only devices whose
            // profile is a custom schedule.
            DoRestrictions();
            return RestrictionsAppliedDeviceList
                .FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            // Deletes the profile by its internal id; only the HTTP status is checked, and AppData
            // is not changed.
            var request = new RestRequest("/internet/kids_profilelist.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_profilelist.lua?sid=" + sid);
            request.AddParameter("sid", sid);
            request.AddParameter("delete", schedule.NameInternal);

            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            return false;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            // Updates a profile in three posts: open it for editing on the list page, validate the
            // edit form, then apply name and timer items through data.lua; any non-OK status stops
            // with false.
            var request = new RestRequest("/internet/kids_profilelist.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_profilelist.lua?sid=" + sid);

            request.AddParameter("sid", sid);
            request.AddParameter("edit", schedule.NameInternal);

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            request = new RestRequest("/internet/kids_profileedit.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_profileedit.lua?sid=" + sid + "&edit=" + schedule.NameInternal + "&back_to_page=/internet/kids_profilelist.lua");

            request.AddParameter("sid", sid);
            request.AddParameter("back_to_page", "/internet/kids_profilelist.lua");
            request.AddParameter("edit", schedule.NameInternal);
            request.AddParameter("name", schedule.Name);
            request.AddParameter("time", "limited");
            request.AddParameter("budget", "unlimited");
            request.AddParameter("disallow_guest", "on");
            request.AddParameter("validate", "apply");
            request.AddParameter("xhr", 1);

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            //Send Order based - same as order received from API... priority gets a little bit unreliable after this order...
            List<FritzSetPeriod> timerControl = ScheduleSetGridGetPeriods(schedule);

            // The final apply goes to data.lua with the same fields as the edit form plus the
            // timer items from the schedule's day grids.
            request = new RestRequest("/data.lua", Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            request.AddParameter("sid", sid);
            request.AddParameter("back_to_page", "/internet/kids_profilelist.lua");
            request.AddParameter("edit", schedule.NameInternal);
            request.AddParameter("name", schedule.Name);
            request.AddParameter("time", "limited");
            request.AddParameter("budget", "unlimited");
            request.AddParameter("disallow_guest", "on");
            request.AddParameter("apply", "");

            for (int i = 0; i < timerControl.Count(); i++)
            {
                request.AddParameter(string.Format("timer_item_{0}", i), string.Format("{0};{1};{2}", timerControl[i].Time0000, timerControl[i].Access, timerControl[i].Days));
            }

            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }

        private List<Schedule> DoScheduleGet()
        {
            // CurrentSchedules must be set before GetDetailedScheduleInfo runs, because that
            // method fills in day grids for the entries of this list.
            CurrentSchedules = GetTopLevelSchedules();
            GetDetailedScheduleInfo();
            return CurrentSchedules;
        }

        private List<Schedule> GetTopLevelSchedules()
        {
            List<Schedule> profileNames = new List<Schedule>();
            // Lists the profiles from the last table whose HTML contains uiProfileList; each row
            // with cells becomes a Schedule marked enabled, and the built-in profiles are skipped.
            var request = new RestRequest("/internet/kids_profilelist.lua?sid=" + sid, Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_userlist.lua?sid=" + sid);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);
                var rows = doc.DocumentNode.Descendants("table")
                    .Where(input => input.OuterHtml.Contains("uiProfileList")).LastOrDefault().Descendants("tr");
                foreach (var row in rows)
                {
                    var line = row.Descendants("td").ToArray();
                    // Rows without td cells, such as header rows, are skipped; a data row is
                    // expected to have at least six cells.
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    var schedule = new Schedule();
                    schedule.ScheduleType = ScheduleType.Router;
                    schedule.Enabled = true;
                    // Cell 0 is the display name and cells 1 to 4 are kept as they are in Custom1
                    // to Custom4.
                    schedule.Name = line[0].InnerText.Replace("\n", "");
                    schedule.Custom1 = line[1].InnerText;
                    schedule.Custom2 = line[2].InnerText;
                    schedule.Custom3 = line[3].InnerText;
                    schedule.Custom4 = line[4].InnerText;
                    string buttonLines = line[5].InnerHtml;

                    var doc2 = new HtmlAgilityPack.HtmlDocument();
                    doc2.LoadHtml(buttonLines);

                    var defaultProfileList = doc2.DocumentNode.Descendants("button")
                        .Where(input => input.GetAttributeValue("name", "") == "edit")
                        .Select(input => input.Attributes["value"].Value);

                    // The internal id is the value of the last edit button in the sixth cell.
                    schedule.NameInternal = defaultProfileList.LastOrDefault();
                    // The four built-in profiles are not schedules, so only custom profiles reach
                    // the returned list.
                    if (schedule.NameInternal == _InternalNameStandardProfile
                        || schedule.NameInternal == _InternalNameGuestProfile
                        || schedule.NameInternal == _InternalNameUnrestrictedProfile
                        || schedule.NameInternal == _InternalNameBlockedProfile)
                    {
                        continue;
                    }

                    profileNames.Add(schedule);
                }
            }
            return profileNames;
        }

        private void GetDetailedScheduleInfo()
        {
            // For each custom profile, opens its edit page and turns the timer script data into
            // one grid string per day, appended to that schedule's DayInfo.
            for (int i = 0; i < CurrentSchedules.Count; i++)
            {
                if (CurrentSchedules[i].NameInternal == _InternalNameStandardProfile
                    || CurrentSchedules[i].NameInternal == _InternalNameGuestProfile
                    || CurrentSchedules[i].NameInternal == _InternalNameUnrestrictedProfile
                    || CurrentSchedules[i].NameInternal == _InternalNameBlockedProfile)
                {
                    continue;
                }

                var request = new RestRequest("/internet/kids_profilelist.lua", Method.POST, DataFormat.Json);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/internet/kids_profilelist.lua?sid=" + sid);

                request.AddParameter("sid", sid);
                // Posting edit with the profile id returns the edit page whose script holds the
                // timer periods.
                request.AddParameter("edit", CurrentSchedules[i].NameInternal);
                var response = Client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(response.Content);

                    using (var reader = new StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // The timer call can span several lines, so lines are joined until one
                            // contains ");", and the scan of this page stops after the first
                            // timer.
                            if (line.Contains("gTimer = new Timer(\"uiTimer\","))
                            {
                                string timeLists = line;
                                while ((line = reader.ReadLine()) != null)
                                {
                                    timeLists += line;
                                    if (line.Contains(");"))
                                    {
                                        break;
                                    }
                                }

                                // After stripping the call prefix, the outer brackets and the
                                // closing ");", splitting on "],[" leaves one string of periods
                                // per day, in the order the script lists them.
                                string[] periodsDayControl = timeLists.Replace("gTimer = new Timer(\"uiTimer\",", "").Replace("]]", "").Replace("[[", "").Replace(");", "").Split(new string[] { "],[" }, StringSplitOptions.None);

                                for (int j = 0; j < periodsDayControl.Count(); j++)
                                {
                                    // The position j of each day string is passed as the day
                                    // number, which the empty-day case uses to pick the day bits.
                                    CurrentSchedules[i].DayInfo.Add(ScheduleGetDayInfoFromDayPeriods(periodsDayControl[j], j));
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Simply to represent times as 0's or 1's where the index is equal to the hour of the day on a given day
        /// ie gridReading[0] = 00:00 on selected dayofWeekFritz...gridReading[3] = 03:00 on selected dayofWeekFritz
        /// For number saved in FritzBox Format see complementing fuction converstion ScheduleGridGetFritzDayValue
        /// </summary>
        /// <param name="dayPeriods"></param>
        /// <returns> weekGrid string each representing restrict (1) or allowed (0)  at a given day and time</returns>
        public string ScheduleGetDayInfoFromDayPeriods(string dayPeriods, int dayInt)
        {
            // Strips brackets and the ",'col0')" markers, leaving a day string such as "new
            // Period(new Moment(1,7,0),new Moment(1,9,30)" that is parsed into periods.
            dayPeriods = dayPeriods.Replace("[", "").Replace("]", "").Replace(",'col0'),", "").Replace(",'col0')", "");

            // A day with no periods gives 24 '1' characters followed by the day bits for dayInt.
            if (string.IsNullOrEmpty(dayPeriods))
            {
                return "111111111111111111111111" + Common.GetHourlyDayBinaryInfo(Common.GetDayOfWeekFritz(dayInt));
            }

            List<FritzPeriod> periods = new List<FritzPeriod>();
            // After removing "new Moment" and the parentheses, each period reads as
            // "1,7,0,1,9,30", giving start day 1, 07:00 and end day 1, 09:30.
            foreach (var period in dayPeriods.Split(new[] { "new Period(" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pieces = period.Replace("new Moment", "").Replace(")", "").Replace("(", "").Split(',');

                FritzPeriod thisPeriod = new FritzPeriod()
                {
                    Start = new FritzMoment() { day = int.Parse(pieces[0].Trim()), hour = int.Parse(pieces[1].Trim()), minute = int.Parse(pieces[2].Trim()) },
                    End = new FritzMoment() { day = int.Parse(pieces[3].Trim()), hour = int.Parse(pieces[4].Trim()), minute = int.Parse(pieces[5].Trim()) }
                };
                periods.Add(thisPeriod);
            }
            return ScheduleGetDayInfoFromDayPeriods(periods);
        }

        private string ScheduleGetDayInfoFromDayPeriods(List<FritzPeriod> periods)
        {
            //each char one hour of the day
            string weekAllDayAllowed = "111111111111111111111111";

            // Every hour starts as '1' and each period's hours are overwritten with '0'; the day
            // bits come only from the first period's start day, so periods in one list are taken
            // to share a day.
            foreach (FritzPeriod period in periods)
            {
                int start = period.Start.hour;
                // An end hour of 0 means midnight and becomes 24, and any end minutes round up to
                // the next hour, so 07:00 to 09:30 covers hours 7, 8 and 9 (length 3); start
                // minutes are dropped.
                int end = period.End.hour == 0 ? 24 : period.End.hour + (period.End.minute > 0 ? 1 : 0);
                int length = end - start;
                // Overlapping periods just overwrite the same characters with '0' again, so their
                // order does not matter.
                weekAllDayAllowed = weekAllDayAllowed.Remove(start, length).Insert(start, new string('0', length));
            }

            //Reverse the hours and add dayOfWeek to back of string for conversion back to Fritz format
            weekAllDayAllowed = Common.Reverse(weekAllDayAllowed) + Common.GetHourlyDayBinaryInfo(Common.GetDayOfWeekFritz(periods.FirstOrDefault().Start.day));
            // For 07:00 to 09:30 the hour part before reversing is 7 ones, 3 zeros and 14 ones.
            return weekAllDayAllowed;
        }

        private List<FritzSetPeriod> ScheduleSetGridGetPeriods(Schedule schedule)
        {
            // Turns each day grid back into timer items: one item at 00:00 for the first hour and
            // one more at each hour where the value changes.
            List<FritzSetPeriod> periods = new List<FritzSetPeriod>();
            foreach (var ent in schedule.DayInfo)//Get each day (individually set in Fritz) Send from MONDAY to SUNDAY, order of response becomes priority... so must use LTR ending with ending with SUNDAY
            {
                // The last seven characters are the day bits and the rest is the reversed hour
                // grid; reversing it again puts hour 0 first.
                string fritzSetDayOfWeek = ent.Substring(ent.Length - 7);
                string gridDayConfig = ent.Substring(0, ent.Length - 7);

                gridDayConfig = Common.Reverse(gridDayConfig);
                int fritzDayValue = ScheduleGridGetFritzDayValue(fritzSetDayOfWeek);

                int previousIndex = 0;//0=restrict, 1=allow
                for (int i = 0; i < gridDayConfig.Length; i++)//24hrs of the day
                {
                    // '1' becomes access 0 and '0' becomes access 1; Monday with hours 7 to 9 at
                    // '0' yields 0000;0;1, 0700;1;1 and 1000;0;1.
                    int currentIndex = gridDayConfig[i] == '1' ? 0 : 1;
                    if (i == 0)
                    {
                        FritzSetPeriod newPeriod = new FritzSetPeriod();
                        newPeriod.Access = currentIndex;
                        newPeriod.Days = fritzDayValue;
                        newPeriod.Time0000 = "0000";
                        periods.Add(newPeriod);

                        previousIndex = currentIndex;
                    }
                    else if (currentIndex != previousIndex)
                    {
                        FritzSetPeriod newPeriod = new FritzSetPeriod();
                        newPeriod.Access = currentIndex;
                        newPeriod.Days = fritzDayValue;
                        // Change points are written as whole hours, hour 7 giving "0700", so
                        // periods read with minutes come back on hour boundaries.
                        newPeriod.Time0000 = i.ToString().PadLeft(2, '0') + "00";
                        periods.Add(newPeriod);

                        previousIndex = currentIndex;
                    }
                }
            }
            return periods;
        }

        private int ScheduleGridGetFritzDayValue(string dayMatrixValue)
        {
            // Each day pattern with exactly one set character maps to a single power of two,
            // rightmost character to 64 and the others to 1 through 32; any other pattern gives
            // -1, which is posted as the days value.
            switch (dayMatrixValue)
            {
                case "0000001":
                    return 64;//SUNDAY

                case "0000010":
                    return 1; //MONDAY

                case "0000100":
                    return 2;//TUESDAY

                case "0001000":
                    return 4;//WEDNESDAY

                case "0010000":
                    return 8;//THUSDAY

                case "0100000":
                    return 16;//FRIDAY

                case "1000000":
                    return 32;//SATURDAY

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Saves all applied to the router
        /// </summary>
        /// <returns></returns>
        public bool SchedulesApply()
        {
            // Nothing is batched here: the other schedule members post their changes immediately,
            // and this method returns false.
            return false;
        }

        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            // A copy is changed so the caller's schedule keeps its Enabled flag; with enable false
            // the device only moves to the standard profile.
            var copyOfSchedule = new Schedule(schedule);
            copyOfSchedule.Enabled = enable;
            return SchedulesPerDeviceSet(new List<DeviceDetails> { device }, copyOfSchedule);
        }

        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // The passed schedule's Enabled flag is changed in place before its devices are
            // re-posted.
            schedule.Enabled = enable;
            DoRestrictions();
            // When disabling, the devices are those the router currently shows on this schedule,
            // so each is moved to the standard profile by SchedulesPerDeviceSet.
            List<DeviceDetails> scheduleDevices = RestrictionsAppliedDeviceList
                .FindAll(m => m.RestrictMode == RestrictMode.Schedule)
                .FindAll(m => m.ScheduleAssigned.NameInternal == schedule.NameInternal);
            if (enable)
            {
                //disabled, the devices are on the standard profile: the app knows which are on this schedule
                scheduleDevices = AppData.AllKnownDevices
                    .FindAll(m => m.RestrictMode == RestrictMode.Schedule && m.ScheduleAssigned.NameInternal == schedule.NameInternal);
            }
            // Every device in the chosen list is re-posted, and the method returns true without
            // checking the posts.
            SchedulesPerDeviceSet(scheduleDevices, schedule);
            //save all devices with restriction Profle/Schedule Assign
            return true;
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            // Refreshes the schedule restrictions and matches the device by MAC
            // case-insensitively; FindAll never returns null, so an empty match is the usual false
            // case.
            List<DeviceDetails> currentSetting = SchedulesPerDeviceGet()
                .FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (currentSetting == null)
            {
                return false;
            }
            if (currentSetting.Count == 0)
            {
                return false;
            }
            try
            {
                // Only the first matching entry counts; an entry whose ScheduleAssigned is null
                // throws, which is caught and reported as not active.
                return currentSetting.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion //Scheduler

        #region QoS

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
        #endregion //QoS

        #region UpDownCharts

        private List<InternetUsDsBpsStats> DoInternetBitrateSnapshot()
        {
            // Starts from an empty list so any early return gives no stale data; the timestamp
            // keeps the request URL unique.
            FritzIInternetStats = new List<InternetUsDsBpsStats>();
            var timeStamp = Common.CurrentTimestampSince1970();

            var request = new RestRequest($"/internet/inetstat_monitor.lua?sid={sid}&myXhr=1&action=get_graphic&useajax=1&xhr=1&t{timeStamp}=nocache", Method.GET, DataFormat.Json);
            #region Headers
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            #endregion

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return FritzIInternetStats;
            }

            //From firmware (6.83) subsequent Version check
            try
            {
                // The newer response shape deserialises straight into InternetUsDsBpsStats; any
                // exception falls through to the older shape below.
                FritzIInternetStats = JsonConvert.DeserializeObject<List<InternetUsDsBpsStats>>(response.Content);
            }
            catch (Exception)//From firmware (6.75)
            {
                // In the older shape each series is one comma-separated string, so "10,20,30"
                // becomes [10, 20, 30] and max_ds "1000" becomes 1000; a parse failure here is not
                // caught.
                var responseData6p3 = JsonConvert.DeserializeObject<List<Fritz6p3InternetStats>>(response.Content);
                FritzIInternetStats = new List<InternetUsDsBpsStats>();
                foreach (var ent in responseData6p3)
                {
                    InternetUsDsBpsStats rebuild = new InternetUsDsBpsStats();
                    rebuild._node = ent._node;
                    rebuild.downstream = ent.downstream;
                    rebuild.ds_bps_curr = ent.ds_current_bps.Split(',').Select(x => int.Parse(x)).ToList();
                    rebuild.dynamic = ent.dynamic;
                    rebuild.ds_bps_max = int.Parse(ent.max_ds);
                    rebuild.us_bps_max = int.Parse(ent.max_us);
                    rebuild.ds_mc_bps_curr = ent.mc_current_bps.Split(',').Select(x => int.Parse(x)).ToList();
                    rebuild.mode = ent.mode;
                    rebuild.name = ent.name;
                    // The older priority series are renamed: default goes to us_default_bps_curr,
                    // low to us_background_bps_curr and realtime to us_realtime_bps_curr.
                    rebuild.us_default_bps_curr = ent.prio_default_bps.Split(',').Select(x => int.Parse(x)).ToList();
                    rebuild.prio_high_bps = ent.prio_high_bps.Split(',').Select(x => int.Parse(x)).ToList();
                    rebuild.us_background_bps_curr = ent.prio_low_bps.Split(',').Select(x => int.Parse(x)).ToList();
                    rebuild.us_realtime_bps_curr = ent.prio_realtime_bps.Split(',').Select(x => int.Parse(x)).ToList();
                    rebuild.upstream = ent.upstream;

                    FritzIInternetStats.Add(rebuild);
                }
            }
            return FritzIInternetStats;
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return DoInternetBitrateSnapshot();
        }
        #endregion //UpDownCharts

        #region GreyLabel for DLNA hack
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            // Devices are not removed from the router; the method returns false for any input.
            return false;
        }
        #endregion //GreyLabel
    }
    #endregion
}
