/*
 * Drives a router's web interface over HTTP to implement IControllerInterface: it logs in, reads
 * device, wireless and firmware details, and edits the router's parental-control client list to
 * block devices or put them on a schedule. Every call goes through the one RestClient built in
 * Init, whose cookie container carries the session from request to request. LoginPost must run
 * first: it fetches the version string that prefixes later URLs, and DoLogin then fetches the
 * Token and Key that EncryptOurData combines for write requests. Read paths call GetLoginStatus
 * first, which either refreshes the session cookie or logs in again. Restriction changes always
 * read the current list with DoRestrictions and post the whole rebuilt list back.
 */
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
using RestSharp;
using Newtonsoft.Json;
using static WiFiController.Models.Helpers.Common;

namespace WifiController
{
    /// <summary>
    /// SpectrumK router interface
    /// </summary>
    public class Router092 : IControllerInterface
    {
        // Store app data
        public AppData AppData { get; set; }
        /// <summary>
        /// Created once in Init. Its base URL and cookie container serve every request, and
        /// GetLoginStatus and LoginPost replace the container to reset the session cookies.
        /// </summary>
        public RestClient Client { get; set; }
        /// <summary>
        /// Set from the router's GetToken reply. Logout sends it as it is, while SetParConInfo and
        /// Reboot get it through EncryptOurData. GetToken keeps the old value on a non-OK reply and
        /// empties it on a parse failure.
        /// </summary>
        private string Token { get; set; }
        /// <summary>
        /// Fetched once per login by GetKey and passed as the key argument in EncryptOurData. Write
        /// calls reuse it and do not fetch it again.
        /// </summary>
        private string Key { get; set; }

        //optimisation items
        private string RouterFwFullVersion { get; set; }
        #region Init
        /// <summary>
        /// Init runs here, so RouterDetails must already hold the IP address and HTTP type that the
        /// client's base URL is built from.
        /// </summary>
        public Router092(AppData appData)
        {
            this.AppData = appData;
            Init();
        }
        private void Init()
        {
            this.AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;                // Order of preference for restriction options
            this.AppData.RouterDetails.HttpDefaultType = HttpType.Http;                             // Default Protocol type

            this.AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;                  // Restrict individual devices available
            this.AppData.RouterDetails.IsRebootAvailable = true;                                    // Router can be rebooted
            this.AppData.RouterDetails.IsEventLogAvailable = false;                                 // Router Event log is avalable
            this.AppData.RouterDetails.IsGuestNetworkAvailable = false;                             // Guest Network access for visitors
            this.AppData.RouterDetails.IsGuestWiFiHotSpotAndPrivateAvailable = false;              // Multiple concurrent private & guest hotspots
            this.AppData.RouterDetails.IsGuestWiFiSsidNameConfigurable = false;                    // SSID of guest network can be configured
            this.AppData.RouterDetails.IsInternetStatsAvailable = false;                            // Statistics on upload & download speed
            this.AppData.RouterDetails.IsBlockAppsAvailable = false;                                // Blocking devices by application
            this.AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;                           // Block apps tied to a schedule
            this.AppData.RouterDetails.IsTimeExtendTokenAvailable = false;                          // Time Extend option
            this.AppData.RouterDetails.IsWebFilterAvailable = false;                                // Block internet by specified webpage
            this.AppData.RouterDetails.IsScheduleDayTimeBudgetAvailable = false;                    // Set Daily time budget per device
            this.AppData.RouterDetails.SchedulerType = ScheduleType.Router;                     // The type of scheduler available
            this.AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Fifteen;          // Type of scheduler can be set to, 1/4 hour, 1/2 hour or full hour
            this.AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;       // Restrict or Block

            // Daily mode matches the seven per-day strings that DoRestrictions reads and
            // ScheduleGetMyScheduleForSpectrumK sends back.
            this.AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            this.AppData.RouterDetails.MaxSchedules = 16;                    //The maximum number of Schedules
            // DoBlockDevice applies its own count check on CliList rather than reading this value.
            this.AppData.RouterDetails.MaxBlockDevices = 16;              // The Total number of devices that can be blocked

            // The base URL is fixed here from HttpType and IpAddress, so changing either on
            // RouterDetails later does not retarget this client. The Origin and Referer headers
            // set on each request are built with a literal http scheme.
            Client = new RestClient(this.AppData.RouterDetails.HttpType.ToString() + "://" + this.AppData.RouterDetails.IpAddress);
            // A container must exist before the first request so that cookies returned by the
            // router are stored and sent back on later calls.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }
        #endregion

        #region Login

        /// <summary>
        /// Overwrites the stored credentials with fixed values and reports Success without
        /// contacting the router. The credentials are only tested when Login runs.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            this.AppData.RouterDetails.AdminUsername = "admin";
            this.AppData.RouterDetails.AdminPassword = "admin";
            return InitialLoginResult.Success;
        }
        /// <summary>
        /// Posts an empty JSON object to the unprefixed version endpoint and returns the Version
        /// field of the reply. A non-OK status or an unparsable body yields an empty string.
        /// LoginPost stores that as FwVersion, so later paths such as /{FwVersion}/cgi-bin/Login
        /// then begin with an empty segment.
        /// </summary>
        private string GetVersion()
        {
            var request = new RestRequest("/cgi-bin/GetLatestVersion", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("text/xml", "{}", ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    // A body that deserialises to null makes the Version access throw, and the
                    // catch turns that into the empty result below.
                    return JsonConvert.DeserializeObject<SpecrumKVersion>(response.Content).Version;
                }
                catch(Exception exceptionInJson)
                {

                }
            }
            return "";
        }
        /// <summary>
        /// Asks the router whether this client is still logged in. If Login is 1, the cookie
        /// container is replaced with one that holds only the sessionID the router reports, scoped
        /// to the router IP. Otherwise a full Login runs, which fetches the version, token and key
        /// again. A non-OK status changes nothing, and an unparsable body empties Token.
        /// </summary>
        private void GetLoginStatus()
        {
            // The _ query value is the current timestamp, so each poll goes to a distinct URL.
            var request = new RestRequest(string.Format("/{0}/cgi-bin/GetLoginStatus?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var loginStatus = JsonConvert.DeserializeObject<SpectrumKLoginStatus>(response.Content);
                    if (loginStatus.Login == 1)
                    {
                        // Replacing the container drops every other cookie, so later requests
                        // carry only this sessionID until the next login.
                        Client.CookieContainer = new CookieContainer();
                        var cookie = new Cookie("sessionID", loginStatus.sessionID, "/", this.AppData.RouterDetails.IpAddress ?? "");
                        Client.CookieContainer.Add(cookie);
                    }
                    else
                    {
                        // Login's result is not checked here; callers continue with whatever
                        // session that login left.
                        Login();
                    }
                }
                catch(Exception exception)
                {
                    Token = "";
                }
            }
        }
        /// <summary>
        /// Reads the nv info and copies the full firmware version, date, firmware and hardware
        /// versions and connection state into shared state. FwVersion is overwritten with the Fwver
        /// field, so later URLs use that value as their prefix. RouterStatus becomes Offline only
        /// when ConnUP is exactly the string false; any other value, including null, gives Online.
        /// If the read or the parse fails, the status already stored is returned unchanged.
        /// </summary>
        private RouterStatus GetRouterFullVersion()
        {
            var request = new RestRequest(string.Format("/{0}/cgi-bin/GetNvInfo?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var nvInfo = JsonConvert.DeserializeObject<SpectrumKRouterFullInfo>(response.Content);
                    RouterFwFullVersion = nvInfo.FwFullver;
                    AppData.RouterDetails.Date = nvInfo.Date;
                    AppData.RouterDetails.FwVersion = nvInfo.Fwver;
                    AppData.RouterDetails.HwVersion = nvInfo.Hwver;
                    AppData.RouterDetails.RouterStatus = nvInfo.ConnUP == "false" ? RouterStatus.Offline : RouterStatus.Online;
                }
                catch (Exception exceptionInJson)
                {

                }
            }

            return AppData.RouterDetails.RouterStatus;
        }

