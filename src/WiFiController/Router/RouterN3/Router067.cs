/*
 * Drives a router's web admin pages over HTTP to list devices, block or unblock them by MAC
 * address, read version and WiFi settings, and reboot. All requests go through one RestClient that
 * keeps cookies. Each request after login carries the Basic Authorization header stored in Token,
 * so Login must succeed before any other call does useful work. Pages come back as HTML and are
 * read with HtmlAgilityPack by input name, form name and table position. Each block change first
 * reads a fresh form action and the router_access_user value from the access-control page, then
 * posts to that action. Results and capability flags are written into the shared
 * AppData.RouterDetails.
 */
using System;
using System.Collections.Generic;
// ReSharper disable All
namespace WiFiController.Router.RouterN3
{
    using System.Threading.Tasks;
    using HtmlAgilityPack;
    using RestSharp;
    using System.Linq;
    using System.Net;
    using System.IO;
    using Newtonsoft.Json;
    using WiFiController.Models.RouterModels;
    using WiFiController.Models;
    using WiFiController.Models.Interfaces;
    using WiFiController.Models.Helpers;
    using WiFiController.Models.RouterDetection;

    /// <summary>
    /// Many interface members here return fixed values or do nothing; the ones that talk to the
    /// router are login, device listing, access control, version info, WiFi reading, reboot and the
    /// event log fetch.
    /// </summary>
    public class Router067 : IControllerInterface
    {
        #region Private Properties
        public RestClient Client { get; set; }
        /// <summary>
        /// Holds "Basic " followed by the base64 of "user:password", built by both Login overloads.
        /// Each later request copies it into its own Authorization header, so it is null until a
        /// login has run. Example: user admin and password abc give "Basic YWRtaW46YWJj".
        /// </summary>
        private string Token { get; set; }
        private string Sid { get; set; }
        /// <summary>
        /// Set to the action of the form named accesscontrol each time MacFilteringFilterList reads
        /// the access-control page.
        /// </summary>
        private string SessionId { get; set; }
        private string TimeStampTs { get; set; }
        private string AccessControlPostCmd { get; set; }
        /// <summary>
        /// Value of the hidden router_access_user input, captured as a side effect of
        /// GetAccessControlSession and posted back by the block, allow and delete requests. It
        /// keeps the value from the last page parsed, and that value is null if the page had no
        /// such input.
        /// </summary>
        private string RouterAccessUser { get; set; }
        #endregion

        #region Public Properties

        /// <summary>
        /// Shared application state. It must be non-null when the constructor runs, because Init
        /// writes capability flags into RouterDetails and reads the router IP from it.
        /// </summary>
        public AppData AppData { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the HTTP client at once but sends nothing; the first network traffic happens at
        /// login.
        /// </summary>
        public Router067(AppData appData)
        {
            AppData = appData;
            Init();
        }

        #endregion

        /// <summary>
        /// The flags tell the rest of the app that this router blocks through MAC filtering, can
        /// block single devices, can reboot and has an event log. The IP is read only here, so a
        /// later change to RouterDetails.IpAddress does not reach Client.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;

            Client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }
        /// <summary>
        /// This controller reports no extra device-specific details, so the answer is an empty
        /// string.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        #region Login out via frames

        /// <summary>
        /// Sends no request: it fixes the username to admin and tells the caller to ask for a
        /// password, which must be placed in RouterDetails.AdminPassword before Login is called.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            return InitialLoginResult.RequirePassword;
        }

