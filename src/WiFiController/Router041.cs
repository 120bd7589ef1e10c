/*
 * Drives a router's web admin pages over HTTP, using Basic-auth requests through a RestSharp
 * client that keeps cookies, to list connected devices, read firmware and wireless settings, and
 * block or unblock devices through the wireless MAC filter. Pages come back as script text, which
 * is parsed line by line by taking the value between the first pair of single quotes. Blocking
 * adds or removes one MAC filter entry. Before any change, the current filter list is fetched,
 * which refreshes the first empty slot. A fresh session key is then fetched and posted with the
 * change. Most other controller operations return false or an empty list, do nothing, or throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Xml.Serialization;

using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;

using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using WiFiController.Models.Helpers;

namespace WifiController
{
    /// <summary>
    /// Controller for one router family. Login must run before the other requests, because it
    /// builds Token, and every later request sends Token as its Authorization header.
    /// </summary>
    public class Router041 : IControllerInterface
    {
        /// <summary>
        /// Shared application state. Router address and credentials are read from RouterDetails,
        /// and detected capabilities and version strings are written back to it.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Full Authorization header value ("Basic " plus base64 of "user:password"). Both Login
        /// overloads set it.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Holds the raw response body of the session-key page. The add and remove form posts send
        /// it as their sessionKey field.
        /// </summary>
        public string PostSession { get; set; }              // MUST be persistent
        /// <summary>
        /// Index of the first "N/A" row in the last parsed MAC filter list, or 0 when there is no
        /// such row. The add request posts into this row.
        /// </summary>
        public int MacFilterFirstEmptySlot { get; set; }

        /// <summary>
        /// Fixed query-string value appended to the header page request in RouterVersionInfo.
        /// </summary>
        private string SessionTimestamp { get; set; } = "123412341234";
        /// <summary>
        /// Created once in Init, with a cookie container, so cookies set by earlier responses go
        /// out with later requests to the same host.
        /// </summary>
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Init runs here, so the client exists and the capability flags are set as soon as the
        /// controller is built.
        /// </summary>
        public Router041(AppData appData)
        {
            this.AppData = appData;
            Init();
        }

        /// <summary>
        /// Advertises MAC-filter blocking, per-device blocking and reboot support to the rest of
        /// the app, and builds the HTTP client for the router's IP address.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.WifiMacFilter;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            // Plain http only. IpAddress must be present before construction, because the base URL
            // is fixed here.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo() { return ""; }
        /// <summary>
        /// This router never supports a credential-free login, so the caller is always told to
        /// collect a username and password.
        /// </summary>
        public InitialLoginResult InitialLogin() { return InitialLoginResult.RequireUsernamePassword; }

        /// <summary>
        /// Maps the boolean from DoLogin onto a result. Any non-200 status is reported as a
        /// credential mismatch, whatever the real cause.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
        }

        /// <summary>
        /// Makes two GET requests to "/": the first without credentials, and its response is
        /// ignored. The second carries the Basic token. Success means only that the second returned
        /// 200 OK.
        /// </summary>
        private bool DoLogin()
        {
            // Authentication must first login to root
            var restRequest = new RestRequest("/");
            this.Client.Execute(restRequest);

            // Example: username "user" and password "pw" give "user:pw", whose UTF-8 bytes encode
            // to "dXNlcjpwdw==", so Token becomes "Basic dXNlcjpwdw==".
            string concatAdminPass = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            string authBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(concatAdminPass));
            this.Token = "Basic " + authBase64;

            restRequest = new RestRequest("/");
            restRequest.AddHeader("Authorization", this.Token);

            IRestResponse response = Client.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the same Basic token as DoLogin, then fetches the given route with it. A non-200
        /// status throws an exception whose message includes the status, rather than returning
        /// false.
        /// </summary>
        public IRestResponse Login(string route)
        {
            // Create token
            string concatAdminPass = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            string authBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(concatAdminPass));
            this.Token = "Basic " + authBase64;

            var restRequest = new RestRequest(route);
            restRequest.AddHeader("Authorization", this.Token);
            
            IRestResponse response = Client.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) {
                throw new System.Exception("Login failed (" + response.StatusCode + ")");
            }

            return response;
        }

        public void Logout() { }

        /// <summary>
        /// Returns the name with spaces replaced by hyphens and punctuation removed, using the same
        /// rules that DeviceNameFormat applies.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch() { }
        /// <summary>
        /// After setup, records every currently connected device in AppData, then reads the
        /// router's MAC filter list.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Only firmware and model details are refreshed on sync.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Takes only devices the client list marks as connected. AppData adds the unknown ones,
        /// and updateExistingIp lets known devices take their new IP address.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> devices = ConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(devices, updateExistingIp: true);
        }

        /// <summary>
        /// Deny fits the filter posts, which always send filter_enable "black": listed devices are
        /// blocked.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        /// <summary>
        /// Reports Deny without asking the router.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        /// <summary>
        /// Setting the mode does nothing, so the router stays in the mode the posts send.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode) { }

        /// <summary>
        /// Fetches a new session key with a millisecond-timestamp query string. On 200 OK the whole
        /// response body replaces PostSession; on any other status the earlier key is kept
        /// unchanged.
        /// </summary>
        private void UpdatePostSession()
        {
            // $sessionKey: $F{currentTime}
            var restRequest = new RestRequest("/cgi-bin/get/New_GUI/get_sessionKey.asp?_=" + Common.CurrentTimestampSince1970());
            restRequest.AddHeader("Authorization", this.Token);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            // The same Accept, X-Requested-With and Referer headers go on every page request in
            // this class, so each request looks like an AJAX call from the Home page.
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");

            IRestResponse response = Client.Execute(restRequest);

            if(response.StatusCode == HttpStatusCode.OK)
            {
                PostSession = response.Content;
            }
        }

        /// <summary>
        /// Adds one device as a blocked entry. The filter list is fetched first so that the
        /// duplicate check and MacFilterFirstEmptySlot reflect the router's current table; only
        /// then are the session key and form built.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            // Duplicate check
            List<DeviceDetails> devices = WifiMacFilteringFilterList();
            // Uses DeviceDetails' own equality against the parsed entries, which carry only name,
            // MAC, index and block flags. If the device is already present, nothing is sent.
            if (devices.Contains(addDevice)) { return; }

            UpdatePostSession();

            // Have to send current MAC Filter list with addDevice appended to it...
            string[] macAddr = addDevice.MacAddress.Split(':');

            var restRequest = new RestRequest("/cgi-bin/New_GUI/MacFilter.asp", Method.POST, DataFormat.Xml);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Authorization", this.Token);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");

            restRequest.AddParameter("sessionKey", PostSession);
            // editRow is the zero-based empty slot and macfilter_num is one higher. Example: slots
            // 0 and 1 used and slot 2 "N/A" gives editRow 2 and macfilter_num 3.
            restRequest.AddParameter("editRow", MacFilterFirstEmptySlot);
            restRequest.AddParameter("button_type", "apply");
            restRequest.AddParameter("macAddr", addDevice.MacAddress);
            restRequest.AddParameter("macfilter_num", MacFilterFirstEmptySlot + 1);
            restRequest.AddParameter("filter_enables", "black");
            restRequest.AddParameter("scheduleValue", "-");
            restRequest.AddParameter("filter_enable", "black");

            // One empty enable_ field per existing listed device, so none of them is flagged,
            // unlike the delete post.
            for (int i = 0; i < devices.Count; i++)
            {
                restRequest.AddParameter("enable_" + i, "");
            }
            // The name is sent as given; it is not passed through DeviceNameFormat first.
            restRequest.AddParameter("name", addDevice.DeviceName);
            restRequest.AddParameter("mac0", macAddr[0]);
            restRequest.AddParameter("mac1", macAddr[1]);
            restRequest.AddParameter("mac2", macAddr[2]);
            restRequest.AddParameter("mac3", macAddr[3]);
            restRequest.AddParameter("mac4", macAddr[4]);
            restRequest.AddParameter("mac5", macAddr[5]);

            HttpStatusCode status = Client.Execute(restRequest).StatusCode;
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) { }

        /// <summary>
        /// Removes a device from the filter. The device must appear in the router's current list,
        /// and its router-side row index is copied onto it before the delete form is posted.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            List<DeviceDetails> devices = WifiMacFilteringFilterList();
            if (!devices.Contains(removeDevice)) { return; }

            // Get the vm2 index
            removeDevice.Vm2Index = devices.FirstOrDefault(m => m.MacAddress == removeDevice.MacAddress).Vm2Index;

            UpdatePostSession();

            // ACTION=delete&macfilter_num=1&editRow=-1&filter_enables=&sessionKey=66030
            var restRequest = new RestRequest("/cgi-bin/New_GUI/MacFilter.asp", Method.POST, DataFormat.Xml);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Authorization", this.Token);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");

            // Add all the parameters
            restRequest.AddParameter("sessionKey", this.PostSession);
            // A delete post uses editRow -1, empty MAC and name fields, and marks the target row
            // through its enable_ flag instead.
            restRequest.AddParameter("editRow", -1);
            restRequest.AddParameter("button_type", "delete");
            restRequest.AddParameter("macAddr", "");
            restRequest.AddParameter("macfilter_num", removeDevice.Vm2Index);
            restRequest.AddParameter("filter_enables", "");
            restRequest.AddParameter("scheduleValue", "-");
            restRequest.AddParameter("filter_enable", "black");
            
            for (int i = 0; i < devices.Count; i++)
            {
                // Exactly one enable_ field is set to 1: the one whose number equals the device's
                // row index. Example: with three listed devices and Vm2Index 1, the fields are
                // enable_0 "", enable_1 1 and enable_2 "".
                if(i == removeDevice.Vm2Index)
                {
                    restRequest.AddParameter("enable_" + i, 1);
                }
                else
                {
                    restRequest.AddParameter("enable_" + i, "");
                }
            }

            restRequest.AddParameter("name", "");
            restRequest.AddParameter("mac0", "");
            restRequest.AddParameter("mac1", "");
            restRequest.AddParameter("mac2", "");
            restRequest.AddParameter("mac3", "");
            restRequest.AddParameter("mac4", "");
            restRequest.AddParameter("mac5", "");

            HttpStatusCode status = Client.Execute(restRequest).StatusCode;
        }

        public void WifiMacFilteringRemoveAllDevices() { }

        /// <summary>
        /// Reads the router's MAC filter table and returns one blocked device per named row. Each
        /// successful parse also recomputes MacFilterFirstEmptySlot.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            UpdatePostSession();

            // Try multiple times as auth may have expired
            for (int j = 0; j < 3; j++)
            {
                var restRequest = new RestRequest("/cgi-bin/get/New_GUI/MacFilter.cgi");

                restRequest.AddHeader("Authorization", this.Token);
                restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
                restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
                restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
                restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");

                // Do Request
                IRestResponse response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    bool firstEmptySlotSearch = false;
                    // Reset before parsing, so a table with no "N/A" rows leaves it at 0.
                    this.MacFilterFirstEmptySlot = 0;

                    // Transform response into DeviceDetails
                    //  cgi-bin/get/New_GUI/MacFilter.cgi
                    List<DeviceDetails> createDevices = new List<DeviceDetails>();

                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string line;
                        // i is the next row number expected. It advances only when a line for row
                        // i is found, so rows must appear in ascending order; a line for any other
                        // row is skipped.
                        int i = 0;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Contains("macFilter" + i + "_name"))
                            {
                                if (line.Contains("N/A"))
                                {
                                    // Only the first "N/A" row is kept. Example: rows 0 named, 1
                                    // "N/A", 2 "N/A" give one device and an empty slot of 1.
                                    if (firstEmptySlotSearch == false)
                                    {
                                        firstEmptySlotSearch = true;
                                        this.MacFilterFirstEmptySlot = i;
                                    }
                                    i++;
                                    continue;
                                }
                                else
                                {
                                    DeviceDetails device = new DeviceDetails();

                                    // The name is the text between the first two single quotes. A
                                    // line with no quote makes names[1] throw, and that is not
                                    // caught in this method; Restrictions is the caller that
                                    // catches it.
                                    string[] names = line.Split('\'');
                                    device.DeviceName = names[1];

                                    // The MAC is read from the line right after the name line. If
                                    // that line is missing, ReadLine returns null and Split
                                    // throws.
                                    line = reader.ReadLine();
                                    names = line.Split('\'');
                                    device.MacAddress = names[1];
                                    // Vm2Index keeps the router's row number, which the remove
                                    // post later sends as macfilter_num.
                                    device.Vm2Index = i;
                                    device.Blocked = true;
                                    device.RestrictMode = RestrictMode.Block;

                                    createDevices.Add(device);
                                    i++;
                                }
                            }
                        }
                    }
                    return createDevices;
                }
            }

            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Replaces spaces with hyphens and then strips each listed character in turn. Example:
        /// "Kid's (Tablet)" becomes "Kid's-(Tablet)" and then "Kids-Tablet". Hyphens, underscores,
        /// letters and digits pass through.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            List<string> removeChars = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            return removeChars.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Keeps only entries whose connection-state field was "1", dropping the other clients the
        /// router lists.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            // This device list contains other devices than the regular devices...
            var devs = DoConnectedDevices();
            return devs.FindAll(m => m.Connected == true);
        }

        /// <summary>
        /// Parses the router's client list into devices, one per non-"N/A" row, with IP, MAC, name,
        /// wired or wireless type, and connection state.
        /// </summary>
        public List<DeviceDetails> DoConnectedDevices()
        {
            // The timestamp is taken once, so all three attempts request the same URL.
            long timestamp = Common.CurrentTimestampSince1970();

            // Try multiple times as auth may have expired
            for (int j = 0; j < 3; j++)
            {
                var restRequest = new RestRequest("/cgi-bin/get/New_GUI/home_clientList.cgi?_=" + timestamp);

                restRequest.AddHeader("Authorization", this.Token);
                restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
                restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
                restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
                restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");

                // Do Request
                IRestResponse response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Transform response into DeviceDetails
                    //  cgi-bin/get/New_GUI/home_clientList.cgi?_=133711418792
                    List<DeviceDetails> createDevices = new List<DeviceDetails>();
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string line;
                        int i = 0;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Like the filter parser, rows are matched in ascending order through
                            // i. Each matched row is followed by fixed-position lines: MAC, name,
                            // link type, two skipped lines, then connection state.
                            if (line.Contains("dhcpClient" + i + "_ip"))
                            {
                                if (line.Contains("N/A"))
                                {
                                    i++;
                                    continue;
                                }
                                else
                                {
                                    // Any parse failure in a row, such as a line without quotes or
                                    // the text ending early, drops only that row. i still
                                    // advances, but the lines already read are consumed.
                                    try
                                    {
                                        var device = new DeviceDetails();

                                        string[] names = line.Split('\'');
                                        device.DeviceIpAddress = names[1];

                                        line = reader.ReadLine();
                                        names = line.Split('\'');
                                        device.MacAddress = names[1];

                                        line = reader.ReadLine();
                                        names = line.Split('\'');
                                        // The name is HTML-decoded, so entities such as "&amp;"
                                        // become plain characters.
                                        device.DeviceName = HtmlEntity.DeEntitize(names[1]);

                                        line = reader.ReadLine();
                                        names = line.Split('\'');
                                        // Only "ETHERNET", in any letter case, counts as wired;
                                        // every other link type, including an empty one, is
                                        // treated as wireless.
                                        if (names[1].ToUpper() == "ETHERNET")
                                        {
                                            device.WireType = WireType.Wired;
                                        }
                                        else
                                        {
                                            device.WireType = WireType.Wireless;
                                        }

                                        // line 4 and 5
                                        line = reader.ReadLine();
                                        line = reader.ReadLine();

                                        // line 6 is the connection state
                                        line = reader.ReadLine();
                                        names = line.Split('\'');

                                        if (names[1] == "1")
                                        {
                                            device.Connected = true;
                                        }
                                        else
                                        {
                                            device.Connected = false;
                                        }

                                        createDevices.Add(device);
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                    i++;
                                }
                            }
                        }
                    }
                    return createDevices;
                }
            }

            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Reports online without contacting the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online; // currently no action is needed
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Always online; there is no request behind this status.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Sets fixed model and hardware strings, then reads the firmware version from the header
        /// page's "var fwver" line.
        /// </summary>
        public void RouterVersionInfo()
        {
            var restRequest = new RestRequest("/cgi-bin/New_GUI/header.asp?_=" + this.SessionTimestamp);

            restRequest.AddHeader("Authorization", this.Token);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");
            
            IRestResponse response = Client.Execute(restRequest);

            // These are set before the status check, so they are filled in even when the request
            // fails.
            AppData.RouterDetails.Model = "DSL-3782";
            AppData.RouterDetails.HwVersion = "A1";

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // If several lines match, the last one wins. If none match, FwVersion
                        // keeps whatever value it had before.
                        if (line.Contains("var fwver"))
                        {
                            try
                            {
                                string[] fw = line.Split('\'');
                                AppData.RouterDetails.FwVersion = fw[1];
                            }
                            catch (Exception e)
                            {
                                AppData.RouterDetails.FwVersion = "Failed Command";
                            }
                        }
                    }
                }
            }
            else
            {
                // The status is put into the text, for example "Failed Command: Unauthorized".
                AppData.RouterDetails.FwVersion = $"Failed Command: {response.StatusCode}";
            }
        }

        /// <summary>
        /// Builds a primary wireless network entry from the 2.4 GHz settings page. The name
        /// argument only sets Name; the request and the parsing do not depend on it.
        /// </summary>
        private WirelessNetwork GetWirelessNetworkPrimary(string name)
        {
            // These defaults are what the caller gets if all three requests fail or the page lacks
            // the matching lines.
            WirelessNetwork wirelessNetwork = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true,
                Name = name
            };

            // Try multiple times as auth may have expired
            for (int j = 0; j < 3; j++)
            {
                var restRequest = new RestRequest("/cgi-bin/get/New_GUI/Settings_24.asp");

                restRequest.AddHeader("Authorization", this.Token);
                restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
                restRequest.AddHeader("Accept", "text/javascript, application/javascript, application/ecmascript, application/x-ecmascript, */*; q=0.01");
                restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
                restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/cgi-bin/New_GUI/Home.asp");
                
                IRestResponse response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // The continue skips the later checks for the passphrase line. The
                            // other checks are independent ifs, so a single line could set more
                            // than one field.
                            if (line.Contains("var wpapsk"))
                            {
                                try
                                {
                                    string[] fw = line.Split('\'');
                                    wirelessNetwork.Passphrase = fw[1];
                                }
                                catch (Exception e)
                                {
                                    wirelessNetwork.Passphrase = "Error";
                                }
                                continue;
                            }
                            if (line.Contains("var conn_ssid ="))
                            {
                                try
                                {
                                    string[] fw = line.Split('\'');
                                    wirelessNetwork.Ssid = fw[1];
                                }
                                catch (Exception e)
                                {
                                    wirelessNetwork.Ssid = "Error";
                                }
                            }
                            if (line.Contains("var wireless_authtype"))
                            {
                                try
                                {
                                    string[] auth = line.Split('\'');
                                    wirelessNetwork.Security = auth[1];
                                }
                                catch (Exception e)
                                {
                                    // A line whose value can't be read falls back to "wpa2".
                                    wirelessNetwork.Security = "wpa2";
                                }
                            }
                            if (line.Contains("var hidden_ssid"))
                            {
                                try
                                {
                                    string[] hid = line.Split('\'');
                                    // The flag is inverted: hidden_ssid "0" means the SSID is
                                    // broadcast. Any other value, such as "1", turns broadcasting
                                    // off.
                                    wirelessNetwork.SsidBroadcast = hid[1] == "0" ? true : false;
                                }
                                catch (Exception e)
                                {
                                    wirelessNetwork.SsidBroadcast = true;
                                }
                            }
                        }
                    }
                    return wirelessNetwork;
                }
            }
            return wirelessNetwork;
        }

        /// <summary>
        /// Returns two entries that differ in Name. Each comes from its own request to the same
        /// page.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork>
            {
                GetWirelessNetworkPrimary("Primary 2.4GHz"),
                GetWirelessNetworkPrimary("Primary 5GHz")
            };
        }

        /// <summary>
        /// Wraps the filter list so that any parsing exception gives an empty list instead of
        /// reaching the caller.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            try
            {
                return WifiMacFilteringFilterList();
            }
            catch (Exception e)
            {
                // Will fail if no devices are added to the MAC filter list
                return new List<DeviceDetails>(); ;
            }
        }

        public void BlockAll(bool block){}
        /// <summary>
        /// Blocking adds the device to the MAC filter and unblocking removes it. Both paths fetch
        /// the current filter list first.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (block)
            {
                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                WifiMacFilteringRemoveDevice(blockDevice);
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block){}

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp) { }

        /// <summary>
        /// Fixed text shown to the user. Nothing is sent to the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are printed on the sticker on the back of the device.";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the 'Router Password' and press Return\nThe 'Router Password' is found on the sticker at the back of the Router labelled 'Router Password'.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router password use your new password.\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Returns false without sending any request.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// Address reservation, DHCP, firewall and schedule operations below return false or an
        /// empty list without contacting the router.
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
        /// Service blacklists, event log, guest Wi-Fi, prioritisation and similar features throw
        /// NotSupportedException, so callers must avoid or catch these.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new NotSupportedException();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotSupportedException();
        }

        public List<string> GetServiceBlacklist()
        {
            throw new NotSupportedException();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotSupportedException();
        }

        public List<List<string>> GetEventLog()
        {
            throw new NotSupportedException();
        }

        public bool IsGuestWifiEnabled()
        {
            throw new NotSupportedException();
        }

        public bool SetGuestWiFi(bool enable)
        {
            throw new NotSupportedException();
        }
        public bool SchedulesApply()
        {
            throw new NotSupportedException();
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            throw new NotSupportedException();
        }

        public bool PritoritizationEnable(bool enable)
        {
            throw new NotSupportedException();
        }

        public bool IsPrioritization()
        {
            throw new NotSupportedException();
        }

        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            throw new NotSupportedException();
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This list overload does nothing, while the single-device Restrict throws.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }

        public bool IsBlockAllEnabled()
        {
            throw new NotSupportedException();
        }

        public void RestrictionsRemoveAll()
        {
            throw new NotSupportedException();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns false and changes nothing.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }

    /// <summary>
    /// Holds a string Name and an integer Value; it has no behaviour of its own.
    /// </summary>
    public class ControllerDlink8xxModel_Login
    {
        public String Name { get; set; }
        public int Value { get; set; }
    }
}
