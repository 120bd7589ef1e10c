/*
 * Drives a router's web admin interface over HTTP to log in, list devices, read status, Wi-Fi and
 * log pages, and block or schedule devices through the router's time-of-day (ToD) tables. Login
 * runs SRP-6a through the SecureRemotePassword library, then reads a CSRF token and works out
 * which of three ToD layouts the router has: per-device ToD inside the devices table, an "Access
 * Control" ToD table, or a plain ToD table. Restriction calls follow that result. Each one
 * re-reads the current rules, finds the device's row by MAC address, and then posts a TABLE-EDIT
 * or TABLE-NEW step followed by TABLE-MODIFY, TABLE-ADD or TABLE-DELETE. The session cookie,
 * CsrfValue and TodStateId are shared by every request. TodStateId is refreshed from each table
 * response, so calls have to run one after another and follow the order the router's page state
 * expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using Newtonsoft.Json;
using SecureRemotePassword;
using System.Security.Cryptography;

namespace WifiController.Ixmeria
{
    /// <summary>
    /// Router driver for the controller interface. One instance holds a single logged-in session on
    /// one router, and its members are not synchronised. Many interface members are fixed-value
    /// stubs, and the real work sits in login, device listing and the ToD restriction paths.
    /// </summary>
    public class Router065 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// CSRF token read from the admin page by LoginGetCsrf. It is sent with the SRP login
        /// posts, logout, reboot and every ToD table post. It stays null or stale until a login
        /// succeeds.
        /// </summary>
        private string CsrfValue { get; set; }
        /// <summary>
        /// Page-state id for the ToD or devices table. GetStateId reads it from the data-stateid
        /// attribute and re-reads it after every table request, because each table post sends the
        /// latest value back as "stateid". It is set to "" when the attribute cannot be found.
        /// </summary>
        private string TodStateId { get; set; }
        /// <summary>
        /// True when ToD is set per device inside the devices table (device-modal.lp) rather than
        /// in a separate tod table. DetectTodOrAccessControl sets it on a 404 for tod-modal.lp, and
        /// GetOnlineList sets it when it finds a "tod" column. No shown code resets it to false
        /// after Init.
        /// </summary>
        private bool IsTodPerDeviceSetup { get; set; }
        /// <summary>
        /// True when tod-modal.lp contains an element whose id starts with "Access Control". Block
        /// and schedule calls then take the Access Control variant, which uses the enabled
        /// "_DUMMY_"/"_TRUE_" field pair and a TABLE-NEW step. Per-device mode is checked first and
        /// takes priority over this flag.
        /// </summary>
        private bool IsTodAccessControlSetup { get; set; }

        /// <summary>
        /// Stores the shared application data and fills in the router defaults at once.
        /// AppData.RouterDetails must already hold the router's IP address, because Init fixes the
        /// client's base URL from it.
        /// </summary>
        public Router065(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Fixed capabilities reported for this router: admin user "admin", MAC-filter
            // blocking, per-device blocking, event log, reboot, and daily router-side schedules at
            // whole-hour granularity in which the time range means access is allowed.
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsAccess;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            // Limits reported to callers. The restriction code in this class does not check them,
            // although FindFreeIndex separately searches only the row indices 3 to 99.
            AppData.RouterDetails.MaxDevicesPerSchedule = 32;
            AppData.RouterDetails.MaxSchedules = 32;

            // The base URL is built once from the IP address. If the address changes later, a new
            // instance is needed.
            Client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
            // The cookie container keeps the router's session cookie from the SRP login, so every
            // later request made through this client is sent within the same authenticated
            // session.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            // Starts in tod-table mode. Per-device mode is switched on only once the router shows
            // it, during login detection or device listing.
            IsTodPerDeviceSetup = false;
        }

        /// <summary>
        /// Returns no router-specific text for this model.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router. Authentication and CSRF retrieval happen
        /// in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Loads the root page and checks for the session flag embedded in it. It returns true only
        /// when the body contains the exact text "AUTH":"1" and not "AUTH":"0".
        /// </summary>
        private bool IsAuthenticated()
        {
            RestRequest request = new RestRequest { Resource = "/", Method = Method.GET, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);

            // A transport error or a non-2xx status counts as not authenticated, which makes
            // DoLogin fall through to a full SRP exchange.
            if (response.IsSuccessful == false)
                return false;

            // The "0" marker is checked first and wins even if both texts appear. A page with
            // neither marker also gives false.
            if (response.Content.Contains("\"AUTH\":\"0\""))
                return false;

            if (response.Content.Contains("\"AUTH\":\"1\""))
                return true;

            return false;
        }

        /// <summary>
        /// Fetches the root page and pulls out the CSRF token. It stores the token in CsrfValue and
        /// also returns it, or returns "" on any failure. Only the first line containing
        /// "CSRFtoken" is examined.
        /// </summary>
        private string LoginGetCsrf()
        {
            RestRequest request = new RestRequest { Resource = "/", Method = Method.GET, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", $"1");
            request.AddHeader("Accept", $"text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/advance.asp");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);

            // Any status other than 200 gives "" and leaves CsrfValue unchanged.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                if (response.Content.Contains("CSRFtoken"))
                {
                    using (StringReader sr = new StringReader(response.Content))
                    {
                        string line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line.Contains("CSRFtoken"))
                            {
                                try
                                {
                                    // Takes the fourth double-quote-separated piece of the line.
                                    // For example, the line <meta name="CSRFtoken" content="abc">
                                    // splits into "<meta name=", "CSRFtoken", " content=", "abc",
                                    // ">", so index 3 gives "abc".
                                    CsrfValue = line.Split('"')[3];
                                    return CsrfValue;
                                }
                                catch (Exception)
                                {
                                    // A matching line with fewer than three double quotes throws
                                    // on the index. The result is then "", and CsrfValue keeps its
                                    // previous value because the throw happens before the
                                    // assignment.
                                    return "";
                                }
                            }
                        }
                    }
                }

            }
            return "";
        }

        /// <summary>
        /// Signs out and runs a full Login again. The LoginResult is not inspected.
        /// </summary>
        void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Maps the outcome of DoLogin onto the interface result. Every failure, including network
        /// errors or a missing CSRF token, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin() == true)
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
        }

        /// <summary>
        /// Reuses an existing session when the root page already reports AUTH 1. That early return
        /// skips refreshing CsrfValue and re-detecting the ToD layout, so both keep the values from
        /// the last full login.
        /// </summary>
        private bool DoLogin()
        {
            if (IsAuthenticated())
                return true;

            return DoSrpAuth("/authenticate", AppData.RouterDetails.AdminUsername, AppData.RouterDetails.AdminPassword);
        }

        private bool DoSrpAuth(string command, string username, string password)
        {
            // Both SRP posts need a CSRF token, so a missing token stops the login before any
            // credentials are sent.
            if (string.IsNullOrEmpty(LoginGetCsrf()))
            {
                return false;
            }

            // Hex modulus of the SRP group. Both SrpClient instances below must use this same
            // modulus, generator "02" and SHA-256, because the router's proof check only succeeds
            // when its group parameters equal these.
            string modulus = "ac6bdb41324a9a9bf166de5e1389582faf72b6651987ee07fc3192943db56050a37329cbb4a099ed8193e0757767a13dd52312ab4b03310dcd7f48a9da04fd50e8083969edb767b0cf6095179a163ab3661a05fbd5faaae82918a9962f0b93b855f97993ec975eeaa80d740adbf4ff747359d041d5c33ea71d281e446b14773bca97b43a23fb801676bd207a436c6481f1d2b9078717461a5b9d32e688f87748544523b524b0d57d5ea77a2775d2ecfa032cfbdbf52fb3786160279004e57ae6af874e7303ce53299ccc041c7bc308d82a5698f3a8d0c38271ae35f8e9dbfbb694b5c803d89f7ae435de236d525f54759b65e372fcd68ef20fa7111f9e4aff73";

            string hexModulus = $"{modulus}";

            // First SRP client, used to create the client ephemeral pair.
            SecureRemotePassword.SrpClient client = new SecureRemotePassword.SrpClient(SecureRemotePassword.SrpParameters.Create<SHA256>(hexModulus, "02"));

            // A random local salt, with a private key and verifier derived from it. Later steps
            // use only the ephemeral generated next; the proof is built from the server's salt
            // instead.
            string salt = client.GenerateSalt();
            string privateKey = client.DerivePrivateKey(salt, username, password);
            client.DeriveVerifier(privateKey);

            // Creates the client ephemeral pair. Public is A, sent in round one, and Secret is
            // kept for DeriveSession in round two.
            SrpEphemeral clientEphemeral = client.GenerateEphemeral();
            string A = clientEphemeral.Public;
            Authenticate1Request authenticate1Request = new Authenticate1Request
            {
                CSRFtoken = CsrfValue,
                I = username,
                A = A,
            };

            // Round one: a form-encoded POST carrying the CSRF token, the username as "I" and the
            // public value "A". The headers copy those of an XMLHttpRequest sent from the login
            // page.
            RestRequest request = new RestRequest { Resource = command, Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/login.lp");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("CSRFtoken", authenticate1Request.CSRFtoken);
            request.AddParameter("I", authenticate1Request.I);
            request.AddParameter("A", authenticate1Request.A);

            IRestResponse response = Client.Execute(request);
            // A non-200 reply ends the login before any JSON parsing.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            try
            {
                // The reply is expected to be JSON carrying the server salt s and the server
                // public value B. A malformed body throws and is caught below, which gives false.
                Authenticate1Response authenticate1Response = JsonConvert.DeserializeObject<Authenticate1Response>(response.Content);

                // A second client with identical parameters, used to derive the session from the
                // server's values.
                SecureRemotePassword.SrpClient client2 = new SecureRemotePassword.SrpClient(SecureRemotePassword.SrpParameters.Create<SHA256>(hexModulus, "02"));

                // The private key has to be derived from the server-supplied salt so that it
                // matches the verifier the router stores for this user.
                string privateKey2 = client2.DerivePrivateKey(authenticate1Response.s, username, password);

                // Combines the client secret, B, s, the username and the private key into the
                // shared session. Its Proof is the M value the router checks. An invalid B makes
                // the library throw, which is caught below.
                string client_M = client2.DeriveSession(clientEphemeral.Secret, authenticate1Response.B, authenticate1Response.s, username, privateKey2).Proof;

                // Round two: posts the proof M with the same CSRF token and headers as round one.
                request = new RestRequest { Resource = command, Method = Method.POST, RequestFormat = DataFormat.Json };
                request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
                request.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/login.lp");
                request.AddHeader("Accept-Encoding", $"gzip, deflate");
                request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                request.AddParameter("CSRFtoken", CsrfValue);
                request.AddParameter("M", client_M);

                response = Client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                    return false;

                // The login counts as failed if the word "error" appears anywhere in the round-two
                // reply, even with a 200 status.
                if (response.Content.Contains("error") == true)
                {
                    return false;
                }

                // Reads the token again so that later POSTs send the token from the
                // now-authenticated page.
                LoginGetCsrf();
                // Sets the ToD layout flags that every restriction call branches on. It has to run
                // after the session exists, because the modal page it probes needs it.
                DetectTodOrAccessControl();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts a sign-out form to the root page with the current CSRF token. The response is not
        /// checked, and local state such as CsrfValue and the cookie container is not cleared.
        /// </summary>
        public void Logout()
        {
            RestRequest request = new RestRequest { Resource = $"/", Method = Method.POST, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", $"1");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("do_signout", "1");
            request.AddParameter("CSRFtoken", CsrfValue);

            IRestResponse response = Client.Execute(request);

        }

        /// <summary>
        /// Loads the gateway modal and copies vendor, model, firmware version, uptime and serial
        /// number into RouterDetails. Each field is looked up on its own, so a missing label leaves
        /// only that field unchanged. Nothing changes on a non-200 response or when the page has no
        /// "controls" divs.
        /// </summary>
        private void GetRouterStatus()
        {
            RestRequest request = new RestRequest { Resource = $"/modals/gateway-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                HtmlDocument an = new HtmlDocument();
                an.LoadHtml(response.Content);

                // Two layouts are tried. The first is a "controls" div that contains the label in
                // its inner HTML. The second is a "control-group" div whose text contains the
                // label, which is then stripped out.
                var divControll = an.DocumentNode.SelectNodes("//div[@class='controls']");
                var divControlGroup = an.DocumentNode.SelectNodes("//div[@class='control-group']");

                // Without any "controls" div, nothing is parsed, not even the control-group
                // layout.
                if (divControll == null || divControll.Count == 0)
                {
                    return;
                }

                try
                {
                    // First throws when no div matches, and that exception sends control to the
                    // fallback below. The whole InnerText of the matching div becomes the value.
                    var routerOperator = divControll.First(m => m.InnerHtml.Contains("Product Vendor"));
                    AppData.RouterDetails.Operator = routerOperator.InnerText;
                }
                catch (Exception )
                {
                    // The fallback reads the control-group text with the label removed. If the
                    // label is missing there too, or no control-group divs exist, the exception is
                    // swallowed and Operator keeps its old value.
                    try
                    {
                        var routerOperatorGroup = divControlGroup.First(m => m.OuterHtml.Contains("Product Vendor"));
                        // For group text "Product Vendor Foo", the result is " Foo". Surrounding
                        // whitespace is not trimmed here.
                        AppData.RouterDetails.Operator = routerOperatorGroup.InnerText.Replace("Product Vendor", "");
                    }
                    catch (Exception )
                    {
                    }
                }

                try
                {
                    // Same two-layout lookup for the model name, using the "Product Name" label.
                    var routerModel = divControll.First(m => m.InnerHtml.Contains("Product Name"));
                    AppData.RouterDetails.Model = routerModel.InnerText;
                }
                catch (Exception)
                {
                    try
                    {
                        var routerModelGroup = divControlGroup.First(m => m.OuterHtml.Contains("Product Name"));
                        AppData.RouterDetails.Model = routerModelGroup.InnerText.Replace("Product Name", "");
                    }
                    catch (Exception )
                    {
                    }
                }

                try
                {
                    // Same lookup for the firmware version.
                    var fwVersion = divControll.First(m => m.InnerHtml.Contains("Firmware Version"));
                    AppData.RouterDetails.FwVersion = fwVersion.InnerText;
                }
                catch (Exception )
                {
                    try
                    {
                        var fwVersionGroup = divControlGroup.First(m => m.OuterHtml.Contains("Firmware Version"));
                        AppData.RouterDetails.FwVersion = fwVersionGroup.InnerText.Replace("Firmware Version", "");
                    }
                    catch (Exception )
                    {
                    }
                }

                try
                {
                    // Same lookup for uptime. The value is stored as the raw text from the page.
                    var upTime = divControll.First(m => m.InnerHtml.Contains("Uptime"));
                    AppData.RouterDetails.UpTime = upTime.InnerText;
                }
                catch (Exception )
                {

                    try
                    {
                        var upTimeGroup = divControlGroup.First(m => m.OuterHtml.Contains("Uptime"));
                        AppData.RouterDetails.UpTime = upTimeGroup.InnerText.Replace("Uptime", "");
                    }
                    catch (Exception )
                    {
                    }

                }


                try
                {
                    // Same lookup for the serial number, which becomes RouterId.
                    var routerId = divControll.First(m => m.InnerHtml.Contains("Serial Number"));
                    AppData.RouterDetails.RouterId = routerId.InnerText;
                }
                catch (Exception )
                {

                    try
                    {
                        var routerIdGroup = divControlGroup.First(m => m.OuterHtml.Contains("Serial Number"));
                        AppData.RouterDetails.RouterId = routerIdGroup.InnerText.Replace("Serial Number", "");
                    }
                    catch (Exception )
                    {
                    }

                }
            }
        }

        /// <summary>
        /// Probes tod-modal.lp to pick the ToD layout. A 404 means per-device ToD. A 200 page with
        /// an "Access Control" element id means the Access Control table. Any other status leaves
        /// both flags as they were. A 200 page without the marker leaves the plain tod-table path.
        /// </summary>
        private void DetectTodOrAccessControl()
        {
            RestRequest request = new RestRequest { Resource = "/modals/tod-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            // A 404 is taken to mean the router has no separate ToD page, so ToD is edited per row
            // of the devices table.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // ToD Per Device
                IsTodPerDeviceSetup = true;
                return;
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            // Both spacings of the id attribute are accepted, with and without a space before "=".
            if (response.Content.Contains("id =\"Access Control") || response.Content.Contains("id=\"Access Control"))
            {
                IsTodAccessControlSetup = true;
            }
        }

        /// <summary>
        /// Reads every row of the table with id "devices" on device-modal.lp and turns it into a
        /// DeviceDetails. Header rows set the column positions; data rows supply name, IP, MAC and
        /// link type. In per-device ToD mode, each data row also gets its row index, online state
        /// and tod.enabled flag. It returns an empty list on a non-200 response.
        /// </summary>
        private List<DeviceDetails> GetOnlineList()
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();

            RestRequest request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                HtmlDocument an = new HtmlDocument();
                an.LoadHtml(response.Content);

                // Every table with id "devices" is processed, and column positions start again
                // from the defaults for each table.
                foreach (HtmlNode table in an.DocumentNode.Descendants("table").Where(table => table.Id == "devices"))
                {
                    // Default column positions, used when the header row is missing or lacks a
                    // matching header.
                    int statusIndex = 0;
                    int hostNameIndex = 1;
                    int ipAddressIndex = 2;
                    int macAddressIndex = 4;

                    int wifiConnTypeIndex = 5;
                    int tableTodIndex = 6;

                    // Row index used by the router's table actions. It starts at 1 and is advanced
                    // only for data rows parsed in per-device mode.
                    int vm2Index = 1;

                    foreach (HtmlNode tr in table.Descendants("tr"))
                    {
                        try
                        {
                            var tds = tr.Descendants("td");
                            // A row with no td cells is treated as a header row. Its th texts set
                            // the column indices used by the data rows that follow.
                            if (tds.Count() == 0)
                            {
                                List<HtmlNode> headers = tr.Descendants("th").ToList();

                                foreach (var htmlNode in headers)
                                {
                                    // An exact, case-insensitive "tod" header switches on
                                    // per-device mode, which later decides both how rows are read
                                    // and which table GetStateId looks in.
                                    if (htmlNode.InnerText.ToLower() == "tod")
                                    {
                                        IsTodPerDeviceSetup = true;
                                        // The flag is set before this call so that GetStateId
                                        // takes the state id from the "devices" table.
                                        GetStateId(response);
                                        tableTodIndex = FindHeaderIndex("tod", headers);
                                        break;
                                    }
                                }

                                // Each lookup is a case-insensitive substring search over the
                                // header texts. When no header matches, the hard-coded default
                                // position is kept.
                                try
                                {
                                    statusIndex = FindHeaderIndex("Status", headers);
                                }
                                catch (Exception)
                                {
                                    statusIndex = 0;
                                }
                                try
                                {
                                    hostNameIndex = FindHeaderIndex("Hostname", headers);
                                }
                                catch (Exception)
                                {
                                    hostNameIndex = 1;
                                }
                                try
                                {
                                    macAddressIndex = FindHeaderIndex("MAC", headers);
                                }
                                catch (Exception)
                                {
                                    macAddressIndex = 4;
                                }
                                try
                                {
                                    ipAddressIndex = FindHeaderIndex("Ip", headers);
                                }
                                catch (Exception)
                                {
                                    ipAddressIndex = 2;
                                }
                                try
                                {
                                    wifiConnTypeIndex = FindHeaderIndex("type", headers);
                                }
                                catch (Exception)
                                {
                                    wifiConnTypeIndex = 5;
                                }
                                
                                // Header rows add no device.
                                continue;
                            }

                            DeviceDetails device = new DeviceDetails();

                            var list = tds.ToList();
                            // Cells are read by the positions worked out above. A row with too few
                            // cells throws on the index and is skipped by the catch at the end of
                            // the loop.
                            device.DeviceName = list[hostNameIndex].InnerText;
                            device.DeviceIpAddress = list[ipAddressIndex].InnerText;
                            device.MacAddress = list[macAddressIndex].InnerText;
                            // Any link-type text containing "GHz" counts as wireless; anything
                            // else, including an empty cell, counts as wired.
                            device.WireType = list[wifiConnTypeIndex].InnerText.Contains("GHz") ? WireType.Wireless : WireType.Wired;
                            // Outside per-device mode the status column is not read, so every
                            // listed device is reported as connected.
                            if (IsTodPerDeviceSetup == false)
                            {
                                device.Connected = true;
                            }
                            else
                            {
                                // The status cell is checked for the "light off" indicator class.
                                // Its absence counts as online.
                                device.Connected = list[statusIndex].InnerHtml.Contains("light off") ? false : true;
                                device.Vm2Index = vm2Index;
                                // The raw HTML of the ToD cell is kept on the device and parsed
                                // right away for its hidden tod.enabled input.
                                device.VmStorageSegment = list[tableTodIndex].OuterHtml;
                                try
                                {
                                    HtmlDocument todFragDoc = new HtmlDocument();
                                    todFragDoc.LoadHtml(device.VmStorageSegment);
                                    // Picks the value of the input named "tod.enabled" in the ToD
                                    // cell.
                                    IEnumerable<string> inputsList = todFragDoc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "tod.enabled").Select(input => input.Attributes["value"].Value);
                                    // Killer is true only when that value is exactly "1". A
                                    // missing input gives null, which means false. A parse error
                                    // leaves Killer at its default.
                                    device.Killer = inputsList.FirstOrDefault() == "1" ? true : false;

                                }
                                catch (Exception)
                                {

                                }
                                // Only rows that got this far advance the index, so Vm2Index stays
                                // 1-based over the parsed data rows.
                                vm2Index++;
                            }

                            // Devices are added in table order. Any exception in the row, such as
                            // a missing cell, drops just that row.
                            deviceDetails.Add(device);
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }
            return deviceDetails;
        }


        /// <summary>
        /// Returns the position of the first header whose text contains headerText, ignoring case.
        /// Header order therefore matters: a search for "type" returns the first header containing
        /// "type". It throws a plain Exception when nothing matches, and the callers catch that to
        /// fall back to default positions.
        /// </summary>
        private int FindHeaderIndex(string headerText, List<HtmlNode> htmlNode)
        {
            for (int i = 0; i < htmlNode.Count; i++)
            {
                if (htmlNode[i].InnerText.ToLower().Contains(headerText.ToLower()))
                    return i;
            }
            throw new Exception();
        }

        /// <summary>
        /// Applies the router's name rules to a device name, as implemented in DeviceNameFormat.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Nothing runs at launch for this router.
        /// </summary>
        public void SyncLaunch()
        {
        }

        /// <summary>
        /// After setup, registers any newly seen devices in AppData and then reads the current
        /// restrictions from the router. The restriction list that is read is not stored here.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes the router's version and status fields through the gateway page.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// MAC filtering is not driven through the router for this model. The mode is always
        /// reported as Allow, and the set/add/remove members below do nothing.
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

        /// <summary>
        /// Turns spaces into hyphens and then removes each listed punctuation character. For
        /// example, "Kid's Tablet #2" becomes "Kid's-Tablet-#2" and then "Kids-Tablet-2".
        /// Characters not in the list, such as "-" and "_", are kept.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            List<string> charsToRemove = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            string aString = charsToRemove.Aggregate(deviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
            return aString;
        }

        /// <summary>
        /// Reads the live device list and passes it to AppData to merge into the known devices. The
        /// result is whatever AppData returns for that merge.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> currentDevices = GetOnlineList();
            return AppData.AllKnownDevicesAddAnyNewDevices(currentDevices, true);
        }

        /// <summary>
        /// Keeps only the devices marked connected. Outside per-device mode, GetOnlineList marks
        /// every listed device as connected, so this returns the whole list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var currentDevices = GetOnlineList();
            return currentDevices.FindAll(m => m.Connected);
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Returns an empty list because the MAC filter list is not read from this router.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails> { };
        }

        /// <summary>
        /// Both status queries return Offline without contacting the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Offline;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Offline;
        }

        /// <summary>
        /// Public entry point that scrapes the gateway modal into RouterDetails.
        /// </summary>
        public void RouterVersionInfo()
        {
            GetRouterStatus();
        }

        /// <summary>
        /// Returns at most one network. Only the basic wireless page is read, so guest or
        /// separate-band networks are not listed.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            wirelessNetworks.AddRange(GetWirelessBasic());

            return wirelessNetworks;
        }

        /// <summary>
        /// Builds a single network entry from the wireless modal's "ssid" and "wpa_psk" inputs. A
        /// non-200 response gives an empty list.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();

            RestRequest request = new RestRequest { Resource = $"/modals/wireless-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                WirelessNetwork wirelessNetwork = new WirelessNetwork();

                HtmlDocument an = new HtmlDocument();
                an.LoadHtml(response.Content);

                // The first input named "ssid" supplies the SSID. If there is none, Ssid is null.
                var value = an.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "ssid").Select(
                            input => input.Attributes["value"].Value);
                wirelessNetwork.Ssid = value.FirstOrDefault();

                // The passphrase comes from the first input named "wpa_psk", and is null when
                // there is none.
                var password = an.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "wpa_psk").Select(
                            input => input.Attributes["value"].Value);
                wirelessNetwork.Passphrase = password.FirstOrDefault();

                // The name, type and enabled state are fixed values, not read from the page.
                wirelessNetwork.Name = "Primary 2.4Ghz/5Ghz";
                wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Primary;

                wirelessNetwork.Enabled = true;
                wirelessNetworks.Add(wirelessNetwork);
            }

            return wirelessNetworks;
        }

        /// <summary>
        /// Parses a table response and stores its data-stateid in TodStateId. In per-device mode it
        /// looks at the "devices" table, otherwise at the "tod" table. If the table or attribute is
        /// missing, or the response is not HTML with that table, it stores and returns "".
        /// </summary>
        private string GetStateId(IRestResponse response)
        {
            // Per-device ToD is edited through the devices table, so its state id comes from
            // there.
            string tableIdWithTod = IsTodPerDeviceSetup ? "devices" : "tod";
            try
            {
                HtmlDocument an = new HtmlDocument();
                an.LoadHtml(response.Content);

                // Takes data-stateid from the first table with the chosen id. A table without that
                // attribute makes the projection throw, which leads to the empty result.
                var list = an.DocumentNode.Descendants("table").Where(input => input.GetAttributeValue("id", "") == tableIdWithTod).Select(
                            input => input.Attributes["data-stateid"].Value);

                TodStateId = list.First();
                return TodStateId;
            }
            catch (Exception)
            {
                TodStateId = "";
                return TodStateId;
            }
        }

        /// <summary>
        /// Builds the restriction list in per-device mode. Devices with ToD enabled are opened on
        /// the router to read their window and days. All other devices are returned as
        /// unrestricted, so every listed device appears exactly once unless its detail fetch yields
        /// no MAC address.
        /// </summary>
        private List<DeviceDetails> MacFilteringListByTodByDevice()
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();

            List<DeviceDetails> currentDevices = GetOnlineList();
            foreach (var currentDevice in currentDevices)
            {
                // Killer reflects tod.enabled == "1" in the devices table. Only those rows cost
                // the extra edit/cancel round trip.
                if (currentDevice.Killer)
                {
                    DeviceDetails device = GetDeviceTodInfo(currentDevice);
                    // A copied device keeps its listed MAC, so this normally passes. An empty MAC
                    // drops the device from the result.
                    if (!string.IsNullOrEmpty(device.MacAddress))
                    {
                        deviceDetails.Add(device);
                    }
                }
                else
                {
                    // Devices without ToD are reported as unrestricted and not blocked, so callers
                    // still find them by MAC.
                    currentDevice.RestrictMode = RestrictMode.Unrestrict;
                    currentDevice.Blocked = false;
                    deviceDetails.Add(currentDevice);
                }
            }
            return deviceDetails;
        }

        /// <summary>
        /// Opens the device's row in the devices table for editing, reads tod.start_time and
        /// tod.stop_time, and classifies the device. The 03:00–03:15 window is the block marker
        /// that the block calls write. Any other window is a schedule, with days taken from the
        /// checked weekday inputs. The edit is then cancelled. Vm2Index must match the router's
        /// current row.
        /// </summary>
        private DeviceDetails GetDeviceTodInfo(DeviceDetails deviceToGetInfoFor)
        {
            // Works on a copy made with the DeviceDetails copy constructor, so the list entry
            // passed in is not changed.
            DeviceDetails device = new DeviceDetails(deviceToGetInfoFor);

            RestRequest request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // A TABLE-EDIT on the devices table at the device's row returns that row's edit form.
            // The stateid must be the latest one from the previous response.
            request.AddParameter("tod.enabled", "1");
            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-EDIT");
            request.AddParameter("index", deviceToGetInfoFor.Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);

            // One retry on a non-200 status. The second response is used whatever its status.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            // The edit response carries a new state id, and the TABLE-CANCEL below must send it.
            GetStateId(response);
            HtmlDocument todFragment = new HtmlDocument();
            todFragment.LoadHtml(response.Content);

            // Times are read as the input's "HH:mm" value text. A missing input gives null and
            // falls into the schedule branch.
            string startTime = todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "tod.start_time").Select(input => input.Attributes["value"].Value).FirstOrDefault();
            string endTime = todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "tod.stop_time").Select(input => input.Attributes["value"].Value).FirstOrDefault();

            // Exactly 03:00 to 03:15 is the window the block calls write, so it is read back as a
            // hard block and not as a schedule.
            if (startTime == "03:00" && endTime == "03:15")
            {
                // Blocked
                device.Blocked = true;
                device.RestrictMode = RestrictMode.Block;
            }
            else
            {
                // has a schedule

                device.RestrictMode = RestrictMode.Schedule;
                // The router's window is an allowed-access range. Start and end are parsed into
                // TimeSpans by Common.GetTimeTimespan.
                Schedule schedule = new Schedule { Enabled = true, ScheduleType = ScheduleType.Router };
                //hour min 03:15
                schedule.StartTime = Common.GetTimeTimespan(startTime);
                schedule.EndTime = Common.GetTimeTimespan(endTime);

                // For each day, the first input whose value is the three-letter day name is found,
                // and the day is set if its markup contains "checked". No such input gives false
                // and leaves the day unset.
                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Sun").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Sunday;
                }

                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Mon").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Monday;
                }

                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Tue").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Tuesday;
                }

                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Wed").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Wednesday;
                }

                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Thu").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Thursday;
                }

                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Fri").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Friday;
                }

                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Sat").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                {
                    schedule.Days |= DaysOfWeek.Saturday;
                }

                // The parsed schedule is matched against AppData's schedules. If none matches, it
                // is added as a new "Existing Schedule" entry, so a router-side schedule always
                // has an Id that callers can refer to.
                Schedule routerSchedule = ScheduleFindMatchingSchedule(schedule);
                device.ScheduleAssigned = routerSchedule;
            }

            //Page must be closed or the list cannot be retrieved. 
            request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // TABLE-CANCEL closes the edit form at the same index. The tod.enabled and tod.mode
            // fields copy what the form would submit.
            request.AddParameter("tod.enabled", "1");
            request.AddParameter("tod.mode", "allow");
            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-CANCEL");
            request.AddParameter("index", deviceToGetInfoFor.Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            // The state id is refreshed once more so that the next table call starts from the
            // router's current page state.
            GetStateId(response);

            return device;
        }

        /// <summary>
        /// Reads the restrictions from the tod table. Every data row becomes a device with a
        /// 1-based row index, a MAC fetched through the row's edit form, and either a Block
        /// (03:00–03:15 window) or a Schedule built from its times and checked days. On 404, which
        /// is per-device ToD, it returns an empty list.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();

            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);
            // No tod page means there is no tod table to list.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                //Devive ToD
                return new List<DeviceDetails>();
            }

            // Any other failure is treated as an expired session: log out, log in again, and retry
            // the GET once.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The state id from this page is needed for the per-row edit requests that follow.
                GetStateId(response);

                HtmlDocument an = new HtmlDocument();
                an.LoadHtml(response.Content);

                foreach (HtmlNode table in an.DocumentNode.Descendants("table").Where(table => table.Id == "tod"))
                {
                    // Row index as the router numbers tod rows, starting at 1 for the first data
                    // row.
                    int vm2Index = 1;

                    foreach (HtmlNode tr in table.Descendants("tr"))
                    {
                        try
                        {
                            var tds = tr.Descendants("td");
                            // Header rows have no td cells and are skipped without using up an
                            // index.
                            if (tds.Count() == 0)
                            {
                                continue;
                            }
                            DeviceDetails device = new DeviceDetails();

                            device.Vm2Index = vm2Index;

                            var list = tds.ToList();
                            // Fixed cell layout: 1 is the name, 2 the start time, 3 the end time,
                            // 4 the MAC text and 5 the weekday markup.
                            device.DeviceName = list[1].InnerText;
                            string startTime = list[2].InnerText;
                            string endTime = list[3].InnerText;
                            string macAddress = list[4].InnerText;
                            string video = list[5].InnerHtml;
                            // The MAC comes from the row's edit form, through two extra requests
                            // per row, not from the table cell.
                            device.MacAddress = GetMacAddressOfScheduledDevice(vm2Index);
                            // A row without a MAC in its edit form is left out, but the index
                            // still advances so the following rows keep their router index.
                            if (string.IsNullOrEmpty(device.MacAddress))
                            {
                                vm2Index++;
                                continue;
                            }

                            // The same 03:00–03:15 block marker as in the per-device path,
                            // compared against the cell text.
                            if (startTime == "03:00" && endTime == "03:15")
                            {
                                // Blocked
                                device.Blocked = true;
                                device.RestrictMode = RestrictMode.Block;
                            }
                            else
                            {
                                // has a schedule
                                device.RestrictMode = RestrictMode.Schedule;
                                Schedule schedule = new Schedule { Enabled = true, ScheduleType = ScheduleType.Router };
                                //hour min 03:15
                                schedule.StartTime = Common.GetTimeTimespan(startTime);
                                schedule.EndTime = Common.GetTimeTimespan(endTime);

                                // The weekday cell's HTML holds the day checkboxes. They are
                                // parsed the same way as the per-device edit form.
                                HtmlDocument todFragment = new HtmlDocument();
                                todFragment.LoadHtml(video);

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Sun").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Sunday;
                                }

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Mon").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Monday;
                                }

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Tue").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Tuesday;
                                }

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Wed").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Wednesday;
                                }

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Thu").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Thursday;
                                }

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Fri").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Friday;
                                }

                                if (todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("value", "") == "Sat").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault() == true)
                                {
                                    schedule.Days |= DaysOfWeek.Saturday;
                                }

                                Schedule routerSchedule = ScheduleFindMatchingSchedule(schedule);
                                device.ScheduleAssigned = routerSchedule;
                            }

                            // The index advances only for rows that are kept or skipped for a
                            // missing MAC, so it follows the router's row numbers.
                            vm2Index++;
                            deviceDetails.Add(device);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            return deviceDetails;
        }

        /// <summary>
        /// Opens tod row index for editing, reads the value of the input named "id", then cancels
        /// the edit. The state id is refreshed after each step. It returns null when the form has
        /// no such input.
        /// </summary>
        private string GetMacAddressOfScheduledDevice(int index)
        {
            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // A TABLE-EDIT on the tod table at the given 1-based row index, using the current
            // state id.
            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-EDIT");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);
            HtmlDocument todFragment = new HtmlDocument();
            todFragment.LoadHtml(response.Content);

            // The query is lazy but runs over todFragment, which is not reloaded, so the value
            // returned at the end comes from the edit form even though the cancel runs first.
            var list = todFragment.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "id").Select(
                        input => input.Attributes["value"].Value);

            // Cancelling the edit puts the page state back so the next row can be opened.
            request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-CANCEL");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }


            GetStateId(response);
            // The first "id" value, or null if none was found.
            return list.FirstOrDefault();
        }

        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }

        /// <summary>
        /// Picks the restriction source from the ToD layout: the devices table with per-device ToD,
        /// or otherwise the tod table. Every block, schedule and unrestrict path calls this first
        /// to find the device's current row.
        /// </summary>
        public List<DeviceDetails> DoRestrictions()
        {
            if (IsTodPerDeviceSetup == true)
            {
                return MacFilteringListByTodByDevice();
            }

            return MacFilteringList();
        }


        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(device, restrictMode);
        }

        /// <summary>
        /// Sends the device to the block, schedule or unrestrict path. Any other mode does nothing.
        /// </summary>
        public void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoBlockDevice(device);
                    break;
                case RestrictMode.Schedule:
                    DoScheduleDevice(device);
                    break;
                case RestrictMode.Unrestrict:
                    DoUnrestrictDevice(device);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the same mode to each device in turn. Each call reloads the restriction list, so
        /// later devices see the rows that earlier ones added.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            foreach (var device in blockDevice)
            {
                DoRestrict(device, restrictMode);
            }
        }

        /// <summary>
        /// "Block all" is not supported: it always reports false, and the related setters do
        /// nothing.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return false;
        }

        public void RestrictionsRemoveAll()
        {

        }

        public void BlockAll(bool block)
        {

        }

        /// <summary>
        /// Removes a device's restriction according to the ToD layout. Per-device mode turns
        /// tod.enabled off on the device's row. The Access Control and plain tod layouts both
        /// delete the device's tod row.
        /// </summary>
        private void DoUnrestrictDevice(DeviceDetails device)
        {
            if (IsTodPerDeviceSetup == true)
            {
                DoUnrestrictDeviceDeviceTod(device);
            }
            else if (IsTodAccessControlSetup == true)
            {
                DoUnrestrictDeviceTod(device);
            }
            else
            {
                DoUnrestrictDeviceTod(device);
            }

        }


        /// <summary>
        /// Finds the device by case-insensitive MAC in the per-device list and posts TABLE-MODIFY
        /// with tod.enabled "0" at its row index. A device not on the router's list is left alone.
        /// </summary>
        private void DoUnrestrictDeviceDeviceTod(DeviceDetails device)
        {
            // The list is reloaded so that the row index and state id are current before the
            // modify is sent.
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (currentFilteredDevice.Count == 0)
            {
                return; //Doesn't exits
            }

            RestRequest request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // Turning tod.enabled off keeps the device row and only removes its ToD rule.
            request.AddParameter("tod.enabled", "0");
            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-MODIFY");
            request.AddParameter("index", currentFilteredDevice[0].Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);
        }

        /// <summary>
        /// Finds the device's row in the tod table by case-insensitive MAC and deletes it with
        /// TABLE-DELETE. If there is no row, nothing is sent. Only the first matching row is
        /// deleted.
        /// </summary>
        private void DoUnrestrictDeviceTod(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (currentFilteredDevice.Count == 0)
            {
                return; //Doesn't exits
            }

            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            // The deleted row's index comes from the freshly read list. Row indices after it may
            // shift on the router, so any later call has to re-read the list.
            request.AddParameter("action", "TABLE-DELETE");
            request.AddParameter("index", currentFilteredDevice[0].Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

        }
        /// <summary>
        /// Applies the device's ScheduleAssigned according to the ToD layout. Per-device mode edits
        /// the device's row. The Access Control layout uses TABLE-EDIT/TABLE-NEW followed by a
        /// modify or add. The plain tod layout modifies or adds directly.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            if (IsTodPerDeviceSetup == true)
            {
                DoScheduleDeviceDeviceTod(device);
            }
            else if (IsTodAccessControlSetup == true)
            {
                DoScheduleDeviceAccessControl(device);
            }
            else
            {
                DoScheduleDeviceTod(device);
            }


        }

        /// <summary>
        /// Opens the device's row with tod.enabled "0" and then submits TABLE-MODIFY with ToD on,
        /// mode allow, and the assigned start and stop times and days. The device must already be
        /// on the per-device list, and ScheduleAssigned must be set.
        /// </summary>
        private void DoScheduleDeviceDeviceTod(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (currentFilteredDevice.Count == 0)
            {
                return; //Doesn't exits
            }

            RestRequest request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // The edit step opens the row's form. The router then expects the matching
            // TABLE-MODIFY with the state id returned here.
            request.AddParameter("tod.enabled", "0");
            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-EDIT");
            request.AddParameter("index", currentFilteredDevice[0].Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);


            //PAGE MUST BE CLOSED!
            request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // Mode "allow" means the device has access only inside the start–stop window on the
            // listed days.
            request.AddParameter("tod.enabled", "1");
            request.AddParameter("tod.mode", "allow");

            request.AddParameter("tod.start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
            request.AddParameter("tod.stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));
            // An empty weekdays value is sent first, and each selected day adds another field of
            // the same name after it. With no days set, only the empty value is sent.
            request.AddParameter("tod.weekdays", "");

            // Days are added Monday to Sunday using the router's three-letter names.
            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                request.AddParameter("tod.weekdays", "Mon");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                request.AddParameter("tod.weekdays", "Tue");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                request.AddParameter("tod.weekdays", "Wed");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                request.AddParameter("tod.weekdays", "Thu");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                request.AddParameter("tod.weekdays", "Fri");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                request.AddParameter("tod.weekdays", "Sat");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                request.AddParameter("tod.weekdays", "Sun");

            // The modify targets the row index found at the start. The state id is the one
            // returned by the edit step.
            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-MODIFY");
            request.AddParameter("index", currentFilteredDevice[0].Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);
        }


        /// <summary>
        /// Schedules a device in the Access Control table. An existing row is opened with
        /// TABLE-EDIT and overwritten by TABLE-MODIFY, unless that row is a block, in which case
        /// nothing changes. A device with no row gets a TABLE-NEW form followed by TABLE-ADD at one
        /// past the current row count.
        /// </summary>
        private void DoScheduleDeviceAccessControl(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            // -1 is replaced in both branches before it is used.
            int index = -1;

            if (currentFilteredDevice.Count > 0)
            {
                // An existing block row is left as it is, so a blocked device stays blocked when a
                // schedule is applied.
                if (currentFilteredDevice[0].RestrictMode == RestrictMode.Block)
                {
                    return; //Block takes precident ??
                }

                index = currentFilteredDevice[0].Vm2Index;

                RestRequest request2 = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

                request2.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Accept", $"text/html, */*; q=0.01");
                request2.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request2.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
                request2.AddHeader("Accept-Encoding", $"gzip, deflate");
                request2.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                // Opens the existing row for editing. The empty weekdays field copies what the
                // form sends.
                request2.AddParameter("weekdays", "");
                request2.AddParameter("tableid", "tod");
                request2.AddParameter("stateid", TodStateId);
                request2.AddParameter("action", "TABLE-EDIT");
                request2.AddParameter("index", index);
                request2.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response2 = Client.Execute(request2);

                if (response2.StatusCode != HttpStatusCode.OK)
                {
                    response2 = Client.Execute(request2);
                }

                GetStateId(response2);


                //PAGE MUST BE CLOSED!
                request2 = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
                request2.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
                request2.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request2.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
                request2.AddHeader("Accept-Encoding", $"gzip, deflate");
                request2.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                request2.AddParameter("weekdays", "");

                // The enabled field is sent twice, "_DUMMY_" then "_TRUE_", to mark the checkbox
                // as checked. The id field carries the device's MAC.
                request2.AddParameter("enabled", "_DUMMY_");
                request2.AddParameter("enabled", "_TRUE_");
                request2.AddParameter("id", device.MacAddress);
                request2.AddParameter("mode", "allow");

                request2.AddParameter("start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
                request2.AddParameter("stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));

                request2.AddParameter("weekdays", "");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                    request2.AddParameter("weekdays", "Mon");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                    request2.AddParameter("weekdays", "Tue");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                    request2.AddParameter("weekdays", "Wed");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                    request2.AddParameter("weekdays", "Thu");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                    request2.AddParameter("weekdays", "Fri");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                    request2.AddParameter("weekdays", "Sat");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                    request2.AddParameter("weekdays", "Sun");

                request2.AddParameter("tableid", "tod");
                request2.AddParameter("stateid", TodStateId);
                request2.AddParameter("action", "TABLE-MODIFY");
                request2.AddParameter("index", index);
                request2.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response3 = Client.Execute(request2);

                if (response3.StatusCode != HttpStatusCode.OK)
                {
                    response3 = Client.Execute(request2);
                }

                GetStateId(response3);

                return;
            }

            // The new row goes after the existing ones. For example, 2 current rows give index 3.
            index = currentFilteredDevices.Count + 1;

            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };


            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            // TABLE-NEW with index -1 opens an empty add form. The TABLE-ADD below needs the state
            // id it returns.
            request.AddParameter("action", "TABLE-NEW");
            request.AddParameter("index", "-1");
            request.AddParameter("listid", "");
            request.AddParameter("CSRFtoken", CsrfValue);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);


            //PAGE MUST BE CLOSED!
            request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("weekdays", "");

            request.AddParameter("enabled", "_DUMMY_");
            request.AddParameter("enabled", "_TRUE_");
            request.AddParameter("id", device.MacAddress);
            request.AddParameter("mode", "allow");

            request.AddParameter("start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
            request.AddParameter("stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));

            request.AddParameter("weekdays", "");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                request.AddParameter("weekdays", "Mon");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                request.AddParameter("weekdays", "Tue");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                request.AddParameter("weekdays", "Wed");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                request.AddParameter("weekdays", "Thu");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                request.AddParameter("weekdays", "Fri");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                request.AddParameter("weekdays", "Sat");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                request.AddParameter("weekdays", "Sun");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            // The add is sent with the computed index, the new state id and the same fields as the
            // modify form.
            request.AddParameter("action", "TABLE-ADD");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

        }

        /// <summary>
        /// Schedules a device in the plain tod table. An existing row, whatever its current mode,
        /// is overwritten with one TABLE-MODIFY and no edit step. Otherwise a single TABLE-ADD is
        /// sent at the lowest free index from FindFreeIndex.
        /// </summary>
        private void DoScheduleDeviceTod(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            // The initial 3 is replaced in both branches.
            int index = 3;

            if (currentFilteredDevice.Count > 0)
            {
                index = currentFilteredDevice[0].Vm2Index;

                RestRequest request2 = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

                request2.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
                request2.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request2.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
                request2.AddHeader("Accept-Encoding", $"gzip, deflate");
                request2.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                // This layout takes enabled as "1" and the MAC as id, along with the same allow
                // window and repeated weekday fields as the other layouts.
                request2.AddParameter("weekdays", "");
                request2.AddParameter("enabled", "1");
                request2.AddParameter("id", device.MacAddress);
                request2.AddParameter("mode", "allow");
                request2.AddParameter("start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
                request2.AddParameter("stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));

                request2.AddParameter("weekdays", "");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                    request2.AddParameter("weekdays", "Mon");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                    request2.AddParameter("weekdays", "Tue");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                    request2.AddParameter("weekdays", "Wed");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                    request2.AddParameter("weekdays", "Thu");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                    request2.AddParameter("weekdays", "Fri");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                    request2.AddParameter("weekdays", "Sat");

                if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                    request2.AddParameter("weekdays", "Sun");

                request2.AddParameter("tableid", "tod");
                request2.AddParameter("stateid", TodStateId);
                request2.AddParameter("action", "TABLE-MODIFY");
                request2.AddParameter("index", index);
                request2.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response2 = Client.Execute(request2);

                if (response2.StatusCode != HttpStatusCode.OK)
                {
                    response2 = Client.Execute(request2);
                }

                GetStateId(response2);
                return;
            }

            // The lowest index of 3 or more that no current row uses.
            index = FindFreeIndex(currentFilteredDevices);
            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("weekdays", "");
            request.AddParameter("enabled", "1");
            request.AddParameter("id", device.MacAddress);
            request.AddParameter("mode", "allow");
            request.AddParameter("start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
            request.AddParameter("stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));

            request.AddParameter("weekdays", "");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                request.AddParameter("weekdays", "Mon");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                request.AddParameter("weekdays", "Tue");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                request.AddParameter("weekdays", "Wed");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                request.AddParameter("weekdays", "Thu");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                request.AddParameter("weekdays", "Fri");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                request.AddParameter("weekdays", "Sat");

            if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                request.AddParameter("weekdays", "Sun");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-ADD");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

        }

        /// <summary>
        /// Blocks a device by writing an allow window of 03:00–03:15 on every day, through the path
        /// for the current ToD layout. The list readers treat that exact window as Block.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device)
        {
            if (IsTodPerDeviceSetup == true)
            {
                DoBlockDeviceDeviceTod(device);
            }
            else if (IsTodAccessControlSetup == true)
            {
                DoBlockDeviceAccessControl(device);
            }
            else
            {
                DoBlockDeviceTod(device);
            }

        }



        /// <summary>
        /// Blocks a device in the Access Control table using the same edit/modify or new/add
        /// sequence as scheduling, with the fixed block window and all seven days. A row that is
        /// already a block is left unchanged, and a scheduled row is overwritten with the block.
        /// </summary>
        private void DoBlockDeviceAccessControl(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            int index = -1;

            if (currentFilteredDevice.Count > 0)
            {
                // An existing block needs no change.
                if (currentFilteredDevice[0].RestrictMode == RestrictMode.Block)
                {
                    return; //Block takes precident ??
                }

                index = currentFilteredDevice[0].Vm2Index;

                RestRequest request2 = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

                request2.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Accept", $"text/html, */*; q=0.01");
                request2.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request2.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
                request2.AddHeader("Accept-Encoding", $"gzip, deflate");
                request2.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                request2.AddParameter("weekdays", "");
                request2.AddParameter("tableid", "tod");
                request2.AddParameter("stateid", TodStateId);
                request2.AddParameter("action", "TABLE-EDIT");
                request2.AddParameter("index", index);
                request2.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response2 = Client.Execute(request2);

                if (response2.StatusCode != HttpStatusCode.OK)
                {
                    response2 = Client.Execute(request2);
                }

                GetStateId(response2);


                //PAGE MUST BE CLOSED!
                request2 = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
                request2.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
                request2.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request2.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
                request2.AddHeader("Accept-Encoding", $"gzip, deflate");
                request2.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                request2.AddParameter("weekdays", "");

                request2.AddParameter("enabled", "_DUMMY_");
                request2.AddParameter("enabled", "_TRUE_");
                request2.AddParameter("id", device.MacAddress);
                request2.AddParameter("mode", "allow");

                // The fixed block window. Its exact text must stay in step with the
                // "03:00"/"03:15" checks in the list readers, or blocks will be read back as
                // schedules.
                request2.AddParameter("start_time", "03:00");
                request2.AddParameter("stop_time", "03:15");

                request2.AddParameter("weekdays", "");
                request2.AddParameter("weekdays", "Mon");
                request2.AddParameter("weekdays", "Tue");
                request2.AddParameter("weekdays", "Wed");
                request2.AddParameter("weekdays", "Thu");
                request2.AddParameter("weekdays", "Fri");
                request2.AddParameter("weekdays", "Sat");
                request2.AddParameter("weekdays", "Sun");

                request2.AddParameter("tableid", "tod");
                request2.AddParameter("stateid", TodStateId);
                request2.AddParameter("action", "TABLE-MODIFY");
                request2.AddParameter("index", index);
                request2.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response3 = Client.Execute(request2);

                if (response3.StatusCode != HttpStatusCode.OK)
                {
                    response3 = Client.Execute(request2);
                }

                GetStateId(response3);

                return;
            }

            // A new row goes after the existing ones, at row count + 1.
            index = currentFilteredDevices.Count + 1;

            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-NEW");
            request.AddParameter("index", "-1");
            request.AddParameter("listid", "");
            request.AddParameter("CSRFtoken", CsrfValue);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

            //PAGE MUST BE CLOSED!
            request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("weekdays", "");

            request.AddParameter("enabled", "_DUMMY_");
            request.AddParameter("enabled", "_TRUE_");
            request.AddParameter("id", device.MacAddress);
            request.AddParameter("mode", "allow");

            request.AddParameter("start_time", "03:00");
            request.AddParameter("stop_time", "03:15");

            request.AddParameter("weekdays", "");
            request.AddParameter("weekdays", "Mon");
            request.AddParameter("weekdays", "Tue");
            request.AddParameter("weekdays", "Wed");
            request.AddParameter("weekdays", "Thu");
            request.AddParameter("weekdays", "Fri");
            request.AddParameter("weekdays", "Sat");
            request.AddParameter("weekdays", "Sun");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-ADD");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

        }

        /// <summary>
        /// Blocks a device that is on the per-device list. It opens the row with tod.enabled "1"
        /// and then modifies it to allow only 03:00–03:15 on every day. A device not on the list is
        /// left unchanged.
        /// </summary>
        private void DoBlockDeviceDeviceTod(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (currentFilteredDevice.Count == 0)
            {
                return; //Doesn't exits
            }

            RestRequest request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // Unlike the schedule path, the edit here is opened with tod.enabled "1". The modify
            // that follows writes the block window.
            request.AddParameter("tod.enabled", "1");
            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-EDIT");
            request.AddParameter("index", currentFilteredDevice[0].Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

            //PAGE MUST BE CLOSED!
            request = new RestRequest { Resource = $"/modals/device-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("tod.enabled", "1");
            request.AddParameter("tod.mode", "allow");

            // The block window, together with all seven days, is what GetDeviceTodInfo reads back
            // as Block.
            request.AddParameter("tod.start_time", "03:00");
            request.AddParameter("tod.stop_time", "03:15");

            request.AddParameter("tod.weekdays", "");
            request.AddParameter("tod.weekdays", "Mon");
            request.AddParameter("tod.weekdays", "Tue");
            request.AddParameter("tod.weekdays", "Wed");
            request.AddParameter("tod.weekdays", "Thu");
            request.AddParameter("tod.weekdays", "Fri");
            request.AddParameter("tod.weekdays", "Sat");
            request.AddParameter("tod.weekdays", "Sun");

            request.AddParameter("tableid", "devices");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-MODIFY");
            request.AddParameter("index", currentFilteredDevice[0].Vm2Index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

        }

        /// <summary>
        /// Blocks a device in the plain tod table. It returns early when the row is already a
        /// block, modifies an existing scheduled row into the block window, or otherwise adds a new
        /// block row at the lowest free index.
        /// </summary>
        private void DoBlockDeviceTod(DeviceDetails device)
        {
            List<DeviceDetails> currentFilteredDevices = DoRestrictions();
            List<DeviceDetails> currentFilteredDevice = currentFilteredDevices.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            int index = 3;

            if (currentFilteredDevice.Count > 0)
            {
                // A row already holding the block window is not rewritten.
                if (currentFilteredDevice[0].RestrictMode == RestrictMode.Block)
                {
                    return; //Block takes precident ??
                }

                index = currentFilteredDevice[0].Vm2Index;

                RestRequest request2 = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

                request2.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
                request2.AddHeader("X-Requested-With", $"XMLHttpRequest");
                request2.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
                request2.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
                request2.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
                request2.AddHeader("Accept-Encoding", $"gzip, deflate");
                request2.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

                request2.AddParameter("weekdays", "");

                request2.AddParameter("enabled", "1");
                request2.AddParameter("id", device.MacAddress);
                request2.AddParameter("mode", "allow");

                request2.AddParameter("start_time", "03:00");
                request2.AddParameter("stop_time", "03:15");

                request2.AddParameter("weekdays", "");
                request2.AddParameter("weekdays", "Mon");
                request2.AddParameter("weekdays", "Tue");
                request2.AddParameter("weekdays", "Wed");
                request2.AddParameter("weekdays", "Thu");
                request2.AddParameter("weekdays", "Fri");
                request2.AddParameter("weekdays", "Sat");
                request2.AddParameter("weekdays", "Sun");

                request2.AddParameter("tableid", "tod");
                request2.AddParameter("stateid", TodStateId);
                request2.AddParameter("action", "TABLE-MODIFY");
                request2.AddParameter("index", index);
                request2.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response2 = Client.Execute(request2);

                if (response2.StatusCode != HttpStatusCode.OK)
                {
                    response2 = Client.Execute(request2);
                }

                GetStateId(response2);
                return;
            }

            // New rows take the first unused index of 3 or more from the current list.
            index = FindFreeIndex(currentFilteredDevices);
            RestRequest request = new RestRequest { Resource = $"/modals/tod-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("weekdays", "");
            request.AddParameter("enabled", "1");
            request.AddParameter("id", device.MacAddress);
            request.AddParameter("mode", "allow");
            request.AddParameter("start_time", "03:00");
            request.AddParameter("stop_time", "03:15");
            request.AddParameter("weekdays", "");
            request.AddParameter("weekdays", "Mon");
            request.AddParameter("weekdays", "Tue");
            request.AddParameter("weekdays", "Wed");
            request.AddParameter("weekdays", "Thu");
            request.AddParameter("weekdays", "Fri");
            request.AddParameter("weekdays", "Sat");
            request.AddParameter("weekdays", "Sun");

            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", TodStateId);
            request.AddParameter("action", "TABLE-ADD");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            GetStateId(response);

        }

        /// <summary>
        /// Returns the smallest index from 3 to 99 that no listed device has as Vm2Index. For
        /// example, used {1, 2, 3, 5} gives 4. When 3 to 99 are all taken, it falls back to 3.
        /// </summary>
        private int FindFreeIndex(List<DeviceDetails> currentFilteredDevices)
        {
            List<int> indexUsed = currentFilteredDevices.Select(m => m.Vm2Index).ToList();
            // The search starts at 3, so indices 1 and 2 are never handed out here.
            for (int i = 3; i < 100; i++)
            {
                if (indexUsed.Contains(i) == false)
                {
                    return i;
                }
            }

            return 3;

        }
        /// <summary>
        /// true blocks the device through the layout-specific path; false removes its restriction.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (block)
                DoBlockDevice(blockDevice);
            else
                DoUnrestrictDevice(blockDevice);
        }

        /// <summary>
        /// Group blocking, factory reset and app disabling do nothing for this router.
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
        /// Fixed help text for the user. No router request is made.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        /// <summary>
        /// Fixed help text explaining which credentials to enter.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router 'Admin' Username and Password then press Return\n" +
                "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\n" +
                "NOTE: This is NOT the WiFi Password!\n" + "If you have changed the Router username password use your new credentials.\n" +
                "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Loads the gateway modal, requests the scheduleReboot action, then posts system_reboot
        /// with the CSRF token, retrying that post once. The result is true only if the final post
        /// returned 200. The first two responses are not checked.
        /// </summary>
        public bool Reboot()
        {
            RestRequest request = new RestRequest { Resource = $"/modals/gateway-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);

            // The scheduleReboot GET comes before the post. Its response is overwritten without
            // being checked.
            request = new RestRequest { Resource = $"/gateway.lp?action=scheduleReboot", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            response = Client.Execute(request);


            request = new RestRequest { Resource = $"/modals/gateway-modal.lp", Method = Method.POST, RequestFormat = DataFormat.Json };

            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept", $"application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            // The reboot itself: a form post with the action name and the current CSRF token.
            request.AddParameter("action", "system_reboot");
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            // A 200 shows that the router accepted the request. It does not confirm that the
            // reboot has finished.
            return response.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// Address reservation, DHCP and firewall range features are not supported. They return
        /// empty results or false without contacting the router.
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

        /// <summary>
        /// Schedules exist only in AppData for this router. Creating one reports success, and the
        /// times are written to the router only when a device is scheduled.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Returns AppData's own schedule list, not a copy.
        /// </summary>
        public List<Schedule> SchedulesGet()
        {
            return AppData.Schedules;
        }

        /// <summary>
        /// Looks for an AppData schedule with the same Days, StartTime and EndTime. If it finds
        /// one, it returns a copy of it. Otherwise it gives the schedule passed in a new Id and
        /// names, adds it to AppData.Schedules, and returns that same instance.
        /// </summary>
        private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule)
        {
            foreach (Schedule schedule in AppData.Schedules)
            {
                if ((mySchedule.Days == schedule.Days) && (mySchedule.StartTime == schedule.StartTime) && (mySchedule.EndTime == schedule.EndTime))
                {
                    // Returning a copy keeps per-device changes from altering the shared schedule
                    // in AppData.
                    return new Schedule(schedule);
                }
            }

            // For example, a new Id of 7 gives both names "Existing Schedule 7".
            mySchedule.Id = AppData.ScheduleGenerateNewId();
            mySchedule.NameInternal = $"Existing Schedule {mySchedule.Id}";
            mySchedule.Name = $"Existing Schedule {mySchedule.Id}";
            AppData.Schedules.Add(mySchedule);

            return mySchedule;
        }

        /// <summary>
        /// Removes restrictions on the router from every known device whose ScheduleAssigned has
        /// this schedule's Id. It does not remove the schedule from AppData, and it always returns
        /// true.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            // ToList takes a snapshot of the matching devices before the router calls run.
            foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictDevice(device);
            }
            return true;
        }

        /// <summary>
        /// Clears and re-applies the router rule for each known device using this schedule's Id.
        /// The times and days sent come from each device's own ScheduleAssigned; the schedule
        /// argument only selects the devices by Id. It always returns true.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictDevice(device);
                DoScheduleDevice(device);
            }

            return true;
        }

        /// <summary>
        /// Applies or removes the router rule for every known device using this schedule's Id.
        /// Disabling deletes or turns off their ToD rows. It always returns true.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            List<DeviceDetails> allKnowDevicesUsingSchedule = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);

            if (enable == true)
            {
                foreach (DeviceDetails device in allKnowDevicesUsingSchedule)
                {
                    DoScheduleDevice(device);
                }
            }
            else
            {
                foreach (DeviceDetails device in allKnowDevicesUsingSchedule)
                {
                    DoUnrestrictDevice(device);
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the router's current restrictions and keeps only the devices in Schedule mode.
        /// Blocked and unrestricted devices are left out.
        /// </summary>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            List<DeviceDetails> filterList = DoRestrictions();
            return filterList.FindAll(m => m.RestrictMode == RestrictMode.Schedule).ToList();
        }

        /// <summary>
        /// Assigns the same schedule instance to each device and writes it to the router one device
        /// at a time. It always returns true.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }

            return true;
        }

        /// <summary>
        /// Enabling assigns the schedule and writes it to the router. Disabling removes the
        /// device's restriction. It always returns true.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }
            else
            {
                DoUnrestrictDevice(device);
            }

            return true;
        }

        /// <summary>
        /// Changes are written as each call runs, so there is nothing to apply in bulk.
        /// </summary>
        public bool SchedulesApply()
        {
            return true;
        }

        /// <summary>
        /// Re-reads the scheduled devices from the router and finds this device by case-insensitive
        /// MAC. It returns the Enabled flag of the first match's ScheduleAssigned, or false when
        /// there is no match or that schedule is null.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            List<DeviceDetails> schedulesPerDevice = SchedulesPerDeviceGet();
            List<DeviceDetails> devices = schedulesPerDevice.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (devices == null)
                return false;

            if (devices.Count() == 0)
            {
                return false;
            }

            try
            {
                // Schedules read from the router are created with Enabled set to true, so a match
                // found by the router read usually gives true.
                bool lockState = devices.FirstOrDefault().ScheduleAssigned.Enabled;
                return lockState;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// URL and service blacklists are not supported. The getters return empty lists and the
        /// setters report success without doing anything.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            return new List<UrlService> { };
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            return true;
        }

        public List<string> GetServiceBlacklist()
        {
            return new List<string>();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            return true;
        }

        /// <summary>
        /// Scrapes the table with id "logviewer" into rows of cell text in page order. It returns
        /// an empty list on a non-200 response.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            RestRequest request = new RestRequest { Resource = "/modals/logviewer-modal.lp", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("X-Requested-With", $"XMLHttpRequest");
            request.AddHeader("Accept", $"*/*");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", $"gzip, deflate");
            request.AddHeader("Accept-Language", $"en-GB,en-US;q=0.9,en;q=0.8");

            IRestResponse response = Client.Execute(request);

            List<List<string>> returnedList = new List<List<string>>();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                HtmlDocument an = new HtmlDocument();
                an.LoadHtml(response.Content);

                foreach (HtmlNode table in an.DocumentNode.Descendants("table").Where(table => table.Id == "logviewer"))
                {
                    foreach (HtmlNode tr in table.Descendants("tr"))
                    {
                        try
                        {
                            var tds = tr.Descendants("td");
                            // Header rows have no td cells and are left out, so only log entries
                            // are returned.
                            if (tds.Count() == 0)
                            {
                                continue;
                            }
                            List<string> row = new List<string>();
                            foreach (var htmlNode in tds)
                            {
                                // Cell text is HTML-decoded, so "&amp;" becomes "&".
                                row.Add(System.Net.WebUtility.HtmlDecode(htmlNode.InnerText));
                            }

                            returnedList.Add(row);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return returnedList;
        }


        /// <summary>
        /// Guest Wi-Fi, prioritisation and bitrate features throw NotImplementedException whenever
        /// they are called. Callers must not use them for this router.
        /// </summary>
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

        /// <summary>
        /// Removing devices from the router is not supported, so this always returns false.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