        /// <summary>
        /// Checks the session, then loads the advanced parental-control page and then the lite one,
        /// each tagged with rev=RouterFwFullVersion. Only the requests are made: neither page body
        /// is read. DoRestrictions runs this before its GetParConInfo read.
        /// </summary>
        private void GetParentalControlPageStuff()
        {
            GetLoginStatus();
            var request1 = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/module/advance/network/parent_control.html?rev=" + RouterFwFullVersion, Method.GET, DataFormat.Xml);
            request1.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request1.AddHeader("Accept", "text/html, */*; q=0.01");
            request1.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request1.AddHeader("X-Requested-With", "XMLHttpRequest");
            request1.AddHeader("Accept-Encoding", "gzip, deflate");
            request1.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request1.AddHeader("Connection", "Keep-Alive");
            var response1 = Client.Execute(request1);
            _ = response1.StatusCode;

            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/module/lite/parent_control.html?rev=" + RouterFwFullVersion, Method.GET, DataFormat.Xml);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept", "text/html, */*; q=0.01");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Connection", "Keep-Alive");
            var response = Client.Execute(request);
            _ = response.StatusCode;
        }
        /// <summary>
        /// Perform the login to router and update the cookie
        /// </summary>
        /// <returns></returns>
        private bool LoginPost()
        {
            // The version string becomes the path prefix of the login URL below and of later
            // requests, until GetRouterFullVersion, called at the end of this method, replaces it.
            AppData.RouterDetails.FwVersion = GetVersion();
            // An empty container means no cookie from an earlier session goes out with the login
            // post. It also makes the hand-copy of Set-Cookie below run whenever RestSharp itself
            // stored nothing.
            Client.CookieContainer = new CookieContainer();
            // The password field carries the MD5 hash of username:password; for example, user
            // admin with password abc hashes the string admin:abc.
            string md5Hash = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword);
            // The token is empty because none exists yet; DoLogin calls GetToken only after this
            // post returns.
            var loginRequest = new SpectrumKLoginRequest() { UserName = AppData.RouterDetails.AdminUsername, Password = md5Hash, token = "" };

            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/Login", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // Switching RequestFormat to JSON before AddBody makes loginRequest serialise as a
            // JSON body.
            request.RequestFormat = DataFormat.Json;
            request.AddBody(loginRequest);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    // Now when request was successful we need to copy the cookies to our own CookieContainer
                    if (Client.CookieContainer.GetCookies(new Uri("http://" + AppData.RouterDetails.IpAddress)).Count == 0)
                    {
                        // Set-Cookie values are copied by hand only when RestSharp stored no
                        // cookie for the router URI. The break below means only the first
                        // Set-Cookie header is read.
                        foreach (Parameter param in response.Headers)
                        {
                            if (param.Name == "Set-Cookie")
                            {
                                // Splits the header on commas into cookies, then each cookie on =
                                // into a name and a value; for example, sessionID=abc,lang=en
                                // gives sessionID set to abc and lang set to en. A repeated name,
                                // or a part with no =, throws, and the catch below turns that into
                                // a failed login.
                                var cookies = param.Value.ToString().Split(',').Select(value => value.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);
                                foreach (KeyValuePair<string, string> cookieKeyValue in cookies)
                                {
                                    var cookie = new Cookie(cookieKeyValue.Key, cookieKeyValue.Value, "/", this.AppData.RouterDetails.IpAddress ?? "");
                                    Client.CookieContainer.Add(cookie);
                                }
                                break;
                            }
                        }
                    }