        /// <summary>
        /// Maps DoLogin's boolean onto the interface result. True gives Success, and every failure,
        /// including a network error, is reported as a credential mismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin() == true)
            {
                return new LoginResult {LoginResultStatus = LoginResultStatus.Success};
            }

            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Makes two GETs of the root page, the first without credentials and the second with the
        /// Basic header. Only an HTTP 200 on the second request counts as success; any other status
        /// or any exception returns false. Token is assigned before the second request, so it holds
        /// the new credentials even when login fails.
        /// </summary>
        private bool DoLogin()
        {
            try
            {
                //Create empty Authorization to send blank response
                var restRequest = new RestRequest("/", Method.GET);
                // The response to this unauthenticated request is not read.
                Client.Execute(restRequest);

                var credString = $"{AppData.RouterDetails.AdminUsername}:{AppData.RouterDetails.AdminPassword}";
                var encCred = System.Text.Encoding.UTF8.GetBytes(credString);

                // Example: admin and abc become "admin:abc", whose UTF-8 bytes encode to
                // YWRtaW46YWJj.
                credString = Convert.ToBase64String(encCred);
                Token = $"Basic {credString}";

                //Create Authorized
                restRequest = new RestRequest("/", Method.GET);
                // Token is never set on Client itself, so every new RestRequest in this class has
                // to add the header again.
                restRequest.AddHeader("Authorization", Token);

                var response = Client.Execute(restRequest);
                var resultStatus = response.StatusCode;

                // Any status other than 200 means failure.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Builds the same Basic token as DoLogin and GETs the given route with it, returning the
        /// raw response so the caller can read its status and content. Unlike DoLogin, it sends no
        /// unauthenticated request first and has no try/catch.
        /// </summary>
        public IRestResponse Login(string route)
        {
             var credString = $"{AppData.RouterDetails.AdminUsername}:{AppData.RouterDetails.AdminPassword}";
                var encCred = System.Text.Encoding.UTF8.GetBytes(credString);

                credString = Convert.ToBase64String(encCred);
                Token = $"Basic {credString}";

                //Create Authorized
                var restRequest = new RestRequest(route, Method.GET);
                restRequest.AddHeader("Authorization", Token);

                var response = Client.Execute(restRequest);
                return response;
            
        }

        /// <summary>
        /// Asks the router to end the session. The response is not checked and Token is left as it
        /// was, so later requests still send the same header.
        /// </summary>
        public void Logout()
        {
            //Create Authorized
            var restRequest = new RestRequest("/LGO_logout.htm", Method.GET);
            restRequest.AddHeader("Authorization", Token);

            var response = Client.Execute(restRequest);

            var resultStatus = response.StatusCode;
        }
        #endregion

        #region ConnectedDevices
        /// <summary>
        /// Hands name formatting to the shared Common helper.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return Common.GetRouterFormattedDeviceName(deviceName); 
        }
        /// <summary>
        /// Returns only entries marked Connected. GetConnectedDevices sets Connected to true on
        /// each device it builds, so this is the whole parsed list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }
        /// <summary>
        /// Fetches in two steps: DEV_redirect.htm holds a JavaScript redirect, and the page it
        /// points to carries the device table. An empty list comes back when either request is not
        /// 200, when no redirect line is found, or when parsing throws before any row is added.
        /// </summary>
        private List<DeviceDetails> GetConnectedDevices()
        {
            var devicesList = new List<DeviceDetails>();
            var restRequest = new RestRequest("/DEV_redirect.htm", Method.GET);
            restRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/start.htm");
            restRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            restRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(restRequest);

            // A non-200 first response ends the call with the empty list.
            if (response.StatusCode != HttpStatusCode.OK) return devicesList;

            var redirectUiString = string.Empty;
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Takes the first line containing location.href; the target is the text
                    // between its first pair of single quotes. Example:
                    // location.href='devices.htm'; yields devices.htm, which is then requested as
                    // /devices.htm.
                    if (line.Contains("location.href"))
                    {
                        redirectUiString = line.Split('\'')[1];
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(redirectUiString))
                return devicesList;

            // The redirect target is treated as a path under the router root, with the redirect
            // page sent as Referer.
            restRequest = new RestRequest($"/{redirectUiString}", Method.GET);
            restRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/DEV_redirect.htm");
            restRequest.AddHeader("Upgrade-Insecure-Requests", "1");

            restRequest.AddHeader("Authorization", Token);
            response = Client.Execute(restRequest);


            // A non-200 second response skips parsing and returns the empty list.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
            
                       // Flattens every tr of every table. Rows whose text contains Allowed are
                       // kept, and the header row is dropped by excluding any row whose lowercased
                       // text contains ip address. A row inside a nested table is reached once for
                       // each enclosing table, and the MAC check below keeps only one copy.
                       var devices = doc.DocumentNode.Descendants("table")
                       .SelectMany(input => input.Descendants("tr"), (input, inputRows) => new
                       {
                           input = input,
                           inputRows = inputRows
                       }).Where(m => m.inputRows.InnerText.Contains("Allowed")).Where(m => m.inputRows.InnerText.ToLower().Contains("ip address") == false).Select(m => m.inputRows);

                       
                    foreach (var row in devices)
                    {
                            // Columns are read by position: 1 is the status text, 2 the IP
                            // address, 3 the name and 4 the MAC. A row with fewer than five cells
                            // throws, and the catch ends parsing with the devices already added.
                            var cols = row.Descendants("td").ToArray<HtmlNode>();                        

                            var mac = cols[4].InnerText;

                            // MACs are compared case-insensitively, so AA:BB:CC:DD:EE:FF and
                            // aa:bb:cc:dd:ee:ff count as one device, and the first row seen wins.
                            if (!devicesList.Any(m=>m.MacAddress.ToUpper() == mac.ToUpper()))
                            {
                                // The word wired anywhere in the row's lowercased HTML marks it
                                // Wired. The word wireless does not contain wired, so such rows
                                // become Wireless.
                                var wireType = (row.OuterHtml.ToLower().Contains("wired") ? WireType.Wired : WireType.Wireless);

                                var device = new DeviceDetails()
                                {
                                    MacAddress = mac,
                                    DeviceIpAddress = cols[2].InnerText, 
                                    DeviceName = cols[3].InnerText,
                                    Vm2Index = 0,
                                    WireType = wireType
                                };

                                // Blocked is true when the status column lacks Allowed.
                                device.Blocked = !cols[1].InnerText.Contains("Allowed");
                                device.Connected = true;
                                devicesList.Add(device);
                            }
                    }
                }
                catch(Exception ex)
                {
                    // The message is captured, and the devices parsed before the failure are
                    // returned.
                    string m = ex.Message;
                }                
            }

