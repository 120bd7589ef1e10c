/*
 * Drives a router's web admin pages over plain HTTP through one cookie-keeping RestSharp client.
 * It logs in with a two-step SRP exchange, then reads status, connected devices, wireless
 * settings, the MAC filter table and the event log by scraping HTML or JSON embedded in inline
 * JavaScript. A CSRF token is read from the root page during login and kept in CsrfValue, and
 * every POST sends it, so a successful Login must come before the restriction, schedule and reboot
 * calls. After login, GetParentalControlsLp sets the scheduler limits in AppData.RouterDetails and
 * decides whether restriction reads use the MAC filter list or the parental controls path.
 * Blocking and unblocking post SAVE forms to the MAC filter page, while per-device schedules post
 * rows to a time-of-day table; many other interface members return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;
using SecureRemotePassword;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController.Ixmeria
{
    /// <summary>
    /// State shared between calls lives on the instance: the cookie jar inside Client, CsrfValue,
    /// MyLanguageCode, MyVariant and isMacFilter, so one instance should serve one router session.
    /// </summary>
    public class Router104 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Used in the Accept-Language header of most requests; before login it holds this default,
        /// and after a successful login it holds the raw body returned by the getLangCode request.
        /// </summary>
        private string MyLanguageCode { get; set; } = "en-GB";
        /// <summary>
        /// Overwritten by LoginGetCsrf whenever the root page contains a "var variant = " line;
        /// otherwise the default stays.
        /// </summary>
        private string MyVariant { get; set; } = "VF-UK";
        /// <summary>
        /// Emptied at the start of every LoginGetCsrf call and refilled from the page, and also
        /// replaced by MacFilteringList when the filter page declares its own token, so the value
        /// sent with a POST is whichever of those reads ran last.
        /// </summary>
        private string CsrfValue { get; set; }
        /// <summary>
        /// Chooses the source for DoRestrictions: it stays true when the parental control page
        /// answers 404 and becomes false when it answers 200; any other status leaves it unchanged.
        /// </summary>
        private bool isMacFilter { get; set; } = true;
        private IxmeriaMenuItems IxmeriaMenuItems { get; set; }
        /// <summary>
        /// Set only while GetLanguageCode is re-logging in, so the nested GetLanguageCode call
        /// reached through Login does not start a second re-login.
        /// </summary>
        private bool isLanguageRetry;

        public Router104(AppData appData)
        {
            AppData = appData;
            // Init must run before anything else because it creates Client, which every request
            // method uses.
            Init();
        }

        private void Init()
        {
            // The admin username is fixed here; the password is read from
            // AppData.RouterDetails.AdminPassword when DoSrpAuth runs. The flags below tell
            // callers that this router supports MAC filter blocking, per-device blocking, the
            // event log and reboot.
            AppData.RouterDetails.AdminUsername = "vodafone";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;

            // Without the cookie container, the session set up by DoSrpAuth would not carry over
            // to later requests, since none of them sends any other credential besides the CSRF
            // form field.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            IxmeriaMenuItems = new IxmeriaMenuItems();
        }


        public string DeviceSpecificInfo()
        {
            return "";
        }
        /// <summary>
        /// Always asks for credentials; no login without a password is attempted.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.RequireUsernamePassword;
        }

        /// <summary>
        /// Treats the session as live only when the root page body contains "AUTH":"1". A failed
        /// request, a body with "AUTH":"0", or a body with neither marker gives false. Because
        /// "AUTH":"0" is tested first, a body containing both markers also gives false.
        /// </summary>
        private bool IsAuthenticated()
        {
            RestRequest request = new RestRequest("/", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (!response.IsSuccessful)
            {
                return false;
            }
            if (response.Content.Contains("\"AUTH\":\"0\""))
            {
                return false;
            }
            if (response.Content.Contains("\"AUTH\":\"1\""))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the root page line by line and returns the CSRF token, or an empty string when the
        /// status is not 200, the page has no CSRFtoken text, or the token line cannot be split. It
        /// also picks up the variant value if the page declares one.
        /// </summary>
        private string LoginGetCsrf()
        {
            RestRequest request = new RestRequest("/",Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advance.asp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            // Clearing first means a failed fetch also removes the previously stored token, so
            // later POSTs would send an empty token.
            CsrfValue = "";
            if (response.StatusCode == HttpStatusCode.OK && response.Content.Contains("CSRFtoken"))
            {
                using (StringReader sr = new StringReader(response.Content))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("name=\"CSRFtoken\"") && line.Contains("content=")) {
                            try
                            {
                                // The token is the fourth quote-delimited piece. For example,
                                // <meta name="CSRFtoken" content="abc"> splits on '"' into "<meta
                                // name=", "CSRFtoken", " content=", "abc", ">", and index 3 is
                                // abc. A line with fewer quotes throws, and the catch leaves the
                                // token empty.
                                CsrfValue = line.Split('"')[3];

                            }
                            catch (Exception e)
                            {


                                CsrfValue = "";


                            }
                        }
                        if (line.Contains("var variant = "))
                        {
                            // Takes the text between the first and second '=', then strips quotes
                            // and semicolons. For example, var variant = "X"; becomes X.
                            MyVariant = line.Split('=')[1].Replace("\"", "").Replace(";", "").Trim();
                        }
                    }
                }
            }

            return CsrfValue;
        }
        /// <summary>
        /// Logs out with the current token and then logs in again; the result of Login is
        /// discarded.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }
        /// <summary>
        /// Any failure inside DoLogin, whether a network error, a missing token or a rejected
        /// proof, is reported the same way, as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }
        /// <summary>
        /// Skips SRP when the cookies already carry a live session. It stops early when no CSRF
        /// token can be read, because both authenticate posts need one. DoSrpAuth fetches the root
        /// page again, so a fresh login reads it twice.
        /// </summary>
        private bool DoLogin()
        {
            if (IsAuthenticated())
            {
                return true;
            }
            if (string.IsNullOrEmpty(LoginGetCsrf()))
            {
                return false;
            }
            return DoSrpAuth("/authenticate", AppData.RouterDetails.AdminUsername, AppData.RouterDetails.AdminPassword);
        }
        private bool DoSrpAuth(string command, string username, string password)
        {
            LoginGetCsrf();
            string N_hex = "ac6bdb41324a9a9bf166de5e1389582faf72b6651987ee07fc3192943db56050a37329cbb4a099ed8193e0757767a13dd52312ab4b03310dcd7f48a9da04fd50e8083969edb767b0cf6095179a163ab3661a05fbd5faaae82918a9962f0b93b855f97993ec975eeaa80d740adbf4ff747359d041d5c33ea71d281e446b14773bca97b43a23fb801676bd207a436c6481f1d2b9078717461a5b9d32e688f87748544523b524b0d57d5ea77a2775d2ecfa032cfbdbf52fb3786160279004e57ae6af874e7303ce53299ccc041c7bc308d82a5698f3a8d0c38271ae35f8e9dbfbb694b5c803d89f7ae435de236d525f54759b65e372fcd68ef20fa7111f9e4aff73";
            // The modulus hex and generator "02" go to the SRP library with SHA-256. The router
            // must use the same group and hash, or the proof computed below will not match.
            SrpParameters srpParameters = SrpParameters.Create<System.Security.Cryptography.SHA256>(N_hex, "02");
            var srpClient = new SrpClient(srpParameters);
            string salt = srpClient.GenerateSalt();
            string privateKey = srpClient.DerivePrivateKey(salt, username, password);
            string verifier = srpClient.DeriveVerifier(privateKey);
            // The secret half of this ephemeral pair is needed again in DeriveSession, so this
            // object must live until the second post; only its public half is sent now.
            SrpEphemeral clientsEphemeral = srpClient.GenerateEphemeral();
            string clientPublicEphemeralValueA = clientsEphemeral.Public;

            Authenticate1Request authenticate1Request = new Authenticate1Request();
            authenticate1Request.CSRFtoken = CsrfValue;
            authenticate1Request.I = username;
            authenticate1Request.A = clientPublicEphemeralValueA;

            RestRequest request = new RestRequest("/authenticate", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.lp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            request.AddParameter("CSRFtoken", authenticate1Request.CSRFtoken);
            request.AddParameter("I", authenticate1Request.I);
            request.AddParameter("A", authenticate1Request.A);
            IRestResponse response = Client.Execute(request);
            // A non-200 answer to the first step ends the login without reaching the proof step.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }
            try
            {
                // The reply is expected to hold s and B. Malformed JSON or missing fields make a
                // later call throw, and the catch below turns that into false.
                Authenticate1Response authenticate1Response = JsonConvert.DeserializeObject<Authenticate1Response>(response.Content);
                var srpClient3 = new SrpClient(srpParameters);
                // The private key is derived again from the router's salt s, because the router
                // checks the proof against its own stored salt; a key built from the salt
                // generated above would give a different proof.
                var privateKey2 = srpClient3.DerivePrivateKey(authenticate1Response.s, username, password);
                // The session combines the client secret, the server's B, the salt, the username
                // and the salted private key; its Proof is the M value the router checks.
                var clientSession = srpClient3.DeriveSession(clientsEphemeral.Secret, authenticate1Response.B, authenticate1Response.s, username, privateKey2);
                var clientSessionProof = clientSession.Proof;

                request = new RestRequest("/authenticate", Method.POST, DataFormat.Xml);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                request.AddHeader("X-Requested-With", "XMLHttpRequest");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.lp");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
                request.AddParameter("CSRFtoken", CsrfValue);
                request.AddParameter("M", clientSessionProof);
                response = Client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return false;
                }
                // Any occurrence of "error" in the body counts as a rejected login, even with a
                // 200 status.
                if (response.Content.Contains("error"))
                {
                    return false;
                }

                // Order matters: the token is refreshed first, then the language code, then
                // GetMenuData, which calls GetParentalControlsLp. That last call is what sets
                // isMacFilter, so the restriction source is only decided after a successful SRP
                // login.
                LoginGetCsrf();
                // The whole response body becomes the language code and is later sent as
                // "<body>;q=0.9,en;q=0.8" in Accept-Language.
                MyLanguageCode = GetLanguageCode();
                GetMenuData();
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// Loads the menu JSON into IxmeriaMenuItems and then probes the parental control page. A
        /// non-200 reply returns before the probe, which leaves isMacFilter and the scheduler
        /// settings as they were. A parse failure keeps the previous IxmeriaMenuItems, initially
        /// the empty one from Init, and the probe still runs.
        /// </summary>
        private void GetMenuData()
        {
            RestRequest request = new RestRequest("/menu_data.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return ;
            }

            try
            {
                IxmeriaMenuItems =JsonConvert.DeserializeObject<IxmeriaMenuItems>(response.Content);
            }
            catch (Exception)
            {
                
              
            }
            GetParentalControlsLp();

        }

        /// <summary>
        /// Both a 404 and a 200 set the same scheduler limits: daily, router-side, time range
        /// blocks, hour granularity, and 32 schedules with 32 devices each. They differ only in
        /// isMacFilter. Any other status leaves every setting untouched.
        /// </summary>
        private void GetParentalControlsLp()
        {
            RestRequest request = new RestRequest("/modals/internet/parentalControl.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
                AppData.RouterDetails.SchedulerType = ScheduleType.Router;
                AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
                AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
                AppData.RouterDetails.MaxDevicesPerSchedule = 32;
                AppData.RouterDetails.MaxSchedules = 32;
                isMacFilter = true;
                return;
            }

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
                AppData.RouterDetails.SchedulerType = ScheduleType.Router;
                AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
                AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
                AppData.RouterDetails.MaxDevicesPerSchedule = 32;
                AppData.RouterDetails.MaxSchedules = 32;
                // With isMacFilter false, DoRestrictions uses GetParentalControls, which returns
                // an empty list, so restriction lookups then find no devices.
                isMacFilter = false;
            }



        }

        /// <summary>
        /// Fetches the language code and, on a non-200 reply, logs out and back in once and repeats
        /// the same request. The second response body is returned whatever its status.
        /// </summary>
        private string GetLanguageCode()
        {
            RestRequest request = new RestRequest("/login.lp?action=getLangCode", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.lp");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK && !isLanguageRetry)
            {
                // The flag is set before Login because Login goes through DoSrpAuth back into this
                // method. The nested call sees the flag and does not retry, which stops an endless
                // re-login loop. The finally block clears the flag even if login throws.
                isLanguageRetry = true;
                try
                {
                    Logout();
                    Login();
                }
                finally
                {
                    isLanguageRetry = false;
                }
                // The same request object is executed again after the re-login and is not rebuilt.
                response = Client.Execute(request);
            }
            return response.Content;
        }

        /// <summary>
        /// Posts a logout form to the root page with the current CSRF token; the response is not
        /// checked, so a failed logout goes unnoticed.
        /// </summary>
        public void Logout()
        {
            RestRequest request = new RestRequest("/", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            request.AddParameter("action", "action");
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);
        }

        /// <summary>
        /// Scrapes four labelled spans from the status page into RouterId, FwVersion, Model and
        /// UpTime. HtmlAgilityPack's SelectNodes returns null when nothing matches, so a missing
        /// span throws inside its own try, and only that field keeps its old value.
        /// </summary>
        private void GetRouterStatus()
        {
            RestRequest request = new RestRequest("/modals/status-support/status.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sttaus = response.StatusCode;
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                HtmlAgilityPack.HtmlDocument htmlSnippet = new HtmlAgilityPack.HtmlDocument();
                htmlSnippet.LoadHtml(response.Content);
                try
                {

                    HtmlNodeCollection text = htmlSnippet.DocumentNode.SelectNodes("//span[@id='status-lbl-gwser']");
                    AppData.RouterDetails.RouterId = text.First().InnerText; }
                catch (Exception e) { }
                try
                {

                    HtmlNodeCollection text = htmlSnippet.DocumentNode.SelectNodes("//span[@id='status-lbl-gwver']");
                    AppData.RouterDetails.FwVersion = text.First().InnerText; }
                catch (Exception e) { }
                try
                {
                    HtmlNodeCollection text = htmlSnippet.DocumentNode.SelectNodes("//span[@id='status-lbl-hwver']");
                    AppData.RouterDetails.Model = text.First().InnerText; }
                catch (Exception e) { }
                try
                {
                    HtmlNodeCollection text = htmlSnippet.DocumentNode.SelectNodes("//span[@id='status-lbl-uptme']"); 
                    AppData.RouterDetails.UpTime = text.First().InnerText; }
                catch (Exception e) { }





            }



        }

        /// <summary>
        /// Finds the inline "var deviceNameInfo = " assignment in the LAN page and removes the
        /// assignment prefix (with or without spaces) and the "|| {}" fallback, so JSON.NET can
        /// read the remaining array. Each entry becomes a device with MAC, IP and name, marked
        /// Connected. A non-200 reply or a line that never parses gives an empty list.
        /// </summary>
        private List<DeviceDetails> GetOnlineList()
        {


            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            RestRequest request = new RestRequest("/modals/settings/lan.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "text/html, */*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sttaus = response.StatusCode;
            if( response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                
                using (StringReader sr = new StringReader(response.Content))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("var deviceNameInfo = "))
                        {
                            string lineToParse = line.Replace("var deviceNameInfo = ", "").Replace("var deviceNameInfo=", "").Replace("|| {}", "").Replace("||{}", "");
                            try
                            {
                                var res = JsonConvert.DeserializeObject<List<Ixmeria3000DeviceList>>(lineToParse);
                                foreach (var device in res)
                                {
                                    DeviceDetails device1 = new DeviceDetails();
                                    device1.MacAddress = device.mac;
                                    device1.DeviceIpAddress = device.ip;
                                    device1.DeviceName = device.name;
                                    device1.Connected = true;
                                    deviceDetails.Add(device1);
                                }
                                // Stops after the first line that parses, so a later matching line
                                // cannot add the same devices twice; a line that fails to parse
                                // lets the scan continue.
                                break;
                            }
                            catch (Exception e)
                            {

                            }

                        }
                    }
                }
            }
            return deviceDetails;
        }
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        public void SyncLaunch()
        {
        }

        /// <summary>
        /// The restriction list returned here is discarded; the call still issues the filter page
        /// request and may refresh CsrfValue through MacFilteringList.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes the status fields in AppData.RouterDetails through GetRouterStatus.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Wireless MAC filtering reports Disabled, and its setters below do nothing; device
        /// blocking goes through Restrict and BlockDevice and the MAC filter page instead.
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
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }
        /// <summary>
        /// Turns spaces into hyphens first and then deletes each listed character, so the spaces
        /// become separators instead of vanishing. For example, "Kid's Tablet (2)" becomes
        /// "Kid's-Tablet-(2)" and then "Kids-Tablet-2". Hyphens and underscores survive. A null
        /// name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            List<string> charsToRemove = new List<string>() {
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
            };
            // Aggregate runs each Replace on the string produced by the previous one, in list
            // order.
            return charsToRemove.Aggregate(deviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
        }

        /// <summary>
        /// Hands the live device list to AppData.AllKnownDevicesAddAnyNewDevices with the flag true
        /// and returns what that method returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {

            List<DeviceDetails> deviceDetails= GetOnlineList();
            return AppData.AllKnownDevicesAddAnyNewDevices(deviceDetails, true);
            
        }

        /// <summary>
        /// GetOnlineList marks every device Connected, so this filter keeps the whole list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return GetOnlineList().FindAll(m => m.Connected == true);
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
        /// The router is reported Online here and in GetOnlineStatus without any request being
        /// sent.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {

            return RouterStatus.Online;
        }
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }
        public void RouterVersionInfo()
        {
            GetRouterStatus();
        }
        #region Restrictions
        /// <summary>
        /// Only the networks found by GetWirelessBasic are returned; no other page is read.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();

            wirelessNetworks.AddRange(GetWirelessBasic());
            return wirelessNetworks;
        }

        /// <summary>
        /// Reads input values by element id from the general wireless page and builds up to three
        /// networks: primary 2.4 GHz, primary 5 GHz and guest. Each network has its own try. If a
        /// matching input lacks a value attribute, the lookup throws when FirstOrDefault runs and
        /// that network is left out. If no input has the id, FirstOrDefault gives null and the
        /// network is still added with a null field.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();

            RestRequest request = new RestRequest("/modals/wifi/general.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sttaus = response.StatusCode;
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                WirelessNetwork wirelessNetwork5over = new WirelessNetwork();
                var wirelessNetwork2 = new WirelessNetwork();
                var wirelessNetwork24 = new WirelessNetwork();
                HtmlAgilityPack.HtmlDocument htmlSnippet = new HtmlAgilityPack.HtmlDocument();
                htmlSnippet.LoadHtml(response.Content);
                try
                {
                    var anchors = from input in htmlSnippet.DocumentNode.Descendants("input")
                        where input.GetAttributeValue("id", "") == "wifiGen-txt-ssid24"
                        select input.Attributes["value"].Value;
                    wirelessNetwork24.Ssid = anchors.FirstOrDefault();
                    var anchors2 = from input in htmlSnippet.DocumentNode.Descendants("input")
                                  where input.GetAttributeValue("id", "") == "wifiGen-textLabel-pwd24"
                                  select input.Attributes["value"].Value;
                    wirelessNetwork24.Passphrase = anchors2.FirstOrDefault();

                    // Names are fixed labels, and the primary networks are marked enabled without
                    // reading any on/off state from the page.
                    wirelessNetwork24.Name = "Primary 2.4Ghz";
                    wirelessNetwork24.WirelessNetworkType = WirelessNetworkType.Primary;
                    wirelessNetwork24.Enabled = true;
                    wirelessNetworks.Add(wirelessNetwork24);

                }
                catch (Exception e) { }
                try
                {
                    var anchors = from input in htmlSnippet.DocumentNode.Descendants("input")
                                  where input.GetAttributeValue("id", "") == "wifiGen-txt-ssid5"
                                  select input.Attributes["value"].Value;
                    wirelessNetwork5over.Ssid = anchors.FirstOrDefault();
                    var anchors2 = from input in htmlSnippet.DocumentNode.Descendants("input")
                                   where input.GetAttributeValue("id", "") == "wifiGen-txt-pwd5"
                                   select input.Attributes["value"].Value;
                    wirelessNetwork5over.Passphrase = anchors2.FirstOrDefault();

                    wirelessNetwork5over.Name = "Primary 2.4 5Ghz";
                    wirelessNetwork5over.WirelessNetworkType = WirelessNetworkType.Primary;
                    wirelessNetwork5over.Enabled = true;
                    wirelessNetworks.Add(wirelessNetwork5over);

                }
                catch (Exception e) { }
                try
                {
                    var anchors = from input in htmlSnippet.DocumentNode.Descendants("input")
                                  where input.GetAttributeValue("id", "") == "wifiGen-txt-wifi2"
                                  select input.Attributes["value"].Value;
                    wirelessNetwork2.Ssid = anchors.FirstOrDefault();
                    // The guest network's state comes from its edit button div: no such div, or
                    // markup containing "button-off", means disabled; any other markup means
                    // enabled.
                    HtmlNodeCollection anchors2 = htmlSnippet.DocumentNode.SelectNodes("//div[@id='wifiGen-btn-editwifi2']");

                    if (anchors2 == null)
                    {
                        wirelessNetwork2.Enabled = false;
                    }
                    else if (anchors2.First().OuterHtml.Contains("button-off"))
                    {
                        wirelessNetwork2.Enabled = false;
                    }
                    else
                    {
                        wirelessNetwork2.Enabled = true;
                    }

                    var anchors3 = from input in htmlSnippet.DocumentNode.Descendants("input")
                                   where input.GetAttributeValue("id", "") == "wifi2Gen-txt-pwd-5"
                                   select input.Attributes["value"].Value;
                    // The guest passphrase is read from a separate input id, unrelated to the two
                    // primary password inputs.
                    wirelessNetwork2.Passphrase = anchors3.FirstOrDefault();

                    wirelessNetwork2.Name = "Guest WiFi";
                    wirelessNetwork2.WirelessNetworkType = WirelessNetworkType.Guest;

                    wirelessNetworks.Add(wirelessNetwork2);

                }
                catch (Exception e) { }




            }

            return wirelessNetworks;
        }
        /// <summary>
        /// isMacFilter decides the source: the MAC filter page when true, the parental controls
        /// path (always empty) when false.
        /// </summary>
        private List<DeviceDetails> DoRestrictions()
        {
            if (isMacFilter)
            {
                return MacFilteringList();
            }
            else
            {
                return GetParentalControls();
            }
        }

        /// <summary>
        /// Parses the MAC filter page and returns one blocked device per entry of the inline "var
        /// todList = " array, keeping each entry's MAC, rule name and index. The page's own "var
        /// CSRFtoken = " line also replaces CsrfValue. For example, var CSRFtoken = "abc"; splits
        /// on '"' into "var CSRFtoken = ", "abc", ";", and index 1 is abc.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            RestRequest request = new RestRequest("/modals/settings/macFilter.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sttaus = response.StatusCode;
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {

                using (StringReader sr = new StringReader(response.Content))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("var CSRFtoken = "))
                        {
                            CsrfValue = line.Split('"')[1];

                        }
                        if (line.Contains("var todList = "))
                        {
                            // Removes the assignment prefix and any trailing semicolons; for
                            // example, var todList = [...]; leaves [...] for JSON.NET.
                            string lineToParse = line.Replace("var todList = ", "").Replace("var todList=", "").TrimEnd(';');
                            try
                            {
                                var res = JsonConvert.DeserializeObject<List<Ixmeria3000MacFilterList>>(lineToParse);
                                foreach (var device in res)
                                {
                                    DeviceDetails device1 = new DeviceDetails();
                                    device1.MacAddress = device.mac;
                                    // The index is kept in two forms: the raw string in
                                    // VmStorageSegment, which DoUnblockDeviceMacFilter posts back
                                    // as allowDeleteInstance1, and the parsed number in Vm2Index,
                                    // used by FindFreeIndex and the schedule modify post. If
                                    // int.Parse throws, the catch drops that entry and all later
                                    // ones, but devices added before it stay in the list.
                                    device1.IndexFirewallRule = device.rule_name;
                                    device1.VmStorageSegment = device.index;
                                    device1.Vm2Index = int.Parse(device.index);
                                    device1.Blocked = true;
                                    device1.RestrictMode = RestrictMode.Block;
                                    deviceDetails.Add(device1);
                                }


                            }
                            catch (Exception e)
                            {

                            }

                        }

                    }
                }
            }
            return deviceDetails;
        }

        /// <summary>
        /// Always empty, so when isMacFilter is false, blocking treats every device as unlisted and
        /// unblocking never finds one.
        /// </summary>
        private List<DeviceDetails> GetParentalControls()
        {
            return new List<DeviceDetails>();
        }
        /// <summary>
        /// Opens a row of the time-of-day table with TABLE-EDIT, reads the value of the input named
        /// "id" from the returned form, then sends TABLE-CANCEL for the same index. It returns that
        /// value, or null when no such input exists. Each post is retried once on a non-200 status.
        /// </summary>
        private string GetMacAddressOfScheduledDevice(int index)
        {
            RestRequest request = new RestRequest("/modals/tod-modal.lp", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", "");
            request.AddParameter("action", "TABLE-EDIT");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }
            HtmlAgilityPack.HtmlDocument htmlSnippet = new HtmlAgilityPack.HtmlDocument();
            htmlSnippet.LoadHtml(response.Content);
            // The query is deferred, but it reads only htmlSnippet, which is not reloaded, so
            // evaluating it after the cancel post still sees the edit response.
            var anchors = from input in htmlSnippet.DocumentNode.Descendants("input")
                where input.GetAttributeValue("name", "") == "id"
                select input.Attributes["value"].Value;
            // TABLE-CANCEL pairs with the TABLE-EDIT request above and uses the same index and
            // token.
            request = new RestRequest("/modals/tod-modal.lp", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", "");
            request.AddParameter("action", "TABLE-CANCEL");
            request.AddParameter("index", index);
            request.AddParameter("CSRFtoken", CsrfValue);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }

            return anchors.FirstOrDefault();
        }
        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }

        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(device, restrictMode);
        }
        /// <summary>
        /// Block adds the device to the MAC filter, Schedule writes a time-of-day row, and
        /// Unrestrict removes the device's MAC filter entry; any other mode does nothing.
        /// </summary>
        public void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoBlockDeviceMacFilter(device);
                    break;
                case RestrictMode.Schedule:
                    DoScheduleDevice(device);
                    break;
                case RestrictMode.Unrestrict:
                    DoUnblockDeviceMacFilter(device);
                    break;
            }
            return;
        }

        /// <summary>
        /// Devices are handled one at a time, and each call reads the filter list again, so later
        /// devices see the changes made for earlier ones.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice,RestrictMode restrictMode)
        {
            foreach (var deviceDetails in blockDevice)
            {
                DoRestrict(deviceDetails, restrictMode);
            }
        }

        /// <summary>
        /// Block-all is reported off, and the remove-all and block-all methods below send nothing.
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
        /// Removes one MAC filter entry for the device, matching MACs case-insensitively through
        /// ToUpper. No match means no request. Only the first match's index is posted, with
        /// allowDeleteCount 1, so a MAC listed twice needs two calls. A null MacAddress on the
        /// device or on any listed entry throws. The SAVE post is retried once on a non-200 status.
        /// </summary>
        private void DoUnblockDeviceMacFilter(DeviceDetails device)
        {
            List<DeviceDetails> allRestricted = DoRestrictions().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (allRestricted.Count == 0)
            {
                return;
            }

            int deviceCount = allRestricted.Count();

            RestRequest request = new RestRequest("/modals/settings/macFilter.lp", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            // The index string taken from todList tells the router which row to delete.
            request.AddParameter("allowDeleteInstance1", allRestricted[0].VmStorageSegment);
            request.AddParameter("allowDeleteCount", "1");
            request.AddParameter("addRowCount", "0");
            request.AddParameter("action", "SAVE");
            request.AddParameter("CSRFtoken", CsrfValue);
            request.AddParameter("modeChanged", "0");
            request.AddParameter("todEnable", "1");
            request.AddParameter("todMode", "block");
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }
        }
        /// <summary>
        /// Writes the device's schedule to the time-of-day table. If the device's MAC already
        /// appears in the restriction list, the row at its Vm2Index is changed with TABLE-MODIFY;
        /// otherwise a row is added with TABLE-ADD at the index from FindFreeIndex. Both posts send
        /// mode "allow", start and stop times from Common.GetTimeString, and one weekdays field per
        /// selected day. device.ScheduleAssigned must not be null.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            List<DeviceDetails> all = DoRestrictions();
            List<DeviceDetails> allRestricted = all.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            // Both branches replace this starting value before it is sent.
            int newIndex = 3;
            RestRequest request;
            if (allRestricted.Count > 0) {
                //Device aleady exists update it
                newIndex = allRestricted[0].Vm2Index;
                request = new RestRequest("/modals/tod-modal.lp", Method.POST, DataFormat.Xml);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                request.AddHeader("X-Requested-With", "XMLHttpRequest");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
                // RestSharp adds each AddParameter call as its own form field, so weekdays
                // repeats. For example, Days = Monday|Friday sends
                // weekdays=&weekdays=&weekdays=Mon&weekdays=Fri.
                request.AddParameter("weekdays", "");
                request.AddParameter("enabled", "1");
                request.AddParameter("id", device.MacAddress);
                request.AddParameter("mode", "allow");
                request.AddParameter("start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
                request.AddParameter("stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));
                request.AddParameter("weekdays", "");
                // Days is a flag set, so each day is tested with a bitwise AND on its own, and any
                // combination of days can be sent.
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Monday) == DaysOfWeek.Monday)
                {
                    request.AddParameter("weekdays", "Mon");
                }
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
                {
                    request.AddParameter("weekdays", "Tue");
                }
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
                {
                    request.AddParameter("weekdays", "Wed");
                }
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
                {
                    request.AddParameter("weekdays", "Thu");
                }
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Friday) == DaysOfWeek.Friday)
                {
                    request.AddParameter("weekdays", "Fri");
                }
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
                {
                    request.AddParameter("weekdays", "Sat");
                }
                if ((device.ScheduleAssigned.Days & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
                {
                    request.AddParameter("weekdays", "Sun");
                }
                request.AddParameter("tableid", "tod");
                request.AddParameter("stateid", "");
                request.AddParameter("action", "TABLE-MODIFY");
                request.AddParameter("index", newIndex.ToString());
                request.AddParameter("CSRFtoken", CsrfValue);
                IRestResponse response = Client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    response = Client.Execute(request);
                }
                return;
            }

            // The free index is searched across every listed restriction, not just this device's,
            // so the new row does not reuse an index already taken in the list.
            newIndex = FindFreeIndex(all);
            //Add New device
            request = new RestRequest("/modals/tod-modal.lp", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            request.AddParameter("weekdays", "");
            request.AddParameter("enabled", "1");
            request.AddParameter("id", device.MacAddress);
            request.AddParameter("mode", "allow");
            request.AddParameter("start_time", Common.GetTimeString(device.ScheduleAssigned.StartTime));
            request.AddParameter("stop_time", Common.GetTimeString(device.ScheduleAssigned.EndTime));
            request.AddParameter("weekdays", "");
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Monday) == DaysOfWeek.Monday)
            {
                request.AddParameter("weekdays", "Mon");
            }
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
            {
                request.AddParameter("weekdays", "Tue");
            }
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
            {
                request.AddParameter("weekdays", "Wed");
            }
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
            {
                request.AddParameter("weekdays", "Thu");
            }
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Friday) == DaysOfWeek.Friday)
            {
                request.AddParameter("weekdays", "Fri");
            }
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
            {
                request.AddParameter("weekdays", "Sat");
            }
            if ((device.ScheduleAssigned.Days & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
            {
                request.AddParameter("weekdays", "Sun");
            }
            request.AddParameter("tableid", "tod");
            request.AddParameter("stateid", "");
            request.AddParameter("action", "TABLE-ADD");
            request.AddParameter("index", newIndex.ToString());
            request.AddParameter("CSRFtoken", CsrfValue);
            IRestResponse response2 = Client.Execute(request);
            if (response2.StatusCode != System.Net.HttpStatusCode.OK)
            {
                response2 = Client.Execute(request);
            }
        }

        /// <summary>
        /// Adds the device to the MAC filter through a SAVE post with one new row (the name and
        /// MAC) and no deletions. It does nothing when the MAC, compared case-insensitively, is
        /// already listed. The name is sent as given, without DeviceNameFormat. The post is retried
        /// once on a non-200 status.
        /// </summary>
        private void DoBlockDeviceMacFilter(DeviceDetails device)
        {
            List<DeviceDetails> all = DoRestrictions();


            List<DeviceDetails> allRestricted = all.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (allRestricted.Count > 0)
            {
                return;
            }

            RestRequest request = new RestRequest("/modals/settings/macFilter.lp", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", MyLanguageCode + ";q=0.9,en;q=0.8");
            request.AddParameter("allowDeleteCount", "0");
            request.AddParameter("newAddMacName1", device.DeviceName);
            request.AddParameter("newAddMacAddr1", device.MacAddress);
            request.AddParameter("addRowCount", "1");
            request.AddParameter("action", "SAVE");
            request.AddParameter("CSRFtoken", CsrfValue);
            request.AddParameter("modeChanged", "0");
            request.AddParameter("todEnable", "1");
            request.AddParameter("todMode", "block");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                response = Client.Execute(request);
            }
        }
        /// <summary>
        /// Returns the smallest value from 3 to 99 that no listed device uses as Vm2Index. For
        /// example, used indexes {3, 4, 6} give 5, and an empty list gives 3. If every value from 3
        /// to 99 is in use, it returns 3.
        /// </summary>
        private int FindFreeIndex(List<DeviceDetails> currentFilteredDevices)
        {
            List<int> currentSchedules = currentFilteredDevices.Select(m => m.Vm2Index).ToList();

            for (int i = 3; i < 100; i++)
            {
                if (!currentSchedules.Contains(i))
                {
                    return i;
                }
            }

            return 3;
        }
        /// <summary>
        /// true blocks the device through the MAC filter; false removes its entry.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (block)
            {
                DoBlockDeviceMacFilter(blockDevice);
                return;
            }
            DoUnblockDeviceMacFilter(blockDevice);
        }
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        #endregion
        public void FactoryReset()
        {
        }
        public void DisableApp(bool disableApp)
        {
        }
        /// <summary>
        /// Fixed help text shown to the user; nothing is sent to the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";

        }
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router 'Admin' Username and Password then press Return\nThe username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }
        /// <summary>
        /// Reboots in three steps: a GET of the gateway modal, a GET with action scheduleReboot,
        /// and a POST of system_reboot with the CSRF token. Only the final POST's status is
        /// checked; it is retried once, and the method returns true only when that POST ends with a
        /// 200. These requests use a fixed Accept-Language value, not MyLanguageCode.
        /// </summary>
        public bool Reboot()
        {
            RestRequest request = new RestRequest("/modals/gateway-modal.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sttaus = response.StatusCode;

            request = new RestRequest("/gateway.lp?action=scheduleReboot", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response2 = Client.Execute(request);


            request = new RestRequest("/modals/gateway-modal.lp", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("action", "system_reboot");
            request.AddParameter("CSRFtoken", CsrfValue);
            response2 = Client.Execute(request);
            if (response2.StatusCode != System.Net.HttpStatusCode.OK)
            {
                response2 = Client.Execute(request);
            }

            return response2.StatusCode == System.Net.HttpStatusCode.OK;
        }
        /// <summary>
        /// Address reservation, DHCP and firewall range features are not implemented for this
        /// router: these methods return an empty list or false without any request.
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
        /// Nothing is sent to the router here; schedules reach it only when devices are assigned
        /// through SchedulesPerDeviceSet, ScheduleDeviceEnable, ScheduleUpdate or ScheduleEnable.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }
        /// <summary>
        /// Returns AppData's own list object, so callers that add or remove items change
        /// AppData.Schedules directly.
        /// </summary>
        public List<Schedule> SchedulesGet()
        {
            return AppData.Schedules;
        }
        /// <summary>
        /// Looks for a stored schedule with the same Days, StartTime and EndTime and returns a new
        /// Schedule built from it. If none matches, the passed object itself is given a new id and
        /// names such as "Existing Schedule 7" for id 7, then added to AppData.Schedules, so the
        /// caller's object is changed.
        /// </summary>
        private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule)
        {
            foreach (Schedule schedule in AppData.Schedules)
            {
                if (mySchedule.Days == schedule.Days && mySchedule.StartTime == schedule.StartTime &&
                    mySchedule.EndTime == schedule.EndTime)
                {
                    return new Schedule(schedule);
                }
            }

            mySchedule.Id = AppData.ScheduleGenerateNewId();
            mySchedule.NameInternal = $"Existing Schedule {mySchedule.Id}";
            mySchedule.Name = $"Existing Schedule {mySchedule.Id}";
            AppData.Schedules.Add(mySchedule);
            return mySchedule; 
        }
        /// <summary>
        /// Removes the MAC filter entry of every known device assigned to this schedule's id and
        /// returns true whatever the router answered. A known device with a null ScheduleAssigned
        /// makes the FindAll predicate throw.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            List<DeviceDetails> allKnownDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            // The loop runs over a copy, so changes to AppData.AllKnownDevices during the calls
            // cannot break the enumeration.
            foreach (var deviceDetails in allKnownDevices.ToList())
            {
                DoUnblockDeviceMacFilter(deviceDetails);
            }

            return true;
        }
        /// <summary>
        /// For each known device on this schedule, first removes its MAC filter entry and then
        /// writes its time-of-day row again; always returns true.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            List<DeviceDetails> allKnownDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            foreach (var deviceDetails in allKnownDevices.ToList())
            {
                DoUnblockDeviceMacFilter(deviceDetails);
                DoScheduleDevice(deviceDetails);
            }

            return true;
        }
        /// <summary>
        /// Enabling writes a time-of-day row for each device on the schedule; disabling removes
        /// each device's MAC filter entry. The method returns true either way.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            List<DeviceDetails> allKnownDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);

            if (enable)
            {
                foreach (var deviceDetails in allKnownDevices)
                {
                    DoScheduleDevice(deviceDetails);
                }
            }
            else
            {
                foreach (var deviceDetails in allKnownDevices)
                {
                    DoUnblockDeviceMacFilter(deviceDetails);
                }
            }
            return true;
        }
        /// <summary>
        /// Keeps only entries whose RestrictMode is Schedule from whichever restriction list
        /// isMacFilter selects.
        /// </summary>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule).ToList();
        }

        /// <summary>
        /// Each device object passed in gets the schedule attached, which changes the caller's
        /// objects, and its row is then written; the method returns true whatever the router
        /// answered.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (DeviceDetails device in devices)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }
            return true;
        }
        /// <summary>
        /// Enabling attaches the schedule and writes the row; disabling removes the device's MAC
        /// filter entry. The method always returns true.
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
                DoUnblockDeviceMacFilter(device);
            }
            return true;
        }
        /// <summary>
        /// Nothing is queued, since every schedule change above is posted at once, so there is
        /// nothing to apply.
        /// </summary>
        public bool SchedulesApply()
        {
            return true;
        }
        /// <summary>
        /// Returns the Enabled flag of the first scheduled entry whose MAC matches the device
        /// case-insensitively. No match gives false, and a null ScheduleAssigned on that entry
        /// throws inside the try, which also gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            List<DeviceDetails> scheduleList = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (scheduleList == null)
            {
                return false;
            }

            if (scheduleList.Count() == 0)
            {
                return false;
            }

            try
            {
                return scheduleList.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// URL and service blacklists are not supported: the getters return empty lists and the
        /// setters return true without sending anything.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            return new List<UrlService>();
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
        /// Reads every row of the table with id "logviewer" on the log page into a list of cell
        /// texts. Rows with no td cells, such as th-only header rows, are skipped. A non-200 reply
        /// gives an empty list.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            RestRequest request = new RestRequest("/modals/logviewer-modal.lp", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse response = Client.Execute(request);
            var sttaus = response.StatusCode;
            List<List<string>> rows = new List<List<string>>();
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                HtmlAgilityPack.HtmlDocument htmlSnippet = new HtmlAgilityPack.HtmlDocument();
                htmlSnippet.LoadHtml(response.Content);
                var anchors = from table in htmlSnippet.DocumentNode.Descendants("table")
                    where table.Id == "logviewer"
                    select table;
                foreach (var table in anchors)
                {
                    foreach (var row in table.Descendants("tr"))
                    {
                        try
                        {
                            var cells = row.Descendants("td");
                            if (cells.Count() == 0)
                            {
                                continue;
                            }
                            var newRow = new List<string>();
                            foreach (var cell in cells)
                            {
                                // HtmlDecode turns entities such as &amp; back into plain
                                // characters, so callers get the text as displayed.
                                newRow.Add(System.Net.WebUtility.HtmlDecode(cell.InnerText));
                            }
                            rows.Add(newRow);
                        }
                        catch (Exception e)
                        {
                        }

                    }

                }



            }

            return rows;

        }
        /// <summary>
        /// Guest WiFi control, prioritization, bitrate stats and device removal are not
        /// implemented: these methods return false or empty lists without contacting the router.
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
