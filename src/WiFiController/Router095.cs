/*
 * Drives a router's web administration pages over HTTP to list devices, block devices or put them
 * on schedules, read wireless networks and the event log, switch guest Wi-Fi and reboot, all
 * behind IControllerInterface. Every request goes through one RestClient, whose cookie container
 * carries the login cookie. Write calls put a session key in the URL, and GetNewSessionKey
 * refreshes that key after login and before most changes. Restrictions live on the router as
 * schedule rules plus parental-control profiles that list MAC addresses and point at one rule.
 * getRestrictions joins these back into DeviceDetails, and the restrict and schedule methods clear
 * a device's existing profiles before writing new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

#pragma warning disable CS4014

namespace WifiController
{
    using System.Net.Http;

    /// <summary>
    /// Controller for one router model. Many interface members return fixed values or do nothing,
    /// so router state changes only through the members that issue requests.
    /// </summary>
    public class Router095 : IControllerInterface
    {
        /// <summary>
        /// Shared application state. RouterDetails supplies the address, scheme and admin
        /// credentials for every request, and it receives the capabilities, model and firmware. The
        /// schedule methods read Schedules and AllKnownDevices.
        /// </summary>
        public AppData AppData { get; set; }

        public string Token { get; set; }
        public string PostSession { get; set; }

        public int MacFilterFirstEmptySlot { get; set; }

        /// <summary>
        /// Single HTTP client for the router. Init creates it with a cookie container, so the
        /// Authentication cookie and any cookies the router sets go with every later request.
        /// </summary>
        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Session key last returned by /changeSessionKey. Methods that build URLs from this
        /// property, rather than from a fresh GetNewSessionKey result, rely on an earlier call
        /// having set it. It stays unchanged, and null at first, when a refresh fails.
        /// </summary>
        private string SessionKey { get; set; }

        /// <summary>
        /// Set while GetNewSessionKey is logging in again. Because of it, the GetNewSessionKey call
        /// at the end of a successful loginRouter does not start another login and recurse.
        /// </summary>
        private bool isRenewingSessionKey;

        /// <summary>
        /// Stores the shared state and runs Init, so the client exists as soon as the object is
        /// built. RouterDetails must already hold HttpType and IpAddress.
        /// </summary>
        public Router095(AppData appData)
        {
            AppData = appData;

            Init();
        }

        /// <summary>
        /// Publishes the features this controller supports into RouterDetails: MAC-filter blocking,
        /// per-device blocking, reboot, event log, guest network, router-side daily schedules and
        /// at most 20 schedules. It also clears Operator and Model, and getModemStatus fills Model
        /// in later.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.Operator = "";

            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.Model = "";

            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;

            AppData.RouterDetails.IsBlockAppsAvailable = false;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;

            AppData.RouterDetails.IsGuestNetworkAvailable = true;

            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Thrity;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 20;

            Client = new RestClient(AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;

            // Each controller gets a fresh container, so cookies from another controller instance
            // are not reused.
            Client.CookieContainer = new CookieContainer();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router. Credentials are only checked by Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Maps the boolean from DoLogin onto a LoginResult. Every failure, including a request
        /// that gets no HTTP reply, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            return DoLogin() ? new LoginResult {LoginResultStatus = LoginResultStatus.Success} : new LoginResult {LoginResultStatus = LoginResultStatus.LoginFailMismatch};
        }

        /// <summary>
        /// Tries the cookie-and-JSON login in loginRouter first. loginRouter2 runs only when that
        /// fails, and as written it fetches the public-key path and returns false, so success
        /// depends on loginRouter alone.
        /// </summary>
        private bool DoLogin()
        {
            if (!loginRouter())
            {
                return loginRouter2();
            }

            return true;
        }

        private bool loginRouter2()
        {
            GetRsaPublicKey();

            return false;
        }

        /// <summary>
        /// Sends a GET to the public-key path with browser-like headers. The status is read into a
        /// local, and nothing is parsed or stored.
        /// </summary>
        private void GetRsaPublicKey()
        {
            var request = new RestRequest("/getRSAPublickKey") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            // These headers mirror what a browser sends to the admin page. Host, Origin and
            // Referer are built from the configured scheme and address, and the same set recurs in
            // the requests below.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/login");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            var status = response.StatusCode;
        }

        /// <summary>
        /// Login takes five steps: GET "/", GET /init carrying an Authentication cookie, PUT the
        /// credentials to UserLoginCheck?action=check, PUT them again to ?action=add_login_entry,
        /// then refresh the session key. Each step must return 200 or the method returns false. A
        /// 400 from /init is handled specially below.
        /// </summary>
        private bool loginRouter()
        {
            var request = new RestRequest("/") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            // The response is ignored. The request only lets the router set its cookies in
            // Client.CookieContainer before /init.
            Client.Execute(request);

            // The cookie value is the Base64 of "username:password" in UTF-8. For example,
            // "admin:pw" becomes "YWRtaW46cHc=".
            var login = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            login = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(login));

            // This request is built here but sent only after the Authentication cookie has been
            // added to the container.
            request = new RestRequest("/init") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var cookie = new Cookie
            {
                Name = "Authentication",
                Value = login,
                Domain = AppData.RouterDetails.IpAddress ?? "",
                Path = "/"
            };
            // The cookie is added before /init, so that request carries the credentials. It stays
            // in the container for all later requests.
            Client.CookieContainer.Add(cookie);

            var response = Client.Execute(request);

            // A 401 means the router rejected the cookie credentials, and no further step is
            // tried.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return false;
            }

            // A 400 from /init is checked against the home page. If the page shows a
            // currentlogUser input whose value equals AdminUsername, the session counts as already
            // logged in and the remaining steps are skipped. Otherwise /init is sent once more.
            if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                var homeRequest = new RestRequest("/") {Method = Method.GET, RequestFormat = DataFormat.Xml};

                var homeResponse = Client.Execute(homeRequest);

                if (homeResponse.Content.Contains("<input id=\"currentlogUser\" value=\"" + AppData.RouterDetails.AdminUsername + "\""))
                {
                    return true;
                }

                // The retried /init response replaces the first one, and it must be 200 for the
                // login to continue.
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // The same credential object is the JSON body of both UserLoginCheck calls.
            var loginRequest = new ZyXELVMG3925_LoginRequest
            {
                Input_Account = AppData.RouterDetails.AdminUsername,
                Input_Passwd = AppData.RouterDetails.AdminPassword
            };

            request = new RestRequest("/UserLoginCheck?action=check") {Method = Method.PUT, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // The format is switched to JSON before AddBody, because AddBody serializes the body
            // according to the format in effect when it is called.
            request.RequestFormat = DataFormat.Json;
            request.AddBody(loginRequest);

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            request = new RestRequest("/UserLoginCheck?action=add_login_entry") {Method = Method.PUT, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.RequestFormat = DataFormat.Json;
            request.AddBody(loginRequest);

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // The add_login_entry reply is a JSON array. Login succeeds only when its first
            // element's result is the string "200". A missing element, a body that is not an array
            // or a parse error all return false.
            try
            {
                var result =
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_LoginResponseAddEntry>>(response.Content);

                if (result.FirstOrDefault()?.result == "200")
                {
                    // Refreshes SessionKey as part of login, so write calls made right after Login
                    // find a current key. A failure here does not fail the login.
                    GetNewSessionKey();
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Ends the router session with GET /logout. The status is read and discarded, and the
        /// cookies stay in the client's container.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/logout") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var responses = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Returns the new key and also stores it in SessionKey, or returns "" on any failure. A
        /// non-OK first reply triggers one Login and one retry, guarded by isRenewingSessionKey.
        /// The flag is reset in finally, so an exception inside Login cannot leave renewals
        /// disabled.
        /// </summary>
        private string GetNewSessionKey()
        {
            var request = new RestRequest("/changeSessionKey") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response) && !isRenewingSessionKey)
            {
                isRenewingSessionKey = true;
                try
                {
                    Login();
                }
                finally
                {
                    isRenewingSessionKey = false;
                }
                response = Client.Execute(request);
            }

            // When a re-login happened, this check applies to the retried response; otherwise it
            // applies to the first one.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return "";
            }

            try
            {
                var sessionKeyJson =
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_SessionKey>>(response.Content);

                // Only the first array element is used. An empty array makes sessionKey null, the
                // property access throws, and "" is returned with SessionKey left as it was.
                var sessionKey = sessionKeyJson.FirstOrDefault();

                SessionKey = sessionKey.SessionKey.ToString();

                return SessionKey;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Commits the running configuration using the stored SessionKey. The status is not
        /// checked, so callers cannot tell whether the save happened.
        /// </summary>
        private void SaveConfigToFlash()
        {
            var request = new RestRequest("/cgi-bin/saveConfigToFlash?sessionkey=" + SessionKey) {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var responses = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Any status other than 200 counts as an expired session, including a 404 or a request
        /// that got no HTTP reply. Callers therefore log in again and retry once on every kind of
        /// failure.
        /// </summary>
        private bool IsSessionTimeout(IRestResponse response)
        {
            return response.StatusCode != HttpStatusCode.OK;
        }

        /// <summary>
        /// The router-side name rules live in DeviceNameFormat.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Turns the router's parental-control switch on when IsParentalControlEnabled reads it as
        /// off. A failed read also counts as off and leads to an enable request.
        /// </summary>
        public void SyncLaunch()
        {
            if (!IsParentalControlEnabled())
            {
                EnableParentalControls(true);
            }
        }

        /// <summary>
        /// Merges newly seen devices into AppData and reads the current restrictions, discarding
        /// the result. It then makes sure parental control is on.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();

            if (!IsParentalControlEnabled())
            {
                EnableParentalControls(true);
            }
        }

        /// <summary>
        /// Refreshes the model and firmware in RouterDetails from the home page.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Passes every host the router reports, connected or not, to AppData for merging, and
        /// returns that method's result.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var devicesToAdd = getConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(devicesToAdd, true);
        }

        /// <summary>
        /// Returns the same host list, filtered to entries whose Active flag was true.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices().FindAll(m => m.Connected);
        }

        /// <summary>
        /// Reads the model and firmware from input elements on the router's home page. Each field
        /// is parsed in its own try, so a missing FIRMWARE_VIRSION input does not stop MODEL_NAME
        /// from being read. A missing input leaves the old value in place, because LastOrDefault
        /// returns null and Trim then throws.
        /// </summary>
        private void getModemStatus()
        {
            var request = new RestRequest("/") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            // Here any non-OK status triggers the re-login directly, which has the same effect as
            // IsSessionTimeout.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }

            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                try
                {
                    // When several inputs share the id, the last one in document order wins.
                    var t1 = doc.DocumentNode.Descendants("input")
                        .Where(input => input.Attributes["id"]?.Value == "FIRMWARE_VIRSION")
                        .Select(input => input.Attributes["value"].Value);

                    AppData.RouterDetails.FwVersion = t1.LastOrDefault().Trim();
                }
                catch (Exception)
                {
                }

                try
                {
                    var t1 = doc.DocumentNode.Descendants("input")
                        .Where(input => input.Attributes["id"]?.Value == "MODEL_NAME")
                        .Select(input => input.Attributes["value"].Value);

                    AppData.RouterDetails.Model = t1.LastOrDefault().Trim();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a DeviceDetails for each host the router lists. The first request, to the HOSTS
        /// object, only gates the second: its content is never read, and a non-OK result ends with
        /// an empty list.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_HOSTS&iid=[0,0,0,0,0,0]") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_HOSTS_HOST&block=true") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            // Each array element maps to one DeviceDetails. An element whose fields throw during
            // mapping, for example one with a null Layer1Interface, is skipped and the rest are
            // kept.
            var connectedDevices =
                new List<DeviceDetails>();

            try
            {
                var connectedDevicesJson =
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_ConnectedDevice_Response>>(response.Content);

                foreach (var device in connectedDevicesJson)
                {
                    try
                    {
                        // The connection type comes from Layer1Interface. A value containing
                        // "WIFI" in any letter case, such as one with "WiFi" in it, counts as
                        // wireless; everything else counts as wired.
                        var newDevice = new DeviceDetails
                        {
                            Connected = device.Object.Active,
                            MacAddress = device.Object.PhysAddress,
                            DeviceKind = device.Object.VendorClassID,
                            DeviceName = device.Object.HostName,
                            DeviceNameDisplayNameFromRouter = device.Object.Alias,
                            DeviceIpAddress = device.Object.IPAddress,
                            WireType = device.Object.Layer1Interface.ToUpper().Contains("WIFI") ? WireType.Wireless : WireType.Wired
                        };

                        connectedDevices.Add(newDevice);
                    }
                    catch (Exception)
                    {
                    }
                }

                // If the whole array fails to parse, the catch falls through and returns what was
                // collected, which is then empty.
                return connectedDevices;
            }
            catch (Exception)
            {
                // ignored
            }

            return connectedDevices;
        }

        /// <summary>
        /// Reads the global parental-control object. It reports true only when the raw body
        /// contains the exact text "Enable": true with one space after the colon. Other spacing, a
        /// failed request or a non-OK retry all read as disabled.
        /// </summary>
        private bool IsParentalControlEnabled()
        {
            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_PAREN_CTL&iid=[0,0,0,0,0,0]") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return response.Content.Contains("\"Enable\": true");
        }

        /// <summary>
        /// Writes Enable as 1 or 0 using the stored SessionKey, with no refresh here, so a current
        /// key must already have been fetched. The status is ignored.
        /// </summary>
        private void EnableParentalControls(bool enable)
        {
            var json = new ZyXELVMG3925_Enable {Enable = enable ? 1 : 0};

            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_PAREN_CTL&iid=[0,0,0,0,0,0]&sessionkey=" + SessionKey)
                {Method = Method.PUT, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.RequestFormat = DataFormat.Json;
            request.AddBody(json);

            var responses = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Lists every schedule rule. Each element carries its index at Iid[0] and an Object
        /// holding Days and the start and stop hour and minute. Returns an empty list on failure.
        /// </summary>
        private List<ZyXELVMG3925_ScheduleRules> GetScheduleRules()
        {
            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_SCHEDULE") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<ZyXELVMG3925_ScheduleRules>();
            }

            try
            {
                return
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_ScheduleRules>>(response.Content);
            }
            catch (Exception)
            {
                return new List<ZyXELVMG3925_ScheduleRules>();
            }
        }

        /// <summary>
        /// Lists every parental-control profile. Each one has its index at Iid[0] and an Object
        /// with Enable, Name, ScheduleRuleList and MACAddressList. Returns an empty list on
        /// failure.
        /// </summary>
        private List<ZyXELVMG3925_ParentalContorls_Response> getParentalControls()
        {
            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_PAREN_CTL_PROF") {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<ZyXELVMG3925_ParentalContorls_Response>();
            }

            try
            {
                return
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_ParentalContorls_Response>>(response.Content);
            }
            catch (Exception)
            {
                return new List<ZyXELVMG3925_ParentalContorls_Response>();
            }
        }

        /// <summary>
        /// Rebuilds the restriction state by joining profiles to rules, returning one DeviceDetails
        /// per MAC address per profile. Nothing comes back when either list is empty. A profile
        /// whose rule cannot be parsed or found is skipped by the catch below.
        /// </summary>
        private List<DeviceDetails> getRestrictions()
        {
            var scheduleRules = GetScheduleRules();

            if (scheduleRules.Count == 0)
            {
                return new List<DeviceDetails>();
            }

            var parentalControls = getParentalControls();

            if (parentalControls.Count == 0)
            {
                return new List<DeviceDetails>();
            }

            var devicesToReturn =
                new List<DeviceDetails>();

            foreach (var parentalControl in parentalControls)
            {
                try
                {
                    var schedule = new Schedule
                    {
                        Enabled = parentalControl.Object.Enable,
                        NameInternal = parentalControl.Object.Name,
                        Name = parentalControl.Object.Name,
                        ScheduleType = ScheduleType.Router
                    };

                    // Only the first rule reference counts. "Prefix.3,Prefix.5" splits to
                    // "Prefix.3", then to ["Prefix", "3"], so Id becomes 3 and rule 5 is ignored.
                    var scheduleRuleReference = parentalControl.Object.ScheduleRuleList.Split(',')[0].Split('.');

                    var scheduleRuleNumber = scheduleRuleReference[1];

                    schedule.Id = int.Parse(scheduleRuleNumber);

                    // An Id with no matching rule leaves scheduleRule null, so the next line
                    // throws and the profile is skipped.
                    var scheduleRule = scheduleRules.Find(m => m.Iid[0] == schedule.Id);

                    schedule.Days = Common.GetDaysOfWeek(scheduleRule.Object.Days);
                    schedule.StartTime = new TimeSpan(scheduleRule.Object.TimeStartHour, scheduleRule.Object.TimeStartMin, 0);
                    schedule.EndTime = new TimeSpan(scheduleRule.Object.TimeStopHour, scheduleRule.Object.TimeStopMin, 0);

                    var blocked = false;
                    RestrictMode restrictMode;

                    // Hour 2 at both start and stop matches the rule DoBlockDevice creates (02:00
                    // to 02:30), so such profiles read as blocked. Every other rule reads as a
                    // schedule.
                    if (schedule.StartTime.Hours == 2)
                    {
                        if (schedule.EndTime.Hours == 2)
                        {
                            blocked = true;
                            restrictMode = RestrictMode.Block;
                        }
                        else
                        {
                            restrictMode = RestrictMode.Schedule;
                        }
                    }
                    else
                    {
                        restrictMode = RestrictMode.Schedule;
                    }

                    // MAC addresses are kept exactly as the router returns them. Each gets its own
                    // DeviceDetails, and all of them share the same Schedule instance.
                    var macAddress = parentalControl.Object.MACAddressList.Split(',');

                    foreach (var mac in macAddress)
                    {
                        var newDevice = new DeviceDetails {MacAddress = mac};

                        newDevice.ScheduleAssigned = schedule;
                        newDevice.Blocked = blocked;

                        newDevice.RestrictMode = restrictMode;

                        // Vm2Index holds the profile index and RuleId holds the rule index.
                        // DoUnrestrictkDevice groups by these to decide what to delete.
                        newDevice.Vm2Index = parentalControl.Iid[0];
                        newDevice.RuleId = scheduleRule.Iid[0];

                        newDevice.VmStorageSegment = schedule.Id.ToString();

                        devicesToReturn.Add(newDevice);
                    }
                }
                catch (Exception)
                {
                }
            }

            return devicesToReturn;
        }

        #region Schedule

        /// <summary>
        /// Returns a copy of the first AppData schedule with the same Days value and exactly equal
        /// start and end TimeSpans, or null if there is none.
        /// </summary>
        private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule)
        {
            foreach (var schedule in AppData.Schedules.Where(schedule =>
                mySchedule.Days == schedule.Days && mySchedule.StartTime == schedule.StartTime && mySchedule.EndTime == schedule.EndTime))
            {
                return new Schedule(schedule);
            }

            return null;
        }

        /// <summary>
        /// Finds an existing router rule for a schedule, so DoScheduleDevice can reuse it instead
        /// of creating a second one. Days must equal ScheduleGetDaysInt(schedule), and the start
        /// and stop hours and minutes must all match. Returns the first match's index, or -1.
        /// </summary>
        private int ScheduleFindMatchingSchedule(List<ZyXELVMG3925_ScheduleRules> rules, Schedule schedule)
        {
            foreach (var rule in rules)
            {
                if (rule.Object.Days == Common.ScheduleGetDaysInt(schedule))
                {
                    if (rule.Object.TimeStartHour == schedule.StartTime.Hours)
                    {
                        if (rule.Object.TimeStartMin == schedule.StartTime.Minutes)
                        {
                            if (rule.Object.TimeStopHour == schedule.EndTime.Hours)
                            {
                                if (rule.Object.TimeStopMin == schedule.EndTime.Minutes)
                                {
                                    return rule.Iid[0];
                                }
                            }
                        }
                    }
                }
            }

            return -1;
        }

        #endregion

        #region MacFilter

        /// <summary>
        /// The MAC-filter mode getters report Allow and the add, remove and mode setters do
        /// nothing. The filter list is served from the parental-control restrictions instead.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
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

        /// <summary>
        /// This is the same list Restrictions returns, so it includes scheduled devices and not
        /// only blocked ones.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getRestrictions();
        }

        #endregion

        /// <summary>
        /// Replaces spaces with hyphens, then removes each listed punctuation string in turn. For
        /// example, "Kid's PC #2" becomes "Kid's-PC-#2" and then "Kids-PC-2". Characters that are
        /// not listed, such as letters, digits and hyphens, are kept. A null name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            return new List<string>
            {
                // ReSharper disable StringLiteralTypo
                "'", "\"", "~", "!", "@", "#", "$", "%", "^",
                "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?"
                // ReSharper restore StringLiteralTypo
            }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Reports Online without contacting the router.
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
        /// Both status paths end in getModemStatus and report Online whatever the page request
        /// returned.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        private RouterStatus getDeviceInfo()
        {
            getModemStatus();

            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            getModemStatus();
        }

        /// <summary>
        /// Combines the SSID list with the pre-shared keys fetched first. Each SSID's key is looked
        /// up by position at Iid[0] - 1, so SSID 1 takes the first key and SSID 3 the third. An
        /// SSID whose index falls outside the key list throws and is left out. Security holds the
        /// SSID index as text, and X_ZYXEL_MainSSID chooses Primary or Guest.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var wirelessPasswordsAndMacFiltering = GetWirelessPasswords();

            var wirelessNetworks = new List<WirelessNetwork>();

            var request =
                new RestRequest("/cgi-bin/Wireless?oid=RDM_OID_WIFI_SSID")
                    {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "*/*");
            // This Referer always uses http, while most other requests follow HttpType.
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK) return wirelessNetworks;

            try
            {
                var devices = JsonConvert.DeserializeObject<List<ZyXELVMG3925_WirelessSSID_Response>>(response.Content);

                foreach (var device in devices)
                {
                    try
                    {
                        var widelessNetwork = new WirelessNetwork
                        {
                            Security = device.Iid[0].ToString(),
                            SsidBroadcast = true,
                            WirelessNetworkType = device.Object.X_ZYXEL_MainSSID ? WirelessNetworkType.Primary : WirelessNetworkType.Guest,
                            Enabled = device.Object.Enable,
                            Name = device.Object.Name,
                            Ssid = device.Object.SSID,
                            Passphrase = wirelessPasswordsAndMacFiltering[device.Iid[0] - 1]
                        };

                        wirelessNetworks.Add(widelessNetwork);
                    }
                    catch (Exception)
                    {
                    }
                }

                return wirelessNetworks;
            }
            catch (Exception)
            {
            }


            return wirelessNetworks;
        }

        /// <summary>
        /// Returns the keys in the order the router lists the security objects.
        /// GetWirelessNetworkPrimary relies on that order matching the SSID indexes. Returns an
        /// empty list on a failed request or a parse error.
        /// </summary>
        private List<string> GetWirelessPasswords()
        {
            var request = new RestRequest("/cgi-bin/Wireless?oid=RDM_OID_WIFI_ACCESS_POINT_SEC")
                {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<string>();
            }

            var passwords =
                new List<string>();

            try
            {
                var devices = JsonConvert.DeserializeObject<List<ZyXELVMG3925_WirelessPASS_Response>>(response.Content);

                foreach (var device in devices)
                {
                    try
                    {
                        passwords.Add(device.Object.PreSharedKey);
                    }
                    catch (Exception)
                    {
                    }
                }

                return passwords;
            }
            catch (Exception)
            {
            }

            return passwords;
        }

        /// <summary>
        /// Returns only the list from GetWirelessNetworkPrimary, which already includes guest
        /// SSIDs.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var widelessNetworks = new List<WirelessNetwork>();

            widelessNetworks.AddRange(GetWirelessNetworkPrimary());

            return widelessNetworks;
        }

        /// <summary>
        /// BlockAll does nothing, and IsBlockAllEnabled reports false.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }

        #region Restriction

        /// <summary>
        /// Reads the router state on every call; nothing is cached.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return getRestrictions();
        }

        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(new List<DeviceDetails> {device}, restrictMode);
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            DoRestrict(devices, restrictMode);
        }

        /// <summary>
        /// Each mode first removes the devices from their existing profiles, so a device moving
        /// from a schedule to a block, or back, does not stay in its old profile. Modes not listed
        /// here do nothing.
        /// </summary>
        private void DoRestrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:

                    DoUnrestrictkDevice(devices);
                    DoBlockDevice(devices);
                    break;

                case RestrictMode.Schedule:

                    DoUnrestrictkDevice(devices);
                    DoScheduleDevice(devices);
                    break;

                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(devices);
                    break;
            }
        }

        /// <summary>
        /// Puts the devices into a new blocking profile tied to the shared blocking rule, which is
        /// the first rule with start and stop hour 2. When no such rule exists, one named
        /// BlockingRule is created for 02:00 to 02:30. Any failure returns silently, and the
        /// configuration is saved to flash only when the profile write reports SUCCESS.
        /// </summary>
        private void DoBlockDevice(List<DeviceDetails> devices)
        {
            // Refreshes SessionKey. The returned value goes into the URLs here, while
            // ParentalControlGetFreeId and SaveConfigToFlash read the stored property.
            var sessionkey = GetNewSessionKey();

            try
            {
                var scheduleRules = GetScheduleRules();

                var scheduleIndex = 0;

                foreach (var scheduleRule in scheduleRules)
                {
                    if (scheduleRule.Object.TimeStartHour == 2 && scheduleRule.Object.TimeStopHour == 2)
                    {
                        // The first qualifying rule in router order is used.
                        scheduleIndex = scheduleRule.Iid[0];
                        break;
                    }
                }

                // An index of 0 means no blocking rule was found, so rule indexes are treated as
                // non-zero.
                if (scheduleIndex == 0)
                {
                    var jsonSchedule = new ZyXELVMG3925_ScheduleRules_Object_Set
                    {
                        Enable = 1,
                        Description = "Primary Rule For Blocking Devices",
                        Name = "BlockingRule",
                        Days = 2,
                        TimeStartHour = 2,
                        TimeStartMin = 0,
                        TimeStopHour = 2,
                        TimeStopMin = 30
                    };

                    var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_SCHEDULE&iid=[0,0,0,0,0,0]&apply=false&sessionkey=" + sessionkey)
                        {Method = Method.POST, RequestFormat = DataFormat.Xml};

                    request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                    request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
                    request.AddHeader("Cache-Control", "max-age=0");
                    request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                    request.AddHeader("Accept", "*/*");
                    request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
                    request.AddHeader("Accept-Encoding", "gzip, deflate");
                    request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                    request.RequestFormat = DataFormat.Json;
                    request.AddBody(jsonSchedule);

                    var response = Client.Execute(request);

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return;
                    }

                    var parsedResponse =
                        JsonConvert.DeserializeObject<List<ZyXELVMG3925_Response>>(response.Content);

                    // The new rule's index comes from the first element of the POST reply. An
                    // empty reply throws, and the catch below ends the call.
                    scheduleIndex = parsedResponse.FirstOrDefault().Iid[0];
                }

                // Creating the profile slot first yields the index that the PUT below fills. A
                // result of 0 means that POST failed.
                var id = ParentalControlGetFreeId();

                if (id == 0) return;

                // MAC separators are changed from hyphens to colons, so "AA-BB-CC-DD-EE-FF"
                // becomes "AA:BB:CC:DD:EE:FF". MACAddressList holds all the devices comma-joined
                // and MACAddress holds the last one, so an empty device list throws here and
                // nothing is written.
                var json = new ZyXELVMG3925_ParentalContorls_Set_Object
                {
                    WebRedirect = 0,
                    URLFilter = "",
                    Name = "BlockingRule",
                    Enable = 1,
                    ServicePolicy = "Drop",
                    Type = 0,
                    NetworkServiceList = "",
                    ScheduleRuleList = $"X_ZYXEL_Schedule.{scheduleIndex}",
                    MACAddressList = string.Join(",", devices.Select(m => m.MacAddress).ToList()).Replace("-", ":"),
                    MACAddress = devices.Last().MacAddress.Replace("-", ":")
                };

                // The profile index goes in the first iid slot, and the other slots stay 0.
                var request2 = new RestRequest($"/cgi-bin/Status?oid=RDM_OID_PAREN_CTL_PROF&iid=[{id},0,0,0,0,0]&sessionkey={sessionkey}")
                    {Method = Method.PUT, RequestFormat = DataFormat.Xml};

                request2.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request2.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
                request2.AddHeader("Cache-Control", "max-age=0");
                request2.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Accept", "*/*");
                request2.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
                request2.AddHeader("Accept-Encoding", "gzip, deflate");
                request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                request2.RequestFormat = DataFormat.Json;
                request2.AddBody(json);

                var response2 = Client.Execute(request2);

                if (response2.StatusCode != HttpStatusCode.OK)
                {
                    return;
                }

                // ReSharper disable once StringLiteralTypo
                if (response2.Content.ToUpper().Contains("SUCCESS"))
                {
                    SaveConfigToFlash();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Creates an empty profile by POSTing with apply=false, then returns the index the router
        /// assigned, taken from the first reply element. Returns 0 when the request or the parsing
        /// fails. Each call creates a profile on the router, which the caller then fills with a
        /// PUT.
        /// </summary>
        private int ParentalControlGetFreeId()
        {
            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_PAREN_CTL_PROF&iid=[0,0,0,0,0]&apply=false&sessionkey=" + SessionKey)
                {Method = Method.POST, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return 0;
            }

            try
            {
                var parsedResponse =
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_Response>>(response.Content);

                return parsedResponse.FirstOrDefault().Iid[0];
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a rule from a Schedule's enabled flag, name, description, day value and start
        /// and end times, and returns the new index from the reply, or -1. For example, start 18:30
        /// and end 20:00 send TimeStartHour 18, TimeStartMin 30, TimeStopHour 20 and TimeStopMin 0.
        /// </summary>
        private int CreateScheduleRule(Schedule schedule)
        {
            var jsonSchedule = new ZyXELVMG3925_ScheduleRules_Object_Set
            {
                Enable = schedule.Enabled ? 1 : 0,
                Description = schedule.Description,
                Name = schedule.Name,
                Days = Common.ScheduleGetDaysInt(schedule),
                TimeStartHour = schedule.StartTime.Hours,
                TimeStartMin = schedule.StartTime.Minutes,
                TimeStopHour = schedule.EndTime.Hours,
                TimeStopMin = schedule.EndTime.Minutes
            };

            var request = new RestRequest("/cgi-bin/Status?oid=RDM_OID_SCHEDULE&iid=[0,0,0,0,0,0]&apply=false&sessionkey=" + SessionKey)
                {Method = Method.POST, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.RequestFormat = DataFormat.Json;
            request.AddBody(jsonSchedule);

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return -1;
            }

            try
            {
                var parsedResponse =
                    JsonConvert.DeserializeObject<List<ZyXELVMG3925_Response>>(response.Content);

                return parsedResponse.FirstOrDefault().Iid[0];
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Puts all the devices in one new profile using the first device's ScheduleAssigned, so
        /// every device in the list gets that schedule. An existing rule with the same days and
        /// times is reused; otherwise a new one is created. Returns silently on any failure, and
        /// saves to flash only when the profile write reports SUCCESS.
        /// </summary>
        private void DoScheduleDevice(List<DeviceDetails> devices)
        {
            if (devices.Count == 0)
            {
                return;
            }

            var schedule = devices.First().ScheduleAssigned;

            var sessionKey = GetNewSessionKey();

            try
            {
                var scheduleRules = GetScheduleRules();

                var scheduleIndex = ScheduleFindMatchingSchedule(scheduleRules, schedule);

                // -1 from the matcher means no rule fits. A failed creation also gives -1 and ends
                // the call before any profile slot is created.
                if (scheduleIndex == -1)
                {
                    scheduleIndex = CreateScheduleRule(schedule);

                    if (scheduleIndex < 0)
                    {
                        return;
                    }
                }

                var id = ParentalControlGetFreeId();

                if (id == 0) return;

                // The profile is named after the schedule. The rest of the body matches the
                // blocking profile except for the rule reference.
                var json = new ZyXELVMG3925_ParentalContorls_Set_Object
                {
                    WebRedirect = 0,
                    URLFilter = "",
                    Name = schedule.Name,
                    Enable = 1,
                    ServicePolicy = "Drop",
                    Type = 0,
                    NetworkServiceList = "",
                    ScheduleRuleList = $"X_ZYXEL_Schedule.{scheduleIndex}",
                    MACAddressList = string.Join(",", devices.Select(m => m.MacAddress).ToList()).Replace("-", ":"),
                    MACAddress = devices.Last().MacAddress.Replace("-", ":")
                };

                var request = new RestRequest($"/cgi-bin/Status?oid=RDM_OID_PAREN_CTL_PROF&iid=[{id},0,0,0,0,0]&sessionkey={sessionKey}")
                    {Method = Method.PUT, RequestFormat = DataFormat.Xml};

                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Cache-Control", "max-age=0");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                request.RequestFormat = DataFormat.Json;
                request.AddBody(json);

                var response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return;
                }

                // ReSharper disable once StringLiteralTypo
                if (response.Content.ToUpper().Contains("SUCCESS"))
                {
                    SaveConfigToFlash();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes one profile by index; the result is not checked.
        /// </summary>
        private void DeleteParentalControlGroup(int parentalControlGroupIndex)
        {
            var request = new RestRequest($"/cgi-bin/Status?oid=RDM_OID_PAREN_CTL_PROF&iid=[{parentalControlGroupIndex},0,0,0,0,0]&sessionkey={SessionKey}")
                {Method = Method.DELETE, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            Client.Execute(request);
        }

        /// <summary>
        /// Deletes one schedule rule by index; the result is not checked.
        /// </summary>
        private void DeleteRule(int ruleIndex)
        {
            var request = new RestRequest($"/cgi-bin/Status?oid=RDM_OID_SCHEDULE&iid=[{ruleIndex},0,0,0,0,0]&sessionkey={SessionKey}")
                {Method = Method.DELETE, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            Client.Execute(request);
        }

        /// <summary>
        /// Deletes the profile first, then the rule it references.
        /// </summary>
        private void DeleteRuleAndParentalControlGroup(int ruleIndex, int parentalControlGroupIndex)
        {
            DeleteParentalControlGroup(parentalControlGroupIndex);
            DeleteRule(ruleIndex);
        }

        /// <summary>
        /// Rewrites a profile's MAC list without the given devices. The profile is re-read from the
        /// router so the PUT sends its current fields. MACs are compared with exact, case-sensitive
        /// string equality.
        /// </summary>
        private void RemoveDevicesFromParentalControlGroup(int parentalControlGroupIndex, List<DeviceDetails> devices)
        {
            var parentalControlGroup = getParentalControls().Find(m => m.Iid[0] == parentalControlGroupIndex);

            // If the profile is no longer on the router, nothing is sent.
            if (parentalControlGroup == null) return;

            var newList = new List<string>();

            foreach (var macAddressOld in parentalControlGroup.Object.MACAddressList.Split(','))
            {
                if (!devices.Any(m => m.MacAddress == macAddressOld))
                {
                    newList.Add(macAddressOld);
                }
            }

            // Separators in the remaining list are changed to colons before the whole profile
            // object is written back.
            parentalControlGroup.Object.MACAddressList = string.Join(",", newList).Replace("-", ":");

            var request = new RestRequest($"/cgi-bin/Status?oid=RDM_OID_PAREN_CTL_PROF&iid=[{parentalControlGroupIndex},0,0,0,0,0]&sessionkey={SessionKey}")
                {Method = Method.PUT, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.RequestFormat = DataFormat.Json;
            request.AddBody(parentalControlGroup.Object);

            Client.Execute(request);
        }

        /// <summary>
        /// Removes the devices from every profile that lists them. For each affected profile, if
        /// other MACs remain, only these devices are taken out of its list. Otherwise the profile
        /// is deleted, together with its rule unless another profile still points at that rule.
        /// Saves to flash at the end, except when the router has no restrictions at all.
        /// </summary>
        private void DoUnrestrictkDevice(List<DeviceDetails> devices)
        {
            // Refreshes SessionKey for the delete and update calls below, which read the stored
            // property.
            GetNewSessionKey();

            var restrictions = getRestrictions();

            if (restrictions.Count == 0) return;

            var devicesIDs = new HashSet<string>(from s in devices select s.MacAddress);

            // ReSharper disable once UnusedVariable
            var restrictionsIDs = new HashSet<string>(from s in restrictions select s.MacAddress);

            // Matching uses exact MAC strings, so the device MACs are compared in the form
            // getRestrictions returns.
            var devicesMatchingRestrictions = restrictions.FindAll(m => devicesIDs.Contains(m.MacAddress)).ToList();
            var devicesNotMatchingRestrictions = restrictions.FindAll(m => !devicesIDs.Contains(m.MacAddress)).ToList();

            // These are the distinct profile indexes the devices appear in, and the indexes of
            // profiles that also hold other MACs.
            var scheduleIdsWeAreGoingToDelete = (from device in devicesMatchingRestrictions select device.Vm2Index).Distinct();
            var scheduleIdsNotMatchingDevice = (from device in devicesNotMatchingRestrictions select device.Vm2Index).Distinct();

            foreach (var scheduleIdWeAreGoingToDelete in scheduleIdsWeAreGoingToDelete)
            {
                if (scheduleIdsNotMatchingDevice.Contains(scheduleIdWeAreGoingToDelete))
                {
                    if (devicesNotMatchingRestrictions.FindAll(m => m.Vm2Index == scheduleIdWeAreGoingToDelete).Count == 0)
                    {
                        var restrictedDevice = restrictions.Find(m => m.Vm2Index == scheduleIdWeAreGoingToDelete);
                        var ruleId = restrictedDevice.RuleId;

                        if (restrictions.FindAll(m => m.RuleId == ruleId).Any(m => m.Vm2Index != scheduleIdWeAreGoingToDelete))
                        {
                            DeleteParentalControlGroup(scheduleIdWeAreGoingToDelete);
                        }
                        else
                        {
                            DeleteRuleAndParentalControlGroup(ruleId, scheduleIdWeAreGoingToDelete);
                        }
                    }
                    else
                    {
                        // The profile still lists other devices, so it is kept and only the given
                        // MACs are removed from it.
                        RemoveDevicesFromParentalControlGroup(scheduleIdWeAreGoingToDelete, devices);
                    }
                }
                else
                {
                    // Every MAC in this profile is being unrestricted. If profiles 4 and 5 both
                    // point at rule 3, clearing profile 4 deletes only profile 4. Clearing the
                    // last remaining profile on rule 3 deletes rule 3 as well.
                    var restrictedDevice = restrictions.Find(m => m.Vm2Index == scheduleIdWeAreGoingToDelete);
                    var ruleId = restrictedDevice.RuleId;

                    if (restrictions.FindAll(m => m.RuleId == ruleId).Any(m => m.Vm2Index != scheduleIdWeAreGoingToDelete))
                    {
                        DeleteParentalControlGroup(scheduleIdWeAreGoingToDelete);
                    }
                    else
                    {
                        DeleteRuleAndParentalControlGroup(ruleId, scheduleIdWeAreGoingToDelete);
                    }
                }
            }

            // Saves once after all the deletions and updates.
            SaveConfigToFlash();
        }

        /// <summary>
        /// Deletes every profile, then every rule, turns the parental-control switch off and saves.
        /// Profiles go first, so no deleted rule is still referenced by a remaining profile.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            GetNewSessionKey();

            var parentalControlGroups = getParentalControls();

            foreach (var parentalControlGroup in parentalControlGroups)
            {
                DeleteParentalControlGroup(parentalControlGroup.Iid[0]);
            }


            var scheduleRules = GetScheduleRules();

            foreach (var scheduleRule in scheduleRules)
            {
                DeleteRule(scheduleRule.Iid[0]);
            }

            EnableParentalControls(false);

            SaveConfigToFlash();
        }

        #endregion

        /// <summary>
        /// true blocks the device; false removes every restriction on it, including a schedule.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            Restrict(device, block ? RestrictMode.Block : RestrictMode.Unrestrict);
        }

        /// <summary>
        /// BlockGroup does nothing, and neither do FactoryReset and DisableApp.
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

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds " +
                   "while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and " +
                   "passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support " +
                   "helpline / website";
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
        /// Refreshes the key, then sends GET /cgi-bin/Reboot with it. On a non-OK reply it logs in
        /// and resends the same request, with the key already in its URL. Returns true in every
        /// case, so callers cannot tell whether the router rebooted.
        /// </summary>
        private bool DoReboot()
        {
            var sessionKey = GetNewSessionKey();

            var request = new RestRequest("/cgi-bin/Reboot?sessionkey=" + sessionKey) {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Cache-Control", " max-age=0");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                Client.Execute(request);
            }

            return true;
        }

        /// <summary>
        /// The address reservation, DHCP and firewall range calls report false or an empty list
        /// without contacting the router.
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

        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }

        #region schedules

        public bool ScheduleCreate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        /// <summary>
        /// Nothing is sent. A schedule reaches the router only when devices are assigned to it
        /// through DoScheduleDevice.
        /// </summary>
        private bool DoScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }

        /// <summary>
        /// Adds one copy per scheduled device entry, so a schedule used by three devices appears
        /// three times.
        /// </summary>
        private List<Schedule> DoScheduleGet()
        {
            var schedules = new List<Schedule>();

            var perDevice = SchedulesPerDeviceGet();

            foreach (var d in perDevice)
            {
                schedules.Add(new Schedule(d.ScheduleAssigned));
            }

            return schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            // find all devices with schedule

            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Finds the local devices whose assigned schedule has the same Id and unrestricts them.
        /// The router rule is removed along with its last profile. A device with no assigned
        /// schedule makes the lookup throw.
        /// </summary>
        private bool DoScheduleDelete(Schedule schedule)
        {
            var schedulesMatchingDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();

            if (schedulesMatchingDevices.Count == 0)
            {
                return true;
            }

            DoUnrestrictkDevice(schedulesMatchingDevices);

            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Matches devices by the schedule's Id only. The times written come from the first
        /// device's own ScheduleAssigned, not from the schedule argument, so the update reflects
        /// whatever that object holds.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            var devicesMatchingSchedules = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();

            if (devicesMatchingSchedules.Count == 0)
            {
                return true;
            }

            DoUnrestrictkDevice(devicesMatchingSchedules);
            DoScheduleDevice(devicesMatchingSchedules);

            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// Keeps only entries whose rule is not the hour-2 blocking rule.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            return getRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Assigns the same schedule to each device before re-creating their profile, so they all
        /// share one new profile. Returns true whatever the router replies.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            for (var idx = 0; idx < devices.Count; idx++)
            {
                devices[idx].ScheduleAssigned = schedule;
            }

            DoUnrestrictkDevice(devices);
            DoScheduleDevice(devices);

            return true;
        }

        /// <summary>
        /// Enabling re-creates the device's profile with this schedule. Disabling removes every
        /// restriction on it, including a block.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoUnrestrictkDevice(new List<DeviceDetails> {device});
                DoScheduleDevice(new List<DeviceDetails> {device});
            }
            else
            {
                DoUnrestrictkDevice(new List<DeviceDetails> {device});
            }

            return true;
        }

        /// <summary>
        /// Applies to the local devices whose assigned schedule has this Id. Disabling removes
        /// their profiles; enabling re-creates one profile for all of them with the first device's
        /// schedule.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var schedulesMatchingDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();

            if (schedulesMatchingDevices.Count == 0)
            {
                return true;
            }

            if (enable)
            {
                DoUnrestrictkDevice(schedulesMatchingDevices);
                DoScheduleDevice(schedulesMatchingDevices);
            }
            else
            {
                DoUnrestrictkDevice(schedulesMatchingDevices);
            }

            return true;
        }

        /// <summary>
        /// MACs are compared case-insensitively. The answer is the Enable flag of the first
        /// matching profile, or false when the device has no scheduled profile.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var schedulesPerDevice = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (schedulesPerDevice == null)
            {
                return false;
            }

            if (schedulesPerDevice.Count() == 0)
            {
                return false;
            }

            try
            {
                var firstSchedule = schedulesPerDevice.FirstOrDefault();

                return firstSchedule.ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false without contacting the router.
        /// </summary>
        public bool SchedulesApply()
        {
            return false;
        }

        #endregion

        #region Blacklist

        /// <summary>
        /// The service blacklist getters return empty lists and the setters return false.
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

        #endregion

        /// <summary>
        /// Fetches the classified log with a fresh key and returns each line as a one-element list.
        /// The reply is an array, and only the first element's result lines are used. An empty
        /// array makes the foreach throw on null, which returns the empty list.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            var sessionKey = GetNewSessionKey();

            var request = new RestRequest("/cgi-bin/Log?action=GET_LOG&oid=RDM_OID_LOG_CLASSIFY&sessionkey=" + sessionKey + "&iid=[1,0,0,0,0,0]")
                {Method = Method.GET, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<List<string>>();
            }

            var events = new List<List<string>>();

            try
            {
                var devices = JsonConvert.DeserializeObject<List<ZyXELVMG3925_Logs>>(response.Content);

                foreach (var log in devices.FirstOrDefault()?.result)
                {
                    var logs = new List<string> {log};

                    events.Add(logs);
                }

                return events;
            }
            catch (Exception)
            {
                // ignored
            }

            return events;
        }

        /// <summary>
        /// True when any SSID typed Guest is enabled. A failed wireless read gives false.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetWirelessNetworks().FindAll(m => m.WirelessNetworkType == WirelessNetworkType.Guest).Any(m => m.Enabled);
        }

        /// <summary>
        /// Sets Enable on the SSID at index 2 with apply=true and a fresh key. The status is read
        /// but not checked, so true is returned whatever the router answers.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            var sessionKey = GetNewSessionKey();

            var json = new ZyXELVMG3925_EnableBool {Enable = enable};

            var request = new RestRequest("/cgi-bin/Wireless?oid=RDM_OID_WIFI_SSID&iid=[2,0,0,0,0,0]&apply=true&sessionkey=" + sessionKey)
                {Method = Method.PUT, RequestFormat = DataFormat.Xml};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.RequestFormat = DataFormat.Json;
            request.AddBody(json);

            var response = Client.Execute(request);

            var responses = response.StatusCode;

            return true;
        }


        #region prioritization

        /// <summary>
        /// The prioritization calls, the bitrate snapshot and device removal report false or an
        /// empty list without contacting the router.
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


        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        #region Device

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        #endregion
    }
}
