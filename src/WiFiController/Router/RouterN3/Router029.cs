/*
 * Drives one router's web admin pages over HTTP with Basic authentication. It scrapes the HTML
 * with HtmlAgilityPack to list devices and read wireless settings, firmware details and WAN
 * status, and it posts the access-control form to block or allow devices by MAC address. A login
 * has to run first, because every request carries the Token header that the login builds, and the
 * shared cookie container keeps any session cookie the router issues. Device lists come from fixed
 * table positions on the access-control page. Each form post goes to the action path read from
 * that page, which is kept in SessionId and replaced from each post's response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using RestSharp;
using System.Net;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using WiFiController.Models.RouterDetection;

namespace WiFiController.Router.RouterN3
{
    /// <summary>
    /// Implements IControllerInterface for a router whose device blocking works through its
    /// access-control MAC list. AppData is shared with the rest of the app: this class reads the
    /// router address and credentials from it and writes back the blocking mode, version strings
    /// and login outcome. Interface members that have no matching router page return false or empty
    /// lists, do nothing, or throw NotSupportedException.
    /// </summary>
    public class Router029 : IControllerInterface
    {
        /// <summary>
        /// Created in Init with the router IP as its base address over plain http, plus its own
        /// cookie container. Every request in this class goes through this one client, so the
        /// cookies it collects are sent with each later call.
        /// </summary>
        public RestClient Client { get; set; }
        /// <summary>
        /// Full Authorization header value: the word Basic followed by the base64 of
        /// username:password. DoLogin and Login(route) set it, and every other request attaches it,
        /// so a method called before any login sends whatever value the field holds at that moment.
        /// </summary>
        private string Token { get; set; }
        private string Sid { get; set; }
        /// <summary>
        /// Relative path taken from the action attribute of the form named accesscontrol, used as
        /// the target URL of the MAC-filter POSTs. DoConnectedDevices and MacFilteringFilterList
        /// set it, and each POST method overwrites it from its own response, so it becomes null
        /// whenever a response lacks that form. Later methods that check it then return early until
        /// a list call refreshes it.
        /// </summary>
        string SessionId { get; set; }
        public AppData AppData { get; set; }

        /// <summary>
        /// AppData is stored before Init runs, because Init reads the router IP from it and writes
        /// the blocking settings back into it.
        /// </summary>
        public Router029(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Marks this router as blocking by MAC filter with per-device blocking available, then
        /// builds the HTTP client that all later calls share.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;

            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // The container is needed so that cookies set by the router, and the sessionid cookie
            // that DoLogin copies in by hand, are sent on the retry and on every later request.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }
        #region IRouter Interface



        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Tries fixed factory credentials by writing them into AppData.RouterDetails and running
        /// the normal Login. The outcome is recorded in IsUsingDefaultCredentials. On failure the
        /// defaults stay in AppData, so the caller has to store the user's credentials there before
        /// calling Login again.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "password";

            LoginResult loginStatus = Login();

            if (loginStatus.LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            else
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = false;
                return InitialLoginResult.RequireUsernamePassword;
            }
        }


        /// <summary>
        /// Maps DoLogin's bool onto a LoginResult. Only a final 200 from the authenticated request
        /// counts as success; any other status, or any exception such as a network failure, is
        /// reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }
        /// <summary>
        /// Authenticates in up to three GETs of the root page: one without credentials, one with
        /// the Basic header, and one retry when the router answers 401 to the second. Returns true
        /// only when the last response is 200. Token is set as a side effect even when the login
        /// fails.
        /// </summary>
        private bool DoLogin()
        {
            try
            {
                // This response is replaced below without being read; any cookies it sets go into
                // the client's container before the authenticated request is made.
                var request = new RestRequest("/", Method.GET);
                IRestResponse response = Client.Execute(request);

                // Builds the Basic credential from the stored username and password. For example,
                // user and pw give "user:pw", whose UTF-8 bytes encode to dXNlcjpwdw==, so Token
                // becomes "Basic dXNlcjpwdw==".
                string value = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
                value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                Token = "Basic " + value;

                request = new RestRequest("/", Method.GET);
                request.AddHeader("Authorization", Token);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                // Host and Accept are set to the values a browser would send for this page; Host
                // is the bare router IP taken from AppData.
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8");


                response = Client.Execute(request);
                // A 401 here can come with a sessionid cookie. That cookie is copied into the
                // container and the same request is sent once more; a second 401 is not retried
                // and falls through to the false return below.
                if(response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // SingleOrDefault gives null when there is no sessionid cookie and throws when
                    // there are two or more; that exception reaches the catch below and the login
                    // reports false.
                    var sessionId = response.Cookies.SingleOrDefault(x => x.Name == "sessionid");

                    if (sessionId != null)
                    {
                        // A new Cookie is built from the response cookie's name, value, path and
                        // domain so that the retried request carries it through the client's
                        // container.
                        Client.CookieContainer.Add(new Cookie(sessionId.Name, sessionId.Value, sessionId.Path, sessionId.Domain));
                    }
                    response = Client.Execute(request);
                }


                // Any status other than 200 after the optional retry, such as 401, 403 or a
                // redirect, counts as failure.
                if (response.StatusCode != HttpStatusCode.OK)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Rebuilds Token from the current AppData credentials in the same way as DoLogin, then
        /// sends one authenticated GET to the given route. The raw response is returned unchecked,
        /// so callers read the status and body themselves. There is no 401 retry and no cookie
        /// handling here.
        /// </summary>
        public IRestResponse Login(string route)
        {
            string value = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

            Token = "Basic " + value;

            var request = new RestRequest(route, Method.GET);
            request.AddHeader("Authorization", Token);



            IRestResponse response = Client.Execute(request);
            var res = response.StatusCode;
            return response;
        }

        /// <summary>
        /// Sends the logout GET with the current Token. The status code is read and dropped, so a
        /// failed logout is not reported, and Token keeps its value afterwards.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/setup.cgi?todo=logout", Method.GET);
            request.AddHeader("Authorization", Token);

            var res = Client.Execute(request).StatusCode;
        }
        /// <summary>
        /// Delegates to the shared Common formatter, so device names are formatted the same way as
        /// for the other router classes.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return Common.GetRouterFormattedDeviceName(deviceName);
        }


        /// <summary>
        /// Loads the access-control page and builds one list from three of its tables: the first
        /// marked as connected, the second tagged ConnectedAndNotAllowed, and the third tagged
        /// Blocked. Each table has its own try, so a malformed row stops only that table's
        /// remaining rows. The outer catch covers the request, the table indexing and the form
        /// lookup, and a non-200 response or any failure there returns whatever was collected,
        /// which is often an empty list. As a side effect, SessionId is refreshed from the page's
        /// form.
        /// </summary>
        public List<DeviceDetails> DoConnectedDevices()
        {
            var deviceDetailsList = new List<DeviceDetails>();

            try
            {
                var request = new RestRequest("/AccessControl.htm", Method.GET);
                request.AddHeader("Authorization", Token);

                IRestResponse response = Client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlDocument healthDocument = new HtmlDocument();
                    healthDocument.LoadHtml(response.Content);


                    // The action attribute of the accesscontrol form is the path that later
                    // MAC-filter POSTs are sent to. If the form is missing, FirstOrDefault gives
                    // null and SessionId becomes null.
                    var urlquery = healthDocument.DocumentNode.Descendants("form")
                                                  .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                                  .Select(input => input.Attributes["action"].Value);

                    SessionId = urlquery.FirstOrDefault();



                    // Skip(1) drops the first table in the document, so the array indexes below
                    // are shifted by one. For example, with document tables t0 to t7, tables[1] is
                    // t2, tables[3] is t4 and tables[5] is t6. A page with fewer than seven tables
                    // makes tables[5] throw IndexOutOfRangeException, which the outer catch turns
                    // into an empty list.
                    var tables = healthDocument.DocumentNode.Descendants("table").Skip(1).ToArray();

                    // Only tables[1], tables[3] and tables[5] are parsed further; the other two
                    // locals name positions on the page and are not read again.
                    var devicesHtml = tables[1];
                    var somethingHtml = tables[2];
                    var blockedHtml = tables[3];
                    var somethingElseHtml = tables[4];
                    var blockedHtml2 = tables[5];


                    var connectedRows = devicesHtml.Descendants("tr").Select(tr => tr);

                    try
                    {
                        foreach (HtmlNode row in connectedRows)
                        {
                            WireType wireType = WireType.Unknown;


                            // Header rows are recognised by the text Device Name anywhere in the
                            // row and are skipped. The column positions used below assume every
                            // other row in this table is a device row.
                            if (!row.InnerText.Contains("Device Name"))
                            {
                                var cells = row.Descendants("td").ToArray();


                                try
                                {
                                    // Column 5 decides the wire type by a case-insensitive
                                    // substring test. A cell reading "wired" gives Wired, while
                                    // "Wireless" does not contain WIRED and so gives Wireless. A
                                    // row with fewer than six cells throws here, and the catch
                                    // also falls back to Wireless.
                                    wireType = cells[5].InnerText.ToUpper().Contains("WIRED") ? WireType.Wired : WireType.Wireless;
                                }
                                catch (Exception ex)
                                {
                                    wireType = WireType.Wireless;
                                }

                                // Fixed positions are used: cell 2 is the name, cell 3 the IP and
                                // cell 4 the MAC. A row with fewer than five cells throws
                                // IndexOutOfRangeException, which ends this table's loop but keeps
                                // the rows already added. Only entries from this table get
                                // Connected true, and ConnectedDevices filters on that flag.
                                var deviceDetails = new DeviceDetails
                                {
                                    MacAddress = cells[4].InnerText,
                                    DeviceIpAddress = cells[3].InnerText,
                                    DeviceName = cells[2].InnerText,
                                    WireType = wireType,
                                    Vm2Index = (int)FilteringType.Connected,
                                    Connected = true,
                                };


                                // Cell 1 holds the status text. Any text without the word Allowed,
                                // including an empty cell, marks the device as blocked; for
                                // example, Allowed gives false and Blocked gives true.
                                deviceDetails.Blocked = !cells[1].InnerText.Contains("Allowed");


                                deviceDetailsList.Add(deviceDetails);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        // Rows of the second parsed table hold only a name in cell 1 and a MAC in
                        // cell 2, so these entries carry no IP and are stored with Blocked false.
                        // Their Vm2Index of ConnectedAndNotAllowed is what MacFilteringAddDevice
                        // later tests for.
                        var blockedRows = blockedHtml.Descendants("tr").Select(tr => tr);

                        foreach (HtmlNode row in blockedRows)
                        {
                            if (!row.InnerText.Contains("Device Name"))
                            {
                                var cells = row.Descendants("td").ToArray();


                                var deviceDetails = new DeviceDetails
                                {
                                    MacAddress = cells[2].InnerText,
                                    DeviceName = cells[1].InnerText,
                                    Blocked = false,
                                    Vm2Index = (int)FilteringType.ConnectedAndNotAllowed

                                };

                                deviceDetailsList.Add(deviceDetails);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        // Rows of the third parsed table use the same name and MAC columns as the
                        // second, but these entries are stored as blocked with Vm2Index Blocked.
                        // Restrictions and BlockDevice treat these entries as the current block
                        // list.
                        var blockedRows = blockedHtml2.Descendants("tr").Select(tr => tr);

                        foreach (HtmlNode row in blockedRows)
                        {
                            if (!row.InnerText.Contains("Device Name"))
                            {
                                var cells = row.Descendants("td").ToArray();


                                var deviceDetails = new DeviceDetails
                                {
                                    MacAddress = cells[2].InnerText,
                                    DeviceName = cells[1].InnerText,
                                    Blocked = true,
                                    Vm2Index = (int)FilteringType.Blocked
                                };

                                deviceDetailsList.Add(deviceDetails);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                    }

                }
            }
            catch (Exception e)
            {
            }
            return deviceDetailsList;
        }

        /// <summary>
        /// Keeps only the entries from the first table, because the other two tables never set
        /// Connected. Each call makes a fresh request and also refreshes SessionId.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return DoConnectedDevices().FindAll(m => m.Connected);
        }

        /// <summary>
        /// Alternative device scan that reads the router's device page instead of the
        /// access-control page. It classifies each cell by its content rather than by its column
        /// position. Three passes fill one list: the table with id WiredDevice, the table with id
        /// WirelessDevice, and then every table on the page treated row by row. None of these
        /// entries gets Connected, Blocked or Vm2Index set.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevices2()
        {
            var deviceDetailsList = new List<DeviceDetails>();


            var request = new RestRequest("/setup.cgi?todo=nbtscan&next_file=DEV_devices.htm", Method.GET);
            request.AddHeader("Authorization", Token);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                HtmlDocument healthDocument = new HtmlDocument();
                healthDocument.LoadHtml(response.Content);


                try
                {
                    // FirstOrDefault returns null when no table has this id, and the chained
                    // Descendants call then throws; the catch skips the wired pass and the
                    // wireless pass still runs.
                    var connectedRows = healthDocument.DocumentNode.Descendants("TABLE").Where(div => div.GetAttributeValue("id", string.Empty) == "WiredDevice").FirstOrDefault()
                                                      .Descendants("tr").Select(tr => tr);

                    foreach (HtmlNode row in connectedRows)
                    {
                        if (!row.InnerText.Contains("Device Name"))
                        {
                            var columns = row.Descendants("td")
                                             .ToArray()
                                             .Select(m => m.InnerText);

                            string sMacAddress = "";
                            string sDeviceIpAddress = "";
                            string sDeviceName = "";

                            WireType wireType = WireType.Unknown;

                            bool blocked = false;

                            // Each cell is tested in a fixed order: MAC, then IP, then wire type,
                            // then allowed status, and anything left over becomes the name. A
                            // later leftover cell replaces an earlier one, so the last unmatched
                            // cell becomes the name. Every cell that reaches the wire-type test
                            // reassigns wireType through the out parameter, so its final value is
                            // whatever that helper set for the last cell tested.
                            foreach (string column in columns)
                            {
                                if (Common.IsMacAddress(column))
                                {
                                    sMacAddress = column;
                                }
                                else if (Common.IsIpAddress(column))
                                {
                                    sDeviceIpAddress = column;
                                }
                                else if (Common.IsWireType(column, out wireType))
                                {
                                }
                                else if (Common.IsAllowed(column, out blocked))
                                {
                                }
                                else
                                {
                                    sDeviceName = column;
                                }

                            }

                            // Only the four classified fields are copied; blocked is worked out
                            // per row but not stored on the entry.
                            var deviceDetails = new DeviceDetails
                            {
                                MacAddress = sMacAddress,
                                DeviceIpAddress = sDeviceIpAddress,
                                DeviceName = sDeviceName,
                                WireType = wireType

                            };

                            deviceDetailsList.Add(deviceDetails);
                        }

                    }
                }
                catch (Exception ex)
                {
                }



                try
                {
                    // Same classification as the wired pass, but no header row is skipped here, so
                    // every row of the wireless table, including a heading row, produces an entry.
                    var connectedRows = healthDocument.DocumentNode.Descendants("TABLE").Where(div => div.GetAttributeValue("id", string.Empty) == "WirelessDevice").FirstOrDefault()
                                                      .Descendants("tr").Select(tr => tr);

                    foreach (HtmlNode row in connectedRows)
                    {
                        var columns = row.Descendants("td")
                                             .ToArray()
                                             .Select(m => m.InnerText);

                        string sMacAddress = "";
                        string sDeviceIpAddress = "";
                        string sDeviceName = "";

                        WireType wireType = WireType.Unknown;

                        bool blocked = false;

                        foreach (string column in columns)
                        {
                            if (Common.IsMacAddress(column))
                            {
                                sMacAddress = column;
                            }
                            else if (Common.IsIpAddress(column))
                            {
                                sDeviceIpAddress = column;
                            }
                            else if (Common.IsWireType(column, out wireType))
                            {
                            }
                            else if (Common.IsAllowed(column, out blocked))
                            {
                            }
                            else
                            {
                                sDeviceName = column;
                            }

                        }

                        var deviceDetails = new DeviceDetails
                        {
                            MacAddress = sMacAddress,
                            DeviceIpAddress = sDeviceIpAddress,
                            DeviceName = sDeviceName,
                            WireType = wireType

                        };

                        deviceDetailsList.Add(deviceDetails);

                    }
                }
                catch (Exception ex)
                {
                }

                try
                {
                    // Last pass over every table on the page, including the two already read
                    // above, so a device can appear more than once in the result. Each table is
                    // classified as a single record whose cells are its rows' texts, and the
                    // per-table try lets one bad table be skipped without stopping the rest.
                    var blockedRows = healthDocument.DocumentNode.Descendants("TABLE");

                    foreach (HtmlNode blockedTable in blockedRows)
                    {
                        try
                        {

                            // Each element is the InnerText of a whole row. Only a row whose
                            // complete text passes one of the Common tests is classified, and any
                            // other row text becomes the name.
                            var connectedRows = blockedTable.Descendants("tr").Select(tr => tr)
                                                .Select(m => m.InnerText);

                            string sMacAddress = "";
                            string sDeviceIpAddress = "";
                            string sDeviceName = "";

                            WireType wireType = WireType.Unknown;

                            bool blocked = false;

                            foreach (string column in connectedRows)
                            {
                                if (Common.IsMacAddress(column))
                                {
                                    sMacAddress = column;
                                }
                                else if (Common.IsIpAddress(column))
                                {
                                    sDeviceIpAddress = column;
                                }
                                else if (Common.IsWireType(column, out wireType))
                                {
                                }
                                else if (Common.IsAllowed(column, out blocked))
                                {
                                }
                                else
                                {
                                    sDeviceName = column;
                                }

                            }

                            // Tables where no row text is recognised as a MAC address produce no
                            // entry, which filters out layout tables.
                            if (String.IsNullOrEmpty(sMacAddress))
                                continue;

                            var deviceDetails = new DeviceDetails
                            {
                                MacAddress = sMacAddress,
                                DeviceIpAddress = sDeviceIpAddress,
                                DeviceName = sDeviceName,
                                WireType = wireType

                            };

                            deviceDetailsList.Add(deviceDetails);

                        }
                        catch (Exception ex)
                        {
                        }

                    }
                }
                catch (Exception ex)
                {
                }

            }
            return deviceDetailsList;
        }


        /// <summary>
        /// Run at start-up: access control is switched on only when the device page does not
        /// already show it on in allow-new mode, and then the current block list is read. The
        /// returned list is not used here, so the call's effects are the request itself and the
        /// SessionId refresh.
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
        /// After setup, new devices are merged into AppData first, the block list is read next,
        /// which also refreshes SessionId, and access control is turned on last if it is not
        /// already on.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
            // enable access control.
            if (!IsAccessControlEnabled())
            {
                SetAccessControl();
            }
        }
        /// <summary>
        /// Merges newly seen devices into AppData and rereads the block list; access control is not
        /// checked here.
        /// </summary>
        public void SyncDevices()
        {
            ScanForNewDevices();
            Restrictions();
        }
        /// <summary>
        /// Refreshes the hardware and firmware fields in AppData, then makes sure access control is
        /// on in allow-new mode.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();

            // enable access control.
            if (!IsAccessControlEnabled())
            {
                SetAccessControl();
            }
        }
        /// <summary>
        /// Reads the access-control page twice, once for the connected table and once for all three
        /// tables, and passes each result to AppData.AllKnownDevicesAddAnyNewDevices. The two
        /// returned lists are joined, so a device found by both reads can appear twice. Whatever
        /// that method returns for the second list is appended to the first list and returned.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var list1 = ConnectedDevices();

            var resultList1 = AppData.AllKnownDevicesAddAnyNewDevices(list1, true);

            var list2 = MacFilteringFilterList();

            resultList1.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(list2, true));

            return resultList1;
        }

        #region WifiMacFiltering
        /// <summary>
        /// The wireless MAC filter members below do not talk to the router: initialise reports
        /// true, both mode getters report Deny, setters and add or remove calls do nothing, and the
        /// filter list is always empty. Blocking on this router goes through the access-control
        /// methods further down instead.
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
            return;
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            return;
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
        /// Fetches a fresh accesscontrol form action without touching the SessionId field. It
        /// returns an empty string on a non-200 response or any exception, and null when the page
        /// has no such form. Callers test with IsNullOrEmpty, so all three cases stop them in the
        /// same way.
        /// </summary>
        private string GetAccessControlSession()
        {
            // Check if everything is ok
            try
            {
                // The query marker is an ampersand inside the path, not a question mark, so the
                // whole string is sent as the resource path.
                var request = new RestRequest("/AccessControl.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
                    healthDocument.LoadHtml(response.Content);

                    var urlquery = healthDocument.DocumentNode.Descendants("form")
                                                  .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                                  .Select(input => input.Attributes["action"].Value);

                    return urlquery.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return "";
        }

        /// <summary>
        /// Loads the helper page once before MacFilteringRemoveDevice posts. The response is not
        /// read; the request only takes place, and any cookies it sets are kept by the shared
        /// client.
        /// </summary>
        private void GetAccessControlH()
        {
            var requestH = new RestRequest("/AccessControl_h.htm", Method.GET);
            requestH.AddHeader("Authorization", Token);

            var responseH = Client.Execute(requestH);
        }


        /// <summary>
        /// Turns access control on with the allow-new mode by posting the full access-control form
        /// to a freshly fetched action path. Every other field is sent empty so that no device is
        /// edited, blocked or deleted. The method returns false when no action path could be read
        /// or the post does not return 200.
        /// </summary>
        private bool SetAccessControl()
        {
            string sSession = GetAccessControlSession();

            if (string.IsNullOrEmpty(sSession))
                return false;

            var requestSetAccess = new RestRequest("/" + sSession, Method.POST);
            requestSetAccess.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            requestSetAccess.AddHeader("Authorization", Token);
            requestSetAccess.AddParameter("acswitch", "acswitch");
            requestSetAccess.AddParameter("acmode", "AllowNew");
            requestSetAccess.AddParameter("todo", "save");
            requestSetAccess.AddParameter("this_file", "AccessControl.htm");
            requestSetAccess.AddParameter("next_file", "AccessControl.htm");
            requestSetAccess.AddParameter("cur_dev_flag", 0);
            requestSetAccess.AddParameter("edit_dev_info", "");
            requestSetAccess.AddParameter("edit_devmac", "");
            requestSetAccess.AddParameter("allow_or_block", "");
            requestSetAccess.AddParameter("h_acswitch", "enable");
            requestSetAccess.AddParameter("h_acmode", "AllowNew");
            requestSetAccess.AddParameter("block_devmac", "");
            requestSetAccess.AddParameter("allow_devmac", "");
            requestSetAccess.AddParameter("del_allowmac", "");
            requestSetAccess.AddParameter("del_blockmac", "");
            requestSetAccess.AddParameter("Text", "");
            requestSetAccess.AddParameter("SID", "");

            var responseSetAccess = Client.Execute(requestSetAccess);

            if (responseSetAccess.StatusCode != HttpStatusCode.OK)
                return false;

            return true;
        }


        /// <summary>
        /// Reads the device page and reports true only when it returns 200 and the HTML contains
        /// both the switch-on text and the allow-all-new-devices wording. Any other status, a
        /// missing phrase or an exception gives false, which makes the Sync methods post
        /// SetAccessControl again.
        /// </summary>
        private bool IsAccessControlEnabled()
        {
            try
            {
                var request = new RestRequest("/setup.cgi?todo=nbtscan&next_file=DEV_devices.htm", Method.GET);
                request.AddHeader("Authorization", Token);

                IRestResponse response = Client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Both plain substring tests run on the raw HTML, so a change in tag spacing
                    // or wording on the page turns this result false.
                    if (response.Content.Contains(">Turned On<") &&
                       response.Content.Contains("Allow all new devices"))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;

        }


        /// <summary>
        /// Parses the same three access-control tables as DoConnectedDevices and also sets
        /// RestrictMode. Connected rows get Block or Unrestrict from their status cell, the second
        /// table gets no RestrictMode, and the third table gets Block. A single try wraps
        /// everything, so the first malformed row ends all parsing and the partly filled list is
        /// returned. SessionId is refreshed here, and BlockDevice relies on that.
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {
            var deviceDetailsList = new List<DeviceDetails>();

            try
            {
                var request = new RestRequest("/AccessControl.htm", Method.GET);
                request.AddHeader("Authorization", Token);

                IRestResponse response = Client.Execute(request);


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlDocument healthDocument = new HtmlDocument();
                    healthDocument.LoadHtml(response.Content);


                    var urlquery = healthDocument.DocumentNode.Descendants("form")
                                                  .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                                  .Select(input => input.Attributes["action"].Value);

                    SessionId = urlquery.FirstOrDefault();


                    // The same shifted indexing as in DoConnectedDevices: tables 1, 3 and 5 after
                    // skipping the first are the document's third, fifth and seventh tables.
                    var tables = healthDocument.DocumentNode.Descendants("table").Skip(1).ToArray();


                    var devicesHtml = tables[1];
                    var blockedHtml = tables[3];
                    var blockedHtml2 = tables[5];


                    var connectedRows = devicesHtml.Descendants("tr").Select(tr => tr);

                    foreach (HtmlNode row in connectedRows)
                    {
                        if (!row.InnerText.Contains("Device Name"))
                        {
                            var cells = row.Descendants("td").ToArray();


                            var deviceDetails = new DeviceDetails
                            {
                                MacAddress = cells[4].InnerText,
                                DeviceIpAddress = cells[3].InnerText,
                                DeviceName = cells[2].InnerText,
                                Vm2Index = (int)FilteringType.Connected
                            };


                            // The status text sets both flags together; for example, a cell
                            // reading Allowed gives Blocked false and RestrictMode.Unrestrict, and
                            // any other text gives true and Block.
                            deviceDetails.Blocked = !cells[1].InnerText.Contains("Allowed");

                            deviceDetails.RestrictMode = (deviceDetails.Blocked) ? RestrictMode.Block : RestrictMode.Unrestrict;

                            deviceDetailsList.Add(deviceDetails);
                        }

                    }


                    // The second parsed table's rows are listed with Blocked false and tagged
                    // ConnectedAndNotAllowed. MacFilteringAddDevice checks that tag to decide
                    // whether to delete the entry first.
                    var blockedRows = blockedHtml.Descendants("tr").Select(tr => tr);

                    foreach (HtmlNode blocked in blockedRows)
                    {
                        if (!blocked.InnerText.Contains("Device Name"))
                        {
                            var cells = blocked.Descendants("td").ToArray();

                            var deviceDetails = new DeviceDetails
                            {
                                MacAddress = cells[2].InnerText,
                                DeviceName = cells[1].InnerText,
                                Blocked = false,
                                Vm2Index = (int)FilteringType.ConnectedAndNotAllowed
                            };

                            deviceDetailsList.Add(deviceDetails);
                        }

                    }



                    // Rows of the third parsed table are the devices on the block list.
                    // Restrictions and BlockDevice select these through Blocked true.
                    var blockedRows2 = blockedHtml2.Descendants("tr").Select(tr => tr);

                    foreach (HtmlNode blocked in blockedRows2)
                    {
                        if (!blocked.InnerText.Contains("Device Name"))
                        {
                            var cells = blocked.Descendants("td").ToArray();

                            var deviceDetails = new DeviceDetails
                            {
                                MacAddress = cells[2].InnerText,
                                DeviceName = cells[1].InnerText,
                                Blocked = true,
                                RestrictMode = RestrictMode.Block,
                                Vm2Index = (int)FilteringType.Blocked
                            };

                            deviceDetailsList.Add(deviceDetails);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
            }

            return deviceDetailsList;
        }




        /// <summary>
        /// Removes a MAC from the router's allowed list by posting the access-control form with
        /// del_allowmac set. It works only with the SessionId left by an earlier call and does
        /// nothing when that value is null or empty. The new form action in the response replaces
        /// SessionId, so the following post in MacFilteringAddDevice targets the path the router
        /// just issued.
        /// </summary>
        private void MacFilteringDeleteOffLineDevice(DeviceDetails deleteDevice)
        {
            if (string.IsNullOrEmpty(SessionId))
                return;


            var request = new RestRequest("/" + SessionId, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");

            request.AddHeader("Authorization", Token);
            request.AddParameter("acswitch", "acswitch");
            request.AddParameter("acmode", "AllowNew");
            // The device field joins the MAC and the device name with WebUtility.UrlDecode("%01"),
            // the same single control character that MacFilteringRemoveDevice writes as \x01.
            request.AddParameter("device_allow", deleteDevice.MacAddress + WebUtility.UrlDecode("%01") + deleteDevice.DeviceName);

            request.AddParameter("todo", "save");
            request.AddParameter("this_file", "AccessControl.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("cur_dev_flag", "");
            request.AddParameter("edit_dev_info", "");
            request.AddParameter("edit_devmac", "");
            request.AddParameter("allow_or_block", "");
            request.AddParameter("h_acswitch", "enable");
            request.AddParameter("h_acmode", "AllowNew");
            request.AddParameter("block_devmac", "");
            request.AddParameter("allow_devmac", "");
            // The MAC to delete is sent with that separator appended after it. The block-related
            // fields are left empty so the blocked list is not changed.
            request.AddParameter("del_allowmac", deleteDevice.MacAddress + WebUtility.UrlDecode("%01"));
            request.AddParameter("del_blockmac", "");
            request.AddParameter("Text", "");
            request.AddParameter("SID", "");

            IRestResponse response = Client.Execute(request);

            var statuscode = response.StatusCode;

            // If the response has no accesscontrol form, FirstOrDefault gives null and the
            // following SessionId-guarded calls return early. A null response body makes LoadHtml
            // throw, and nothing in this method catches that.
            HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
            healthDocument.LoadHtml(response.Content);

            var urlquery = healthDocument.DocumentNode.Descendants("form")
                                          .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                          .Select(input => input.Attributes["action"].Value);

            SessionId = urlquery.FirstOrDefault();
        }
         
        /// <summary>
        /// Adds a device to the block list by its MAC and name. If the device is currently listed
        /// in the second table, tagged ConnectedAndNotAllowed, it is first deleted from there. The
        /// add form is then posted to the SessionId that MacFilteringFilterList set or the delete
        /// step replaced. MACs are compared case-insensitively through ToUpper.
        /// </summary>
        public void MacFilteringAddDevice(DeviceDetails addDevice)
        {
            // This list call also refreshes SessionId, which the post below depends on. A device
            // whose MacAddress is null makes the ToUpper call throw.
            var deviceDetailsList = MacFilteringFilterList().FindAll(m => m.MacAddress.ToUpper() == addDevice.MacAddress.ToUpper());

            // Only the first matching entry is checked. For example, if a MAC appears in both the
            // first and the second table, the first table's entry is seen first and no delete is
            // done.
            if (deviceDetailsList.Count > 0 && deviceDetailsList.First().Vm2Index == (int)FilteringType.ConnectedAndNotAllowed)
            {
                MacFilteringDeleteOffLineDevice(addDevice);
            }


            // Add on filter page
            if (string.IsNullOrEmpty(SessionId))
                return;


            var request = new RestRequest("/" + SessionId, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");


            request.AddHeader("Authorization", Token);
            request.AddParameter("mac_addr", addDevice.MacAddress);
            request.AddParameter("dev_name", addDevice.DeviceName);
            // The combined field is MAC, separator, name, then the separator again followed by the
            // character 1, built with the same UrlDecode call as the delete form.
            request.AddParameter("add_mac_name_ac", addDevice.MacAddress + WebUtility.UrlDecode("%01") + addDevice.DeviceName + WebUtility.UrlDecode("%011"));



            request.AddParameter("todo", "save");
            // this_file names the add-device page rather than AccessControl.htm, so the post is
            // submitted as the add-device form and redirects back to the access-control page.
            request.AddParameter("this_file", "add_ac_dev.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("SID", "");

            IRestResponse response = Client.Execute(request);

            var statuscode = response.StatusCode;

            HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
            healthDocument.LoadHtml(response.Content);

            var urlquery = healthDocument.DocumentNode.Descendants("form")
                                          .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                          .Select(input => input.Attributes["action"].Value);

            SessionId = urlquery.FirstOrDefault();
        }
        /// <summary>
        /// Blocks a device that already appears in the connected table by posting the
        /// access-control form with that MAC selected and placed in block_devmac. There is no fetch
        /// here, so the post uses whatever SessionId the previous call left and is skipped when it
        /// is empty. The response's form action becomes the new SessionId.
        /// </summary>
        public void MacFilteringAddSelectedDevice(DeviceDetails addDevice)
        {
            // Add on filter page
            if (string.IsNullOrEmpty(SessionId))
                return;


            var request = new RestRequest("/" + SessionId, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");


            request.AddHeader("Authorization", Token);
            request.AddParameter("acswitch", "acswitch");
            request.AddParameter("acmode", "AllowNew");
            // device_sel and block_devmac both carry the MAC, and the allow and delete fields stay
            // empty, so only this one device's status changes.
            request.AddParameter("device_sel", addDevice.MacAddress);

            request.AddParameter("todo", "save");
            request.AddParameter("this_file", "AccessControl.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("cur_dev_flag", "0");
            request.AddParameter("edit_dev_info", "");
            request.AddParameter("edit_devmac", "");
            request.AddParameter("allow_or_block", "");
            request.AddParameter("h_acswitch", "enable");
            request.AddParameter("h_acmode", "AllowNew");
            request.AddParameter("block_devmac", addDevice.MacAddress);
            request.AddParameter("allow_devmac", "");
            request.AddParameter("del_allowmac", "");
            request.AddParameter("del_blockmac", "");
            request.AddParameter("Text", "");
            request.AddParameter("SID", "");

            IRestResponse response = Client.Execute(request);

            var statuscode = response.StatusCode;

            HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
            healthDocument.LoadHtml(response.Content);

            var urlquery = healthDocument.DocumentNode.Descendants("form")
                                          .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                          .Select(input => input.Attributes["action"].Value);

            SessionId = urlquery.FirstOrDefault();
        }
        /// <summary>
        /// Allows a connected device again through the same form as MacFilteringAddSelectedDevice,
        /// with the MAC in allow_devmac instead of block_devmac. Unlike that method, it posts to a
        /// freshly fetched action path rather than to SessionId, then stores the response's action
        /// in SessionId.
        /// </summary>
        public void MacFilteringRemoveSelectedDevice(DeviceDetails removeDevice)
        {

            string session = GetAccessControlSession();

            if (string.IsNullOrEmpty(session))
                return;

            var request = new RestRequest("/" + session, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Authorization", Token);

            request.AddParameter("acswitch", "acswitch");
            request.AddParameter("acmode", "AllowNew");
            request.AddParameter("device_sel", removeDevice.MacAddress);
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", "AccessControl.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("cur_dev_flag", "0");
            request.AddParameter("edit_dev_info", "");
            request.AddParameter("edit_devmac", "");
            request.AddParameter("allow_or_block", "");
            request.AddParameter("h_acswitch", "enable");
            request.AddParameter("h_acmode", "AllowNew");
            request.AddParameter("block_devmac", "");
            request.AddParameter("allow_devmac", removeDevice.MacAddress);
            request.AddParameter("del_allowmac", "");
            request.AddParameter("del_blockmac", "");
            request.AddParameter("Text", "");
            request.AddParameter("SID", "");


            IRestResponse response = Client.Execute(request);

            var statuscode = response.StatusCode;

            HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
            healthDocument.LoadHtml(response.Content);

            var urlquery = healthDocument.DocumentNode.Descendants("form")
                                          .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                          .Select(input => input.Attributes["action"].Value);

            SessionId = urlquery.FirstOrDefault();
        }

        /// <summary>
        /// Takes a device off the router's block list by deleting its blocked entry (del_blockmac)
        /// rather than toggling a connected device. It fetches a fresh action path, loads the
        /// helper page, then posts with a browser-like set of headers. The response's form action
        /// replaces SessionId, as in the other post methods.
        /// </summary>
        public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            string session = GetAccessControlSession();

            if (string.IsNullOrEmpty(session))
                return;

            // The helper page is requested after the action path is read and before the post. The
            // order is fixed here, and GetAccessControlH's response is not checked.
            GetAccessControlH();

            var request = new RestRequest("/" + session, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            // Referer and Origin are built from the router IP to match the page a browser would
            // have submitted from. The Content-Type here omits the charset that the other posts
            // send.
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/AccessControl.htm&todo=cfg_init");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);

            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");


            request.AddParameter("acswitch", "acswitch");
            request.AddParameter("acmode", "AllowNew");

            
            // The MAC and name are joined with the \x01 control character. Passing cur_dev_flag as
            // an int is the same value that other methods send as the string 0, because form
            // parameters are sent as text.
            request.AddParameter("device_block", removeDevice.MacAddress + "\x01" + removeDevice.DeviceName);
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", "AccessControl.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("cur_dev_flag", 0);
            request.AddParameter("edit_dev_info", "");
            request.AddParameter("edit_devmac", "");



            request.AddParameter("allow_or_block", "");
            request.AddParameter("h_acswitch", "enable");
            request.AddParameter("h_acmode", "AllowNew");
            request.AddParameter("block_devmac", "");
            request.AddParameter("allow_devmac", "");

            request.AddParameter("del_allowmac", "");
            // The MAC followed by the \x01 separator selects the entry on the blocked list to
            // delete. The allowed-list delete field stays empty.
            request.AddParameter("del_blockmac", removeDevice.MacAddress + "\x01");
            request.AddParameter("Text", "");
            request.AddParameter("SID", "");

            IRestResponse response = Client.Execute(request);

            var statuscode = response.StatusCode;

            HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
            healthDocument.LoadHtml(response.Content);

            var urlquery = healthDocument.DocumentNode.Descendants("form")
                                          .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                                          .Select(input => input.Attributes["action"].Value);

            SessionId = urlquery.FirstOrDefault();
        }
        #endregion



        /// <summary>
        /// Both status entry points share GetOnlineStatus, so they give the same answer for the
        /// same page state.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }
        /// <summary>
        /// Reports Offline in one case only: the status page loads with 200 and contains the exact
        /// script assignment of a zero WAN time. Any other status code, a page without that text,
        /// or any exception reports Online. A 401 triggers one full Login and one retry of the same
        /// request.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            // Check if everything is ok
            try
            {
                var request = new RestRequest("/RST_status.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Login rebuilds Token, but the request object already carries the old
                    // Authorization header, so the retry sends the header that was set before
                    // Login ran. The retry can still succeed through the session cookie that
                    // DoLogin stores.
                    Login();
                    response = Client.Execute(request);
                }

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // An exact substring test; for example, wan_status="00:00:00" gives Offline,
                    // while wan_status="00:00:01" or a page without that assignment gives Online.
                    if (response.Content.Contains("var wan_status=\"00:00:00\""))
                    {
                        return RouterStatus.Offline;
                    }
                    else
                    {
                        return RouterStatus.Online;
                    }
                }
                else
                {
                    return RouterStatus.Online;
                }
            }
            catch (Exception ex)
            {
            }
            return RouterStatus.Online;
        }
        /// <summary>
        /// Reads the hardware and firmware versions from the first table on the status page whose
        /// text mentions Hardware Version, and stores them in AppData. When no such table exists,
        /// displayTable is null and the loop throws, and the catch leaves the AppData fields
        /// unchanged. A non-200 response also leaves them unchanged.
        /// </summary>
        public void RouterVersionInfo()
        {
            try
            {
                var request = new RestRequest("/RST_status.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
                    healthDocument.LoadHtml(response.Content);

                    var tables = healthDocument.DocumentNode.Descendants("table").ToArray();



                    // The first table in document order that mentions the label is taken. If an
                    // outer table wraps the real one, its rows are searched as well, and the last
                    // matching row wins.
                    var displayTable = healthDocument.DocumentNode.Descendants("table")
                                                                .ToArray()
                                                                .Where(m => m.InnerText.Contains("Hardware Version"))
                                                                .FirstOrDefault();

                    foreach (HtmlNode node in displayTable.Descendants("TR"))
                    {
                        if (node.InnerText.Contains("Hardware Version"))
                        {
                            // Newlines, tabs and the label text are removed, then the rest is
                            // trimmed. For example, "\n\tHardware Version\n\tX1 \n" gives X1.
                            // Spaces inside the value are kept, and carriage returns are removed
                            // only by the final Trim when they sit at either end.
                            var hv = node.InnerText.Replace("\n", "").Replace("\t", "").Replace("Hardware Version", "").Trim();
                            AppData.RouterDetails.HwVersion = hv;
                            // Model is the fixed brand prefix followed by the hardware string, so
                            // an empty hardware cell still leaves the prefix and its trailing
                            // space.
                            AppData.RouterDetails.Model = "Netgear " + hv;
                        }

                        if (node.InnerText.Contains("Firmware Version"))
                        {
                            // Same stripping as the hardware row; a row whose text contains both
                            // labels would set both fields from the same text.
                            var fv = node.InnerText.Replace("\n", "").Replace("\t", "").Replace("Firmware Version", "").Trim();
                            AppData.RouterDetails.FwVersion = fv;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Collects up to four networks: primary 2.4 and 5 GHz, then guest 2.4 and 5 GHz. Each half
        /// tries its main page first and the alternative page only when no entry from the main page
        /// has an SSID. Entries without an SSID are dropped at the end, so a band whose input field
        /// is missing disappears from the result.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworks = GetWirelessNetworksPrimary();

            if( wirelessNetworks.FindAll(m => m.Ssid != null).Count == 0)
            {
                // The fallback entries are appended rather than swapped in, so the main page's
                // SSID-less entries stay in the list until the final filter removes them.
                wirelessNetworks.AddRange(GetWirelessNetworksPrimaryR6700R2());
            }


            var guestWirelessNetworks = GetWirelessNetworksGuest();

            if (guestWirelessNetworks.FindAll(m => m.Ssid != null).Count == 0)
            {
                // For guest networks the fallback list replaces the first one outright. That is
                // equivalent here, because the first list holds no SSIDs.
                guestWirelessNetworks = GetWirelessNetworksGuest_R6700R2();
            }


            wirelessNetworks.AddRange(guestWirelessNetworks);


            // For example, primary returning two named networks and guest returning two SSID-less
            // entries, with its fallback also empty, gives a result of two networks.
            return wirelessNetworks.FindAll(m => m.Ssid != null);

        }

        /// <summary>
        /// Reads both primary bands from one settings page by looking up hidden and visible input
        /// fields by name; the _an suffix marks the 5 GHz field in each pair. A non-200 response
        /// gives an empty list. An input that exists but has no value attribute makes the .Value
        /// access throw, and the catch then returns the list built so far, which is empty at that
        /// point.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworksPrimary()
        {
            var wirelessNetworkList = new List<WirelessNetwork>();


            try
            {
                var request = new RestRequest("/WLG_wireless_2.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
                    healthDocument.LoadHtml(response.Content);


                    // Each FirstOrDefault gives null when no input has that name, so a missing
                    // field becomes a null property instead of an error.
                    var enabled24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input => input.GetAttributeValue("name", "") == "h_enable_ap")
                                                  .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var enabled5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input2 => input2.GetAttributeValue("name", "") == "h_enable_ap_an")
                                                  .Select(input2 => input2.Attributes["value"].Value).FirstOrDefault();

                    var broadcast24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input3 => input3.GetAttributeValue("name", "") == "h_ssid_bc")
                                                  .Select(input3 => input3.Attributes["value"].Value).FirstOrDefault();

                    var broadcast5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input4 => input4.GetAttributeValue("name", "") == "h_ssid_bc_an")
                                                  .Select(input4 => input4.Attributes["value"].Value).FirstOrDefault();

                    var ssid24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input5 => input5.GetAttributeValue("name", "") == "ssid")
                                                  .Select(input5 => input5.Attributes["value"].Value).FirstOrDefault()
                                                  ;
                    // SSIDs in value attributes are HTML-encoded, so for example &amp; becomes &.
                    // A null from a missing field stays null, which the caller's Ssid filter
                    // relies on.
                    ssid24 = WebUtility.HtmlDecode(ssid24);


                    var ssid5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input6 => input6.GetAttributeValue("name", "") == "ssid_an")
                                                  .Select(input6 => input6.Attributes["value"].Value).FirstOrDefault();
                    ssid5 = WebUtility.HtmlDecode(ssid5);


                    var security24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input7 => input7.GetAttributeValue("name", "") == "h_security_type")
                                                  .Select(input7 => input7.Attributes["value"].Value).FirstOrDefault();


                    var security5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input8 => input8.GetAttributeValue("name", "") == "h_security_type_an")
                                                  .Select(input8 => input8.Attributes["value"].Value).FirstOrDefault();

                    var passphrase24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input9 => input9.GetAttributeValue("name", "") == "passphrase")
                                                  .Select(input9 => input9.Attributes["value"].Value).FirstOrDefault();

                    var passphrase5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input10 => input10.GetAttributeValue("name", "") == "passphrase_an")
                                                  .Select(input10 => input10.Attributes["value"].Value).FirstOrDefault();

                    // Enabled and SsidBroadcast are true only for the exact text enable; any other
                    // value, or a missing field, gives false. Security and Passphrase are copied
                    // as raw attribute text.
                    var wa2 = new WirelessNetwork
                    {
                        Enabled = (enabled24 == "enable"),
                        Name = "Primary 2.4GHz",
                        Passphrase = passphrase24,
                        Security = security24,
                        Ssid = ssid24,
                        SsidBroadcast = (broadcast24 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Primary

                    };

                    wirelessNetworkList.Add(wa2);


                    var wa5 = new WirelessNetwork
                    {
                        Enabled = (enabled5 == "enable"),
                        Name = "Primary 5GHz",
                        Passphrase = passphrase5,
                        Security = security5,
                        Ssid = ssid5,
                        SsidBroadcast = (broadcast5 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Primary

                    };
                    wirelessNetworkList.Add(wa5);


                    return wirelessNetworkList;
                }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworkList;
        }

        /// <summary>
        /// Same field names and mapping as GetWirelessNetworksPrimary, read from the dual-band
        /// page. GetWirelessNetworks calls it only when the main page yields no SSID.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworksPrimaryR6700R2()
        {
            var wirelessNetworkList = new List<WirelessNetwork>();


            try
            {
                var request = new RestRequest("/WLG_dualband_idx.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
                    healthDocument.LoadHtml(response.Content);


                    var enabled24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input => input.GetAttributeValue("name", "") == "h_enable_ap")
                                                  .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var enabled5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input2 => input2.GetAttributeValue("name", "") == "h_enable_ap_an")
                                                  .Select(input2 => input2.Attributes["value"].Value).FirstOrDefault();

                    var broadcast24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input3 => input3.GetAttributeValue("name", "") == "h_ssid_bc")
                                                  .Select(input3 => input3.Attributes["value"].Value).FirstOrDefault();

                    var broadcast5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input4 => input4.GetAttributeValue("name", "") == "h_ssid_bc_an")
                                                  .Select(input4 => input4.Attributes["value"].Value).FirstOrDefault();

                    var ssid24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input5 => input5.GetAttributeValue("name", "") == "ssid")
                                                  .Select(input5 => input5.Attributes["value"].Value).FirstOrDefault()
                                                  ;
                    ssid24 = WebUtility.HtmlDecode(ssid24);


                    var ssid5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input6 => input6.GetAttributeValue("name", "") == "ssid_an")
                                                  .Select(input6 => input6.Attributes["value"].Value).FirstOrDefault();
                    ssid5 = WebUtility.HtmlDecode(ssid5);


                    var security24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input7 => input7.GetAttributeValue("name", "") == "h_security_type")
                                                  .Select(input7 => input7.Attributes["value"].Value).FirstOrDefault();


                    var security5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input8 => input8.GetAttributeValue("name", "") == "h_security_type_an")
                                                  .Select(input8 => input8.Attributes["value"].Value).FirstOrDefault();

                    var passphrase24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input9 => input9.GetAttributeValue("name", "") == "passphrase")
                                                  .Select(input9 => input9.Attributes["value"].Value).FirstOrDefault();

                    var passphrase5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input10 => input10.GetAttributeValue("name", "") == "passphrase_an")
                                                  .Select(input10 => input10.Attributes["value"].Value).FirstOrDefault();

                    var wa2 = new WirelessNetwork
                    {
                        Enabled = (enabled24 == "enable"),
                        Name = "Primary 2.4GHz",
                        Passphrase = passphrase24,
                        Security = security24,
                        Ssid = ssid24,
                        SsidBroadcast = (broadcast24 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Primary

                    };

                    wirelessNetworkList.Add(wa2);


                    var wa5 = new WirelessNetwork
                    {
                        Enabled = (enabled5 == "enable"),
                        Name = "Primary 5GHz",
                        Passphrase = passphrase5,
                        Security = security5,
                        Ssid = ssid5,
                        SsidBroadcast = (broadcast5 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Primary

                    };
                    wirelessNetworkList.Add(wa5);


                    return wirelessNetworkList;
                }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworkList;
        }


        /// <summary>
        /// Guest counterpart of the primary reader, using the same input names on the guest page.
        /// The entries are named Guest and typed WirelessNetworkType.Guest.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworksGuest()
        {
            var wirelessNetworkList = new List<WirelessNetwork>();


            try
            {
                var request = new RestRequest("/WLG_wireless_2_guest.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
                    healthDocument.LoadHtml(response.Content);


                    var enabled24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input => input.GetAttributeValue("name", "") == "h_enable_ap")
                                                  .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var enabled5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input2 => input2.GetAttributeValue("name", "") == "h_enable_ap_an")
                                                  .Select(input2 => input2.Attributes["value"].Value).FirstOrDefault();

                    var broadcast24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input3 => input3.GetAttributeValue("name", "") == "h_ssid_bc")
                                                  .Select(input3 => input3.Attributes["value"].Value).FirstOrDefault();

                    var broadcast5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input4 => input4.GetAttributeValue("name", "") == "h_ssid_bc_an")
                                                  .Select(input4 => input4.Attributes["value"].Value).FirstOrDefault();

                    // Guest SSIDs are taken exactly as they appear in the value attribute, without
                    // the HtmlDecode applied to primary SSIDs, so an encoded character such as
                    // &amp; is returned in its encoded form.
                    var ssid24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input5 => input5.GetAttributeValue("name", "") == "ssid")
                                                  .Select(input5 => input5.Attributes["value"].Value).FirstOrDefault();

                    var ssid5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input6 => input6.GetAttributeValue("name", "") == "ssid_an")
                                                  .Select(input6 => input6.Attributes["value"].Value).FirstOrDefault();

                    var security24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input7 => input7.GetAttributeValue("name", "") == "h_security_type")
                                                  .Select(input7 => input7.Attributes["value"].Value).FirstOrDefault();

                    var security5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input8 => input8.GetAttributeValue("name", "") == "h_security_type_an")
                                                  .Select(input8 => input8.Attributes["value"].Value).FirstOrDefault();

                    var passphrase24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input9 => input9.GetAttributeValue("name", "") == "passphrase")
                                                  .Select(input9 => input9.Attributes["value"].Value).FirstOrDefault();

                    var passphrase5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input10 => input10.GetAttributeValue("name", "") == "passphrase_an")
                                                  .Select(input10 => input10.Attributes["value"].Value).FirstOrDefault();



                    var wa2 = new WirelessNetwork
                    {
                        Enabled = (enabled24 == "enable"),
                        Name = "Guest 2.4GHz",
                        Passphrase = passphrase24,
                        Security = security24,
                        Ssid = ssid24,
                        SsidBroadcast = (broadcast24 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Guest

                    };

                    wirelessNetworkList.Add(wa2);


                    var wa5 = new WirelessNetwork
                    {
                        Enabled = (enabled5 == "enable"),
                        Name = "Guest 5GHz",
                        Passphrase = passphrase5,
                        Security = security5,
                        Ssid = ssid5,
                        SsidBroadcast = (broadcast5 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Guest

                    };
                    wirelessNetworkList.Add(wa5);





                    return wirelessNetworkList;
                }
            }
            catch (Exception ex)
            {
            }
            return wirelessNetworkList;
        }

        /// <summary>
        /// Dual-band guest page read with the guest field mapping. GetWirelessNetworks uses its
        /// result in place of the main guest list when that list has no SSIDs.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworksGuest_R6700R2()
        {
            var wirelessNetworkList = new List<WirelessNetwork>();


            try
            {
                var request = new RestRequest("/WLG_dualband_guest_idx.htm&todo=cfg_init", Method.GET);
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlAgilityPack.HtmlDocument healthDocument = new HtmlAgilityPack.HtmlDocument();
                    healthDocument.LoadHtml(response.Content);


                    var enabled24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input => input.GetAttributeValue("name", "") == "h_enable_ap")
                                                  .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var enabled5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input2 => input2.GetAttributeValue("name", "") == "h_enable_ap_an")
                                                  .Select(input2 => input2.Attributes["value"].Value).FirstOrDefault();

                    var broadcast24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input3 => input3.GetAttributeValue("name", "") == "h_ssid_bc")
                                                  .Select(input3 => input3.Attributes["value"].Value).FirstOrDefault();

                    var broadcast5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input4 => input4.GetAttributeValue("name", "") == "h_ssid_bc_an")
                                                  .Select(input4 => input4.Attributes["value"].Value).FirstOrDefault();

                    var ssid24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input5 => input5.GetAttributeValue("name", "") == "ssid")
                                                  .Select(input5 => input5.Attributes["value"].Value).FirstOrDefault();

                    var ssid5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input6 => input6.GetAttributeValue("name", "") == "ssid_an")
                                                  .Select(input6 => input6.Attributes["value"].Value).FirstOrDefault();

                    var security24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input7 => input7.GetAttributeValue("name", "") == "h_security_type")
                                                  .Select(input7 => input7.Attributes["value"].Value).FirstOrDefault();

                    var security5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input8 => input8.GetAttributeValue("name", "") == "h_security_type_an")
                                                  .Select(input8 => input8.Attributes["value"].Value).FirstOrDefault();

                    var passphrase24 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input9 => input9.GetAttributeValue("name", "") == "passphrase")
                                                  .Select(input9 => input9.Attributes["value"].Value).FirstOrDefault();

                    var passphrase5 = healthDocument.DocumentNode.Descendants("input")
                                                  .Where(input10 => input10.GetAttributeValue("name", "") == "passphrase_an")
                                                  .Select(input10 => input10.Attributes["value"].Value).FirstOrDefault();



                    var wa2 = new WirelessNetwork
                    {
                        Enabled = (enabled24 == "enable"),
                        Name = "Guest 2.4GHz",
                        Passphrase = passphrase24,
                        Security = security24,
                        Ssid = ssid24,
                        SsidBroadcast = (broadcast24 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Guest

                    };

                    wirelessNetworkList.Add(wa2);


                    var wa5 = new WirelessNetwork
                    {
                        Enabled = (enabled5 == "enable"),
                        Name = "Guest 5GHz",
                        Passphrase = passphrase5,
                        Security = security5,
                        Ssid = ssid5,
                        SsidBroadcast = (broadcast5 == "enable"),
                        WirelessNetworkType = WirelessNetworkType.Guest

                    };
                    wirelessNetworkList.Add(wa5);





                    return wirelessNetworkList;
                }
            }
            catch (Exception ex)
            {
            }
            return wirelessNetworkList;
        }


        /// <summary>
        /// Returns the entries flagged Blocked: connected devices whose status cell lacks the word
        /// Allowed, plus every row of the blocked table. As a side effect, SessionId is refreshed
        /// through MacFilteringFilterList.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var restrictions = MacFilteringFilterList().FindAll(m => m.Blocked);



            return restrictions;
        }
        /// <summary>
        /// Only records the flag in AppData; no request is sent to the router.
        /// </summary>
        public void BlockAll(bool blockAll)
        {
            AppData.BlockAllStatus = blockAll;
        }

        /// <summary>
        /// Chooses which of the four form posts to send from the freshly read filter list. Blocking
        /// is skipped when the device is already in the blocked list, and unblocking is skipped
        /// when it is not. Devices found in the connected table use the select-based posts; all
        /// others use the add and delete posts. The filter list read at the start also sets
        /// SessionId for the posts that depend on it.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var restrictions = MacFilteringFilterList();

            List<DeviceDetails> blocked = new List<DeviceDetails>();

            try
            {
                blocked =  restrictions.Where(m => m.Blocked).ToList();
            }
            catch (Exception ex)
            {
            }

            if (block)
            {
                // List.Contains compares with DeviceDetails.Equals against objects that were just
                // parsed from the page, so whether this early return happens depends on how that
                // type defines equality.
                if (blocked.Contains(blockDevice))
                    return;

                // If it's a connected device then add a selected one. Else add in whole.
                if (restrictions.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper() && m.Vm2Index == (int)FilteringType.Connected))
                {
                    MacFilteringAddSelectedDevice(blockDevice);
                }
                else
                {
                    // A device not shown as connected, for example one known only from AppData, is
                    // added by MAC and name through the add-device form.
                    MacFilteringAddDevice(blockDevice);
                }
            }
            else
            {
                if (!blocked.Contains(blockDevice))
                    return;

                // The same connected-table test as the blocking branch. A connected device is
                // switched back to allowed, and any other device is removed from the block list.
                if (restrictions.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper() && m.Vm2Index == (int)FilteringType.Connected))
                {
                    MacFilteringRemoveSelectedDevice(blockDevice);
                }
                else
                {
                    MacFilteringRemoveDevice(blockDevice);
                }
            }
        }
        /// <summary>
        /// Group blocking, factory reset and the disable switch do nothing for this router.
        /// </summary>
        public void BlockGroup(DeviceGroups blockGroup, bool block)
        {

        }
        public void FactoryReset()
        {

        }
        public void DisableApp(bool disableApp)
        {
        }
        /// <summary>
        /// Fixed instructions shown to the user. No call to the router is made, and the text does
        /// not depend on AppData.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. " +
                    "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        /// <summary>
        /// Fixed prompt telling the user which password to enter, for use when InitialLogin reports
        /// that a username and password are needed.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter your Router Modem SETTINGS password and press Return " +
                    "\nThe Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. If you have changed the Settings password use your new password." +
                    "\nNOTE: This is NOT the WiFi Password!";
        }

        /// <summary>
        /// Reboot, DHCP, address reservation and firewall requests report false or an empty list
        /// without contacting the router.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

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
        /// Schedule members report false or an empty list; nothing is stored, so SchedulesGet never
        /// returns a schedule created through ScheduleCreate.
        /// </summary>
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
        /// The service blacklist members throw NotSupportedException rather than returning a value,
        /// so callers have to catch it or avoid calling them for this router.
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

        /// <summary>
        /// Event log, guest WiFi, schedule application and both Restrict overloads return empty,
        /// false or nothing without a request.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }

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


        /// <summary>
        /// The prioritisation members and IsScheduleActive always report false.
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

        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }

        /// <summary>
        /// Block-all status, removing all restrictions and bitrate snapshots throw
        /// NotSupportedException. BlockAll itself only records the flag in AppData.
        /// </summary>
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
        /// Device removal reports false without contacting the router.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
        #endregion
    }
}