                    // The Success field of the JSON reply decides the result. SetLanguage and
                    // GetRouterFullVersion run before it is checked, so they also run after a
                    // rejected login, and a null reply makes Success throw, which returns false.
                    var loginResponse = JsonConvert.DeserializeObject<SpectrumKLoginResponse>(response.Content);
                    SetLanguage();
                    GetRouterFullVersion();
                    return loginResponse.Success;
                }
                catch (Exception exceptionInJson)
                {
                    return false;
                }
            }

            return false;

        }

        /// <summary>
        /// Posts the language choice en with an empty token and the login page as Referer; the
        /// reply is not checked.
        /// </summary>
        private void SetLanguage()
        {
            var loginData = new SpectrumKSetLanguageRequest() { LangType = "en", token = "" };
            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/SetLangType", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q = 0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(loginData);
            var response = Client.Execute(request);
            _ = response.StatusCode;
        }

        /// <summary>
        /// Ends the current session, then logs in again; Login's result is discarded.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Maps DoLogin's boolean to a LoginResult. Every failure, including a non-OK status and
        /// parse errors inside LoginPost, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };

            }
        }
        /// <summary>
        /// GetToken and GetKey run even when LoginPost fails, and the result reflects LoginPost
        /// alone. Key is fetched only through this method, so EncryptOurData depends on a DoLogin
        /// having run at least once.
        /// </summary>
        private bool DoLogin()
        {
            bool flag = LoginPost();
            GetToken();
            GetKey();

            return flag;
        }
        /// <summary>
        /// Stores the router's current token in Token. Write paths call this just before
        /// EncryptOurData, so the encrypted value is built from a token read moments earlier. A
        /// non-OK status keeps the previous Token, and a parse failure empties it.
        /// </summary>
        private void GetToken()
        {
            var request = new RestRequest(string.Format("/{0}/cgi-bin/GetToken?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var tokenResponse = JsonConvert.DeserializeObject<SpectrumKToken>(response.Content);
                    Token = tokenResponse.token;
                }
                catch (Exception exceptionInJson)
                {
                    Token = "";
                }
            }

        }

        /// <summary>
        /// Stores the key used by EncryptOurData and returns it. The failure rules match GetToken:
        /// a non-OK status keeps the old Key, and a parse failure empties it.
        /// </summary>
        private string GetKey()
        {
            var request = new RestRequest(string.Format("/{0}/cgi-bin/GetKey?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var getKey = JsonConvert.DeserializeObject<SpectrumKGetKey>(response.Content);
                    Key = getKey.key;
                }
                catch (Exception exceptionInJson)
                {
                    Key = "";
                }
            }

            return Key;
        }
        /// <summary>
        /// Posts the unencrypted Token to the logout endpoint and ignores the reply. The cookie
        /// container is left as it is.
        /// </summary>
        public void Logout()
        {
            var tokenClass = new SpectrumKToken() { token = Token };
            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/Logout", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddBody(tokenClass);
            IRestResponse response = Client.Execute(request);
            _ = response.StatusCode;
        }

        #endregion

        #region Sync
        /// <summary>
        /// Delegates to DeviceNameFormat, which holds the character rules.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        /// <summary>
        /// Nothing is synchronised at launch for this router.
        /// </summary>
        public void SyncLaunch()
        {
        }
        /// <summary>
        /// Adds the router's current clients to the known devices, then reads the parental-control
        /// list. The lists both calls return are discarded.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes firmware, model and connection details in RouterDetails through
        /// GetSummaryInfo.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }
        #endregion
        #region Wireless_MAC_Filtering
        /// <summary>
        /// MAC filtering is not configurable here. The mode is always reported as Deny, and the
        /// setter, add, remove and list methods that follow do nothing or return an empty list.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode() { return WirelessMacFilteringMode.Deny; }
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
        }
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            //Not Applicable
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice) //Single
        {
            //Not Applicable
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) //Multiple
        {
            // Not Applicable
        }

        /// <summary>
        /// Turns each space into a hyphen, then removes every listed punctuation character in turn.
        /// For example, Kid's Phone #1 becomes Kid's-Phone-#1 and then Kids-Phone-1. Hyphens and
        /// underscores survive, and a null name throws NullReferenceException.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string>()
            {
                "'","\"","~","!","@","#","$","%","^","&","*","(",")","=","+","[","]","{","|",";",
                    ":","'",",", ".","<",">","/","?"}.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, string.Empty));
            
        }
        #endregion

        #region Connected_Devices
        /// <summary>
        /// Reads the router's current clients and hands them to AllKnownDevicesAddAnyNewDevices
        /// with true, returning whatever that method returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> devices = GetDevicesAll();
            return this.AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }

        /// <summary>
        /// Returns every client the router reports, each flagged Connected, with no filtering.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return GetDevicesAll();
        }
        /// <summary>
        /// Checks the session, then reads GetClientInfo and maps each client to a DeviceDetails
        /// carrying its MAC, IP, name and maker. A non-OK status gives an empty list. If a parse
        /// error happens part-way, the devices mapped so far are returned.
        /// </summary>
        private List<DeviceDetails> GetDevicesAll()
        {
            GetLoginStatus();
            List<DeviceDetails> devicesList = new List<DeviceDetails>();
            var request = new RestRequest(String.Format("/{0}/cgi-bin/GetClientInfo?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var clientInfo = JsonConvert.DeserializeObject<SpectrumKClientInfoResponse>(response.Content);
                    // A reply without a Clients list throws here, and the catch returns the
                    // still-empty list.
                    foreach (var clientDevice in clientInfo.Clients)
                    {
                        var newDevice = new DeviceDetails
                        {
                            MacAddress = clientDevice.Mac,
                            DeviceIpAddress = clientDevice.Ip,
                            DeviceName = clientDevice.Name,
                            DeviceManufacturer = clientDevice.Make,
                            WireType = clientDevice.Interface == "1" ? WireType.Wireless : WireType.Wireless,
                            Connected = true
                        };
                        devicesList.Add(newDevice);
                    }
                    return devicesList;
                }
                catch (Exception exceptionInJson)
                {
                    return devicesList;
                }
            }
            else
            {
                return devicesList;
            }
        }
        #endregion

        #region Filter_Devices
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice) //Single
        {
            // Not Applicable
        }
        public void WifiMacFilteringRemoveAllDevices() //All
        {
            //Not Applicable
        }
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }
        #endregion

        #region Misc
        /// <summary>
        /// Both status methods end in GetSummaryInfo, which performs two reads and returns the
        /// connection state taken from the second.
        /// </summary>
        public RouterStatus RouterStatusUpdate() { return GetSummaryInfo(); }
        public RouterStatus RouterOnlineStatus() { return GetOnlineStatus(); }
        private RouterStatus GetOnlineStatus() { return GetSummaryInfo(); }
        /// <summary>
        /// Runs the summary read only for its updates to RouterDetails; the returned status is
        /// dropped.
        /// </summary>
        public void RouterVersionInfo()
        {
            GetSummaryInfo();
        }

        /// <summary>
        /// Checks the session, then reads GetFwInfo into FwVersion, Model, RouterId and HwVersion,
        /// with RouterId taken from the reply's MAC address. It then calls GetRouterFullVersion,
        /// which overwrites FwVersion and HwVersion again from the nv info and supplies the
        /// returned status. A failed first read is ignored, and the second read still runs.
        /// </summary>
        private RouterStatus GetSummaryInfo()
        {
            // Status Class Version 
            GetLoginStatus();
            var request = new RestRequest(String.Format("/{0}/cgi-bin/GetFwInfo?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var getfwVersion = JsonConvert.DeserializeObject<SpectrumKFwVersionResponse>(response.Content);
                    AppData.RouterDetails.FwVersion = getfwVersion.FwVer;
                    AppData.RouterDetails.Model = getfwVersion.Model;
                    AppData.RouterDetails.RouterId = getfwVersion.MacAddress;
                    AppData.RouterDetails.HwVersion = getfwVersion.HwVer;
                }
                catch (Exception exceptionInJson)
                {

                }
            }
            return GetRouterFullVersion();
        }

        #region WIFI
        /// <summary>
        /// Returns the primary networks only: for this router, the 2.4 GHz entry followed by the 5
        /// GHz entry, or no entries if the read fails.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworksList = new List<WirelessNetwork>();
            wirelessNetworksList.AddRange(GetWirelessPrimary());
            return wirelessNetworksList;
        }
        /// <summary>
        /// Reads the quick-setting JSON and builds two Primary entries from its 2.4 GHz and 5 GHz
        /// fields, in that order. The session is checked first so the read goes out with a current
        /// cookie.
        /// </summary>
        private List<WirelessNetwork> GetWirelessPrimary()
        {
            GetLoginStatus();
            var request = new RestRequest(String.Format("/{0}/cgi-bin/GetQuickSetting?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var quickSettingInfo = JsonConvert.DeserializeObject<SpectrumKWirelessResponseBasic>(response.Content);
                    List<WirelessNetwork> wirelessNetworkBasicList = new List<WirelessNetwork>();
                    WirelessNetwork wn24Ghz = new WirelessNetwork();
                    // Enabled is true unless the disabled flag is exactly 1, so 0, an empty string
                    // or a missing field all count as enabled. WpsEnabled, in contrast, is true
                    // only when the wps flag is exactly 1.
                    wn24Ghz.Enabled = quickSettingInfo._2_4G_disabled != "1";
                    wn24Ghz.Ssid = quickSettingInfo._2_4G_ssid;
                    wn24Ghz.WirelessNetworkType = WirelessNetworkType.Primary;
                    wn24Ghz.Name = "2.4 Ghz Primary";
                    wn24Ghz.Passphrase = quickSettingInfo._2_4G_key;
                    wn24Ghz.WpsEnabled = quickSettingInfo._2_4G_wps_enable == "1";
                    wirelessNetworkBasicList.Add(wn24Ghz);

                    WirelessNetwork wn5Ghz = new WirelessNetwork();
                    wn5Ghz.Enabled = quickSettingInfo._5G_disabled != "1";
                    wn5Ghz.Ssid = quickSettingInfo._5G_ssid;
                    wn5Ghz.WirelessNetworkType = WirelessNetworkType.Primary;
                    wn5Ghz.Name = "5 Ghz Primary";
                    wn5Ghz.Passphrase = quickSettingInfo._5G_key;
                    wn5Ghz.WpsEnabled = quickSettingInfo._5G_wps_enable == "1";
                    wirelessNetworkBasicList.Add(wn5Ghz);
                    return wirelessNetworkBasicList;
         
            }
            catch (Exception exceptionInJson)
            {

                }
            }
            // Reached on a non-OK status or when parsing throws.
            return new List<WirelessNetwork>();
        }
        #endregion

        #region Restrict_Devices
        /// <summary>
        /// Returns the router's parental-control entries as devices, as built by DoRestrictions.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }
        /// <summary>
        /// Loads the parental-control pages, then reads GetParConInfo and turns each listed client
        /// into a DeviceDetails with its own Schedule. If the status is not OK, or the feature is
        /// off (IsEnable is not 1), the list is empty. Each write method calls this first, because
        /// every SetParConInfo post carries the complete client list and must include the entries
        /// it keeps.
        /// </summary>
        private List<DeviceDetails> DoRestrictions()
        {
            GetParentalControlPageStuff();
            var request = new RestRequest(String.Format("/{0}/cgi-bin/GetParConInfo?_={1}", AppData.RouterDetails.FwVersion, CurrentTimestampSince1970()), Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Created before the parse so that entries built before a failure are still
                // returned.
                List<DeviceDetails> devices = new List<DeviceDetails>();
                try
                {
                    var restrictionsResponse = JsonConvert.DeserializeObject<SpectrumKRestrictionsResponse>(response.Content);
                    // With the feature off, the router's client list is not read, and no devices
                    // are reported.
                    if (1 == restrictionsResponse.IsEnable)
                    {
                        foreach (var clilist in restrictionsResponse.CliList)
                        {
                            var restrictedDevice = new DeviceDetails();
                            restrictedDevice.DeviceName = clilist.CliName;
                            restrictedDevice.MacAddress = clilist.CliMac;
                            restrictedDevice.ScheduleAssigned = new Schedule();
                            restrictedDevice.ScheduleAssigned.Enabled = true;
                            // Name and NameInternal are both set to the MAC, so each schedule read
                            // here belongs to exactly one device. ScheduleDelete and
                            // ScheduleEnable match on NameInternal, so they reach only that
                            // device.
                            restrictedDevice.ScheduleAssigned.Name = clilist.CliMac;
                            restrictedDevice.ScheduleAssigned.NameInternal = clilist.CliMac;
                            // Every schedule read here gets Id 1, so read schedules cannot be told
                            // apart by Id.
                            restrictedDevice.ScheduleAssigned.Id = 1;
                            restrictedDevice.ScheduleAssigned.ScheduleType = ScheduleType.Router;
                            // Seven empty slots are filled by index in the loop below. A reply
                            // with more than seven day strings throws on the eighth, and the catch
                            // returns the devices built so far. Fewer strings leave the remaining
                            // slots empty.
                            restrictedDevice.ScheduleAssigned.DayInfo = new List<string>() { "", "", "", "", "", "", "" };
                            for (int idx = 0; idx < clilist.Schedule.Count; idx++)
                            {
                                // Each router day string goes through InvertBinaryString, then
                                // Reverse, and a day suffix for the index is appended.
                                // ScheduleGetMyScheduleForSpectrumK rebuilds the router form by
                                // cutting off the last seven characters and applying the same two
                                // helpers in the opposite order, so the round trip holds only if
                                // that suffix is seven characters long.
                                restrictedDevice.ScheduleAssigned.DayInfo[idx] = Reverse(InvertBinaryString(clilist.Schedule[idx])) + ScheduleDaysInfoGetDayByInt0Sunday(idx);
                            }
                            // A client listed with no day strings is treated as fully blocked.
                            // When day strings are present, IsScheduleDaysBlocked chooses between
                            // Block and Schedule.
                            if (clilist.Schedule.Count == 0)
                            {
                                restrictedDevice.Blocked = true;
                                restrictedDevice.RestrictMode = RestrictMode.Block;
                            }
                            else
                            {
                                if (IsScheduleDaysBlocked(restrictedDevice.ScheduleAssigned))
                                {
                                    restrictedDevice.Blocked = true;
                                    restrictedDevice.RestrictMode = RestrictMode.Block;
                                }
                                else
                                {
                                    restrictedDevice.Blocked = false;
                                    restrictedDevice.RestrictMode = RestrictMode.Schedule;
                                }
                            }
                            devices.Add(restrictedDevice);
                        }
                    }
                }
                catch (Exception exceptionInJson)
                {
                }
                return devices;
            }
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Blocking every device at once is not offered; this does nothing, and IsBlockAllEnabled
        /// always reports false.
        /// </summary>
        public void BlockAll(bool block)
        {
            /*
             * not applicable
             */
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// true blocks the device. false removes any parental-control entry it has, which clears a
        /// schedule as well as a block.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if(block)
            {
                DoRestrict(new List<DeviceDetails>() { device }, RestrictMode.Block);
            }
            else
            {
                DoRestrict(new List<DeviceDetails>() { device }, RestrictMode.Unrestrict);
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
            // N/A
        }

        /// <summary>
        /// Both overloads go through DoRestrict.
        /// </summary>
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(new List<DeviceDetails>() { device }, restrictMode);
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            DoRestrict(devices, restrictMode);
        }

        /// <summary>
        /// Each of the three handled modes first calls DoUnrestrictDevice, which posts only when a
        /// target already has an entry. Block and Schedule then read the list again and post it
        /// with the new entries added, so one call can make two SetParConInfo posts. Any other mode
        /// value does nothing.
        /// </summary>
        private void DoRestrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    //MAC and IP
                    DoUnrestrictDevice(devices);
                    DoBlockDevice(devices);
                    break;
                case RestrictMode.Schedule:
                    //Scheduled
                    DoUnrestrictDevice(devices);
                    DoSchedulesDevice(devices);
                    break;
                case RestrictMode.Unrestrict:
                    //Not Restricted
                    DoUnrestrictDevice(devices);
                    break;
            }

        }
        /// <summary>
        /// Rebuilds the parental-control list from every current entry that is not a target,
        /// keeping each one's schedule, then adds each target with a blank all-zero schedule. The
        /// list is posted with the feature enabled. DoUnrestrictDevice removes devices by leaving
        /// them out of this same post, so every entry to keep must be sent again here.
        /// </summary>
        private void DoBlockDevice(List<DeviceDetails> devices)
        {
            //get restrictions for devices - CliMac
            List<DeviceDetails> restrictedDevices = DoRestrictions();
            var restrictedMacs = restrictedDevices.FindAll(m => m.RestrictMode == RestrictMode.Block).Select(m => m.MacAddress);
            // Token is read again from the router before encryption, while Key still comes from
            // the last DoLogin.
            GetToken();
            string token = EncryptOurData(Token);
            // If the session has ended, this runs a full login before the post below.
            GetLoginStatus();
            var restrictedSchedulesIds = new HashSet<string>(restrictedDevices.Select(s => s.MacAddress));
            //get the devices I care about in an array
            var devicesIDs = new HashSet<string>(devices.Select(s => s.MacAddress));
            
            //Block - even if block all
            var restrictionsRequest = new SpectrumKRestrictionsRequest
            {
                token = token,
                IsEnable = 1,
                KeyFilters = new List<string>(),
                UrlFilters = new List<string>(),
                Services = new List<SpectrumKService>(),
                CliList = new List<SpectrumKClilist>()
            };
            //Add existing users back
            foreach (var restrictedDevice in restrictedDevices)
            {
                // MACs are matched exactly and case-sensitively, since the HashSet uses the
                // default string comparer.
                if (!devicesIDs.Contains(restrictedDevice.MacAddress))
                {
                    var newRegister = new SpectrumKClilist();
                    newRegister.CliMac = restrictedDevice.MacAddress;
                    newRegister.CliName = restrictedDevice.DeviceName;
                    newRegister.TimeFormat = "0";
                    // Kept entries are sent back with their schedule converted to router day
                    // strings, so their timing on the router stays the same.
                    newRegister.Schedule = ScheduleGetMyScheduleForSpectrumK(restrictedDevice.ScheduleAssigned);
                    restrictionsRequest.CliList.Add(newRegister);
                }
            }
            //Add Block users
            foreach (var device in devices)
            {
                // A target is added only while the list holds 16 entries or fewer. With 14 kept
                // entries and 5 targets, the checks at counts 14, 15 and 16 pass, and the last two
                // targets are skipped without notice.
                if (restrictionsRequest.CliList.Count <= 16)
                {
                    var newRegister = new SpectrumKClilist();
                    newRegister.CliMac = device.MacAddress;
                    newRegister.CliName = device.DeviceName;
                    newRegister.TimeFormat = "0";
                    // A full block is sent as seven all-zero day strings.
                    newRegister.Schedule = ScheduleGetBlsnkScheduleForSpectrumK();
                    restrictionsRequest.CliList.Add(newRegister);
                }
            }
            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/SetParConInfo", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Connection", "Keep-Alive");
            request.AddHeader("Pragma", "no-cache");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(restrictionsRequest);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var restrictedResponse = JsonConvert.DeserializeObject<SpectrumKParentalControlSetResponse>(response.Content);
                    // Success is read but not acted on, and the method returns nothing to the
                    // caller either way.
                    var finishedRestricting = restrictedResponse.Success;
                }
                catch (Exception exceptionInJson)
                {

                }
            }

        }

        /// <summary>
        /// Seven identical strings of 24 zero characters, one per day, in the same layout as the
        /// router's Schedule list.
        /// </summary>
        private List<string> ScheduleGetBlsnkScheduleForSpectrumK()
        {
            return new List<string>()
                    {
                        "000000000000000000000000",
                        "000000000000000000000000",
                        "000000000000000000000000",
                        "000000000000000000000000",
                        "000000000000000000000000",
                        "000000000000000000000000",
                        "000000000000000000000000"
                    };
        }
        /// <summary>
        /// Converts each DayInfo entry back to a router day string by dropping its last seven
        /// characters, then applying Reverse and InvertBinaryString. An entry shorter than seven
        /// characters throws ArgumentOutOfRangeException, and a null ScheduleAssigned throws
        /// NullReferenceException.
        /// </summary>
        private List<string> ScheduleGetMyScheduleForSpectrumK(Schedule schedule)
        {
            List<string> settingsToSend = new List<string>();
            for (int idx = 0; idx < schedule.DayInfo.Count; idx++)
            {
                settingsToSend.Add(InvertBinaryString(Reverse(schedule.DayInfo[idx].Substring(0, schedule.DayInfo[idx].Length - 7))));
            }
            return settingsToSend;
        }

        /// <summary>
        /// Performs the same rebuild as DoBlockDevice, except that each target is sent with its own
        /// ScheduleAssigned converted by ScheduleGetMyScheduleForSpectrumK, and no count check is
        /// applied. Every target must already carry a ScheduleAssigned with seven-character
        /// suffixes; DoSchedulesPerDeviceSet sets this before calling.
        /// </summary>
        private void DoSchedulesDevice(List<DeviceDetails> devices)
        {
            List<DeviceDetails> restrictedDevices = DoRestrictions();
            GetToken();
            string token = EncryptOurData(Token);
            GetLoginStatus();
            var restrictedSchedulesIds = new HashSet<string>(restrictedDevices.Select(s => s.MacAddress));
            //get the devices I care about in an array
            var devicesIDs = new HashSet<string>(devices.Select(s => s.MacAddress));


            //Block - even if block all
            var restrictionsRequest = new SpectrumKRestrictionsRequest
            {
                token = token,
                IsEnable = 1,
                KeyFilters = new List<string>(),
                UrlFilters = new List<string>(),
                Services = new List<SpectrumKService>(),
                CliList = new List<SpectrumKClilist>()
            };
            //Add existing users back
            foreach (var restrictedDevice in restrictedDevices)
            {
                if (!devicesIDs.Contains(restrictedDevice.MacAddress))
                {
                    var newRegister = new SpectrumKClilist();
                    newRegister.CliMac = restrictedDevice.MacAddress;
                    newRegister.CliName = restrictedDevice.DeviceName;
                    newRegister.TimeFormat = "0";
                    newRegister.Schedule = ScheduleGetMyScheduleForSpectrumK(restrictedDevice.ScheduleAssigned);
                    restrictionsRequest.CliList.Add(newRegister);
                }
            }
            //Add Block users
            foreach (var device in devices)
            {
                var newRegister = new SpectrumKClilist();
                newRegister.CliMac = device.MacAddress;
                newRegister.CliName = device.DeviceName;
                newRegister.TimeFormat = "0";
                newRegister.Schedule = ScheduleGetMyScheduleForSpectrumK(device.ScheduleAssigned);
                restrictionsRequest.CliList.Add(newRegister);
            }
            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/SetParConInfo", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Connection", "Keep-Alive");
            request.AddHeader("Pragma", "no-cache");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(restrictionsRequest);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var restrictedResponse = JsonConvert.DeserializeObject<SpectrumKParentalControlSetResponse>(response.Content);
                    var finishedRestricting = restrictedResponse.Success;
                }
                catch (Exception exceptionInJson)
                {

                }
            }
        }
        /// <summary>
        /// Passes the token and Key to Des3.ThreeDesEncrypt, decodes the result as Base64, and
        /// writes the bytes as lower-case hex without dashes, keeping the first 64 characters. For
        /// example, bytes 0A 1B become 0A-1B from BitConverter, then 0a1b. Output shorter than 32
        /// bytes makes Substring throw, and a result that is not valid Base64 makes
        /// FromBase64String throw.
        /// </summary>
        private string EncryptOurData(string token)
        {
            return BitConverter.ToString(Convert.FromBase64String(Des3.ThreeDesEncrypt(token, Key, false))).Replace("-", "").ToLower().Substring(0, 64);
        }

        /// <summary>
        /// Abbreviated for just this router
        /// </summary>
        /// <param name="devices"></param>
        private void DoUnrestrictDevice(List<DeviceDetails> devices)
        {
            //get restrictions for devices - CliMac
            List<DeviceDetails> restrictedDevices = DoRestrictions();
            //Are any of them restricted
            var myRDevs = restrictedDevices.FindAll(m => m.RestrictMode != RestrictMode.Unrestrict);
            // Returns without posting when the router lists no entries. DoRestrictions sets only
            // Block or Schedule, so every listed entry passes the filter above.
            if (myRDevs.Count() == 0)
                return;

            //get the devices I care about in an array
            var restrictedSchedulesIds = new HashSet<string>(restrictedDevices.Select(s => s.MacAddress));
            // Targets are matched to router entries by exact, case-sensitive MAC; if none of them
            // has an entry, the method returns below without fetching a token or posting.
            var devicesIDs = new HashSet<string>(devices.Select(s => s.MacAddress));
            //Ignore the ones that I don't care about
            var myRestrictedDevices = myRDevs.FindAll(m => devicesIDs.Contains(m.MacAddress));
            //if none of the ones that are currently restricted are not currently being unrestricted.
            if (myRestrictedDevices.Count() == 0)
                return;


            /*
             * OK SO get the whole lot. But dont send devices to unrestrict
             */
            GetToken();
            string token = EncryptOurData(Token);
            GetLoginStatus();

            // The post re-sends every entry except the targets. When the targets were the only
            // entries, this sends an empty client list while keeping the feature enabled.
            var restrictionsRequest = new SpectrumKRestrictionsRequest
            {
                token = token,
                IsEnable = 1,
                KeyFilters = new List<string>(),
                UrlFilters = new List<string>(),
                Services = new List<SpectrumKService>(),
                CliList = new List<SpectrumKClilist>()
            };
            //Add existing users back
            foreach (var restrictedDevice in restrictedDevices)
            {
                // Nothing is added after this loop, so the targets are dropped from the router's
                // list.
                if (!devicesIDs.Contains(restrictedDevice.MacAddress))
                {
                    var newRegister = new SpectrumKClilist();
                    newRegister.CliMac = restrictedDevice.MacAddress;
                    newRegister.CliName = restrictedDevice.DeviceName;
                    newRegister.TimeFormat = "0";
                    newRegister.Schedule = ScheduleGetMyScheduleForSpectrumK(restrictedDevice.ScheduleAssigned);

                    restrictionsRequest.CliList.Add(newRegister);
                }
            }
            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/SetParConInfo", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Connection", "Keep-Alive");
            request.AddHeader("Pragma", "no-cache");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(restrictionsRequest);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var restrictedResponse = JsonConvert.DeserializeObject<SpectrumKParentalControlSetResponse>(response.Content);
                    var finishedRestricting = restrictedResponse.Success;
                }
                catch (Exception exceptionInJson)
                {

                }
            }
        }
        /// <summary>
        /// Does nothing, and existing parental-control entries stay on the router.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
        }
        /// <summary>
        /// No reset request is sent; RouterFactoryResetInstructions gives the manual steps.
        /// </summary>
        public void FactoryReset() { 
        }
        #endregion

        #region ShadowP stuff
        public void DisableApp(bool disableApp) { }
        #endregion

        #region Reboot
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Username and Password then press Return\nIf 'admin' is set as username, enter the Fritz!Box factory password found at base of router,\nOtherwise enter your custom username and password you have setup.NOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }
        /// <summary>
        /// Checks the session, fetches a fresh token, encrypts it with the login Key and posts it
        /// to the reboot endpoint. The reply is not examined, so true is returned even when the
        /// router rejected or never received the request.
        /// </summary>
        public bool Reboot()
        {
            GetLoginStatus();

            GetToken();
            string token = EncryptOurData(Token);
            var rebootRequest = new SpectrumKRebootRequestRequest
            {
                token = token
            };

            var request = new RestRequest("/" + AppData.RouterDetails.FwVersion + "/cgi-bin/Reboot", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + AppData.RouterDetails.FwVersion + "/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Connection", "Keep-Alive");
            request.AddHeader("Pragma", "no-cache");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(rebootRequest);
            var response = Client.Execute(request);
            _ = response.StatusCode;
            return true;
        }
        #endregion
        #endregion
        #region Address Reservation
        /// <summary>
        /// Address reservation, DHCP control and firewall ranges are not offered for this router.
        /// These methods return an empty list or false without contacting it.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            /*
             * Not applicable
             */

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

        #region FirewallRules
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }
        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// No event log is read; an empty list is returned, which matches IsEventLogAvailable being
        /// false in Init.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return GetEventLogs();
        }
        private List<List<string>> GetEventLogs()
        {
            return new List<List<string>>();
        }

        /// <summary>
        /// Guest WiFi is always reported as off, and SetGuestWiFi reports success without changing
        /// anything.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }
        /// <summary>
        /// New way to set guest wifi, not applicable
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool SetGuestWiFi(bool enable) { 
            return true;
        }
        /// <summary>
        /// Service blacklists are not offered. The getters return empty lists,
        /// SetKnownServiceBlacklist returns false, and SetServiceBlacklist returns true without
        /// sending the list.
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
            GetServiceBlacklist();
            return true;
        }
        #region Schedule_Assignment
        /// <summary>
        /// There is no schedule creation, schedules are preset
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleCreate(Schedule schedule)
        {
            //Not Applicable 
            return true;
        }

        /// <summary>
        /// There is no schedule unassignment / deletion, there are preset schedules
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            return DoSchedulesPerDeviceSet(devices, schedule);

        }
        /// <summary>
        /// A disabled schedule removes the devices' entries entirely. An enabled one is assigned to
        /// every device, and the devices are then posted as scheduled. Returns true either way,
        /// since neither path reports the router's answer.
        /// </summary>
        public bool DoSchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            if(!schedule.Enabled)
            {
                DoUnrestrictDevice(devices);
                return true;
            }
            // ToList copies the list but not the DeviceDetails objects, so the caller's devices
            // end up holding schedule as their ScheduleAssigned.
            var devicesCopy = devices.ToList();
            for (int idx = 0; idx < devicesCopy.Count; idx++)
            {
                // Every device shares this one Schedule instance.
                devicesCopy[idx].ScheduleAssigned = schedule;
            }
            DoSchedulesDevice(devicesCopy);
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulesPerDeviceGet();
        }
        /// <summary>
        /// Scheduled devices are the ones DoRestrictions classed as Schedule, so blocked entries
        /// are left out.
        /// </summary>
        public List<DeviceDetails> DoSchedulesPerDeviceGet()
        {
            var restrictions = DoRestrictions();
            return restrictions.FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Unassignes a schedule from devices
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleDelete(Schedule schedule)
        {
            // NameInternal of a read schedule is the device MAC, so passing a schedule from
            // SchedulesGet removes only that device's entry. A NameInternal that matches no
            // scheduled entry leaves the router untouched, because DoUnrestrictDevice returns
            // early for an empty target list.
            var restrictions = DoRestrictions();
            var blocks = restrictions.FindAll(m => m.RestrictMode == RestrictMode.Schedule).FindAll(m => m.ScheduleAssigned.NameInternal == schedule.NameInternal).ToList();
            DoUnrestrictDevice(blocks);
            return true;
        }

        /// <summary>
        /// Picks every known device whose assigned schedule has the same Id, and posts each one
        /// again with the ScheduleAssigned it already holds; the argument is used only for its Id.
        /// A known device with no ScheduleAssigned throws NullReferenceException in the filter.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            var blocks = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            DoSchedulesDevice(blocks);
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }

        /// <summary>
        /// Returns one Schedule per scheduled device, in router order. Each is named after its
        /// device's MAC, so two devices with identical timing still give two entries.
        /// </summary>
        private List<Schedule> DoScheduleGet()
        {
            List<DeviceDetails> restrictedDevices = DoRestrictions();
            var blocks = restrictedDevices.FindAll(m => m.RestrictMode == RestrictMode.Schedule).Select(m => m.ScheduleAssigned).ToList();
            return blocks;
        }

        /// <summary>
        /// Returns false without contacting the router.
        /// </summary>
        public bool SchedulesApply()
        {
            return false;
        }

        /// <summary>
        /// This Applies and UNAPPLIES a schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="device"></param>
        /// <param name="enable"></param>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            // Enabled is changed on a new Schedule built from the argument, not on the argument
            // itself. The copy goes through SchedulesPerDeviceSet, so false removes the device's
            // entry and true schedules the device with it.
            var copyDevice = new Schedule(schedule);
            copyDevice.Enabled = enable;
            return SchedulesPerDeviceSet(new List<DeviceDetails>() { device }, copyDevice);
        }

        /// <summary>
        /// This applies and unassigns Schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // Selects the scheduled entries whose NameInternal matches, which for read schedules
            // means the single device with that MAC. Enabling posts them again with the schedules
            // just read, leaving their timing unchanged; disabling removes their entries. After a
            // disable the entries are gone from the router, so a later enable finds no match and
            // posts only the other entries, unchanged.
            var restrictedDevices = DoRestrictions();
            var blocks = restrictedDevices.FindAll(m => m.RestrictMode == RestrictMode.Schedule).FindAll(m => m.ScheduleAssigned.NameInternal == schedule.NameInternal).ToList();
            if (enable)
            { 
                DoSchedulesDevice(blocks);
            }
            else
            {
                DoUnrestrictDevice(blocks);
            }
            return true;
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            // MACs are upper-cased on both sides here, so aa:bb and AA:BB match, unlike the exact
            // comparisons in the restriction paths.
            List<DeviceDetails> restrictedDevices = SchedulesPerDeviceGet().FindAll(m => (m.MacAddress.ToUpper() == device.MacAddress.ToUpper()));
            if (restrictedDevices == null)
            {
                return false;
            }
            if (restrictedDevices.Count == 0)
            {
                return false;
            }
            try
            {
                // DoRestrictions always sets Enabled to true on the schedules it reads, so this
                // returns true whenever the device has a Schedule entry on the router.
                return restrictedDevices.FirstOrDefault().ScheduleAssigned.Enabled;

            }
            catch (Exception exceptionInJson)
            {
                return false;

            }
        }
        /// <summary>
        /// Prioritization is not offered; this and the two methods after it return false.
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
        #endregion
        #region DownOPS
        #region Internet_Usage
        /// <summary>
        /// No bitrate statistics are read, so the list is always empty, which matches
        /// IsInternetStatsAvailable being false in Init.
        /// </summary>
        private List<InternetUsDsBpsStats> DoInternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return DoInternetBitrateSnapshot();
        }
        #endregion
        #endregion

        /// <summary>
        /// Removing devices from the router is not offered, and false is returned.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
