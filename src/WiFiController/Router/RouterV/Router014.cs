/*
 * Drives a home router's web interface over HTTP to list connected devices, block or unblock them
 * through the router's MAC filter list, and read status, version and wireless settings. All
 * traffic goes through one RestClient whose cookie container keeps the session. Every getter.xml
 * or setter.xml post carries the current token, which is read back from the sessionToken cookie
 * after each call, and the SID that login sets. Public operations usually call Getter with a
 * numeric fun code, log in and retry when the reply holds the login-page marker
 * "loginUserPassword", then parse the XML reply into model objects. Many interface members return
 * fixed defaults without contacting the router.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using RestSharp;
using System.Xml.Linq;
using System.Xml.Serialization;
using WiFiController.Models;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using WiFiController.Models.Interfaces;
using HtmlAgilityPack;
using WiFiController.Models.Helpers;

namespace WiFiController.Router.RouterV
{
    /// <summary>
    /// Implements IControllerInterface for one router model; instance state (Token, Sid,
    /// blockWithTimes) is shared by every request, so calls on one instance depend on the order in
    /// which earlier calls left that state.
    /// </summary>
    public class Router014 : IControllerInterface
    {
        /// <summary>
        /// Endpoint for actions such as login (fun 15), logout (fun 16) and MAC filter edits (fun
        /// 120); every post to it sends the form fields token and fun.
        /// </summary>
        private const string SETTER_RESOURCE = "/xml/setter.xml";
        /// <summary>
        /// Endpoint for reads; the fun code picks the XML document returned, e.g. 123 for the
        /// client list and 119 for the MAC filter list.
        /// </summary>
        private const string GETTER_RESOURCE = "/xml/getter.xml";

        /// <summary>
        /// Created in Init with a cookie container; UpdateToken reads the session cookies out of
        /// that container.
        /// </summary>
        public RestClient Client { get; set; }

        //Array of days of the week index
        private readonly int[] dayOfTheWeekIndex = new int[] { 1, 2, 3, 4, 5, 6, 7 };

        //Updated from the sessionToken cookie after every router request
        private string Token { get; set; }

        //Set on login
        private string Sid { get; set; }

        //Track if we are using only times to block
        private bool blockWithTimes;

        //Holds current AppData being used
        public AppData AppData { get; set; }

        public Int32 SessionId = 11111;
        //Creates object with injected objects
        public Router014(AppData appData )
        {
            // AppData must be assigned before Init, because Init reads RouterDetails from it.
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Declares to the caller that this router blocks through MAC filtering and can block
            // devices one at a time.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.WifiMacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The base URL is fixed here from the current IpAddress; later changes to
            // RouterDetails.IpAddress do not reach this client unless Init runs again.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Without a container, cookies set by the router would not be kept between requests
            // and UpdateToken would have no cookie header to read.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        //Post to /xml/setter.xml with fun, token and SID
        public IRestResponse Setter(Int32 fun, Object data)
        {
            //Build request
            var request = new RestRequest(SETTER_RESOURCE, Method.POST, DataFormat.Json);
            // The parameters go out as form fields, so token and fun arrive as an url-encoded
            // body, not as JSON.
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddParameter("token", Token);
            request.AddParameter("fun", fun);
            // SID is added only once login has set it; after Logout clears it, requests go out
            // without a SID.
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Call setter.xml
            var response = Client.Execute(request);
            var status = response.StatusCode;

            //Get new token for next request
            UpdateToken(GETTER_RESOURCE);

            //Return response
            return response;
        }

        //Same as Setter but without the data parameter, for calls that don't use the data parameter. There is no data parameter.
        public IRestResponse Setter(Int32 fun)
        {
            //Build request
            var request = new RestRequest(SETTER_RESOURCE, Method.POST, DataFormat.Json);
            // Same request shape as the two-argument Setter: token, fun and, if set, SID.
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddParameter("token", Token);
            request.AddParameter("fun", fun);
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Call setter.xml
            var response = Client.Execute(request);
            var status = response.StatusCode;

            //Get new token for next request
            UpdateToken(GETTER_RESOURCE);

            //Return response
            return response;
        }

        //Post to getter.xml with fun, token and SID.
        public IRestResponse Getter(Int32 fun)
        {
            //Build request
            var request = new RestRequest(GETTER_RESOURCE, Method.POST, DataFormat.Json);
            // Unlike Setter, reads also send Origin and Referer headers that point at the router's
            // own index page.
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            request.AddParameter("token", Token);
            request.AddParameter("fun", fun);
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Get response
            var response = Client.Execute(request);
            var status = response.StatusCode;

            //Get new token for next request
            UpdateToken(SETTER_RESOURCE);

            // The caller checks the content for "loginUserPassword" to detect an expired session;
            // this method does not retry.
            return response;
        }

        public InitialLoginResult InitialLogin()
        {
            // Tells the caller that this router always needs the admin username and password
            // before anything else.
            return InitialLoginResult.RequireUsernamePassword;
        }

        //Get the sessionToken from the Cookies collection.
        private void UpdateToken(string url)
        {
            // Asks the container which cookies it would send to the login page URL, which yields
            // one header string such as "sessionToken=abc; other=x".
            var cookies = Client.CookieContainer.GetCookieHeader(new Uri("http://" + AppData.RouterDetails.IpAddress + "/common_page/login.html"));
            // Splitting on ';' gives " other=x"-style parts with leading spaces, which the Trim
            // below removes.
            var cookieData = cookies.Split(';');
            foreach (var asCookie in cookieData)
            {
                if (asCookie.Contains("sessionToken"))
                {
                    // Example: " sessionToken=abc" becomes " abc" after Replace and "abc" after
                    // Trim.
                    var newToken = asCookie.Replace("sessionToken=", "").Trim();
                    // An empty value, or no sessionToken cookie at all, leaves the previous Token
                    // in place.
                    if (!string.IsNullOrEmpty(newToken)) Token = newToken;
                    // Only the first part that contains "sessionToken" is used.
                    return;
                }
            }
        }

        //Seems to be called after login
        private void GetIndex()
        {
            //Build request
            var request = new RestRequest("/index.html", Method.GET, DataFormat.Json);
            // For a GET request, the SID goes into the query string.
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Get response
            var responseString = Client.Execute(request).Content;
            // The thrown exception is how DoLogin learns the session was not accepted; DoLogin
            // catches it and reports failure.
            if (responseString.Contains("loginUserPassword")) throw new Exception("NOT LOGGED IN!");
        }

        //Seems to be called after login
        private bool GetHomePage()
        {
            //Build request
            var request = new RestRequest("/common_page/HomePage.html", Method.GET, DataFormat.Json);
            // These headers make the request look like an in-page XHR load from the index page.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Get response
            var response = Client.Execute(request);
            // The token is refreshed so that later getter and setter calls carry the value this
            // page set.
            UpdateToken(SETTER_RESOURCE);
            // True when the home page loaded without the login form, which DoLogin takes as proof
            // that the login worked.
            return !response.Content.Contains("loginUserPassword");
        }

        //Login to the router.
        public LoginResult Login()
        {
            //Login
            if (DoLogin()) return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            // Any failure, including network errors caught in DoLogin, is reported as a credential
            // mismatch.
            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        //Do the actual login request on login.html with SETTER_RESOURCE fun 15 and data of username and password
        private bool DoLogin()
        {
            // Any exception in the sequence, including the one GetIndex throws on a login page,
            // ends in a false result.
            try
            {
                //Build intial login request
                var init = new RestRequest("/common_page/login.html", Method.GET, DataFormat.Json);
                // The first GET gets the router to set a sessionToken cookie, which the credential
                // post must send back as token.
                Client.Execute(init);
                UpdateToken("/common_page/login.html");

                var request = new RestRequest(SETTER_RESOURCE, Method.POST, DataFormat.Json);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request.AddParameter("token", Token);
                // Fun 15 on the setter endpoint is the login action; Username and Password go as
                // plain form fields.
                request.AddParameter("fun", 15);
                request.AddParameter("Username", AppData.RouterDetails.AdminUsername);
                request.AddParameter("Password", AppData.RouterDetails.AdminPassword);

                var response = Client.Execute(request);
                // A non-OK status fails the login without reading the body.
                if (response.StatusCode != HttpStatusCode.OK) return false;

                // Login can issue a new token, so it is read again before any follow-up request.
                UpdateToken(SETTER_RESOURCE);

                //Good login
                if (response.Content.Contains("successful")) //response
                {
                    // The success reply must contain exactly one '='; the text after it becomes
                    // the SID. Example: "successful=123" splits into two parts and Sid becomes
                    // "123"; zero or several '=' return false.
                    var responseSplit = response.Content.Split('=');
                    if (responseSplit.Count() != 2) return false;
                    Sid = responseSplit[1];
                    // After the SID is set, the index page, the fun 1 read and the home page are
                    // fetched in order; only the home page check decides the result.
                    GetIndex();
                    Getter(1);
                    return GetHomePage();
                }
                // On a failed login the index page is still fetched; if it shows the login form,
                // GetIndex throws and the catch returns false.
                GetIndex();
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Logout()
        {
            // Fun 16 is sent with the current Sid before that Sid is cleared.
            Setter(16);
            Sid = "";
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            // Name formatting is shared with a common helper class, so it matches the other
            // controllers that use the same helper.
            return ControllerVirginMediaCommon.GetRouterFormattedDeviceName(deviceName);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            // The public entry point only forwards to the worker that holds the retry and parsing
            // logic.
            return DoConnectedDevices();
        }

        private List<DeviceDetails> DoConnectedDevices()
        {
            // The list is created before the try so that devices parsed before an exception are
            // still returned.
            var deviceList = new List<DeviceDetails>();
            try
            {
                // Fun 123 returns the client table whose clientinfo elements are read below.
                var response = Getter(123);
                // An expired session is answered with the login page; the method logs in once and
                // asks again without checking the login result.
                if (response.Content.Contains("loginUserPassword"))
                {
                    Login();
                    response = Getter(123);
                }
                // A non-OK reply produces an empty list but still runs the reservation step below.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var rootElement = XDocument.Parse(response.Content).Root;
                    if (rootElement != null)
                    {
                        // Each clientinfo element becomes one DeviceDetails entry.
                        var descendants = rootElement.Descendants("clientinfo");
                        foreach (var device in descendants)
                        {
                            WireType wireType;
                            // Any interface text containing "Ethernet" counts as wired and
                            // everything else as wireless; a missing interface element throws, and
                            // the outer catch returns the devices gathered so far.
                            if (device.Element("interface").Value.Contains("Ethernet")) wireType = WireType.Wired;
                            else wireType = WireType.Wireless;

                            var ipv4 = "";
                            try { ipv4 = device.Element("IPv4Addr").Value; ipv4 = ipv4.Split('/')[0]; } catch (Exception) { }
                            var ipv6 = "";
                            // A missing IPv6 element leaves an empty string.
                            try { ipv6 = device.Element("IPv6Addr").Value; } catch (Exception) { }

                            // MACAddr and hostname have no local guard, so a client entry missing
                            // either one ends the parse at that entry.
                            var deviceDetails = new DeviceDetails
                            {
                                WireType = wireType,
                                DeviceIpAddress = ipv4,
                                DeviceIpV6Address = ipv6,
                                MacAddress = device.Element("MACAddr").Value.ToUpper(),
                                DeviceName = device.Element("hostname").Value
                            };

                            deviceList.Add(deviceDetails);
                        }
                    }
                }
                // Called on every successful pass, so listing devices also runs the reservation
                // step.
                EnsureAllDevicesInDhcpReservation();
                return deviceList;
            }
            catch (Exception)
            {
                // A parse or network error yields whatever was added before it, possibly an empty
                // list.
                return deviceList;
            }
        }

        //The RouterV device does not have a Address reservation list. So DHCP for devices can change. Not sure if 
        //it matters? The router101 also tests if there is a DHCP static mapping and creates one for all 
        //known devices if not found. So this does it on launch and setup_complete to the same affect
        private void EnsureAllDevicesInDhcpReservation() { }

        public void SyncLaunch()
        {
            // At launch only the reservation step runs; no devices or restrictions are read.
            EnsureAllDevicesInDhcpReservation();
        }

        public void SyncSetupWizardComplete()
        {
            // After setup, devices are scanned first, then the filter list is read, then the
            // reservation step runs.
            ScanForNewDevices();
            // The restricted list is not kept here; the call only brings the router's filter state
            // up to date through GetMacFilterPage.
            Restrictions();
            EnsureAllDevicesInDhcpReservation();
        }
        public void SyncDevices()
        {
            // Same as the setup step but without the reservation call.
            ScanForNewDevices();
            Restrictions();
        }


        public void SyncRouter()
        {
            // Reading version info fills Model, FwVersion, Operator, HwVersion and Provider on
            // RouterDetails.
            RouterVersionInfo();
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            //Returns the device list and runs any additional new device requirements
            //RouterV has no reserved IP address list. Considered appropriate to make a device IP Address reservation for all devices here

            var devices = ConnectedDevices();
            // New devices are merged into AppData's known-device list, and the merged result is
            // returned.
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }

        public bool WifiMacFilteringInitialize()
        {
            // Nothing needs setting up, so this always reports success.
            return true;
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            //Can't get unrestricted devices without mac filtering in MAC_ALLOW, only way to see it's mac filtering.
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            // Reports filtering as disabled whatever the router's filter list holds; blocking goes
            // through the MacFiltering* methods instead.
            return WirelessMacFilteringMode.Disabled;
        }

        /// <summary>
        /// These wireless MAC filter members do nothing; adding and removing entries is done by
        /// MacFilteringAddDevice and MacFilteringRemoveDevice.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode) { }
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice) { }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) { }
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice) { }
        public void WifiMacFilteringRemoveAllDevices() { }

        /// <summary>
        /// Always empty; MacFilteringFilterList reads the router's actual list.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList() { return (new List<DeviceDetails>()); }

        /// <summary>
        /// Loads the MAC filtering page and records whether it offers time-based blocking, which
        /// changes the data format of fun 120 posts.
        /// </summary>
        private void GetMacFilterPage()
        {
            //Build request
            var request = new RestRequest("/gw_page/MACFiltering.html", Method.GET, DataFormat.Json);
            // Same XHR-style headers as the home page request.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Get response
            var response = Client.Execute(request);
            var responseString = response.Content;
            if (responseString.Contains("loginUserPassword")) ;
            // Once set to true, blockWithTimes stays true for the life of this instance; nothing
            // here sets it back to false.
            if (responseString.Contains("times")) blockWithTimes = true;
            //Get new token for next request
            UpdateToken(SETTER_RESOURCE);
        }

        /// <summary>
        /// Reads the router's MAC filter list; an entry counts as blocked when its enable value is
        /// "1".
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {
            var deviceList = new List<DeviceDetails>();
            try
            {
                // Fun 1, then the filter page, then fun 119 are requested in this order; the page
                // load also sets blockWithTimes for the add and delete posts that may follow.
                Getter(1);
                GetMacFilterPage();
                var response = Getter(119);
                // On an expired session the whole three-step sequence is repeated once after
                // logging in.
                if (response.Content.Contains("loginUserPassword"))
                {
                    Login();
                    Getter(1);
                    GetMacFilterPage();
                    response = Getter(119);
                }
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var rootElement = XDocument.Parse(response.Content).Root;
                    if (rootElement != null)
                    {
                        // Each instance element is one filter entry.
                        var descendants = rootElement.Descendants("instance");
                        foreach (var device in descendants)
                        {

                            var deviceDetails = new DeviceDetails
                            {
                                Blocked = device.Element("enable").Value == "1",
                                RestrictMode = device.Element("enable").Value == "1" ? RestrictMode.Block : RestrictMode.Unrestrict,
                                MacAddress = device.Element("mac_addr").Value.ToUpper(),
                                DeviceName = device.Element("hostname").Value
                            };
                            deviceList.Add(deviceDetails);
                        }
                        // Both return paths give the same list; a missing field or a parse error
                        // returns the entries read so far.
                        return deviceList;
                    }
                }
                return deviceList;
            }
            catch (Exception)
            {
                return deviceList;
            }
        }
        /// <summary>
        /// Adds a MAC filter entry through fun 120; the atIndex argument is not read.
        /// </summary>
        public void MacFilteringAddDevice(DeviceDetails addDevice, int atIndex)
        {
            //WARNING: Does not validate the macAddress. Dangerous to send bad address to the router. Prob does
            //Warning: A Schedule will suspend device filtering when the schedule expires under Times Enabled
            //Requirement: Always save the immediate Client list before entering restriction mode. If restriction operation fails Client list stored can allow restoration of all.
            //Request: Host, X-Requested-With, Content-Type, Referer
            //POST to setter.xml with fun=120, token, SID, data="ADD,<device name>,<mac address>,1;MODE=0,TIME=0;"

            //Build request
            Getter(1);
            // A Referer of the router root is sent here, unlike Getter, which uses the index page.
            var request = new RestRequest(SETTER_RESOURCE, Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddParameter("token", Token);
            request.AddParameter("fun", 120);
            // Example: name "Tablet", MAC "AA:BB:CC:DD:EE:FF" gives
            // "ADD,Tablet,AA:BB:CC:DD:EE:FF,1;MODE=0,TIME=0;", or ",1,1;" before MODE when the
            // filter page offered times. blockWithTimes reflects only page loads done earlier by
            // this instance.
            if (blockWithTimes) request.AddParameter("data", "ADD," + addDevice.DeviceName + "," + addDevice.MacAddress + ",1,1;MODE=0,TIME=0;");
            else request.AddParameter("data", "ADD," + addDevice.DeviceName + "," + addDevice.MacAddress + ",1;MODE=0,TIME=0;");
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;

            //Get new token for next request
            UpdateToken(SETTER_RESOURCE);
            var responseString = response.Content;
            if (responseString.Contains("loginUserPassword")) ;
            // The replies of these follow-up requests are not read; they reload the filter page
            // state and refresh the token for later calls.
            GetMacFilterPage();
            Getter(1);
            Getter(119);
        }

        /// <summary>
        /// Deletes a MAC filter entry with fun 120, using the same field layout as the add but
        /// starting with "DEL".
        /// </summary>
        public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            //POST to setter.xml with fun=120, token, SID, data="DEL,<device name>,<mac address>,1;MODE=0,TIME=0;"
            //Build request
            Getter(1);
            var request = new RestRequest(SETTER_RESOURCE, Method.POST, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            // Here SID is added before token and fun; parameter order differs from the add path,
            // while the fields sent are the same.
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            request.AddParameter("token", Token);
            request.AddParameter("fun", 120);
            // The name and MAC must match what the add sent for the entry; the trailing field
            // count again depends on blockWithTimes.
            if (blockWithTimes) request.AddParameter("data", "DEL," + removeDevice.DeviceName + "," + removeDevice.MacAddress + ",1,1;MODE=0,TIME=0;");
            else request.AddParameter("data", "DEL," + removeDevice.DeviceName + "," + removeDevice.MacAddress + ",1;MODE=0,TIME=0;");
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
            //Get new token for next request
            UpdateToken(SETTER_RESOURCE);
            var responseString = response.Content;
            if (responseString.Contains("loginUserPassword")) ;
            GetMacFilterPage();
            Getter(1);
            Getter(119);
            // After a delete, the wireless settings (fun 300) and client table (fun 123) are also
            // read, and their replies are discarded.
            Getter(300);
            Getter(123);
        }

        public RouterStatus RouterStatusUpdate()
        {
            // Status updates and online checks share one implementation.
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            var deviceList = new List<DeviceDetails>();
            int i;
            // Up to three passes, but only a login-page reply leads to another pass; any other
            // reply or error returns on the first pass.
            for (i = 0; i < 3; i++)
            {
                try
                {
                    //Get response
                    var response = Getter(315);
                    // Logs in and tries again; three login-page replies in a row end with Offline.
                    if (response.Content.Contains("loginUserPassword")) //loginUserPassword
                    {
                        Login();
                        continue;
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (TextReader textReader = new StringReader((response.Content)))
                        {
                            // The fun 315 reply is read through the WirelessBasic model, which
                            // must hold a cm_status field for this check.
                            var serializer = new XmlSerializer(typeof(WirelessBasic));
                            var concrete = (WirelessBasic)serializer.Deserialize(textReader);
                            // A cm_status of "DS scanning" counts as offline; any other value,
                            // including empty, counts as online.
                            if (concrete.cm_status == "DS scanning") return RouterStatus.Offline;//Potential true status
                            return RouterStatus.Online;//True State
                        }
                    };
                    // A non-OK status counts as offline without a retry.
                    return RouterStatus.Offline;
                }
                catch (Exception)
                {
                    // A network or XML error counts as offline.
                    return RouterStatus.Offline;
                }
            }
            return RouterStatus.Offline;
        }

        public void RouterVersionInfo()
        {
            // Each of the three reads below runs up to three times. A login-page reply logs in and
            // retries, an exception writes "Error " plus the exception text into the target field
            // and retries, and any other outcome, including a non-OK status, ends the loop.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    //Get response
                    var response = Getter(1);
                    if (response.Content.Contains("loginUserPassword"))
                    {
                        Login();
                        continue;
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (TextReader textReader = new StringReader((response.Content)))
                        {
                            var serializer = new XmlSerializer(typeof(GlobalSettings));
                            var concrete = (GlobalSettings)serializer.Deserialize(textReader);
                            // Model, firmware version and operator come from the fun 1 global
                            // settings reply.
                            AppData.RouterDetails.Model = (concrete.ConfigVenderModel);
                            AppData.RouterDetails.FwVersion = (concrete.SwVersion);
                            AppData.RouterDetails.Operator = (concrete.OperatorId);
                            // Two known operator IDs are replaced by display spellings; any other
                            // ID is kept as the router sent it.
                            if (AppData.RouterDetails.Operator == "VIRGINMEDIA") AppData.RouterDetails.Operator = "Virgin Media";
                            else if (AppData.RouterDetails.Operator == "LIBERTYGLOBAL") AppData.RouterDetails.Operator = "LibertyGlobal";
                        }
                    };
                }
                catch (Exception ex)
                {
                    // If all three attempts throw, the Operator field is left holding the last
                    // error text.
                    AppData.RouterDetails.Operator = "Error " + ex.ToString();
                    continue;
                }
                break;
            }

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    //Get response
                    var response = Getter(2);
                    if (response.Content.Contains("loginUserPassword")) //loginUserPassword1
                    {
                        Login();
                        continue;
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (TextReader textReader = new StringReader((response.Content)))
                        {
                            var serializer = new XmlSerializer(typeof(cm_system_info));
                            var concrete = (cm_system_info)serializer.Deserialize(textReader);
                            // Hardware version comes from the fun 2 system info reply.
                            AppData.RouterDetails.HwVersion = (concrete.cm_hardware_version);
                        }
                    };
                }
                catch (Exception ex)
                {
                    // If all attempts throw, HwVersion keeps the last error text.
                    AppData.RouterDetails.HwVersion = "Error " + ex.ToString();
                    continue;
                }
                break;
            }

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    //Get response
                    var response = Getter(123);
                    if (response.Content.Contains("loginUserPassword")) //loginUserPassword1
                    {
                        Login();
                        continue;
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (TextReader textReader = new StringReader((response.Content)))
                        {
                            var serializer = new XmlSerializer(typeof(LanUserTable));
                            var concrete = (LanUserTable)serializer.Deserialize(textReader);
                            // Provider comes from the Customer field of the fun 123 client table,
                            // the same fun code that ConnectedDevices reads.
                            AppData.RouterDetails.Provider = (concrete.Customer);
                        }
                    };
                }
                catch (Exception ex)
                {
                    // If all attempts throw, Provider keeps the last error text.
                    AppData.RouterDetails.Provider = "Error " + ex.ToString();
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Fetches the wireless signal page after a fun 1 read; the reply is not read and the token
        /// is not refreshed afterwards.
        /// </summary>
        private void GetWirelessSignal()
        {
            Getter(1);
            //Build request
            var request = new RestRequest("/wifi_page/WirelessSignal.html", Method.GET, DataFormat.Json);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index.html");
            if (!string.IsNullOrEmpty(Sid)) request.AddParameter("SID", Sid, ParameterType.GetOrPost);
            //Get response
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Builds up to four networks: primary 2.4GHz and 5GHz from fun 300, then guest 2.4GHz and
        /// 5GHz from fun 317, each read retried up to three times on a login-page reply or an
        /// exception.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworkList = new List<WirelessNetwork>();
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    // The fun 1 read comes before fun 300 in every attempt.
                    Getter(1);
                    //Get response
                    var response = Getter(300);
                    if (response.Content.Contains("loginUserPassword"))
                    {
                        Login();
                        continue;
                    }

                    // A non-OK reply adds no primary networks and ends the loop without a retry.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (TextReader textReader = new StringReader((response.Content)))
                        {
                            var serializer = new XmlSerializer(typeof(WirelessBasic));
                            var concrete = (WirelessBasic)serializer.Deserialize(textReader);
                            var network = new WirelessNetwork
                            {
                                Enabled = (concrete.BssEnable2g == "1"),
                                Name = "Primary 2.4GHz",
                                Passphrase = (concrete.PreSharedKey2g),
                                Ssid = (concrete.SSID2G),
                                SsidBroadcast = (concrete.HideNetwork2G != "1"),
                                WirelessNetworkType = WirelessNetworkType.Primary
                            };
                            wirelessNetworkList.Add(network);

                            var network2 = new WirelessNetwork
                            {
                                Enabled = (concrete.BssEnable5g == "1"),
                                Name = "Primary 5GHz",
                                Passphrase = (concrete.PreSharedKey5g),
                                Ssid = (concrete.SSID5G),
                                SsidBroadcast = (concrete.HideNetwork5G != "1"),
                                WirelessNetworkType = WirelessNetworkType.Primary
                            };
                            wirelessNetworkList.Add(network2);
                        }
                    };
                }
                catch (Exception ex)
                {
                    continue;
                }
                break;
            }

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    //Get response
                    var response = Getter(317);
                    if (response.Content.Contains("loginUserPassword"))
                    {
                        Login();
                        continue;
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (TextReader textReader = new StringReader((response.Content)))
                        {
                            var serializer = new XmlSerializer(typeof(WirelessGuestNetwork));
                            var concrete = (WirelessGuestNetwork)serializer.Deserialize(textReader);
                            var network = new WirelessNetwork
                            {
                                Enabled = (concrete.Interface.Enable2G == "1"),
                                Name = "Guest 2.4GHz",
                                Passphrase = (concrete.Interface.PreSharedKey2g),
                                Ssid = (concrete.Interface.BSSID2G),
                                SsidBroadcast = (concrete.Interface.HideNetwork2G != "1"),
                                WirelessNetworkType = WirelessNetworkType.Guest
                            };
                            wirelessNetworkList.Add(network);

                            var network2 = new WirelessNetwork
                            {
                                Enabled = (concrete.Interface5G.Enable5G == "1"),
                                Name = "Guest 5GHz",
                                Passphrase = (concrete.Interface5G.PreSharedKey5g),
                                Ssid = (concrete.Interface5G.BSSID5G),
                                SsidBroadcast = (concrete.Interface5G.HideNetwork5G != "1"),
                                WirelessNetworkType = WirelessNetworkType.Guest
                            };
                            wirelessNetworkList.Add(network2);
                        }
                    };
                }
                catch (Exception ex)
                {
                    // Exceptions are swallowed and retried; after three failures the list holds
                    // only what earlier steps added.
                    continue;
                }
                break;
            }

            // The list can be empty, hold only the primary pair, or hold all four entries.
            return wirelessNetworkList;
        }

        /// <summary>
        /// Maps the router's numeric security code to a label, e.g. "7" gives "WPA-PSK/WPA2-PSK";
        /// any other code gives "Unknown".
        /// </summary>
        private string GetWirelessNetworkSecurityText(string number)
        {
            switch(number)
            {
                case "0":
                    return "Disabled";
                case "3":
                    return "WPA2-PSK";
                case "7":
                    return "WPA-PSK/WPA2-PSK";
                default:
                    return "Unknown";
            }
        }

        //Returns all restricted device objects in a IList so they can be applied to ClientList.
        public List<DeviceDetails> Restrictions()
        {
            // Reads the router's filter list each time; if that read fails, the result is empty.
            var restrictions = MacFilteringFilterList();
            // Only entries whose enable value was "1" are kept.
            var restrictedList = restrictions.FindAll(m => m.Blocked);
            return restrictedList;
        }

        //Set the blockAll
        public void BlockAll(bool blockAll)
        {
            // Stores the flag in AppData only; no request goes to the router.
            AppData.BlockAllStatus = blockAll;
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            try
            {
                // The current filter list is read first so that adds and deletes are skipped when
                // they would change nothing.
                var restrictedList = MacFilteringFilterList();
                if (block)
                {
                    //Add device
                    if ((restrictedList.Contains(blockDevice))) return;
                    // The index is the list size plus one, e.g. 3 entries give 4;
                    // MacFilteringAddDevice does not use it.
                    MacFilteringAddDevice(blockDevice, (restrictedList.Count + 1));
                }
                else
                {
                    //Remove Device
                    if (!(restrictedList.Contains(blockDevice))) return;
                    MacFilteringRemoveDevice(blockDevice);
                }
            }
            catch (Exception) { }
        }

        public void BlockGroup(DeviceGroups blockGroup, bool block)
        {
        }

        public bool SchedulesApply()
        {
            // Reports that schedules are not applied by this controller.
            return false;
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            // Each case costs at least one full filter-list read plus a post; Block costs two
            // reads and may cost two posts.
            switch (restrictMode)
            {
                case RestrictMode.Unrestrict:
                    BlockDevice(blockDevice, false);
                    break;
                case RestrictMode.Schedule:
                    // Schedule mode makes no request.
                    break;
                case RestrictMode.Block:
                    // The entry is deleted first, if present, so the add that follows always sends
                    // a new ADD with the current blockWithTimes format.
                    BlockDevice(blockDevice, false); //remove first
                    BlockDevice(blockDevice, true);
                    break;
            }
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            // Devices are handled one at a time in list order, each with its own router requests.
            foreach (var blockDevice in devices)
            {
                Restrict(blockDevice, restrictMode);
            }

        }

        //Not used currently
        public bool IsBlockAllEnabled()
        {
            //Not used
            return false;
        }

        public void RestrictionsRemoveAll()
        {
            // Goes through every known device, not just those in the filter list; devices with no
            // entry are skipped inside BlockDevice.
            foreach (var device in AppData.AllKnownDevices) Restrict(device, RestrictMode.Unrestrict);
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            // Reports no schedule as active, matching SchedulesApply.
            return false;
        }

        /// <summary>
        /// Factory reset and app disabling make no request to the router.
        /// </summary>
        public void FactoryReset() { }

        public void DisableApp(bool disableApp) { }

        public string RouterFactoryResetInstructions()
        {
            // Fixed instructions shown to the user; the router is not contacted.
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        public string RouterCredentialsInstructions()
        {
            // Explains that the admin settings password is needed, not the WiFi password.
            return "Enter your Router Modem SETTINGS password and press Return \nThe Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. If you have changed the Settings password use your new password.\nNOTE: This is NOT the WiFi Password!";
        }

        public bool Reboot()
        {
            // Rebooting is not offered; false tells the caller nothing was done.
            return false;
        }

        /// <summary>
        /// Always empty, since the router offers no address reservation list.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            //RouterV does not have a DHCP Address Reservation system.
            return new List<DeviceDetails>();
        }

        public bool UseRouterAsDHCPServer(bool enable)
        {
            //RouterV does not have this option
            return false;
        }

        /// <summary>
        /// Reservation and firewall range calls report failure without contacting the router.
        /// </summary>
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
            // The result comes from ScheduleSetMatrix, which reports success without contacting
            // the router.
            return (ScheduleSetMatrix(schedule));
        }

        private bool ScheduleSetMatrix(Schedule schedule)
        {
            // Always true, so ScheduleCreate always reports success.
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            // No schedules are read from the router, so the list is always empty.
            var scheduleEJ = new List<Schedule>();
            return scheduleEJ;
        }

        /// <summary>
        /// Schedule changes, per-device schedule settings and device removal all report failure
        /// without a request.
        /// </summary>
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
            var devices = new List<DeviceDetails>();
            return devices;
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

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public List<List<string>> GetEventLog()
        {
            // The event log is always empty.
            return new List<List<string>>();
        }
        /// <summary>
        /// Guest WiFi is reported as off and cannot be switched here, though GetWirelessNetworks
        /// reads guest settings from the router.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }
        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }
        /// <summary>
        /// Service blacklists are not supported: getters return empty lists and setters report
        /// failure.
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
        /// Prioritization calls report failure or false without contacting the router.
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
        /// <summary>
        /// No bitrate figures are read, so the snapshot is always empty.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
