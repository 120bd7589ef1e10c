/*
 * Drives a router's JSON request endpoint at /cgi/json-req over plain HTTP to implement
 * IControllerInterface: login, host listing, Wi-Fi names and passphrases, model and firmware,
 * per-device blocks and schedules, block-all, reboot and the event log. Each request carries a
 * URL-encoded JSON session cookie and a body whose auth-key is an MD5 chain over the user, the
 * server nonce, the hashed admin password, the request id and a random cnonce. These values live
 * in private fields shared by every call, so a body must be built right after
 * UpdateCNonceAuthKeyAndRequestId and sent with SendCommand, which then advances the id and draws
 * a new cnonce. Replies pass through ReadResponse, which stores any new nonce and session id; most
 * commands log in again and retry once when the reply's error description lacks "OK". A
 * restriction on the router is a time slot list, a MAC address list and a rule addressed by one
 * uid, kept in the device's VmStorageSegment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterB7
{
    /// <summary>
    /// Each instance talks to the router whose IP address is in AppData.RouterDetails when the
    /// constructor runs, and all session state sits in the fields below.
    /// </summary>
    public class Router004 : IControllerInterface
    {
        public AppData AppData { get; set; }
        /// <summary>
        /// The base URL is set once in Init from the router IP, so a later change of the IP in
        /// AppData does not reach this client.
        /// </summary>
        public RestClient Client { get; set; }

        WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Request counter used as the body id and hashed into the auth key, while the cookie
        /// carries it plus one; LoginProcess resets it to 0 and every SendCommand raises it by one
        /// after sending.
        /// </summary>
        private int _requestId { get; set; }
        /// <summary>
        /// Server nonce taken from the last reply that contained one; it stays empty until the
        /// first login reply and feeds _ha1.
        /// </summary>
        string _nonce { get; set; }
        /// <summary>
        /// Client nonce written into each body and hashed into the auth key; SendCommand redraws it
        /// after every request.
        /// </summary>
        uint _cnonce { get; set; }
        /// <summary>
        /// MD5 of user:nonce:hashed password, recomputed whenever the nonce or the password hash
        /// changes.
        /// </summary>
        string _ha1 { get; set; }
        /// <summary>
        /// URL-encoded JSON sent as the "session" cookie with the next request.
        /// </summary>
        string sendCookieValue { get; set; }
        /// <summary>
        /// Session id from the last reply that carried a nonce; 0 until the router assigns one, and
        /// written into each body's session-id.
        /// </summary>
        private int _sess_id { get; set; }
        /// <summary>
        /// Login name hashed into _ha1 and written into the cookie; Init and LoginProcess both set
        /// it to admin.
        /// </summary>
        private string _user { get; set; }
        /// <summary>
        /// Written into the cookie's basic flag; Init sets it to false.
        /// </summary>
        private bool _basic { get; set; }
        /// <summary>
        /// Hex MD5 of AppData's admin password, filled by DoLogin before any hash that uses it.
        /// </summary>
        string _md5Pass { get; set; }

       
        /// <summary>
        /// MD5 proof sent as auth-key in each body; UpdateAuthKey lists its inputs.
        /// </summary>
        string _authKey { get; set; }
        System.Random Random { get; set; }

        /// <summary>
        /// Cached copy of the router's parental control Enable flag, refreshed by
        /// IsAccessControlIsEnabled and AccessControlEnableSet.
        /// </summary>
        bool AccessControlEnabled { get; set; } = false;

        /// <summary>
        /// AppData must already hold RouterDetails with the router's IP address, because Init
        /// builds the HTTP client from it.
        /// </summary>
        public Router004(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Publishes this router's capabilities in AppData (MAC-filter blocking, per-device
        /// blocking, reboot, event log, daily router-side schedules in whole hours with up to 32
        /// entries, block-all) and resets every session field to its pre-login value.
        /// </summary>
        void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 32;
            AppData.RouterDetails.IsBlockAllAvailable = true;

            // Plain HTTP to the bare IP address; relative paths such as /cgi/json-req and the
            // event log URI resolve against it.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
            Random = new Random();
            _requestId = 0;

            _nonce = "";

            sendCookieValue = "";
            _sess_id = 0;
            // Default login name; LoginProcess sets it again, so this only matters for a cookie
            // built before the first login.
            _user = "admin";

            _authKey = "";

            _basic = false;
        }

        /// <summary>
        /// Returns an empty string; no extra device information is reported for this router.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Always asks the caller for a password, since DoLogin needs AppData's admin password
        /// before Login can succeed.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.RequirePassword;
        }


        /// <summary>
        /// Lower-case hex with two characters per byte: the bytes 0x0A and 0xFF give "0aff".
        /// </summary>
        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Serializes the session cookie from the current fields with req_id set to _requestId + 1,
        /// e.g. 5 while the body about to be sent carries id 4. The JSON is URL-encoded so it can
        /// travel as a cookie value.
        /// </summary>
        private string CookieSessionData()
        {
            string sessionCookie =
                JsonConvert.SerializeObject(new BtHub6SessionCookie()
                {
                    req_id = _requestId + 1,
                    sess_id = _sess_id,
                    user = _user,
                    basic = _basic,
                    ha1 = _ha1,
                    nonce = _nonce,
                    dataModel = new BtHub6Datamodel()
                    {
                        name = "Internal",
                        nss = new List<Nss>() {new Nss() {name = "gtw", uri = "http://sagemcom.com/gateway-data"}}
                    }
                });

            return WebUtility.UrlEncode(sessionCookie);
        }

        /// <summary>
        /// Like CookieSessionData, but while _requestId is 0 it writes a hand-built first-request
        /// cookie with req_id 1, sess_id as the string "0" and an empty nonce, instead of
        /// serializing the fields.
        /// </summary>
        private void UpdateCookieSession()
        {
            string sessionCookie = "";
            if (_requestId == 0)
            {
                sessionCookie =
                    "{\"req_id\":1,\"sess_id\":\"0\",\"basic\":false,\"user\":\"" + _user + "\"," +
                    "\"dataModel\":{\"name\":\"Internal\",\"nss\":[{\"name\":\"gtw\",\"uri\":\"http://sagemcom.com/gateway-data\"}]}," +
                    "\"ha1\":\"" + _ha1 + "\",\"nonce\":\"\"}";
            }
            else
            {
                sessionCookie =
                    JsonConvert.SerializeObject(new BtHub6SessionCookie()
                    {
                        req_id = _requestId + 1,
                        sess_id = _sess_id,
                        user = _user,
                        basic = _basic,
                        ha1 = _ha1,
                        nonce = _nonce,
                        dataModel = new BtHub6Datamodel()
                        {
                            name = "Internal",
                            nss = new List<Nss>() {new Nss() {name = "gtw", uri = "http://sagemcom.com/gateway-data"}}
                        }
                    });
            }


            // Only this field changes; the cookie is attached to a request later, in SendCommand.
            sendCookieValue = WebUtility.UrlEncode(sessionCookie);
        }

        /// <summary>
        /// _ha1 = MD5(user:nonce:md5Pass); for user admin and an empty nonce the hashed text is
        /// "admin::" followed by the password hash.
        /// </summary>
        void UpdateHa1()
        {
            _ha1 = MD5Std.GetMd5Hash(
                _user + ":" +
                _nonce + ":" +
                _md5Pass);
        }

        /// <summary>
        /// Auth key = MD5(ha1:requestId:cnonce:JSON:/cgi/json-req); with request id 3 and cnonce 42
        /// the hashed text is the ha1 followed by ":3:42:JSON:/cgi/json-req". The id and cnonce
        /// must equal what the body carries, so this runs after the cnonce is drawn and before
        /// SendCommand raises the id.
        /// </summary>
        void UpdateAuthKey()
        {
            _authKey = MD5Std.GetMd5Hash(
                _ha1 + ":" +
                _requestId.ToString() + ":" +
                _cnonce.ToString() + ":"
                + "JSON" + ":"
                + "/cgi/json-req");
        }

        /// <summary>
        /// Draws the client nonce for the next request; SendCommand calls it after each request.
        /// </summary>
        void UpdateCnonce()
        {
            _cnonce = RandomUint();
        }

        /// <summary>
        /// Builds a uint from four bytes of the platform's cryptographic random generator, so any
        /// value from 0 to 4294967295 can come out.
        /// </summary>
        uint RandomUint()
        {
            byte[] bytes = new byte[4];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Refreshes the cookie and the auth key from the current id and cnonce right before a body
        /// is built; it leaves both values as they are, since SendCommand advanced them after the
        /// previous request.
        /// </summary>
        private void UpdateCNonceAuthKeyAndRequestId()
        {
            sendCookieValue = CookieSessionData();
            UpdateAuthKey();
        }

        /// <summary>
        /// Posts a body to /cgi/json-req as the form field req, with browser-style XHR headers and
        /// the lang and session cookies. After the call, whatever the HTTP status, it raises
        /// _requestId and draws a new cnonce, so the next command hashes a new id and cnonce.
        /// </summary>
        private IRestResponse SendCommand(BtSmartHub6_Request body)
        {
            RestRequest request = new RestRequest("/cgi/json-req", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;

            request.AddHeader("Accept", "application/json,text/javascript,*/*;q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded;charset=UTF-8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/0000013200/gui/");

            request.AddParameter("lang", "en", ParameterType.Cookie);
            // Cookie prepared just before this call by UpdateCNonceAuthKeyAndRequestId,
            // UpdateCookieSession or LoginProcess.
            request.AddParameter("session", sendCookieValue, ParameterType.Cookie);
            request.AddParameter("req", body);

            IRestResponse response = Client.Execute(request);
            if (_requestId > Int32.MaxValue)
            {
                _requestId = 1;
            }
            else _requestId++;

            // The new cnonce is for the next request; the body just sent used the value left by
            // the previous one.
            UpdateCnonce();

            return response;
        }

        /// <summary>
        /// Same steps as the other overload but takes a prebuilt JSON string; all calls in this
        /// class pass strings, so this is the overload in use.
        /// </summary>
        private IRestResponse SendCommand(string body)
        {
            RestRequest request = new RestRequest("/cgi/json-req", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;

            request.AddHeader("Accept", "application/json,text/javascript,*/*;q=0.01");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded;charset=UTF-8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/0000013200/gui/");

            request.AddParameter("lang", "en", ParameterType.Cookie);
            request.AddParameter("session", sendCookieValue, ParameterType.Cookie);
            request.AddParameter("req", body);

            IRestResponse response = Client.Execute(request);
            if (_requestId > Int32.MaxValue)
            {
                _requestId = 1;
            }
            else _requestId++;

            UpdateCnonce();


            return response;
        }


        /// <summary>
        /// Checks the status and parses a reply. A status other than 200 throws before the try
        /// block, so the caller's catch receives it; a parse failure is swallowed and null comes
        /// back, and the caller's next .reply access then throws into its own catch.
        /// </summary>
        private BtHub6Response ReadResponse(IRestResponse response)
        {
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("Issue with command. Got " + response.StatusCode.ToString());
            }


            try
            {
                // Any reply whose raw text contains "nonce" is treated as a login reply: the first
                // object holding a nonce sets _nonce, the last object holding an id sets _sess_id,
                // and _ha1 is recomputed so later auth keys use the new nonce.
                if (response.Content.Contains("nonce"))
                {
                    var nonce = JObject.Parse(response.Content).Descendants()
                        .Where(x => x is JObject)
                        .Where(x => x["nonce"] != null)
                        .Select(x => new
                        {
                            nonse = (string) x["nonce"],
                        }).FirstOrDefault(); //take the first elem or null

                    _nonce = nonce.nonse;

                    var sess_id = JObject.Parse(response.Content).Descendants()
                        .Where(x => x is JObject)
                        .Where(x => x["id"] != null)
                        .Select(x => new
                        {
                            id = (int) x["id"],
                        }).LastOrDefault(); //take the last elem or null

                    _sess_id = sess_id.id;
                    UpdateHa1();
                }

                // The typed reply exposes reply.error.description, which every caller checks for
                // "OK".
                return JsonConvert.DeserializeObject<BtHub6Response>(response.Content);
            }
            catch (Exception ex)
            {
            }

            return null;
        }


        /// <summary>
        /// Logs in as guest with a fixed cnonce, an empty nonce and request id 0, hand-building
        /// both cookie and body. It calls Client.Execute directly, so unlike SendCommand it leaves
        /// _requestId and _cnonce unchanged; the reply still goes through ReadResponse, which
        /// stores any nonce and session id returned.
        /// </summary>
        BtHub6Response LoginPreProcess()
        {
            _requestId = 0;
            _cnonce = 2148265586;

            _nonce = "";
            _ha1 = MD5Std.GetMd5Hash(
                _user + ":" +
                _nonce + ":" +
                _md5Pass);

            _authKey = MD5Std.GetMd5Hash(
                _ha1 + ":" +
                _requestId.ToString() + ":" +
                _cnonce.ToString() + ":"
                + "JSON" + ":"
                + "/cgi/json-req");


            sendCookieValue =
                "{\"req_id\":1,\"sess_id\":\"0\",\"basic\":false,\"user\":\"guest\",\"dataModel\":{\"name\":\"Internal\",\"nss\":[{\"name\":\"gtw\",\"uri\":\"http://sagemcom.com/gateway-data\"}]},\"ha1\":\"" +
                _ha1 + "\",\"nonce\":\"\"}";
            sendCookieValue = WebUtility.UrlEncode(sendCookieValue);

            var body =
                "{\"request\":{\"id\":0,\"session-id\":\"0\",\"priority\":true,\"actions\":[{\"id\":0,\"method\":\"logIn\",\"parameters\":{\"user\":\"guest\",\"persistent\":\"true\",\"session-options\":{\"nss\":[{\"name\":\"gtw\",\"uri\":\"http://sagemcom.com/gateway-data\"}],\"language\":\"ident\",\"context-flags\":{\"get-content-name\":true,\"local-time\":true},\"capability-depth\":2,\"capability-flags\":{\"name\":true,\"default-value\":false,\"restriction\":true,\"description\":false},\"time-format\":\"ISO_8601\"}}}],\"cnonce\":" +
                _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

            RestRequest request = new RestRequest("/cgi/json-req", Method.POST, DataFormat.Xml);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json,text/javascript,*/*;q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded;charset=UTF-8");
            request.AddParameter("lang", "en", ParameterType.Cookie);
            request.AddParameter("session", sendCookieValue, ParameterType.Cookie);
            request.AddParameter("req", body);

            IRestResponse response = Client.Execute(request);

            return ReadResponse(response);
        }

        /// <summary>
        /// Prepares a request in the order cnonce, auth key, cookie; the auth key must follow the
        /// new cnonce because it hashes it.
        /// </summary>
        void UpdatePreRequest()
        {
            UpdateCnonce();
            UpdateAuthKey();
            UpdateCookieSession();
        }

        /// <summary>
        /// Logs in as the given user on the current session id, with a fresh cnonce from
        /// UpdatePreRequest; the reply is read only for its side effect of storing a new nonce,
        /// session id and _ha1.
        /// </summary>
        void StartSessionAs(string user)
        {
            UpdatePreRequest();

            var body =
                "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                ",\"priority\":true,\"actions\":[{\"id\":0,\"method\":\"logIn\",\"parameters\":{\"user\":\"" + user +
                "\",\"persistent\":\"true\",\"session-options\":{\"nss\":[{\"name\":\"gtw\",\"uri\":\"http://sagemcom.com/gateway-data\"}],\"language\":\"ident\",\"context-flags\":{\"get-content-name\":true,\"local-time\":true},\"capability-depth\":2,\"capability-flags\":{\"name\":true,\"default-value\":false,\"restriction\":true,\"description\":false},\"time-format\":\"ISO_8601\"}}}],\"cnonce\":" +
                _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

            IRestResponse response = SendCommand(body);

            ReadResponse(response);
        }

        /// <summary>
        /// Starts a new admin session: id, session id and nonce are cleared, _ha1 is rebuilt with
        /// an empty nonce, and cookie and key are prepared for id 0. SendCommand moves the id to 1
        /// and ReadResponse stores the router's nonce and session id and rehashes _ha1. The first
        /// command afterwards therefore sends body id 1 with cookie req_id 2.
        /// </summary>
        private BtHub6Response LoginProcess()
        {
            _requestId = 0;
            _sess_id = 0;
            _nonce = "";
            _user = "admin";
            UpdateHa1();
            UpdateCNonceAuthKeyAndRequestId();

            var body =
                "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                ",\"priority\":true,\"actions\":[{\"id\":0,\"method\":\"logIn\",\"parameters\":{\"user\":\"admin\",\"persistent\":\"true\",\"session-options\":{\"nss\":[{\"name\":\"gtw\",\"uri\":\"http://sagemcom.com/gateway-data\"}],\"language\":\"ident\",\"context-flags\":{\"get-content-name\":true,\"local-time\":true},\"capability-depth\":2,\"capability-flags\":{\"name\":true,\"default-value\":false,\"restriction\":true,\"description\":false},\"time-format\":\"ISO_8601\"}}}],\"cnonce\":" +
                _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

            IRestResponse response = SendCommand(body);

            return ReadResponse(response);
        }

        /// <summary>
        /// Returns null without sending anything.
        /// </summary>
        private BtHub6Response ProcessCommand()
        {
            BtHub6Response cmdResponse = null;

            return cmdResponse;
        }


        /// <summary>
        /// Fetches the root page and discards the reply.
        /// </summary>
        private void LoginGet()
        {
            RestRequest request = new RestRequest("/");
            request.Method = Method.GET;

            Client.Execute(request);
        }


        /// <summary>
        /// Hashes AppData's admin password, then tries LoginProcess up to twice; success means the
        /// reply's error description contains OK in any letter case. Any exception, including a
        /// null reply from ReadResponse, ends in false.
        /// </summary>
        private bool DoLogin()
        {
            try
            {
                // A failure here is ignored, and the login attempts below still run with whatever
                // _md5Pass holds.
                _md5Pass = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword);
                UpdateHa1();
            }
            catch (Exception ex)
            {
            }


            // Each LoginProcess call starts from id 0 and an empty nonce, so the second attempt
            // does not depend on the first one's state.
            try
            {
                var loginResult = LoginProcess();
                if (loginResult.reply.error.description.ToUpper().Contains("OK"))
                {
                    return true;
                }

                if (LoginProcess().reply.error.description.ToUpper().Contains("OK")) //logged on as user
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Logout sends nothing, so this amounts to a fresh Login.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }

        #region IControllerInterface

        /// <summary>
        /// Maps DoLogin onto the interface result: every failure, network or credential, is
        /// reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult() {LoginResultStatus = LoginResultStatus.Success};
            }

            return new LoginResult() {LoginResultStatus = LoginResultStatus.LoginFailMismatch};
        }

        /// <summary>
        /// Nothing is sent to the router; the next Login opens a new session through LoginProcess
        /// anyway.
        /// </summary>
        public void Logout()
        {
        }

        /// <summary>
        /// Names are formatted locally by DeviceNameFormat; no request is made.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// No work is done at launch.
        /// </summary>
        public void SyncLaunch()
        {
        }

        //user has quit startup guide on inital setup
        public void SyncSetupWizardComplete()
        {
            // Merges the router's hosts into AppData's known devices, then reads the restriction
            // entries, which through MacFilteringList also switches parental control on if it is
            // off; both returned lists are discarded here.
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Fills FwVersion and Model in AppData.RouterDetails.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }


        /// <summary>
        /// Blocking on this router goes through parental control rules rather than Wi-Fi MAC
        /// filtering, so the mode is reported as Allow and the MAC filtering setters below send
        /// nothing.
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
        /// Spaces become hyphens and a fixed set of punctuation is removed: "My Phone's (2)"
        /// becomes "My-Phone's-(2)" and then "My-Phones-2".
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-"); //no spaces
            //remove non alpha numeric

            List<String> charsToRemove = new List<string>()
                {"\'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?"};

            return charsToRemove.Aggregate(deviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
        }

        /// <summary>
        /// Reads every host the router knows and merges them into AppData's known devices; the
        /// returned list is whatever AppData.AllKnownDevicesAddAnyNewDevices returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var Devices = getConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(Devices, true);
        }

        /// <summary>
        /// Same host read, keeping only the hosts the router reports as Active.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices().FindAll(m => m.Connected);
        }

        /// <summary>
        /// Asks for Device/Hosts/Hosts and turns each host into DeviceDetails. Any failure,
        /// including a failed retry after Login, returns the list built so far, usually empty.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            List<DeviceDetails> Devices = new List<DeviceDetails>();

            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/Hosts/Hosts\",\"options\":{\"capability-flags\":{\"interface\":true}}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";


                IRestResponse response = SendCommand(command);
                var resp = ReadResponse(response);

                // A reply without OK is taken as an expired session: Login opens a new one and the
                // same command is sent once more.
                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return Devices;
                    }
                }

                // The host array arrives as a JSON value in the first callback of the first action
                // and is deserialized again into a typed list.
                var hostInfoResponse = JsonConvert.DeserializeObject<List<BtHub6HostInfoResponse>>(resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value.ToString());
                foreach (var hostInfo in hostInfoResponse)
                {
                    // A name the user set on the router wins over the host's own name when it is
                    // not empty.
                    var name = string.IsNullOrEmpty(hostInfo.UserHostName) == true ? hostInfo.HostName : hostInfo.UserHostName;
                    // Only an InterfaceType of exactly "Ethernet" counts as wired; any other or
                    // missing value is treated as wireless. The host uid goes into Vm2Index.
                    DeviceDetails Device = new DeviceDetails()
                    {
                        DeviceName = name, DeviceIpAddress = hostInfo.IPAddress, Connected = hostInfo.Active, DeviceKind = hostInfo.DetectedDeviceType,
                        MacAddress = hostInfo.PhysAddress, WireType = hostInfo.InterfaceType == "Ethernet" ? WireType.Wired : WireType.Wireless,
                        Blocked = hostInfo.Blacklisted,
                        Vm2Index = hostInfo.uid
                    };
                    Devices.Add(Device);
                }
            }
            catch (Exception ex)
            {
            }

            return Devices;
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
        /// Reports Online without contacting the router; RouterOnlineStatus does the same through
        /// GetOnlineStatus.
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

        /// <summary>
        /// Reads the model name (action 0) and firmware version (action 1) in one request and
        /// stores them in AppData.RouterDetails; on any failure the previous values stay.
        /// </summary>
        public void RouterVersionInfo()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":\"" + _sess_id.ToString() +
                                 "\",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/DeviceInfo/ModelName\",\"options\":{\"capability-flags\":{\"interface\":true}}},{\"id\":1,\"method\":\"getValue\",\"xpath\":\"Device/DeviceInfo/ExternalFirmwareVersion\",\"options\":{\"capability-flags\":{\"interface\":true}}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";


                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return;
                    }
                }

                // Reply actions follow request order, so index 1 holds the firmware version and
                // index 0 the model.
                AppData.RouterDetails.FwVersion = resp.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();
                AppData.RouterDetails.Model = resp.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Returns up to two networks, 2.4 GHz first and 5 GHz second, from a single request.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();

            //read 2.4 and 5
            wirelessNetworks.AddRange(GetWirelessBasic());

            return wirelessNetworks;
        }


        /// <summary>
        /// One request asks for four values by alias: the SSID of WL_PRIV2G, the passphrase of
        /// access point PRIV0, the SSID of WL_PRIV5G and the passphrase of PRIV1. Reply actions 0
        /// to 3 follow that order even though the request ids run 1 to 4.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            List<WirelessNetwork> WifiNetworks = new List<WirelessNetwork>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":1,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias=\\\"WL_PRIV2G\\\"]/SSID\",\"options\":{\"capability-flags\":{\"interface\":true}}},{\"id\":2,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias=\\\"PRIV0\\\"]/Security/KeyPassphrase\",\"options\":{\"capability-flags\":{\"interface\":true}}},{\"id\":3,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias=\\\"WL_PRIV5G\\\"]/SSID\",\"options\":{\"capability-flags\":{\"interface\":true}}},{\"id\":4,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias=\\\"PRIV1\\\"]/Security/KeyPassphrase\",\"options\":{\"capability-flags\":{\"interface\":true}}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";


                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return WifiNetworks;
                    }
                }

                // Each band is parsed in its own try, so a missing 5 GHz answer still lets the 2.4
                // GHz network through, and the other way round.
                try
                {
                    string SSID2_4 = resp.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
                    string passPhrase2_4 = resp.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();
                    // Security, broadcast and enabled are fixed values; only the SSID and
                    // passphrase come from the router.
                    WirelessNetwork network2_4 = new WirelessNetwork()
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = passPhrase2_4,
                        Ssid = SSID2_4
                    };
                    WifiNetworks.Add(network2_4);
                }
                catch (Exception ex)
                {
                }


                try
                {
                    string SSID5 = resp.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();
                    string passPhrase5 = resp.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();
                    WirelessNetwork network5 = new WirelessNetwork()
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = passPhrase5,
                        Ssid = SSID5
                    };
                    WifiNetworks.Add(network5);
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }

            return WifiNetworks;
        }

        /// <summary>
        /// Each mode first deletes any existing entry for the device, so the new block or schedule
        /// replaces it instead of being added alongside.
        /// </summary>
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoUnrestrictkDevice(device);
                    DoBlockDevice(device);
                    break;

                case RestrictMode.Schedule:
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                    break;

                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(device);
                    break;

                // Any other mode leaves the router untouched.
                default:
                    break;
            }
        }


        /// <summary>
        /// Applies one mode device by device; each call does its own reads and writes, so n devices
        /// cost n rounds of requests.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        /// <summary>
        /// Returns true when parental control is already on or was just switched on, false when the
        /// write fails or an exception escapes; a failed read also counts as off and leads to an
        /// enable attempt.
        /// </summary>
        private bool EnsureAccessControlIsEnabled()
        {
            try
            {
                if (IsAccessControlIsEnabled() == false) //if controller is not enabled we have to enable it for devices to take effect
                {
                    return AccessControlEnableSet(true);
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the whole Device/Services/ParentalControl tree and caches its Enable flag; a
        /// failed read returns false.
        /// </summary>
        private bool IsAccessControlIsEnabled()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":\"" + _sess_id.ToString() +
                                 "\",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/Services/ParentalControl\",\"options\":{\"capability-flags\":{\"interface\":true}}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return false;
                    }
                }


                var parentalControl = JsonConvert.DeserializeObject<BtHub6_Value_ParentalControl>(resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value.ToString());
                AccessControlEnabled = parentalControl.ParentalControl.Enable;
                return AccessControlEnabled;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the restricted devices from the router's parental control tree. It pairs the
        /// i-th MAC address list with the i-th time slot list and the i-th rule, so the three
        /// arrays must stay in matching order on the router. The BlockAllDevices entry is skipped,
        /// and an entry that fails to parse is dropped without stopping the loop.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            EnsureAccessControlIsEnabled();
            List<DeviceDetails> devices = new List<DeviceDetails>();

            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/Services/ParentalControl\",\"options\":{\"capability-flags\":{\"interface\":true}}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";


                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return devices;
                    }
                }


                var parentalControl = JsonConvert.DeserializeObject<BtHub6_Value_ParentalControl>(resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value.ToString());

                var timeSlotLists = parentalControl.ParentalControl.TimeSlotLists;
                var rules = parentalControl.ParentalControl.Rules;

                //we need all MacAddressLists


                for (int i = 0; i < parentalControl.ParentalControl.MACAddressLists.Count(); i++)
                {
                    try
                    {
                        if (parentalControl.ParentalControl.MACAddressLists[i].Alias == "BlockAllDevices") //we do not register those
                        {
                            continue;
                        }

                        // VmStorageSegment keeps the MAC list uid, which DoUnrestrictkDevice later
                        // uses to delete the rule, time slot list and MAC list carrying that same
                        // uid.
                        DeviceDetails Device = new DeviceDetails()
                        {
                            MacAddress = parentalControl.ParentalControl.MACAddressLists[i].MACAddresses,
                            VmStorageSegment = parentalControl.ParentalControl.MACAddressLists[i].uid.ToString(),
                            DeviceIpAddress = parentalControl.ParentalControl.MACAddressLists[i].IPAddress
                        };


                        bool blocked = false;
                        // blocked comes back true for an Always list or for the full-day slot
                        // pattern; anything else is treated as a schedule.
                        Schedule schedule = RestrictionsGetScheduleInfo(timeSlotLists[i], out blocked);
                        // The rule uid overrides the time slot uid set by
                        // RestrictionsGetScheduleInfo; schedule lookups by Id elsewhere compare
                        // against this value.
                        schedule.Id = rules[i].uid;
                        schedule.ScheduleType = ScheduleType.Router;

                        Device.RestrictMode = (blocked == true ? RestrictMode.Block : RestrictMode.Schedule);
                        Device.Blocked = blocked;

                        // A disabled rule is reported as a schedule with Enabled false rather than
                        // being dropped.
                        schedule.Enabled = rules[i].Enable;
                        Device.ScheduleAssigned = schedule;

                        devices.Add(Device);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return devices;
        }


        /// <summary>
        /// Turns one time slot list into a Schedule and reports whether it is a permanent block.
        /// Always true gives a block with no days or times. One slot gives its days and times
        /// directly; two slots, as DoScheduleDevice writes for a window past midnight, give the
        /// first slot's days and start and the second slot's end. Slots 79200–86340 and 0–21600
        /// become 22:00 to 06:00. A list without slots yields only Id and name.
        /// </summary>
        private Schedule RestrictionsGetScheduleInfo(BtHub6_Timeslotlist timeslotInfo, out bool blocked)
        {
            Schedule schedule = new Schedule()
            {
                Enabled = true
            };

            blocked = false;
            schedule.IsBlockAlwaysSchedule = false;
            if (timeslotInfo.Always == true)
            {
                blocked = true;
                schedule.IsBlockAlwaysSchedule = true;

                schedule.Id = timeslotInfo.uid;
                schedule.NameInternal = timeslotInfo.Alias;

                return schedule; //this time slot is either disabled or blocked
            }


            //can be 1 or 2 time slots
            schedule.Id = timeslotInfo.uid;
            schedule.NameInternal = timeslotInfo.Alias;
            if (timeslotInfo.TimeSlots.Count() != 0)
            {
                if (timeslotInfo.TimeSlots.Count() == 1)
                {
                    schedule.Days = Common.GetDaysOfWeekFromMonday(timeslotInfo.TimeSlots[0].WeekDays);
                    schedule.StartTime = Common.GetTimeSpanFromSecondsOfDay(timeslotInfo.TimeSlots[0].StartTime);
                    schedule.EndTime = Common.GetTimeSpanFromSecondsOfDay(timeslotInfo.TimeSlots[0].EndTime);

                    // All seven day bits set (127) with a slot from 900 to 85500 seconds, 00:15 to
                    // 23:45, is exactly the slot DoBlockDevice writes, so it is read back as a
                    // block.
                    if ((timeslotInfo.TimeSlots[0].WeekDays == 127) &&
                        (timeslotInfo.TimeSlots[0].StartTime == 900) &&
                        (timeslotInfo.TimeSlots[0].EndTime == 85500)) //truee timeslot value continous block 00:15 each day
                    {
                        blocked = true;
                        schedule.IsBlockAlwaysSchedule = true; //truee timeslot value = full continuous day
                    }
                }
                else //couple of time slots equals a schedule
                {
                    schedule.Days = Common.GetDaysOfWeekFromMonday(timeslotInfo.TimeSlots[0].WeekDays);
                    schedule.StartTime = Common.GetTimeSpanFromSecondsOfDay(timeslotInfo.TimeSlots[0].StartTime);
                    schedule.EndTime = Common.GetTimeSpanFromSecondsOfDay(timeslotInfo.TimeSlots[1].EndTime);

                    // In the two-slot case the pattern is matched across slots: start of the
                    // first, end of the second.
                    if ((timeslotInfo.TimeSlots[0].WeekDays == 127) &&
                        (timeslotInfo.TimeSlots[0].StartTime == 900) &&
                        (timeslotInfo.TimeSlots[1].EndTime == 85500)) //truee timeslot value continous block 00:15 each day
                    {
                        blocked = true;
                        schedule.IsBlockAlwaysSchedule = true; //truee timeslot value = full continuous day
                    }
                }
            }

            return schedule;
        }

        /// <summary>
        /// Sets ParentalControl/Enable; the bool is lower-cased, so true turns "True" into "true"
        /// as JSON needs. The cached flag changes only after an OK reply.
        /// </summary>
        private bool AccessControlEnableSet(bool enable)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"setValue\",\"xpath\":\"Device/Services/ParentalControl/Enable\",\"parameters\":{\"value\":" +
                                 enable.ToString().ToLower() + "}}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey +
                                 "\"}}";

                IRestResponse response = SendCommand(command);

                if (!ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    if (!ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                    {
                        return false;
                    }
                }


                AccessControlEnabled = enable;
                return true;
            }
            catch (Exception ex)
            {
            }

            return false;
        }


        /// <summary>
        /// Creates a schedule entry for a device already in AppData: a time slot list with one or
        /// two slots and a MAC address list, then a DROP rule linking them by uid. Times come from
        /// the passed device's ScheduleAssigned. On success the new uid is stored in
        /// VmStorageSegment on the AppData device.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            var schedulDevice = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (schedulDevice == null)
            {
                return;
            }

            try
            {
                // Upper limit for start and end: 85500 + 840 = 86340 seconds, 23:59, which is also
                // the end of the first slot of a window past midnight.
                int maxSeconds = 85500 + 840;
                bool crossDaySchedule = false;

                // Day value for the slot that starts on the scheduled days.
                int prime1 = Common.ScheduleGetDaysIntFromMonday(device.ScheduleAssigned);
                UpdateCNonceAuthKeyAndRequestId();

                var startTime = Common.GetSecondsOfDayTimeString(device.ScheduleAssigned.StartTime);
                var endTime = Common.GetSecondsOfDayTimeString(device.ScheduleAssigned.EndTime);

                if (startTime > maxSeconds)
                {
                    startTime = maxSeconds;
                }

                if (endTime > maxSeconds)
                {
                    endTime = maxSeconds;
                }

                // An end before the start means the window runs past midnight, e.g. start 79200
                // (22:00) and end 21600 (06:00).
                if (endTime < startTime)
                {
                    crossDaySchedule = true;
                }

                string command = "";
                if (crossDaySchedule)
                {
                    // The second slot, from 0 to the end time, uses the day value from
                    // ScheduleGetDaysIntFromMonday_ShiftedByOne.
                    var prime2 = Common.ScheduleGetDaysIntFromMonday_ShiftedByOne(device.ScheduleAssigned);

                    // Actions 0 to 3: a new list with Always false, a slot from start to 86340 on
                    // prime1, a slot from 0 to end on prime2, then the MAC address list;
                    // TimeSlotList[last()] targets the list created by action 0.
                    command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                              ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists\",\"parameters\":{ \"value\":{ \"TimeSlotList\":{ \"Always\":false} } } },{ \"id\":1,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots\",\"parameters\":{ \"value\":{ \"TimeSlot\":{ \"WeekDays\":" + prime1 + ",\"StartTime\":" + startTime.ToString() + ",\"EndTime\":86340} } } }, { \"id\":2,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots\",\"parameters\":{ \"value\":{ \"TimeSlot\":{ \"WeekDays\":" + prime2 + ",\"StartTime\":0,\"EndTime\":" + endTime.ToString() + "} } } },{ \"id\":3,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/MACAddressLists\",\"parameters\":{ \"value\":{ \"MACAddressList\":{ \"AllDevices\":false,\"MACAddresses\":\"" + device.MacAddress + "\"} } } }],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                }
                else //EndTime > startTime
                {
                    // Actions 0 to 2: a new list with Always false, one slot from start to end on
                    // prime1, then the MAC address list.
                    command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                              ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists\",\"parameters\":{ \"value\":{ \"TimeSlotList\":{ \"Always\":false} } } },{ \"id\":1,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots\",\"parameters\":{ \"value\":{ \"TimeSlot\":{ \"WeekDays\":" + prime1 + ",\"StartTime\":" + startTime.ToString() + ",\"EndTime\":" + endTime.ToString() + "} } } }, { \"id\":2,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/MACAddressLists\",\"parameters\":{ \"value\":{ \"MACAddressList\":{ \"AllDevices\":false,\"MACAddresses\":\"" + device.MacAddress + "\"} } } }],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                }

                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return;
                    }
                }

                // The first callback returns the new time slot list's xpath, and the uid is the
                // text after the first single quote: "...TimeSlotList[@uid='7']" splits into
                // "...TimeSlotList[@uid=", "7" and "]", giving "7".
                var xpath = resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath;
                var value = xpath.Split('\'')[1];
                //also needs to be injected at the appdata


                int index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                if (index < 0)
                {
                    return;
                }

                // Stored so DoUnrestrictkDevice and the rule below can address the entry by this
                // uid.
                AppData.AllKnownDevices[index].VmStorageSegment = value;
                schedulDevice.VmStorageSegment = value;

                UpdateCNonceAuthKeyAndRequestId();
                // The rule points both TimeSlots and MACAddresses at that one uid, so the MAC
                // address list is expected to carry the same uid as the time slot list; WANAccess
                // DROP applies during the slots.
                command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                          ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/Rules\",\"parameters\":{\"value\":{\"Rule\":{\"Enable\":true,\"TimeSlots\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + schedulDevice.VmStorageSegment + "']\",\"MACAddresses\":\"Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + schedulDevice.VmStorageSegment + "']\",\"WANAccess\":\"DROP\"}}}}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                response = SendCommand(command);

                resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);
                    if (resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Removes a device's rule, time slot list and MAC address list, all addressed by the uid
        /// found in a fresh MacFilteringList read; a device with no entry there is left alone. MAC
        /// addresses match regardless of letter case. Each call costs a full parental control read,
        /// and possibly an enable, before the delete.
        /// </summary>
        private void DoUnrestrictkDevice(DeviceDetails device)
        {
            var unrestrictDevice = MacFilteringList().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (unrestrictDevice == null)
            {
                return;
            }

            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                // All three deletes go in one request, the rule first and then the two lists it
                // references.
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"deleteChild\",\"xpath\":\"Device/Services/ParentalControl/Rules/Rule[@uid='" + unrestrictDevice.VmStorageSegment + "']\"},{ \"id\":1,\"method\":\"deleteChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + unrestrictDevice.VmStorageSegment + "']\"},{ \"id\":2,\"method\":\"deleteChild\",\"xpath\":\"Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + unrestrictDevice.VmStorageSegment + "']\"}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                IRestResponse response = SendCommand(command);


                if (!ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    if (ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Blocks a device already known to AppData with a rule whose time slot list has one slot
        /// on all seven day bits from 900 to 85500 seconds, the pattern RestrictionsGetScheduleInfo
        /// reads back as a block. The uid handling and rule step match DoScheduleDevice.
        /// </summary>
        private void DoBlockDevice(DeviceDetails blockDevice)
        {
            //device must be in appData and router
            var blockedDevice = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
            if (blockedDevice == null)
            {
                return;
            }

            try
            {
                UpdateCNonceAuthKeyAndRequestId();

                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists\",\"parameters\":{ \"value\":{ \"TimeSlotList\":{ \"Always\":false} } } },{ \"id\":1,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots\",\"parameters\":{ \"value\":{ \"TimeSlot\":{ \"WeekDays\":127,\"StartTime\":900,\"EndTime\":85500} } } }, { \"id\":2,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/MACAddressLists\",\"parameters\":{ \"value\":{ \"MACAddressList\":{ \"AllDevices\":false,\"MACAddresses\":\"" + blockedDevice.MacAddress + "\"} } } }],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return;
                    }
                }

                // The uid comes from the new time slot list's xpath, as in DoScheduleDevice.
                var xpath = resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath;
                var value = xpath.Split('\'')[1];
                //also needs to be injected at the appdata


                int index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
                if (index < 0)
                {
                    return;
                }

                AppData.AllKnownDevices[index].VmStorageSegment = value;
                blockedDevice.VmStorageSegment = value;

                UpdateCNonceAuthKeyAndRequestId();
                // The rule links both lists by that uid and drops WAN access during the slot.
                command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                          ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/Rules\",\"parameters\":{\"value\":{\"Rule\":{\"Enable\":true,\"TimeSlots\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + blockedDevice.VmStorageSegment + "']\",\"MACAddresses\":\"Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + blockedDevice.VmStorageSegment + "']\",\"WANAccess\":\"DROP\"}}}}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                response = SendCommand(command);

                resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);
                    if (resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Variant of DoBlockDevice that creates a time slot list with Always true and no slots,
        /// which RestrictionsGetScheduleInfo reads as a block through its Always branch; the uid
        /// and rule steps are the same.
        /// </summary>
        private void DoBlockDevice_Experimental(DeviceDetails blockDevice)
        {
            //device must be in appData and router
            var blockedDevice = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
            if (blockedDevice == null)
            {
                return;
            }

            try
            {
                UpdateCNonceAuthKeyAndRequestId();

                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists\",\"parameters\":{ \"value\":{ \"TimeSlotList\":{ \"Always\":true} } } },{ \"id\":1,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/MACAddressLists\",\"parameters\":{ \"value\":{ \"MACAddressList\":{ \"AllDevices\":false,\"MACAddresses\":\"" + blockedDevice.MacAddress + "\"} } } }],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return;
                    }
                }

                var xpath = resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath;
                var value = xpath.Split('\'')[1];
                //also needs to be injected at the appdata


                int index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
                if (index < 0)
                {
                    return;
                }

                AppData.AllKnownDevices[index].VmStorageSegment = value;
                blockedDevice.VmStorageSegment = value;

                UpdateCNonceAuthKeyAndRequestId();
                command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                          ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Services/ParentalControl/Rules\",\"parameters\":{\"value\":{\"Rule\":{\"Enable\":true,\"TimeSlots\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + blockedDevice.VmStorageSegment + "']\",\"MACAddresses\":\"Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + blockedDevice.VmStorageSegment + "']\",\"WANAccess\":\"DROP\"}}}}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                response = SendCommand(command);

                resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);
                    if (resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends nothing.
        /// </summary>
        private void AddressReservation(DeviceDetails device, bool reserve)
        {
        }

        /// <summary>
        /// Reads the block-all state from the router; this may switch parental control on first.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return DoIsBlockAllEnabled();
        }

        /// <summary>
        /// Finds the MAC address list aliased BlockAllDevices and returns the Enable flag of the
        /// rule at the same index. A description of OK or XMO_REQUEST_NO_ERR counts as success; any
        /// failure or a missing entry gives false.
        /// </summary>
        private bool DoIsBlockAllEnabled()
        {
            EnsureAccessControlIsEnabled();

            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/Services/ParentalControl\",\"options\":{\"capability-flags\":{\"interface\":true}}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                IRestResponse response = SendCommand(command);

                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK") && !resp.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK") && !resp.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        return false;
                    }
                }


                var parentalControl = JsonConvert.DeserializeObject<BtHub6_Value_ParentalControl>(resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value.ToString());

                var rules = parentalControl.ParentalControl.Rules;
                for (int i = 0; i < parentalControl.ParentalControl.MACAddressLists.Count(); i++)
                {
                    try
                    {
                        // Rules are matched by position, so the BlockAllDevices rule must sit at
                        // the same index as its MAC address list.
                        if (parentalControl.ParentalControl.MACAddressLists[i].Alias == "BlockAllDevices")
                        {
                            return rules[i].Enable;
                        }
                    }
                    catch (Exception ex)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        public void RestrictionsRemoveAll()
        {
            DoRestrictionsRemoveAll();
        }

        /// <summary>
        /// Turns block-all off, then deletes the entry of every device in AppData; each delete
        /// re-reads the parental control tree, so the number of requests grows with the known
        /// devices.
        /// </summary>
        public void DoRestrictionsRemoveAll()
        {
            BlockAll(false);

            foreach (var device in AppData.AllKnownDevices)
            {
                DoUnrestrictkDevice(device);
            }
        }

        /// <summary>
        /// Reads the restriction entries from the router, blocked and scheduled alike.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        /// <summary>
        /// Blocking sets the BlockAllDevices rule's Enable and its time slot list's Always to true;
        /// unblocking only sets the rule's Enable to false. Both address entries by alias, so the
        /// router must already hold them.
        /// </summary>
        public void BlockAll(bool block)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();

                string command = "";
                if (block)
                {
                    command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                              ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"setValue\",\"xpath\":\"Device/Services/ParentalControl/Rules/Rule[Alias='BlockAllDevices']/Enable\",\"parameters\":{ \"value\":true} },{ \"id\":1,\"method\":\"setValue\",\"xpath\":\"Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[Alias='BlockAllDevices']/Always\",\"parameters\":{ \"value\":true}}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                }
                else
                {
                    command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                              ",\"priority\":false,\"actions\":[{ \"id\":0,\"method\":\"setValue\",\"xpath\":\"Device/Services/ParentalControl/Rules/Rule[Alias='BlockAllDevices']/Enable\",\"parameters\":{\"value\":false}}],\"cnonce\":" + _cnonce +
                              ",\"auth-key\":\"" + _authKey + "\"}}";
                }

                IRestResponse response = SendCommand(command);

                if (!ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    if (ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Blocking replaces any entry with a full block. Unblocking re-creates the device's
        /// schedule when its assigned schedule is enabled and otherwise just deletes the entry;
        /// this branch reads device.ScheduleAssigned.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if (block)
            {
                DoUnrestrictkDevice(device);
                DoBlockDevice(device);
            }
            else
            {
                if (device.ScheduleAssigned.Enabled)
                {
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                }
                else
                {
                    DoUnrestrictkDevice(device);
                }
            }
        }


        /// <summary>
        /// Sends nothing; groups are not mapped to router entries.
        /// </summary>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Sends nothing.
        /// </summary>
        public void FactoryReset()
        {
        }

        /// <summary>
        /// Sends nothing.
        /// </summary>
        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Fixed help text for the user; no request is made.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }


        public string RouterCredentialsInstructions()
        {
            return "Enter the Router 'Admin' Username and Password then press Return\n" +
                   "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\nNOTE: This is NOT the WiFi Password!\n" +
                   "If you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Sends the reboot action on Device; true means the reply contained OK, possibly after one
        /// re-login, and any exception gives false.
        /// </summary>
        public bool Reboot()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"reboot\",\"xpath\":\"Device\",\"parameters\":{\"source\":\"GUI\"}}],\"cnonce\":" +
                                 _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                IRestResponse response = SendCommand(command);
                if (!ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    if (!ReadResponse(response).reply.error.description.ToUpper().Contains("OK"))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Address reservation, DHCP and firewall range calls from here on send nothing and report
        /// empty lists or false.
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
        /// Reports success without sending anything; on the router, schedules exist only as
        /// per-device entries made by SchedulesPerDeviceSet and the other per-device calls.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoSchedulesGet();
        }

        /// <summary>
        /// Builds one Schedule per device that the router lists in Schedule mode, so two devices
        /// sharing a schedule yield two entries.
        /// </summary>
        public List<Schedule> DoSchedulesGet()
        {
            //req stores schedules - stored as a per device
            List<Schedule> Schedules = new List<Schedule>();
            var devices = SchedulesPerDeviceGet();

            foreach (var device in devices)
            {
                Schedules.Add(new Schedule(device.ScheduleAssigned));
            }

            return Schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Deletes the router entry of every AppData device whose assigned schedule has this Id and
        /// reports true whatever happened; the match reads ScheduleAssigned.Id on each known
        /// device.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();


            foreach (var device in devices)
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
        /// Deletes and re-creates the entry of each AppData device carrying this schedule Id; the
        /// new entries take their times from each device's own ScheduleAssigned, while the argument
        /// only selects devices by Id.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();

            foreach (var device in devices)
            {
                DoUnrestrictkDevice(device);
                DoScheduleDevice(device);
            }


            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// Blocked devices are left out; only entries read back in Schedule mode count.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            //only per device as the opening determine main resitrict status and set accordingly - one schedule could apply to multiple devices
            return Restrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Assigns the schedule to each passed device object before creating its entry;
        /// DoScheduleDevice skips devices not found in AppData by MAC, so those get the assignment
        /// but no router entry. The result is always true.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                DoUnrestrictkDevice(device);

                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }

            return true;
        }

        /// <summary>
        /// The existing entry is always deleted; a new one is created only when enable is true. The
        /// result is always true.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            DoUnrestrictkDevice(device); //if exists - might just be updated
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }

            return true;
        }

        /// <summary>
        /// Selects AppData devices by schedule Id; enabling re-creates each entry from the device's
        /// own schedule and disabling deletes it.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                foreach (var device in devices)
                {
                    DoUnrestrictkDevice(device); //if exists - might just be updated
                    DoScheduleDevice(device);
                }
            }
            else //disable
            {
                foreach (var device in devices)
                {
                    DoUnrestrictkDevice(device); //if exists - might just be updated
                }
            }

            return true;
        }


        /// <summary>
        /// Returns false; router entries are written as each change is made.
        /// </summary>
        public bool SchedulesApply()
        {
            return false;
        }


        /// <summary>
        /// True when the router holds a Schedule-mode entry for this MAC whose rule is enabled; the
        /// first match wins and an empty match gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var scheduled = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (scheduled == null)
            {
                return false;
            }

            if (scheduled.Count() == 0)
            {
                return false;
            }

            try
            {
                return scheduled.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #region Event Log

        /// <summary>
        /// Asks the router for a download URI of its event log, fetches that file with a GET and
        /// splits each line on single spaces: the first two tokens form the date-time field and the
        /// rest the subject. A 401 on the download leads to one Login and retry. The line "A B x y"
        /// gives ["A B", " x y"], the subject keeping a leading space.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            List<List<string>> events = new List<List<string>>();

            try
            {
                UpdateCNonceAuthKeyAndRequestId();

                string command = "{\"request\":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id.ToString() +
                                 ",\"priority\":false,\"actions\":[{\"id\":0,\"method\":\"getVendorLogDownloadURI\",\"xpath\":\"Device/DeviceInfo/VendorLogFiles/VendorLogFile[@uid='1']\",\"parameters\":{\"FileName\":\"eventLog\"}}],\"cnonce\":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}"; 


                IRestResponse response = SendCommand(command);
                var resp = ReadResponse(response);

                if (!resp.reply.error.description.ToUpper().Contains("OK"))
                {
                    Login();

                    response = SendCommand(command);
                    resp = ReadResponse(response);

                    if (!resp.reply.error.description.ToUpper().Contains("OK"))
                    {
                        return events;
                    }
                }



                // A reply without a uri returns the empty list.
                string uri = resp.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.uri;
                if (uri == null)
                {
                    return events;
                }

                RestRequest request = new RestRequest(uri, Method.GET, DataFormat.Xml);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/helpdesk.htm");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");


                IRestResponse responseEvents = Client.Execute(request);

                // The retry reuses the same request object once; any other status is parsed as it
                // is.
                if (responseEvents.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Login();

                    responseEvents = Client.Execute(request);
                }

                //read txt result, convert to values
                using (TextReader tr = new StringReader(responseEvents.Content))
                {
                    string textLine;
                    while ((textLine = tr.ReadLine()) != null)
                    {
                        // A line without a space throws on tabs[1] and is skipped by the catch, so
                        // blank lines never reach the list.
                        try
                        {
                            string[] tabs = textLine.Split(' ');

                            string dateTime = tabs[0] + " " + tabs[1];
                            string subject = "";
                            for (int i = 2; i < tabs.Count(); i++)
                            {
                                subject = subject + " " + tabs[i];
                            }

                            events.Add(new List<string>()
                            {
                                dateTime, subject
                            });
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return events;
        }

        #endregion

        #endregion

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false; //does not support as deivces cannot be deleted
        }

        /// <summary>
        /// Guest Wi-Fi, service blacklist, prioritization and bitrate calls from here on send
        /// nothing and return false or empty lists.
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
