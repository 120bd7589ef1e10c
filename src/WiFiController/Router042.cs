/*
 * Controls a router through its web administration pages over HTTP, reading and changing which
 * devices are blocked with one cookie-keeping RestClient built during construction. Login first
 * fetches two pages so the router sets a session cookie, copies the session id from that cookie
 * into Token, then posts the admin password and checks a status page. Reads of connected devices,
 * the MAC blacklist, version info and wireless networks fetch a page and scan its embedded script
 * line by line, taking the text between the first pair of double quotes on fixed lines after a
 * marker line. BlockDevice reads the current blacklist before adding or deleting an entry. Many
 * interface members return fixed values without contacting the router.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    /// <summary>
    /// Per-router state lives here: the HTTP client with its cookies, the session token, and the
    /// shared AppData whose RouterDetails supply the address and password and receive the detected
    /// model and versions.
    /// </summary>
    public class Router042 : IControllerInterface
    {
        private string SessionTimestamp { get; set; } = "123412341234";
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// AppData must be assigned before Init runs, because Init reads RouterDetails.IpAddress to
        /// build the client's base URL and writes the blocking settings into the same
        /// RouterDetails.
        /// </summary>
        public Router042(AppData appData)
        {
            AppData = appData;
            Init();
        }
        
        public AppData AppData { get; set; }
		/// <summary>
		/// Holds the session id captured by UpdateToken and is sent back by Logout; it is only
		/// overwritten when a non-empty session id is found, so a failed capture leaves the
		/// previous value.
		/// </summary>
		public string Token { get; set; }

        public int MacFilterFirstEmptySlot { get; set; }

        public RestClient Client { get; set; }

        private void Init()
        {
            //blocking mode
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;

            // allow blocking per device
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            //Router Access Info
            string url = string.Format("http://{0}", AppData.RouterDetails.IpAddress);
            // The CookieContainer makes cookies set by the router on one request go out on every
            // later request through this client; DoLogin and UpdateToken rely on it to carry the
            // session.
            Client = new RestClient(url) { CookieContainer = new CookieContainer() };
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        public InitialLoginResult InitialLogin()
        {
            // The posted username is fixed in DoLogin, so only RouterDetails.AdminPassword comes
            // from the user.
            return InitialLoginResult.RequireUsernamePassword;
        }

        public LoginResult Login()
        {
            // Any failure, whether no session cookie was found or the status page did not return
            // OK, is reported as a credential mismatch.
            if (DoLogin())
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        private bool DoLogin()
        {
            //set initial headers
            var initialRestRequest = new RestRequest("/", Method.GET);
            // The responses of these two GET requests are discarded; they are made so the router
            // sets the session cookie in the client's container before UpdateToken reads it.
            Client.Execute(initialRestRequest);

            //add headers
            var anotherRestRequest = new RestRequest("/cgi-bin/webproc", Method.GET);
            Client.Execute(anotherRestRequest);

            //update Router token from cookie
            var sessionId = UpdateToken();
            // Without a session id the credentials are never posted and login stops here.
            if (string.IsNullOrEmpty(sessionId))
                return false;

            //parameters
            var restRequest = new RestRequest("/cgi-bin/webproc", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            restRequest.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/cgi-bin/webproc");
            restRequest.AddParameter("getpage", "html/index.html");
            restRequest.AddParameter("errorpage", "html/main.html");
            restRequest.AddParameter("var:menu", "setup");
            restRequest.AddParameter("var:page", "wizard");
            restRequest.AddParameter("obj-action", "auth");
            restRequest.AddParameter(":username", "admin");
            restRequest.AddParameter(":password", AppData.RouterDetails.AdminPassword);
            restRequest.AddParameter(":action", "login");
            restRequest.AddParameter(":sessionid", sessionId);

            // The login response itself is not inspected; success is judged by the status page
            // request that follows.
            Client.Execute(restRequest);

            // call router status page to confirm if success
            var requestStatus = new RestRequest("/cgi-bin/webproc?getpage=html/index.html" +
                "&errorpage=html/main.html&var:language=en_us&var:menu=setup&var:page=wizard", Method.GET);
            var responseStatus = Client.Execute(requestStatus);
            // Only the HTTP status code is checked, so any OK response counts as a successful
            // login whatever its content.
            if (responseStatus.StatusCode == HttpStatusCode.OK)
                return true;

            return false;
        }

        /// <summary>
        /// Asks the container for the cookie header it would send to webproc, splits it on
        /// semicolons and uses the first part containing sessionid. Example: "lang=en;
        /// sessionid=abc" splits into "lang=en" and " sessionid=abc", and the second yields "abc"
        /// after removing the prefix and trimming. If that first matching part is empty, it returns
        /// empty without looking at later parts.
        /// </summary>
        private string UpdateToken()
        {
            var cookies = Client.CookieContainer.GetCookieHeader(new Uri($"http://{AppData.RouterDetails.IpAddress}/cgi-bin/webproc"));
            var routerStatusCookie = cookies.Split(';');
            foreach (var status in routerStatusCookie)
            {
                if (status.Contains("sessionid"))
                {
                    var session = status.Replace("sessionid=", "").Trim();
                    if (!string.IsNullOrEmpty(session))
                    {
                        Token = session;
                        return session;
                    }
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Posts a logout action carrying the stored Token; the response is ignored and the
        /// client's cookies are kept.
        /// </summary>
        public void Logout()
        {
            var restRequest = new RestRequest("/cgi-bin/webproc", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddParameter("getpage", "html/main.html");
            restRequest.AddParameter(":sessionid", Token);

            restRequest.AddParameter("obj-action", "auth");
            restRequest.AddParameter(":action", "logout");

            Client.Execute(restRequest);
        }



        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
            
        }

        public void SyncSetupWizardComplete()
        {
            // Adds newly connected devices to AppData first, then reads the router's blacklist;
            // the returned blacklist is discarded here.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // Only refreshes model, hardware and firmware version in RouterDetails.
            RouterVersionInfo();
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = ConnectedDevices();
            // Merges the DHCP client list just read from the router into AppData's known devices
            // and returns the list AppData produces.
            var devices = AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
            return devices;
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Both mode getters return Allow and the mode setter does nothing, so wireless MAC
            // filtering is never reconfigured; blocking goes through the router's blacklist via
            // BlockDevice instead.
            return WirelessMacFilteringMode.Allow;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            return;
        }

        /// <summary>
        /// The public wireless filtering add and remove calls do nothing; the private
        /// MacFilteringAddDevice and MacFilteringRemoveDevice are reached only through BlockDevice.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            return;
        }

        /// <summary>
        /// Creates a blacklist object on the router holding the device's name and raw MAC with the
        /// schedule set to Always, and also sends var:CacheLastData, a base64 string of
        /// pipe-separated name=value pairs built below.
        /// </summary>
        private void MacFilteringAddDevice(DeviceDetails addDevice, List<DeviceDetails> blockedDevices)
        {
            var restRequest = new RestRequest("/cgi-bin/webproc", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddParameter("add-obj", "InternetGatewayDevice.X_TWSZ-COM_MAC_Filter.BlackList.");
            restRequest.AddParameter(":Description", @addDevice.DeviceName);
            restRequest.AddParameter(":MACAddress", addDevice.MacAddress);
            restRequest.AddParameter(":ScheduleMode", "Select");
            restRequest.AddParameter(":SchedulePath", "Always");
            restRequest.AddParameter("obj-action", "add-set");
            restRequest.AddParameter("var:menu", "advanced");
            restRequest.AddParameter("var:page", "parentalctrl");
            restRequest.AddParameter("var:subpage", "block_macaddress");
            restRequest.AddParameter("var:errorpage", "block_macaddress");
            // The getpage values here are passed already percent-encoded, unlike the plain paths
            // used in DoLogin.
            restRequest.AddParameter("getpage", "html%2Findex.html");
            restRequest.AddParameter("errorpage", "html%2Findex.html");
            restRequest.AddParameter("var:url_belong", 0);

            //build data
            string cacheLastData = "SELECT_Schedules=Always|mac_black_radio=true|mac_white_radio=false|";
            // Adds one rule_indexN=false pair per existing blacklist entry; with 2 blocked devices
            // it appends rule_index0=false|rule_index1=false|.
            for(var i = 0; i < blockedDevices.Count; i++)
            {
                cacheLastData += "rule_index" + @i + "=false|";
            }
            cacheLastData += "|INPUT_UserName=" + addDevice.DeviceName;

            //add controller device as last one on the list
            var controllerDevice = AppData.AllKnownDevices.FindAll(m => m.ControllerDevice).FirstOrDefault();
            cacheLastData += "|RADIO_CurrentPcAddress=false|INPUT_CurrentPcAddress=" + WebUtility.UrlEncode(controllerDevice.MacAddress);

            // MAC addresses inside the cached data are URL-encoded, so each colon becomes %3A,
            // while the :MACAddress field above carries the raw value.
            cacheLastData += "|RADIO_OtherMacAddress=true|INPUT_OtherMacAddress=" + WebUtility.UrlEncode(addDevice.MacAddress);
            cacheLastData += "|RADIO_SelectSchedule=true|RADIO_ManualSchedule=false|AllWeek=false|SelectDay=true|sunday=false|monday=false" +
                "|tuesday=false|wednesday=false|thursday=false|friday=false|saturday=false|EnableAllTimes=false|startTimeH=|startTimeM=|endTimeH=|endTimeM=7";

            // The finished string is UTF-8 encoded and then base64 encoded before being attached.
            var cachedData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(cacheLastData));
            restRequest.AddParameter("var:CacheLastData", cachedData);

            Client.Execute(restRequest);
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            return;
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            return;
        }

        /// <summary>
        /// Deletes the blacklist object whose instance number is Vm2Index; BlockDevice fills
        /// Vm2Index from a freshly read blacklist first. Example: Vm2Index 3 gives del-obj
        /// InternetGatewayDevice.X_TWSZ-COM_MAC_Filter.BlackList.3. with a trailing dot.
        /// </summary>
        private void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            var restRequest = new RestRequest("/cgi-bin/webproc", Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddParameter("del-obj", "InternetGatewayDevice.X_TWSZ-COM_MAC_Filter.BlackList." + removeDevice.Vm2Index + ".");
            restRequest.AddParameter("obj-action", "del");
            restRequest.AddParameter("var:menu", "advanced");
            restRequest.AddParameter("var:page=parent_control", "parent_control");
            restRequest.AddParameter("var:subpage", "block_macaddress");
            restRequest.AddParameter("var:errorpage", "block_macaddress");
            restRequest.AddParameter("getpage", "html%2Findex.html");
            restRequest.AddParameter("errorpage", "html%2Findex.html");

            Client.Execute(restRequest);
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
            return;
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getWifiMacFilteringFilterList();
        }

        /// <summary>
        /// Scans the block page line by line; each entry starts at the G_MacBlackList reset marker,
        /// the next line holds the object path and the line after holds the MAC between its first
        /// quotes.
        /// </summary>
        private List<DeviceDetails> getWifiMacFilteringFilterList()
        {
            var restRequest = new RestRequest("/cgi-bin/webproc?getpage=html/index.html&var:menu=advanced&var:page=parent_control&var:subpage=block_macaddress", Method.GET);
            var response = Client.Execute(restRequest);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var macFilterDevices = new List<DeviceDetails>();
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("G_MacBlackList[G_BlackListNum] = [];"))
                        {
                            var device = new DeviceDetails();
                            line = reader.ReadLine();
                            // Strips the object path prefix, dots, tabs, the //index comment,
                            // semicolons, the assignment and quotes in that order. Example:
                            // G_MacBlackList[G_BlackListNum][0] =
                            // "InternetGatewayDevice.X_TWSZ-COM_MAC_Filter.BlackList.3."; //index
                            // reduces to " 3 " and trims to "3".
                            var vm2Index = line.Replace("InternetGatewayDevice.X_TWSZ-COM_MAC_Filter.BlackList.", "").Replace(".", "").Replace("\t", "")
                                .Replace("\n", "").Replace("//index", "").Replace(";", "").Replace("G_MacBlackList[G_BlackListNum][0] =", "")
                                .Replace("\"", "").Trim();
                            // Int32.Parse throws a FormatException if anything other than digits
                            // remains, so the line must match that layout exactly.
                            device.Vm2Index = Int32.Parse(vm2Index);

                            line = reader.ReadLine();
                            string macAddress = line.Split('"')[1];
                            device.MacAddress = macAddress;

                            // Every listed entry is marked blocked; only Vm2Index and MacAddress
                            // are read from the page, no name.
                            device.Blocked = true;
                            device.RestrictMode = RestrictMode.Block;
                            macFilterDevices.Add(device);
                        }
                    }
                }
                return macFilterDevices;
            }
            // A non-OK response yields an empty list, the same result as a router with no
            // blacklist entries.
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Spaces become hyphens first, then Aggregate removes each listed character in turn.
        /// Example: "Kid's PC (2)" becomes "Kid's-PC-(2)" and then "Kids-PC-2"; hyphens and
        /// underscores are kept.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            //Replace spaces
            deviceName = deviceName.Replace(" ", "-");

            //Remove not allowed characters  '"~!@#$%^&*()=+[]{|;:,.<>/?
            var deviceNameFormatted = new List<string>(new[]{"'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+",
                "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?"})
                .Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
            deviceName = deviceNameFormatted;

            return deviceName;
        }
        
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }
        
        /// <summary>
        /// Reads the DHCP clients page; each LanHosts[m] = []; marker is followed by three lines
        /// taken in order as name, MAC and IP, each the text between the first pair of double
        /// quotes. Each of those lines needs a quote, or indexing [1] throws. A non-OK response
        /// returns the empty list.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var macAddrList = new List<DeviceDetails>();
            var restRequest = new RestRequest("/cgi-bin/webproc?getpage=html/index.html&var:menu=status&var:page=dhcpclients", Method.GET);
            var response = Client.Execute(restRequest);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("LanHosts[m] = [];"))
                        {
                            var device = new DeviceDetails();
                            line = reader.ReadLine();
                            device.DeviceName = line.Split('"')[1];
                            line = reader.ReadLine();
                            device.MacAddress = line.Split('"')[1];
                            line = reader.ReadLine();
                            device.DeviceIpAddress = line.Split('"')[1];
                            macAddrList.Add(device);
                        }
                    }
                }
                return macAddrList;
            }
            return macAddrList;
        }

        public RouterStatus RouterStatusUpdate()
        {
            // Returns Offline without contacting the router, as RouterOnlineStatus does through
            // GetOnlineStatus.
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
        /// Scans the device info page for three script variables and stores the quoted value of
        /// each in RouterDetails; on a non-OK response, or when a variable is not found, the
        /// existing value stays.
        /// </summary>
        public void RouterVersionInfo()
        {
            var restRequest = new RestRequest("/cgi-bin/webproc?getpage=html/index.html&var:menu=status&var:page=deviceinfo", Method.GET);
            var response = Client.Execute(restRequest);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var G_ModelName"))
                        {
                            var firmware = line.Split('"');
                            AppData.RouterDetails.Model = firmware[1];
                        }
                        else if (line.Contains("var G_HarewareVersion"))
                        {
                            var hwVersion = line.Split('"');
                            AppData.RouterDetails.HwVersion = hwVersion[1];
                        }
                        else if (line.Contains("var G_ModemFirmwareVersion"))
                        {
                            var fwVersion = line.Split('"');
                            AppData.RouterDetails.FwVersion = fwVersion[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each G_Wireless[m] = [ marker starts an 18-line block read at fixed offsets: the 1st
        /// line after the marker gives the SSID, the 12th the passphrase and the 15th the enabled
        /// flag, and the rest are skipped so the scan resumes after the block. Networks are named
        /// in order found, "Wireless 1", "Wireless 2" and so on.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkInfo()
        {
            var wirelesses = new List<WirelessNetwork>();
            var restRequest = new RestRequest("/cgi-bin/webproc?getpage=html/index.html&var:menu=setup&var:page=wireless&var:subpage=wlsecurity", Method.GET);
            var response = Client.Execute(restRequest);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    int netNumber = 1;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("G_Wireless[m] = ["))
                        {
                            WirelessNetwork w = new WirelessNetwork();
                            line = reader.ReadLine();
                            w.Ssid = line.Split('"')[1];
                            line = reader.ReadLine();
                            w.Name = "Wireless " + netNumber;
                            netNumber++;
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            w.Passphrase = line.Split('"')[1];
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            // Enabled only when the quoted value is exactly "1"; any other value,
                            // including empty, means disabled.
                            w.Enabled = line.Split('"')[1] == "1";
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            line = reader.ReadLine();
                            // SsidBroadcast is set true without reading anything from the page.
                            w.SsidBroadcast = true;
                            // Example: an SSID "MyNet-Guest" upper-cases to "MYNET-GUEST" and is
                            // classed as Guest; any SSID without that text is Primary.
                            if (w.Ssid.ToUpper().Contains("GUEST"))
                                w.WirelessNetworkType = WirelessNetworkType.Guest;
                            else
                                w.WirelessNetworkType = WirelessNetworkType.Primary;
                            wirelesses.Add(w);
                        }
                    }
                }
                return wirelesses;
            }
            return wirelesses;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return GetWirelessNetworkInfo();
        }

        public List<DeviceDetails> Restrictions()
        {
            // Each call fetches the blacklist from the router again; nothing is cached between
            // calls.
            return WifiMacFilteringFilterList();
        }

        /// <summary>
        /// Does nothing; blocking here is per device only, matching
        /// IsBlockDevicesIndividuallyAvailable set in Init.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reads the current blacklist, then adds an entry only when blocking a device not already
        /// in it, or deletes one only when unblocking a device that is. List.Contains uses
        /// DeviceDetails equality, while the Vm2Index lookup below matches by MacAddress. The
        /// existing entries are passed to MacFilteringAddDevice, whose count sets how many
        /// rule_index pairs go into the cached data.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var macFilterDevices = Restrictions();

            if (block)
            {
                if (macFilterDevices.Contains(blockDevice))
                    return;

                MacFilteringAddDevice(blockDevice, macFilterDevices);
            }
            else
            {
                if (!macFilterDevices.Contains(blockDevice))
                    return;

                // The router deletes by instance number, so Vm2Index is copied from the blacklist
                // entry whose MAC matches as an exact, case-sensitive string.
                blockDevice.Vm2Index = macFilterDevices.Where(m => m.MacAddress == blockDevice.MacAddress).FirstOrDefault().Vm2Index;
                MacFilteringRemoveDevice(blockDevice);
            }
        }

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
            // Fixed instruction text for the user; no request is sent.
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. " +
                   "WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds " +
                   "and use the default device password once reset. The default device passwords are printed on the sticker on the back of the device.";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the 'Router Password' and press Return\n" +
                   "The 'Router Password' is found on the sticker at the back of the Router labelled 'Router Password'.\n" +
                   "NOTE: This is NOT the WiFi Password!\n" +
                   "If you have changed the Router password use your new password.\n" +
                   "If you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Every member from here to the end of the class returns false, an empty list or nothing,
        /// without sending any request to the router.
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

        /// <summary>
        /// Reservation changes are reported as not applied by returning false.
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

        /// <summary>
        /// Schedule calls create, read and change nothing on the router; callers get false or an
        /// empty list.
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
        /// Restriction changes through Restrict are ignored; only BlockDevice changes the router's
        /// blacklist.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
        }
        public void RestrictionsRemoveAll()
        {
        }
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }
        /// <summary>
        /// Guest WiFi is reported as disabled and cannot be switched here, even when
        /// GetWirelessNetworks classes a network as Guest by its SSID.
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
        /// <summary>
        /// Service blacklists and prioritization are not applied; the false results tell callers
        /// nothing changed.
        /// </summary>
        public bool SchedulesApply()
        {
            return false;
        }
        public bool IsScheduleActive(DeviceDetails device)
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
        /// <summary>
        /// No bitrate data is read; the snapshot is always empty.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
