/*
 * Drives one router model's web management interface over HTTP, implementing IControllerInterface
 * by posting SOAP envelopes to /data_model.cgi. A session starts by scraping an auth key and a
 * dm_cookie value from the router's pages, then logging in with an MD5 of the admin password plus
 * that key, then reading a fresh dm_cookie from the app page; every later envelope carries that
 * value in its DMCookie header. Each data method builds its envelope and executes it through the
 * shared RestClient. On a non-OK status it logs in again, patches the cookie inside the same
 * request body and retries once. Device discovery lists host object names first and then asks for
 * their values in one batch. Blocking adds and deletes entries in the firewall MAC filter list,
 * and that filter is switched to enabled Deny mode whenever the list is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using RestSharp;
using ControllerArrisTg8xxCommon = WiFiController.Router.RouterV.ControllerVirginMediaCommon;

namespace WifiController
{
    /// <summary>
    /// One instance holds one router session: Client and DmCookie are rewritten by the login steps
    /// and read by every request, so overlapping calls on the same instance would share and
    /// overwrite them.
    /// </summary>
    public class Router063 : IControllerInterface
    {
        /// <summary>
        /// Created in Init with the router's IP as base address; every request path in this class
        /// is relative to it, and the Host, Origin and Referer headers repeat the same address.
        /// </summary>
        public RestClient Client { get; set; }
        private string Token { get; set; }

        /// <summary>
        /// Session value placed in each SOAP header's DMCookie element. It stays empty until
        /// GetCookie finds it, is replaced after a successful login by DoMainPage, and is replaced
        /// again by every ReLogin.
        /// </summary>
        private string DmCookie { get; set; }

        public AppData AppData { get; set; }


        /// <summary>
        /// AppData is stored before Init runs because Init reads RouterDetails from it and writes
        /// the capability flags back into it.
        /// </summary>
        public Router063(AppData appData)
        {
            AppData = appData;
            Init();
        }


        /// <summary>
        /// Runs once from the constructor and sends nothing, so a wrong IP address only shows up as
        /// a failed status on the first real request.
        /// </summary>
        private void Init()
        {
            // Capability flags read elsewhere in the app: blocking works through the MAC filter
            // list, devices can be blocked one by one, and a guest network is reported.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;

            // Plain http on the bare IP address; no port or scheme is taken from settings.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // A container owned by this client, so cookies the router sets during the scraping and
            // login requests are kept and resent on the data requests that follow.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        /// <summary>
        /// No extra router details are reported for this model.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; the real authentication happens in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Fetches the login script and returns the first single-quoted value on the first line
        /// containing var auth_key. For var auth_key = 'k1'; splitting on the quote gives "var
        /// auth_key = ", "k1" and ";", so index 1 is k1. A matching line with no quote throws on
        /// the index; the throw is swallowed and the scan moves on to later lines.
        /// </summary>
        private string GetAuthKey()
        {
            string key = "";
            RestRequest request = new RestRequest("/main.cgi?js=rg_config.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Purpose", "prefetch");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // RestSharp's Execute reports transport errors through the response rather than by
            // throwing, so an unreachable router gives a non-OK status and falls through to the
            // empty key.
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var auth_key"))
                        {
                            try
                            {
                                return line.Split('\'')[1];
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            // Reached on a non-OK status or when no line matched; the key is then empty, and
            // DoLogin hashes the password on its own.
            return key;
        }

        /// <summary>
        /// Loads the root page and stores in DmCookie the second single-quoted value on the first
        /// line containing dm_cookie=. Splitting on the quote gives alternating outside and inside
        /// segments: a='x'; dm_cookie='c9'; splits into "a=", "x", "; dm_cookie=", "c9" and ";", so
        /// index 3 is c9.
        /// </summary>
        private void GetCookie()
        {
            // Cleared first so a failed fetch or a line that cannot be parsed leaves it empty,
            // which DoLoginNow treats as a failed login.
            DmCookie = "";
            RestRequest request = new RestRequest("/", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");


            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("dm_cookie="))
                        {
                            try
                            {
                                DmCookie = line.Split('\'')[3];
                                return;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sends cwmp:Login using the DmCookie from GetCookie and the hashed password, then on
        /// success calls DoMainPage to pick up the post-login dm_cookie. It returns false on a
        /// non-OK status or a body containing Request denied, and in both cases DmCookie keeps its
        /// pre-login value.
        /// </summary>
        private bool DoLogin()
        {
            // Fetched again for each login because the password hash below mixes the admin
            // password with this key.
            string authKey = GetAuthKey();

            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:Login");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // MD5 of the password text followed by the key: password p and key k hash the string
            // pk, and an empty key hashes p alone.
            string md5 = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword + authKey);

            // The username is a fixed literal and AllowRelogin is 0; only DMCookie and the
            // password hash change between logins.
            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:Login xmlns=\"\"><ParameterList><Username>vodafone</Username><Password>" + md5 + "</Password><AllowRelogin>0</AllowRelogin></ParameterList></cwmp:Login></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // A 200 response can still carry a refusal, so the body text is checked as well as the
            // status.
            if (response.Content.Contains("Request denied"))
            {
                return false;
            }

            // Swaps in the dm_cookie shown on the app page, which is the value the data requests
            // then send; if that page has none, the earlier value stays.
            DoMainPage();
            return true;

        }

        /// <summary>
        /// Turns DoLoginNow's boolean into a LoginResult. Every failure, including a refused
        /// password, is reported as ConnectionFailure.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLoginNow())
            {
                return new LoginResult()
                {
                    LoginResultStatus = LoginResultStatus.Success,
                };
            }
            return new LoginResult()
            {
                LoginResultStatus = LoginResultStatus.ConnectionFailure,
            };
        }




        /// <summary>
        /// GetCookie must run first because DoLogin embeds DmCookie in its envelope. An empty
        /// cookie ends the attempt here, and no login request is sent.
        /// </summary>
        private bool DoLoginNow()
        {
            GetCookie();
            if (String.IsNullOrEmpty(DmCookie))
            {
                return false;
            }

            return DoLogin();
        }



        public void Logout()
        {
            return;
        }

        /// <summary>
        /// Called after a non-OK response. It captures the current DMCookie element text, logs in
        /// again (which rewrites DmCookie), and then replaces the old element with the new one in
        /// the pending request's body, so the caller can execute the same request object again. The
        /// old text has to be captured before Login runs, because Login overwrites DmCookie.
        /// </summary>
        private void ReLogin(RestRequest request)
        {
            string oldCookie = "<DMCookie>" + DmCookie + "</DMCookie>";
            Login();
            foreach (var parameter in request.Parameters)
            {
                // Only string RequestBody parameters hold the envelope, so headers are left
                // untouched; Replace works on plain text and changes every occurrence of the old
                // element.
                if (parameter.Type == ParameterType.RequestBody && parameter.Value is string)
                {
                    parameter.Value = ((string)parameter.Value).Replace(oldCookie, "<DMCookie>" + DmCookie + "</DMCookie>");
                }
            }
        }



        /// <summary>
        /// Uses the same scraping rule as GetCookie (second quoted value on the first dm_cookie=
        /// line), but reads the post-login app page and does not clear DmCookie first, so a miss
        /// keeps the earlier value.
        /// </summary>
        private void DoMainPage()
        {

            RestRequest request = new RestRequest("/main.cgi?page=app.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=login.html");

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("dm_cookie="))
                        {
                            try
                            {
                                DmCookie = line.Split('\'')[3];
                                return;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }







        /// <summary>
        /// Delegates to the shared common controller named by the alias in the using directives.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return ControllerArrisTg8xxCommon.GetRouterFormattedDeviceName(deviceName);
        }


        /// <summary>
        /// Asks for the names one level below InternetGatewayDevice.LANDevice.5.Hosts.Host. and
        /// returns the text of every Name element in document order. DoConnectedDevices uses these
        /// names as prefixes. The list is empty when the status is still non-OK after one retry or
        /// the body is not XML.
        /// </summary>
        private List<string> GetLanDevicesElements()
        {

            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterNames");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie><SessionNotRefresh>1</SessionNotRefresh></soapenv:Header><soapenv:Body><cwmp:GetParameterNames xmlns=\"\"><ParameterPath>InternetGatewayDevice.LANDevice.5.Hosts.Host.</ParameterPath><NextLevel>1</NextLevel></cwmp:GetParameterNames></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            // Only one retry: after ReLogin the same request object, now carrying the new cookie,
            // is executed again, and its result is used whatever its status.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }
            // Built after the retry so the failure paths and the success path all return a list,
            // never null.
            List<string> DeviceNodes = new List<string>();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Descendants with a bare name matches only Name elements in no namespace, at
                    // any depth in the reply.
                    List<XElement> roots = XDocument.Parse(response.Content).Root.Descendants("Name").ToList();

                    foreach (XElement root in roots)
                    {
                        DeviceNodes.Add(root.Value);
                    }
                }
                catch (Exception)
                {
                }
                return DeviceNodes;
            }
            return DeviceNodes;

        }

        /// <summary>
        /// Returns the full host list filtered to devices whose Connected flag was set, which
        /// happens only when their Active value parsed as true.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return DoConnectedDevices().FindAll(m => m.Connected);
        }
        /// <summary>
        /// Makes two round trips. GetLanDevicesElements supplies the host object names, then one
        /// GetParameterValues envelope asks for nine fields per host. The reply's
        /// ParameterValueStruct elements are matched back to hosts by substring, and name,
        /// activity, wire type, IP and MAC are copied into a DeviceDetails for each host.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevices()
        {


            List<DeviceDetails> deviceList = new List<DeviceDetails>();

            List<string> deviceNodes = GetLanDevicesElements();

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:GetParameterValues xmlns=\"\"><ParameterNames>";

            // For n host names the envelope lists 9n parameter names; with no hosts it still goes
            // out with an empty ParameterNames list.
            foreach (string deviceNode in deviceNodes)
            {
                jsonString += "<string>" + deviceNode + "HostName</string>";
                jsonString += "<string>" + deviceNode + "Active</string>";
                jsonString += "<string>" + deviceNode + "InterfaceType</string>";
                jsonString += "<string>" + deviceNode + "X_JUNGO_COM_HostType</string>";
                jsonString += "<string>" + deviceNode + "IPAddress</string>";
                jsonString += "<string>" + deviceNode + "MACAddress</string>";
                jsonString += "<string>" + deviceNode + "X_JUNGO_COM_SignalStrength</string>";
                jsonString += "<string>" + deviceNode + "X_JUNGO_COM_WiFiBand</string>";
                jsonString += "<string>" + deviceNode + "X_JUNGO_COM_NATConnectionsNumberOfEntries</string>";
            }
            jsonString += "</ParameterNames></cwmp:GetParameterValues></soapenv:Body></soapenv:Envelope>";



            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterNames");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }


            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    XElement root = XDocument.Parse(response.Content).Root;
                    IEnumerable<XElement> parameterLists = root.Descendants("ParameterList");
                    IEnumerable<XElement> parameterValues = root.Descendants("ParameterValueStruct");

                    // Loops over the host names rather than over the reply, so there is one
                    // DeviceDetails per host name in request order, even an empty one when the
                    // reply has nothing for that host.
                    foreach (string itemToSearch in deviceNodes)
                    {
                        try
                        {
                            // XElement.Value joins all descendant text, so each struct reads as
                            // its Name followed directly by its Value, e.g.
                            // InternetGatewayDevice.LANDevice.5.Hosts.Host.3.HostNamephone.
                            // Because of the trailing dot, Host.1. is not a substring of
                            // Host.10.'s names. Where is lazy, so each foreach below rescans all
                            // structs.
                            IEnumerable<XElement> filteredResults = parameterValues.Where(m => m.Value.Contains(itemToSearch));
                            DeviceDetails device = new DeviceDetails();

                            foreach (XElement filteredNode in filteredResults)
                            {
                                if (filteredNode.Value.Contains(".HostName"))
                                {
                                    // Splitting on the field marker leaves the value at index 1;
                                    // the example above splits into the Host.3 prefix and phone.
                                    device.DeviceName = filteredNode.Value.Split(new string[] { ".HostName" }, StringSplitOptions.None)[1];
                                }
                                if (filteredNode.Value.Contains(".Active"))
                                {
                                    string temp = filteredNode.Value.Split(new string[] { ".Active" }, StringSplitOptions.None)[1];
                                    // bool.Parse accepts only true or false, ignoring case and
                                    // surrounding whitespace. Any other text throws, and the inner
                                    // catch drops this host while the loop goes on with the next
                                    // one.
                                    device.Connected = bool.Parse(temp);
                                }
                                if (filteredNode.Value.Contains(".InterfaceType"))
                                {
                                    // Any interface type whose upper-case form contains ETHER,
                                    // such as Ethernet, counts as wired; every other value,
                                    // including an empty one, counts as wireless.
                                    device.WireType = filteredNode.Value.Split(new string[] { ".InterfaceType" }, StringSplitOptions.None)[1].ToUpper().Contains("ETHER") ? WireType.Wired : WireType.Wireless;
                                }
                                if (filteredNode.Value.Contains(".IPAddress"))
                                {
                                    device.DeviceIpAddress = filteredNode.Value.Split(new string[] { ".IPAddress" }, StringSplitOptions.None)[1];
                                }
                                if (filteredNode.Value.Contains(".MACAddress"))
                                {
                                    device.MacAddress = filteredNode.Value.Split(new string[] { ".MACAddress" }, StringSplitOptions.None)[1];
                                }
                            }
                            // Reached only when no field threw. If the body itself cannot be
                            // parsed, the outer catch returns the list still empty.
                            deviceList.Add(device);
                        }
                        catch (Exception)
                        {
                        }


                    }

                }
                catch (Exception)
                {
                }
                return deviceList;
            }

            return deviceList;
        }




        public void SyncLaunch()
        {
        }


        /// <summary>
        /// Refreshes the known-device store from the router and then reads the MAC filter list.
        /// Both returned lists are discarded, but Restrictions also switches the filter to enabled
        /// Deny mode if it is not already.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();

        }


        public void SyncDevices()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Only refreshes the stored firmware version.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }




        public List<DeviceDetails> ScanForNewDevices()
        {
            return DoScanForNewDevices();
        }


        /// <summary>
        /// Passes every host, active or not, to AppData.AllKnownDevicesAddAnyNewDevices and returns
        /// what that call returns.
        /// </summary>
        private List<DeviceDetails> DoScanForNewDevices()
        {
            List<DeviceDetails> deviceList = DoConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(deviceList, true);
        }




        /// <summary>
        /// The Wifi-prefixed MAC filter members report success or Deny mode and send nothing to the
        /// router; blocking goes through the firewall MAC filter list handled by the MacFiltering
        /// methods further down.
        /// </summary>
        public bool WifiMacFilteringInitialize()
        {
            return true;
        }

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


        private void GetMacFilterPage()
        {
        }

        /// <summary>
        /// Lists the entry names one level below the firewall MACFilter.List object, such as
        /// ...MACFilter.List.3.. It follows the same one-retry and empty-on-failure rules as
        /// GetLanDevicesElements.
        /// </summary>
        private List<string> GetMacFilterNodes()
        {

            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterNames");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie><SessionNotRefresh>1</SessionNotRefresh></soapenv:Header><soapenv:Body><cwmp:GetParameterNames xmlns=\"\"><ParameterPath>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.List.</ParameterPath><NextLevel>1</NextLevel></cwmp:GetParameterNames></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }
            List<string> DeviceNodes = new List<string>();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    List<XElement> roots = XDocument.Parse(response.Content).Root.Descendants("Name").ToList();

                    foreach (XElement root in roots)
                    {
                        DeviceNodes.Add(root.Value);
                    }
                }
                catch (Exception)
                {
                }
                return DeviceNodes;
            }
            return DeviceNodes;

        }



        /// <summary>
        /// Reads the filter state first and writes only when it is not already enabled with Deny,
        /// so a router that is already set up gets no SetParameterValues call.
        /// </summary>
        private void EnsureMacFilterEnabledDeny()
        {
            if (!IsEnabledAndDeny())
            {
                SetMacFilterEnableDeny();
            }


        }

        /// <summary>
        /// Requests the Enable and ListType values and answers by a raw text search of the reply. A
        /// non-OK final status, or a reply missing either value, gives false.
        /// </summary>
        private bool IsEnabledAndDeny()
        {
            string request = ("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:GetParameterValues xmlns=\"\"><ParameterNames>");
            request += ("<string>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.Enable</string>");
            request += ("<string>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.ListType</string>");
            request += ("</ParameterNames></cwmp:GetParameterValues></soapenv:Body></soapenv:Envelope>");



            RestRequest get_request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            get_request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            get_request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            get_request.AddHeader("Method", "POST");
            get_request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            get_request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            get_request.AddHeader("X-Requested-With", "XMLHttpRequest");
            get_request.AddHeader("SOAPServer", "");
            get_request.AddHeader("SOAPAction", "cwmp:GetParameterValues");
            get_request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            get_request.AddHeader("Accept-Encoding", "gzip, deflate");
            get_request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            get_request.AddParameter("text/xml; charset=UTF-8", request, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(get_request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(get_request);
                response = Client.Execute(get_request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // True only if >true< and >Deny< both appear somewhere in the body; the search
                // does not check which parameter each value belongs to.
                if (response.Content.Contains(">true<") && response.Content.Contains(">Deny<"))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Writes Enable=true and ListType=Deny in one SetParameterValues call. The reply is not
        /// read beyond the single retry on a non-OK status.
        /// </summary>
        private void SetMacFilterEnableDeny()
        {
            string set_content = ("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:SetParameterValues xmlns=\"\"><ParameterList><ParameterValueStruct><Name>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.Enable</Name><Value>true</Value></ParameterValueStruct><ParameterValueStruct><Name>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.ListType</Name><Value>Deny</Value></ParameterValueStruct></ParameterList></cwmp:SetParameterValues></soapenv:Body></soapenv:Envelope>");


            RestRequest set_request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            set_request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            set_request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            set_request.AddHeader("Method", "POST");
            set_request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            set_request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            set_request.AddHeader("X-Requested-With", "XMLHttpRequest");
            set_request.AddHeader("SOAPServer", "");
            set_request.AddHeader("SOAPAction", "cwmp:SetParameterValues");
            set_request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            set_request.AddHeader("Accept-Encoding", "gzip, deflate");
            set_request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            set_request.AddParameter("text/xml; charset=UTF-8", set_content, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(set_request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(set_request);
                response = Client.Execute(set_request);
            }

        }



        /// <summary>
        /// Reading the list has a side effect: EnsureMacFilterEnabledDeny may switch the router's
        /// filter on first. The entry names are then listed and their MAC and Hostname values
        /// fetched in one batch. Each entry returned is marked Blocked with RestrictMode.Block and
        /// carries its list index in Vm2Index, which MacFilteringRemoveDevice needs to delete it.
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {

            GetMacFilterPage();
            EnsureMacFilterEnabledDeny();

            List<DeviceDetails> deviceList = new List<DeviceDetails>();

            List<string> deviceNodes = GetMacFilterNodes();
            // With no entries the values request is skipped and an empty list is returned.
            if (deviceNodes.Count == 0)
            {
                return deviceList;
            }
            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:GetParameterValues xmlns=\"\"><ParameterNames>";

            foreach (string deviceNode in deviceNodes)
            {
                // Two names per entry, MAC then Hostname; the reply is matched back to entries by
                // substring, as in DoConnectedDevices.
                jsonString += "<string>" + deviceNode + "MAC</string>";
                jsonString += "<string>" + deviceNode + "Hostname</string>";
            }
            jsonString += "</ParameterNames></cwmp:GetParameterValues></soapenv:Body></soapenv:Envelope>";



            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterValues");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }


            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    XElement root = XDocument.Parse(response.Content).Root;
                    IEnumerable<XElement> parameterLists = root.Descendants("ParameterList");
                    IEnumerable<XElement> parameterValues = root.Descendants("ParameterValueStruct");

                    foreach (string itemToSearch in deviceNodes)
                    {
                        try
                        {
                            IEnumerable<XElement> filteredResults = parameterValues.Where(m => m.Value.Contains(itemToSearch));
                            DeviceDetails device = new DeviceDetails();

                            foreach (XElement filteredNode in filteredResults)
                            {
                                // Hostname is tested first, and MAC only in the else branch,
                                // because a Hostname struct's text also contains .MAC inside
                                // .MACFilter.
                                if (filteredNode.Value.Contains(".Hostname"))
                                {
                                    device.DeviceName = filteredNode.Value.Split(new string[] { ".Hostname" }, StringSplitOptions.None)[1];
                                }
                                else if (filteredNode.Value.Contains(".MAC"))
                                {
                                    // The value is at index 2 because the name already contains
                                    // .MAC once: ...Firewall.MACFilter.List.3.MACaa:bb splits into
                                    // ...Firewall, Filter.List.3 and aa:bb.
                                    device.MacAddress = filteredNode.Value.Split(new string[] { ".MAC" }, StringSplitOptions.None)[2];
                                }
                            }
                            // An entry with no matching structs is still added, with only these
                            // flags and its index set.
                            device.Blocked = true;
                            device.RestrictMode = RestrictMode.Block;
                            // Strips the list prefix and every dot from the entry name, so
                            // ...MACFilter.List.3. becomes 3. and then 3. Any other shape makes
                            // int.Parse throw, and the inner catch drops that entry.
                            string vm2Index = itemToSearch.Replace("InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.List.", "").Replace(".", "");
                            device.Vm2Index = int.Parse(vm2Index);
                            deviceList.Add(device);
                        }
                        catch (Exception)
                        {
                        }


                    }

                }
                catch (Exception)
                {
                }
                return deviceList;
            }

            return deviceList;
        }




        /// <summary>
        /// Two requests in order: first create a new list entry to learn its instance number, then
        /// set that entry's MAC and Hostname. If no number comes back (-1), nothing more is sent.
        /// The Hostname written is the MAC without colons, so AA:BB:CC:DD:EE:FF gives AABBCCDDEEFF,
        /// and the device's own name is not used.
        /// </summary>
        public void MacFilteringAddDevice(DeviceDetails addDevice)
        {

            // If the second request fails, the entry created here stays on the router without
            // values.
            int newInstance = GetMacFilterInstanceNumberToAdd();
            if (newInstance == -1)
            {
                return;
            }

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:SetParameterValues xmlns=\"\"><ParameterList>" +
            "<ParameterValueStruct>" + string.Format("<Name>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.List.{0}.MAC</Name><Value>{1}</Value>", newInstance, addDevice.MacAddress) + "</ParameterValueStruct>" +
            "<ParameterValueStruct>" + string.Format("<Name>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.List.{0}.Hostname</Name><Value>{1}</Value>", newInstance, addDevice.MacAddress.Replace(":", "")) + "</ParameterValueStruct>" +
            "</ParameterList></cwmp:SetParameterValues></soapenv:Body></soapenv:Envelope>";



            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:SetParameterValues");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);


            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }
        }




        /// <summary>
        /// Sends AddMultipleObjects for the filter List object and returns the first InstanceNumber
        /// in the reply as an int. A non-OK final status, a missing element or non-numeric text all
        /// give -1.
        /// </summary>
        private int GetMacFilterInstanceNumberToAdd()
        {

            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:AddMultipleObjects");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:AddMultipleObjects xmlns=\"\"><ObjectList><ObjectName>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.List.</ObjectName></ObjectList></cwmp:AddMultipleObjects></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Takes the first InstanceNumber found at any depth; if there is none,
                    // ElementAt(0) throws and the method returns -1.
                    return (int.Parse(XDocument.Parse(response.Content).Root.Descendants("InstanceNumber").ElementAt(0).Value.ToString()));
                }
                catch (Exception)
                {

                }

            }
            return -1;

        }










        /// <summary>
        /// Deletes the list entry whose index is removeDevice.Vm2Index, so the device must carry
        /// the index set by MacFilteringFilterList. A null device throws while the envelope is
        /// built, before anything is sent.
        /// </summary>
        public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {


            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:DeleteMultipleObjects");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:DeleteMultipleObjects xmlns=\"\"><ObjectList>" +
            string.Format("<ObjectName>InternetGatewayDevice.X_JUNGO_COM_Security.Firewall.MACFilter.List.{0}.</ObjectName>", removeDevice.Vm2Index) +
             "</ObjectList></cwmp:DeleteMultipleObjects></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }

        }





        /// <summary>
        /// Both status methods return Unavailable without contacting the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Unavailable;
        }



        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Unavailable;
        }


        /// <summary>
        /// Requests two WBM values and scans the raw body line by line. On the first line
        /// containing SoftwareVersion it reads the next line and stores the text between its first
        /// &gt; and the following &lt;, so &lt;Value&gt;1.0&lt;/Value&gt; gives 1.0. This depends
        /// on the router putting the Name and Value on separate lines, and FwVersion is left
        /// unchanged when nothing matches.
        /// </summary>
        public void RouterVersionInfo()
        {
            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterValues");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie></soapenv:Header><soapenv:Body><cwmp:GetParameterValues xmlns=\"\"><ParameterNames><string>InternetGatewayDevice.X_JUNGO_COM_WBM.MainDataWAN</string><string>InternetGatewayDevice.X_JUNGO_COM_WBM.SoftwareVersion</string></ParameterNames></cwmp:GetParameterValues></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }





            // The body is scanned whatever the final status code is.
            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("SoftwareVersion"))
                    {
                        try
                        {
                            // If the marker is on the last line, ReadLine returns null and the
                            // Split throws. The catch swallows it, and the outer loop then ends
                            // because the reader is exhausted.
                            string fwVersion = reader.ReadLine().Split('>')[1].Split('<')[0];
                            AppData.RouterDetails.FwVersion = fwVersion;
                            return;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }



        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return DoGetWirelessNetworks();
        }
        /// <summary>
        /// Builds up to four entries in a fixed order: the entries named Primary 2.4 Ghz and
        /// Primary 5 Ghz read WLANConfiguration nodes 9 and 66, and the guest pair then reads nodes
        /// 10 and 67. Each entry costs two requests, and Security stays an empty string.
        /// </summary>
        private List<WirelessNetwork> DoGetWirelessNetworks()
        {

            List<WirelessNetwork> wirelessNetworkList = new List<WirelessNetwork>();

            GetWirelessNodes();

            WirelessNetwork primary2G4 = new WirelessNetwork()
            {
                Name = "Primary 2.4 Ghz",
                Security = "",
                WirelessNetworkType = WirelessNetworkType.Primary,
            };
            // The passphrase is fetched before the other details, and each call makes its own
            // request with its own retry.
            primary2G4.Passphrase = GetWirelessPassword("9");
            GetWirelessNetworkDetails(primary2G4, "9");
            wirelessNetworkList.Add(primary2G4);

            WirelessNetwork primary5 = new WirelessNetwork()
            {
                Name = "Primary 5 Ghz",
                Security = "",
                WirelessNetworkType = WirelessNetworkType.Primary,
            };
            primary5.Passphrase = GetWirelessPassword("66");
            GetWirelessNetworkDetails(primary5, "66");
            wirelessNetworkList.Add(primary5);

            wirelessNetworkList.AddRange(GetWirelessGuestNetworks());

            return wirelessNetworkList;

        }

        /// <summary>
        /// Builds the guest entries the same way. An exception ends the try and returns whatever
        /// was added before it, so callers can get fewer than two entries.
        /// </summary>
        private List<WirelessNetwork> GetWirelessGuestNetworks()
        {
            List<WirelessNetwork> wirelessNetworkList = new List<WirelessNetwork>();

            try
            {

                WirelessNetwork guest2G4 = new WirelessNetwork()
                {
                    Name = "Guest 2.4 Ghz",
                    Security = "",
                    WirelessNetworkType = WirelessNetworkType.Guest,
                };
                guest2G4.Passphrase = GetWirelessPassword("10");
                GetWirelessNetworkDetails(guest2G4, "10");
                wirelessNetworkList.Add(guest2G4);

                WirelessNetwork guest5 = new WirelessNetwork()
                {
                    Name = "Guest 5 Ghz",
                    Security = "",
                    WirelessNetworkType = WirelessNetworkType.Guest,
                };
                guest5.Passphrase = GetWirelessPassword("67");
                GetWirelessNetworkDetails(guest5, "67");
                wirelessNetworkList.Add(guest5);

            }
            catch (Exception)
            {

            }
            return wirelessNetworkList;
        }

        /// <summary>
        /// Requests the enable flag, SSID and broadcast flag for one WLANConfiguration node and
        /// reads the Value elements by position, so the reply must list them in request order.
        /// Fields are set one at a time: if the first bool.Parse throws, nothing changes; if the
        /// third throws, Enabled and Ssid are already set.
        /// </summary>
        private void GetWirelessNetworkDetails(WirelessNetwork wirelessNetwork, string nodeId)
        {
            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterValues");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie><SessionNotRefresh>1</SessionNotRefresh></soapenv:Header><soapenv:Body><cwmp:GetParameterValues xmlns=\"\"><ParameterNames>" +
            "<string>InternetGatewayDevice.LANDevice.5.WLANConfiguration." + nodeId + ".X_JUNGO_COM_Enable</string>" +
            "<string>InternetGatewayDevice.LANDevice.5.WLANConfiguration." + nodeId + ".SSID</string>" +
            "<string>InternetGatewayDevice.LANDevice.5.WLANConfiguration." + nodeId + ".SSIDAdvertisementEnabled</string>" +
            "</ParameterNames></cwmp:GetParameterValues></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }
            List<string> wiFiList = new List<string>();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Three Value elements are expected; with fewer, ElementAt throws and the
                    // catch leaves the remaining fields as they were.
                    IEnumerable<XElement> roots = XDocument.Parse(response.Content).Root.Descendants("Value");
                    string EnableNode = roots.ElementAt(0).Value.ToString();
                    wirelessNetwork.Enabled = bool.Parse(EnableNode);
                    wirelessNetwork.Ssid = roots.ElementAt(1).Value.ToString();
                    string BroadcastNode = roots.ElementAt(2).Value.ToString();
                    wirelessNetwork.SsidBroadcast = bool.Parse(BroadcastNode);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the text of the first Value element for the node's WPA password parameter. It
        /// returns an empty string on a non-OK final status, a body that is not XML, or a reply
        /// with no Value element.
        /// </summary>
        private string GetWirelessPassword(string node)
        {
            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterValues");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie><SessionNotRefresh>0</SessionNotRefresh></soapenv:Header><soapenv:Body><cwmp:GetParameterValues xmlns=\"\"><ParameterNames><string>InternetGatewayDevice.LANDevice.5.WLANConfiguration." + node +".X_JUNGO_COM_WPAPassword</string></ParameterNames></cwmp:GetParameterValues></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }
            List<string> wiFiList = new List<string>();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {

                    // The loop returns on its first pass, so only the first Value element counts.
                    foreach (XElement root in XDocument.Parse(response.Content).Root.Descendants("Value"))
                    {
                        return root.Value;

                    }
                }
                catch (Exception)
                {
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// Runs the same host-name query and parsing as GetLanDevicesElements and returns the Name
        /// texts under LANDevice.5.Hosts.Host., or an empty list.
        /// </summary>
        private List<string> GetWirelessNodes()
        {

            RestRequest request = new RestRequest("/data_model.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Method", "POST");
            request.AddHeader("Content-Type", "text/xml; charset=\"UTF-8\"");
            request.AddHeader("Accept", "application/xml, text/xml, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("SOAPServer", "");
            request.AddHeader("SOAPAction", "cwmp:GetParameterNames");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=app.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            string jsonString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header><DMCookie>" + DmCookie + "</DMCookie><SessionNotRefresh>1</SessionNotRefresh></soapenv:Header><soapenv:Body><cwmp:GetParameterNames xmlns=\"\"><ParameterPath>InternetGatewayDevice.LANDevice.5.Hosts.Host.</ParameterPath><NextLevel>1</NextLevel></cwmp:GetParameterNames></soapenv:Body></soapenv:Envelope>";

            request.AddParameter("text/xml; charset=UTF-8", jsonString, ParameterType.RequestBody);
            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ReLogin(request);
                response = Client.Execute(request);
            }
            List<string> DeviceNodes = new List<string>();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    List<XElement> roots = XDocument.Parse(response.Content).Root.Descendants("Name").ToList();
                    foreach (XElement root in roots)
                    {
                        DeviceNodes.Add(root.Value);
                    }
                }
                catch (Exception)
                {
                }
                return DeviceNodes;


            }
            return DeviceNodes;
        }

        /// <summary>
        /// Maps a security code string to a label. Only 0, 3 and 7 are known; every other value,
        /// including null, gives Unknown.
        /// </summary>
        private string GetWirelessNetworkSecurityText(string number)
        {
            switch (number)
            {
                case "0":
                    return "Disabled";

                case "3":
                    return "WPA2-PSK";

                case "7":
                    return "WPA-PSK/WPA2-PSK";

            }
            return "Unknown";
        }



        /// <summary>
        /// Every entry from MacFilteringFilterList is already marked Blocked, so this filter keeps
        /// all of them, and calling it also enforces enabled Deny mode.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringFilterList().FindAll(m => m.Blocked);
        }

        /// <summary>
        /// Only records the flag in AppData; nothing is sent to the router.
        /// </summary>
        public void BlockAll(bool blockAll)
        {
            AppData.BlockAllStatus = blockAll;
        }


        /// <summary>
        /// Blocking adds a new filter entry without looking for an existing one, so blocking the
        /// same MAC twice gives two entries. Unblocking reads the whole list again, which also
        /// enforces Deny mode, and deletes the first entry whose MAC matches ignoring case.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (block)
            {
                MacFilteringAddDevice(blockDevice);
            } else
            {
                try
                {
                    // When no entry matches, FirstOrDefault yields null and
                    // MacFilteringRemoveDevice throws before sending, which the catch turns into a
                    // no-op. An entry with a null MacAddress also throws here, and the catch ends
                    // the search.
                    DeviceDetails deviceToRemove = MacFilteringFilterList().FindAll(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).FirstOrDefault();
                    MacFilteringRemoveDevice(deviceToRemove);
                } catch (Exception)
                {
                }

            }
        }



        /// <summary>
        /// Looks up the group's assigned devices through AppData and blocks or unblocks each one in
        /// turn; each unblock costs a full filter-list read.
        /// </summary>
        public void BlockGroup(DeviceGroups blockGroup, bool block)
        {
            foreach (DeviceDetails device in AppData.GetAllKnownDevices(blockGroup.AssignedDevices))
            {
                BlockDevice(device, block);
            }
        }



        /// <summary>
        /// Only Block and Unrestrict reach the router; Schedule and any other mode are ignored.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    BlockDevice(blockDevice, true);
                    break;
                case RestrictMode.Unrestrict:
                    BlockDevice(blockDevice, false);
                    break;
                case RestrictMode.Schedule:
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Applies the same mode to each device in turn, so n devices mean n separate rounds of
        /// router requests.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            foreach (DeviceDetails device in blockDevice)
            {
                Restrict(device, restrictMode);
            }
        }



        public bool IsBlockAllEnabled()
        {
            return false;
        }



        /// <summary>
        /// Unblocks every device AppData knows about, one BlockDevice(false) each. A device with no
        /// filter entry costs a list read and nothing more.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            foreach (DeviceDetails device in AppData.AllKnownDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
        }

        public void FactoryReset()
        {
        }



        public void DisableApp(bool disableApp)
        {
        }


        /// <summary>
        /// User-facing reset instructions returned as fixed text.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        /// <summary>
        /// User-facing text about which password to enter; that admin password is the one DoLogin
        /// hashes.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter your Router Modem SETTINGS password and press Return \nThe Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. If you have changed the Settings password use your new password.\nNOTE: This is NOT the WiFi Password!";
        }

        public bool Reboot()
        {
            return false;
        }


        /// <summary>
        /// The address reservation, DHCP, firewall range and scheduling members below return an
        /// empty list or false and send nothing to the router.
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

        /// <summary>
        /// Makes four requests, a passphrase and a details read for each guest network, and returns
        /// true if either network was read as enabled.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetWirelessGuestNetworks().Any(m => m.Enabled);
        }

        /// <summary>
        /// Guest WiFi cannot be switched through this controller: the method returns false and
        /// sends no request.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }

        public bool SchedulesApply()
        {

            return false;
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// The event log, blacklist, prioritisation and bitrate members from here on return empty
        /// results or false without contacting the router.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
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