            return devicesList;
        }
        /// <summary>
        /// Wraps GetConnectedDevices and keeps only the Connected entries.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var devicesList = GetConnectedDevices();
            return devicesList.Where(m => m.Connected).ToList();
        }


        #endregion
        #region Sync methods

        /// <summary>
        /// At launch, turns access control on when the page does not report it enabled, then reads
        /// the filter list through Restrictions.
        /// </summary>
        public void SyncLaunch()
        {
            if (!IsAccessControlEnabled())
            {
                SetAccessControl();
            }
            Restrictions();
        }
        /// <summary>
        /// Same as SyncLaunch, but registers newly seen devices with AppData between the two steps.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            if (!IsAccessControlEnabled())
            {
                SetAccessControl();
            }

            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes the known devices and then rereads the block list; access control is not
        /// checked here.
        /// </summary>
        public void SyncDevices()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes the firmware and hardware versions in RouterDetails, then makes sure access
        /// control is on.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();

            if (!IsAccessControlEnabled())
            {
                SetAccessControl();
            }
        }

        /// <summary>
        /// Feeds AppData from two sources: devices on the live device page, and every row of the
        /// three tables on the access-control page. The returned list is what
        /// AllKnownDevicesAddAnyNewDevices gives for the first set, with its result for the second
        /// set appended. This costs three requests: two in ConnectedDevices and one in
        /// MacFilteringFilterList.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var devices = ConnectedDevices();
            var availDevices = AppData.AllKnownDevicesAddAnyNewDevices(devices, true);

            var addedDevices = MacFilteringFilterList();
            availDevices.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(addedDevices, true));

            return availDevices;
        }
        #endregion

        #region Wifi Mac Filtering
        /// <summary>
        /// MAC filtering is not done at the WiFi level on this router; blocking goes through the
        /// access-control page instead. These members report Deny, accept calls without sending
        /// anything, and give an empty list.
        /// </summary>
        public bool WifiMacFilteringInitialize()
        {
            return true;

        }
        public  WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Deny;
        }
        public  WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
        }
        public  void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }
        public  void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {

        }
        public  void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {

        }
        public  void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {

        }
        public  void WifiMacFilteringRemoveAllDevices()
        {

        }

        public  List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        #region Mac Address Filtering
        /// <summary>
        /// Loads DEV_control.htm and returns the action of the form named frmLan, which is the path
        /// the next access-control POST must go to. It also refreshes RouterAccessUser from the
        /// same page. It returns an empty string on a non-200 response or any exception, and null
        /// when the page has no frmLan form, so callers test the result with IsNullOrEmpty.
        /// </summary>
        private string GetAccessControlSession()
        {
            try
            {
                //Set Access to Block is enabled
                var restRequest = new RestRequest("/DEV_control.htm", Method.GET);
                restRequest.AddHeader("Authorization", Token);
                var response = Client.Execute(restRequest);
                var resultStatus = response.StatusCode;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    //NB: There are possible 2 sessions ids, and which is used appears to depend on how many blocked devices are held on the router
                    var routerAccessUser =
                        doc.DocumentNode.Descendants("input")
                            .Where(input => input.GetAttributeValue("name", "") == "router_access_user").Select(input => input.Attributes["value"].Value);
                    RouterAccessUser = routerAccessUser.FirstOrDefault();

                    var sessionList = doc.DocumentNode.Descendants("form")
                            .Where(input => input.GetAttributeValue("name", "") == "frmLan").Select(input => input.Attributes["action"].Value);

                    return sessionList.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// Does the same extraction as the overload above, but on HTML already in hand. It reads
        /// the next form action out of a POST response without another GET.
        /// </summary>
        private string GetAccessControlSession(string response)
        {
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response);
                //NB: There are possible 2 sessions ids, and which is used appears to depend on how many blocked devices are held on the router
                var routerAccessUser =
                    doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "router_access_user").Select(input => input.Attributes["value"].Value);
                RouterAccessUser = routerAccessUser.FirstOrDefault();

                var sessionList = doc.DocumentNode.Descendants("form")
                    .Where(input => input.GetAttributeValue("name", "") == "frmLan").Select(input => input.Attributes["action"].Value);

                return sessionList.FirstOrDefault();
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// GETs DEV_control_h.htm and ignores the response. The add-selected path calls it after
        /// its POST, and the delete path calls it before its POST.
        /// </summary>
        private void GetDevControlH()
        {
            //Set Access to Block is enabled
            var restRequest = new RestRequest("/DEV_control_h.htm", Method.GET);
            restRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(restRequest);
        }

        /// <summary>
        /// Posts the access-control form with action Apply to a form action read just before the
        /// POST. It returns false when no form action can be read or the POST is not 200, and true
        /// otherwise.
        /// </summary>
        private bool SetAccessControl()
        {
            //Session ID changes every time page is loaded.
            var sessionId = GetAccessControlSession();
            if (string.IsNullOrEmpty(sessionId))
            {
                return false;
            }

            //Set Access to Block is enabled
            var restRequest = new RestRequest($"/{sessionId}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Authorization", Token);

            // This request sends enable_access_control as 0, while the block, allow and delete
            // requests send 1.
            restRequest.AddParameter("action", "Apply");
            restRequest.AddParameter("enable_acl", "enable_acl");
            restRequest.AddParameter("access_all", "allow_all");
            restRequest.AddParameter("select", "-1");
            // AddParameter keeps duplicates, so the encoded body contains rule_status_org=allow
            // twice.
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("enable_access_control", "0");
            restRequest.AddParameter("access_all_setting", "1");
            restRequest.AddParameter("allowed_text", "Allowed");
            restRequest.AddParameter("blocked_text", "Blocked");
            restRequest.AddParameter("rule_settings", "");
            restRequest.AddParameter("delete_white_lists", "");
            restRequest.AddParameter("delete_black_lists", "");
            restRequest.AddParameter("edit_lists", "");
            restRequest.AddParameter("is_edit_itself", "");

            var response = Client.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // A reboot page stops this thread for 120000 ms, which is two minutes, then logs in
            // again. The Login result is not checked, and true is still returned.
            if (response.Content.Contains("The router is rebooting."))
            {
                Task.Delay(120000).GetAwaiter().GetResult();
                Login();
            }
            return true;
        }

        /// <summary>
        /// Reads the hidden enable_access_control input on DEV_control.htm, and only the exact text
        /// "1" counts as enabled. A non-200 response, a missing input, any other value or an
        /// exception all give false, which makes the Sync methods call SetAccessControl.
        /// </summary>
        private bool IsAccessControlEnabled()
        {
            try
            {
                //Set Access to Block is enabled
                var restRequest = new RestRequest("/DEV_control.htm", Method.GET);
                restRequest.AddHeader("Authorization", Token);
                var response = Client.Execute(restRequest);
                var resultStatus = response.StatusCode;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    var accessControlEnabled =
                    doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "enable_access_control").Select(input => input.Attributes["value"].Value);

                    return accessControlEnabled.FirstOrDefault() == "1" ? true : false;
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }


        /// <summary>
        /// Reads DEV_control.htm into one list covering three tables, tagging each row's source in
        /// Vm2Index: 0 for the first table, 1 for the second and 2 for the third. Header rows are
        /// skipped by their Device Name text. An exception, such as a missing table or a short row,
        /// stops parsing and returns the rows gathered so far; a non-200 response returns an empty
        /// list.
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {
            var blockedDevices = new List<DeviceDetails>();
            try
            {
                //NB: Banner Message if any devices is not connected to Wifi
                //"Schedule Block might not be available for devices which are not connected to WiFi"
                //Get Ip Address not shown

                var restRequest = new RestRequest($"/DEV_control.htm", Method.GET);
                restRequest.AddHeader("Authorization", Token);
                var response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    var sessionList = doc.DocumentNode.Descendants("form")
                            .Where(input => input.GetAttributeValue("name", "") == "accesscontrol").Select(input => input.Attributes["action"].Value);

                    // Null when the page has no form named accesscontrol.
                    SessionId = sessionList.FirstOrDefault();

                    // Skip(1) drops the first table before indexing, so indexes 1, 2 and 3 are the
                    // third, fourth and fifth tables of the page. Example: tables T0 to T5 become
                    // [T1, T2, T3, T4, T5], and index 1 is T2.
                    var blockedDeviceTable = doc.DocumentNode.Descendants("table").Skip(1).ToArray<HtmlNode>();
                    //Table 1 is Connected Devices
                    var availableDeviceTable = blockedDeviceTable[1];
                    //Table 2 is Blocked Devices
                    var blockedDevicesTable = blockedDeviceTable[2];
                    //Table 3 is AddDevice Manual
                    var addDeviceTable = blockedDeviceTable[3];

                    // Every tr under the table is visited, including rows of any nested table.
                    foreach (var tbRow in availableDeviceTable.Descendants("tr").Select(tr => tr))
                    {
                        if (tbRow.InnerText.Contains("Device Name") == false)
                        {
                            // Columns here are 1 status, 2 name, 3 IP and 4 MAC, an order
                            // different from the device page read by GetConnectedDevices.
                            var cols = tbRow.Descendants("td").ToArray();

                            var deviceDetails = new DeviceDetails()
                            {
                                MacAddress = cols[4].InnerText,
                                DeviceIpAddress = cols[3].InnerText,
                                DeviceName = cols[2].InnerText,
                                Vm2Index = 0
                            };
                            deviceDetails.Blocked = !cols[1].InnerText.Contains("Allowed");

                            blockedDevices.Add(deviceDetails);
                        }
                    }

                    foreach (var tbRow in blockedDevicesTable.Descendants("tr").Select(tr => tr))
                    {
                        if (tbRow.InnerText.Contains("Device Name") == false)
                        {
                            // Columns here are 1 name and 2 MAC. These rows always get Blocked
                            // false, so Restrictions never returns them.
                            var cols = tbRow.Descendants("td").ToArray();

                            //NB: the block value necessary
                            var deviceDetails = new DeviceDetails()
                            {
                                MacAddress = cols[2].InnerText,
                                DeviceName = cols[1].InnerText,
                                Blocked = false,
                                Vm2Index = 1
                            };

                            blockedDevices.Add(deviceDetails);
                        }
                    }                    

                    foreach (var tbRow in addDeviceTable.Descendants("tr").Select(tr => tr))
                    {
                        if (tbRow.InnerText.Contains("Device Name") == false)
                        {
                            // Rows of this table always get Blocked true, and their names are
                            // HTML-decoded, so A&amp;B becomes A&B.
                            var dataColumns = tbRow.Descendants("td").ToArray();
                            var deviceDetails = new DeviceDetails()
                            {
                                MacAddress = dataColumns[2].InnerText,
                                DeviceName = WebUtility.HtmlDecode(dataColumns[1].InnerText),
                                Blocked = true,
                                Vm2Index = 2
                            };
                            blockedDevices.Add(deviceDetails);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return blockedDevices;
        }

        /// <summary>
        /// Blocks a device by MAC in two POSTs. The first, with add_black, returns a page carrying
        /// a new frmLan action. The second posts the MAC and name to that action with the type
        /// blocked_list. It returns quietly if either form action cannot be found, and no status is
        /// checked.
        /// </summary>
        public void MacFilteringAddDevice(DeviceDetails addDevice)
        {
            var sessionId = GetAccessControlSession();
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }

            //Set Access to Block is enabled
            var restRequest = new RestRequest($"/{sessionId}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Authorization", Token);

            // add_black marks this first POST; no MAC is sent yet.
            restRequest.AddParameter("add_black", "add_black");
            restRequest.AddParameter("enable_acl", "enable_acl");
            restRequest.AddParameter("access_all", "allow_all");
            restRequest.AddParameter("select", "-1");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("enable_access_control", "1");
            restRequest.AddParameter("access_all_setting", "1");
            restRequest.AddParameter("allowed_text", "Allowed");
            restRequest.AddParameter("blocked_text", "Blocked");
            restRequest.AddParameter("rule_settings", "");
            restRequest.AddParameter("delete_white_lists", "");
            restRequest.AddParameter("delete_black_lists", "");
            restRequest.AddParameter("edit_lists", "");
            // RouterAccessUser comes from the GetAccessControlSession call at the top of this
            // method.
            restRequest.AddParameter("router_access_user", RouterAccessUser);
            restRequest.AddParameter("is_edit_itself", "");

            var response = Client.Execute(restRequest);

            var resultStatus = response.StatusCode;
            // The second POST must use the action taken from this response, not the one read at
            // the start, because the action is renewed each time the page is served.
            sessionId = GetAccessControlSession(response.Content);
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }
            restRequest = new RestRequest($"/{sessionId}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Authorization", Token);

            restRequest.AddParameter("action", "Apply");
            // Colons are stripped, so AA:BB:CC:DD:EE:FF is sent as AABBCCDDEEFF; dashes, if
            // present, are kept.
            restRequest.AddParameter("mac_addr", addDevice.MacAddress.Replace(":", ""));
            restRequest.AddParameter("dev_name", addDevice.DeviceName);
            restRequest.AddParameter("access_control_add_type", "blocked_list");
            response = Client.Execute(restRequest);

            resultStatus = response.StatusCode;
        }

        /// <summary>
        /// Blocks a device already listed in the access-control device table: it posts block with a
        /// rule_settings entry naming the MAC, then loads DEV_control_h.htm. The headers copy those
        /// of a browser form submission.
        /// </summary>
        public void MacFilteringAddSelectedDevice(DeviceDetails addDevice)
        {
            var sessionId = GetAccessControlSession();
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }

            //Set Access to Block is enabled
            var restRequest = new RestRequest($"/{sessionId}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/{sessionId}");
            // When no IP is known, the Host header is sent empty.
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            restRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            restRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            restRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddHeader("Authorization", Token);

            restRequest.AddParameter("block", "block");
            restRequest.AddParameter("enable_acl", "enable_acl");
            restRequest.AddParameter("access_all", "allow_all");
            restRequest.AddParameter("select", "-1");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("enable_access_control", "1");
            restRequest.AddParameter("access_all_setting", "1");
            restRequest.AddParameter("allowed_text", "Allowed");
            restRequest.AddParameter("blocked_text", "Blocked");
            // Example: MAC AA:BB:CC:DD:EE:FF gives 1:AA:BB:CC:DD:EE:FF:0:, with the colons kept,
            // unlike MacFilteringAddDevice; the allow request uses 1 in the same place.
            restRequest.AddParameter("rule_settings", $"1:{addDevice.MacAddress}:0:");
            restRequest.AddParameter("delete_white_lists", "");
            restRequest.AddParameter("delete_black_lists", "");
            restRequest.AddParameter("edit_lists", "");           
            restRequest.AddParameter("router_access_user", RouterAccessUser);
            restRequest.AddParameter("is_edit_itself", "");

            var response = Client.Execute(restRequest);

            var resultStatus = response.StatusCode;

            // Runs whatever the POST status was, and its response is ignored.
            GetDevControlH();
        }

        /// <summary>
        /// Reverses MacFilteringAddSelectedDevice for a device in the device table: it posts allow
        /// with rule_settings 1:{MAC}:1:. Nothing is loaded afterwards, and the status is not
        /// checked.
        /// </summary>
        public void MacFilteringRemoveSelectedDevice(DeviceDetails removeDevice)
        {
            var sessionId = GetAccessControlSession();
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }

            //Set Access to Block is enabled
            var restRequest = new RestRequest($"/{sessionId}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Authorization", Token);

            restRequest.AddParameter("allow", "allow");
            restRequest.AddParameter("enable_acl", "enable_acl");
            restRequest.AddParameter("access_all", "allow_all");
            restRequest.AddParameter("select", "-1");
            // rule_status_org is sent as block and then allow; this is the only request here whose
            // first value differs.
            restRequest.AddParameter("rule_status_org", "block");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("enable_access_control", "1");
            restRequest.AddParameter("access_all_setting", "1");
            restRequest.AddParameter("allowed_text", "Allowed");
            restRequest.AddParameter("blocked_text", "Blocked");
            restRequest.AddParameter("rule_settings", $"1:{removeDevice.MacAddress}:1:");
            restRequest.AddParameter("delete_white_lists", "");
            restRequest.AddParameter("delete_black_lists", "");
            restRequest.AddParameter("edit_lists", "");
            restRequest.AddParameter("router_access_user", RouterAccessUser);
            restRequest.AddParameter("is_edit_itself", "");

            var response = Client.Execute(restRequest);

            var resultStatus = response.StatusCode;
        }

        /// <summary>
        /// Removes a MAC from the block list by posting delete_black with delete_black_lists set to
        /// 1:{MAC}:. The steps run in this order: read the form action, load DEV_control_h.htm,
        /// then POST to the action read first. No result is checked.
        /// </summary>
        public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            var sessionId = GetAccessControlSession();
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }

            GetDevControlH();

            //Set Access to Block is enabled
            var restRequest = new RestRequest($"/{sessionId}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);

            restRequest.AddHeader("Authorization", Token);
            restRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            restRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/AccessControl.htm&todo=cfg_init");
            restRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // delete_black marks this request, checkbox_black is sent empty, and the MAC travels
            // in delete_black_lists.
            restRequest.AddParameter("delete_black", "Delete");
            restRequest.AddParameter("enable_acl", "enable_acl");
            restRequest.AddParameter("access_all", "allow_all");
            restRequest.AddParameter("select", "-1");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("rule_status_org", "allow");
            restRequest.AddParameter("checkbox_black", "");
            restRequest.AddParameter("enable_access_control", "1");
            restRequest.AddParameter("access_all_setting", "1");
            restRequest.AddParameter("allowed_text", "Allowed");
            restRequest.AddParameter("blocked_text", "Blocked");
            restRequest.AddParameter("rule_settings", "");
            restRequest.AddParameter("delete_white_lists", "");
            // Example: AA:BB:CC:DD:EE:FF gives 1:AA:BB:CC:DD:EE:FF:.
            restRequest.AddParameter("delete_black_lists", $"1:{removeDevice.MacAddress}:");
            restRequest.AddParameter("edit_lists", "");
            restRequest.AddParameter("router_access_user", RouterAccessUser);
            restRequest.AddParameter("is_edit_itself", "");

            var response = Client.Execute(restRequest);

            var resultStatus = response.StatusCode;
        }
        #endregion
        #endregion

        /// <summary>
        /// Both status members return GetOnlineStatus, which is fixed at Online and never contacts
        /// the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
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
        /// Finds the first table on the status page whose text contains Hardware Version, then
        /// reads its Hardware Version and Firmware Version rows into RouterDetails. Model is set to
        /// the hardware string with a fixed prefix. Any failure, including no matching table,
        /// leaves these fields unchanged.
        /// </summary>
        public void RouterVersionInfo()
        {
             try
            {
                var restRequest = new RestRequest("/ADVANCED_home2_tri_band.htm", Method.GET);
                restRequest.AddHeader("Authorization", Token);
                var response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    // Gives null when no table matches, so the next line throws into the catch.
                    var ctrl = doc.DocumentNode.Descendants("table").Where(m => m.InnerText.Contains("Hardware Version")).ToArray<HtmlNode>().FirstOrDefault();

                    var rows = ctrl.Descendants("TR");
                    foreach (var tbRow in rows)
                    {
                        // Both checks run on every row, so a row holding both labels would set
                        // both values from the same text.
                        if (tbRow.InnerText.Contains("Hardware Version"))
                        {
                            // The value is the row text with newlines, tabs, the label and any
                            // literal &nbsp; removed, then trimmed. Example: "\n\tHardware
                            // Version&nbsp;X1\n" becomes X1.
                            var hwVersion = tbRow.InnerText.Replace("\n", "").Replace("\t", "").Replace("Hardware Version", "").Replace("&nbsp;", "").Trim();
                            AppData.RouterDetails.HwVersion = hwVersion;
                            AppData.RouterDetails.Model = $"Netgear {hwVersion}";
                        }
                        if (tbRow.InnerText.Contains("Firmware Version"))
                        {
                            var fwVersion = tbRow.InnerText.Replace("\n", "").Replace("\t", "").Replace("Firmware Version", "").Replace("&nbsp;", "").Trim();
                            AppData.RouterDetails.FwVersion = fwVersion;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        #region WIFI Methods

        /// <summary>
        /// Only the primary networks are returned; the guest reader below is not part of this
        /// result.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return GetWirelessNetworksPrimary();
        }

        /// <summary>
        /// Reads six inputs from WLG_adv_tri_band2.htm and returns three entries in this order: 2.4
        /// GHz, 5 GHz and the second 5 GHz, all marked enabled and Primary. A non-200 response or
        /// any exception gives an empty list, because entries are added only after every input has
        /// been read.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworksPrimary()
        {
            var wirelessNetworks = new List<WirelessNetwork>();

            try
            {
                var restRequest = new RestRequest("/WLG_adv_tri_band2.htm", Method.GET);
                restRequest.AddHeader("Authorization", Token);
                var response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);

                    // For passphrase_2g, ssid_5g and passphrase_5g_2, empty values are skipped, so
                    // a later non-empty input with the same name is used. The other three take the
                    // first match even when it is empty. A missing input yields null.
                    var passphrase2dot4GHz =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "passphrase_2g")
                        .Select(input => input.Attributes["value"].Value)
                        .Where(m => m.Length > 0)
                        .FirstOrDefault();

                    var ssid2dot4GHz =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid_2g")
                        .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    // SSIDs are HTML-decoded, so A&amp;B becomes A&B; passphrases are kept as
                    // read.
                    ssid2dot4GHz = WebUtility.HtmlDecode(ssid2dot4GHz);

                    var passphrase5GHz =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "passphrase_5g").Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var ssid5GHz =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid_5g")
                        .Select(input => input.Attributes["value"].Value)
                        .Where(m => m.Length > 0)
                        .FirstOrDefault();
                    ssid5GHz = WebUtility.HtmlDecode(ssid5GHz);

                    var ssid5GHz2 =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid_5g_2").Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    ssid5GHz2 = WebUtility.HtmlDecode(ssid5GHz2);

                    var passphrase5GHz2 =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "passphrase_5g_2")
                        .Select(input => input.Attributes["value"].Value)
                        .Where(m => m.Length > 0)
                        .FirstOrDefault();

                    // Entries are added even when inputs were missing, in which case Ssid or
                    // Passphrase is null.
                    var gateway2dot4GHz = new WirelessNetwork()
                    {
                        Enabled = true,                        
                        Name = "Primary 2.4GHz",
                        Passphrase = passphrase2dot4GHz,
                        Ssid = ssid2dot4GHz,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    //Set which wifi frequency
                    wirelessNetworks.Add(gateway2dot4GHz);

                    var gateway5GHz = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "Primary 5GHz",
                        Passphrase = passphrase5GHz,
                        Ssid = ssid5GHz,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    //Set which wifi frequency
                    wirelessNetworks.Add(gateway5GHz);

                    var gateway5Ghz2 = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "Primary 5GHz #2",
                        Passphrase = passphrase5GHz2,
                        Ssid = ssid5GHz2,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    //Set which wifi frequency
                    wirelessNetworks.Add(gateway5Ghz2);

                    return wirelessNetworks;
                }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworks;
        }

        /// <summary>
        /// Reads the guest network page into two entries, 2.4 GHz and then 5 GHz. SsidBroadcast is
        /// true only for the exact value enable, and Security holds the hidden security-type value
        /// as text. A non-200 response or an exception gives an empty list.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworksGuest()
        {
            var wirelessNetworks = new List<WirelessNetwork>();

            try
            {
                var restRequest = new RestRequest("/WLG_wireless_guest1.htm", Method.GET);
                restRequest.AddHeader("Authorization", Token);
                var response = Client.Execute(restRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    // Enabled comes from a plain text search of the raw HTML, not from an input,
                    // so the text must match exactly, including the double quotes around 1.
                    bool guestWifiEnabled = response.Content.Contains(@"get_endis_guestNet=""1""");
                    bool guestWifi5GHzEnabled = response.Content.Contains(@"get_endis_guestNet_an=""1""");

                    var hiddenBroadcastCtrl =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "h_ssid_bc").Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    
                    var hiddenBroadcast5GHzCtrl =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "h_ssid_bc_an").Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var ssidCtrl =
                    doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid").Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var ssid5GHzCtrl =
                    doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid_an").Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var hiddenSecurityCtrl =
                    doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "h_security_type").Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    
                    var hiddenSecurityType5GHzCtrl =
                    doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "h_security_type_an").Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    // As in the primary reader, empty passphrase values are skipped in favour of a
                    // later non-empty one.
                    var guestWifiCtrl =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "passphrase")
                        .Select(input => input.Attributes["value"].Value)
                        .Where(m => m.Length > 0)
                        .FirstOrDefault();
                    
                    var guestWifi5GHzCtrl =
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "passphrase_an")
                        .Select(input => input.Attributes["value"].Value)
                        .Where(m => m.Length > 0)
                        .FirstOrDefault();

                    var gatewayGuest = new WirelessNetwork()
                    {
                        Enabled = guestWifiEnabled,
                        Name = "Guest 2.4GHz",
                        Passphrase = guestWifiCtrl,
                        Security = hiddenSecurityCtrl,
                        Ssid = ssidCtrl,
                        SsidBroadcast = (hiddenBroadcastCtrl=="enable"),
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    //Set which wifi frequency
                    wirelessNetworks.Add(gatewayGuest);

                    var gateway5GHzGuest = new WirelessNetwork()
                    {
                        Enabled = guestWifi5GHzEnabled,
                        Name = "Guest 5GHz",
                        Passphrase = guestWifi5GHzCtrl,
                        Security = hiddenSecurityType5GHzCtrl,
                        Ssid = ssid5GHzCtrl,
                        SsidBroadcast = (hiddenBroadcast5GHzCtrl == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    //Set which wifi frequency
                    wirelessNetworks.Add(gateway5GHzGuest);

                    return wirelessNetworks;
                }
            }
            catch (Exception ex)
            {
            }


            return wirelessNetworks;
        }
        #endregion

        #region RouterCallsNot Required

        /// <summary>
        /// Returns the filter-list rows marked Blocked: device-table rows whose status lacks
        /// Allowed, plus every row of the third table.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var blockedDevices = MacFilteringFilterList().FindAll(m => m.Blocked == true);
            return blockedDevices;
        }

        /// <summary>
        /// Only records the flag in AppData; nothing is sent to the router.
        /// </summary>
        public void BlockAll(bool blockAll)
        {
            AppData.BlockAllStatus = blockAll;
        }

        /// <summary>
        /// Chooses one of four requests. To block, it does nothing if the device is already in the
        /// blocked set; if the MAC matches a Vm2Index 0 row it uses the selected-device block,
        /// otherwise it adds the device by MAC. To unblock, it does nothing unless the device is in
        /// the blocked set; a Vm2Index 0 match uses the allow request, otherwise the MAC is deleted
        /// from the block list.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var allBlockedDevices = MacFilteringFilterList();

            var blockedDevices = new List<DeviceDetails>();
            try
            {
                blockedDevices = allBlockedDevices.Where(m => m.Blocked == true).ToList();
            }
            catch (Exception ex)
            {
            }

            if (block)
            {

                // List.Contains compares with DeviceDetails.Equals, so whether a separately built
                // object matches depends on how that type defines equality.
                if (blockedDevices.Contains(blockDevice)) return;
                // Example: the device holds AA:BB:CC:DD:EE:FF and the filter list has a Vm2Index 0
                // row for aa:bb:cc:dd:ee:ff. ToUpper makes them equal, so
                // MacFilteringAddSelectedDevice is used.
                if (allBlockedDevices.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper() && m.Vm2Index == 0))
                {
                    MacFilteringAddSelectedDevice(blockDevice);
                    return;
                }
                MacFilteringAddDevice(blockDevice);
                return;
            }

            // For unblocking, the device must already be in the blocked set, otherwise nothing is
            // sent.
            if (!blockedDevices.Contains(blockDevice)) return;

            if (allBlockedDevices.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper() && m.Vm2Index == 0))
            {
                MacFilteringRemoveSelectedDevice(blockDevice);
                return;
            }

            MacFilteringRemoveDevice(blockDevice);
        }

        /// <summary>
        /// Group blocking, factory reset and disabling are not done by this controller; these
        /// members do nothing.
        /// </summary>
        public void BlockGroup(DeviceGroups blockGroup, bool block)
        {
            
        }

        public void FactoryReset()
        {
        }

        public  void DisableApp(bool disableApp)
        {
            //This Controller Can't be disabled
        }
        #endregion

        #region UserInstructions
        /// <summary>
        /// User-facing text for the reset screen; the 60-second hold is its only figure.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. " +
                   "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. " +
                   "Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        /// <summary>
        /// User-facing text shown when asking for the admin password that Login then sends.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter your Router Modem SETTINGS password and press Return \n" +
                   "The Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. " +
                   "If you have changed the Settings password use your new password.\n" +
                   "NOTE: This is NOT the WiFi Password!";
        }
        #endregion


        /// <summary>
        /// Reads ADV_home2_r8000.htm, takes the first form whose action contains newgui_adv_home,
        /// and posts buttonSelect=2, wantype=dhcp and enable_apmode=0 to that action. It returns
        /// false if either request is not 200.
        /// </summary>
        public bool Reboot()
        {
            RestRequest restRequest = new RestRequest("/ADV_home2_r8000.htm", Method.GET);
            restRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var rebootTagetCgiCtrl =
                doc.DocumentNode.Descendants("form")
                    .Where(input => input.GetAttributeValue("action", "").Contains("newgui_adv_home"))
                    .Select(input => input.Attributes["action"].Value).FirstOrDefault();

            restRequest = new RestRequest($"/{rebootTagetCgiCtrl}", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Authorization", Token);
            restRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            restRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/ADV_home2_r8000.htm");
            restRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("buttonSelect", "2");
            restRequest.AddParameter("wantype", "dhcp");
            restRequest.AddParameter("enable_apmode", "0");

            response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // Waits 120000 ms, two minutes, on this thread, then logs in again. It returns true
            // whether or not that login succeeds.
            if (response.Content.Contains("The router is rebooting"))
            {
                //Give it time to go off and come back
                Task.Delay(120000).GetAwaiter().GetResult();
                Login();
            }
            return true;
        }


        #region Interface Calls - Not Required Yet
        /// <summary>
        /// Reservations, DHCP, firewall ranges and schedules are not handled here. Each member
        /// returns false or a new empty list without sending a request.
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

        #endregion

        #region Security Logging
        /// <summary>
        /// Service blacklists are not handled here. Getters return new empty lists and setters
        /// return false.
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
        /// Fetches FW_log.htm; a non-200 response returns a new empty list.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            var restRequest = new RestRequest("/FW_log.htm", Method.GET);
            restRequest.AddHeader("Authorization", Token);
            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<List<string>>();
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            // Takes the inner text of the first TEXTAREA whose NAME attribute contains log_detail,
            // or null if there is none.
            var logDetail =
                doc.DocumentNode.Descendants("TEXTAREA")
                    .Where(input => input.GetAttributeValue("NAME", "").Contains("log_detail"))
                    .Select(input => input.InnerText).FirstOrDefault();

            return new List<List<string>>();
        }
        #endregion

        #region Interface - Not Required

        /// <summary>
        /// None of these features are handled by this router; each member returns false, an empty
        /// list or nothing, without a request.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }

        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }

        public bool SchedulesApply()
        {
            return false;
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            return;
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

        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }

        public void RestrictionsRemoveAll()
        {
           
        }


        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        #endregion

        /// <summary>
        /// Device removal is not handled here, and it always reports false.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
