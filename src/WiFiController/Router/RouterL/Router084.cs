/*
 * Implements the router-controller interface for one router model by driving its web admin pages
 * over HTTP. Reads scrape JavaScript variable lines out of HTML pages for DHCP clients, firmware,
 * wireless settings and the parental-control access list; writes post forms to apply.cgi. The
 * constructor sets capability flags and builds the RestClient, and Login must run before other
 * calls because every request sends the Token that Login builds. Each block, schedule or
 * unrestrict reads the current access list, enables parental controls and posts the entries back
 * by index. Schedules exist only as per-device entries in that list, and many interface members
 * return fixed values without contacting the router.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;

namespace WiFiController.Router.RouterL
{
    /// <summary>
    /// Per-instance state is the shared AppData, the RestClient and the Basic auth Token; the
    /// device lists are rebuilt on each read rather than kept in step with the router.
    /// </summary>
    public class Router084 : WiFiController.Models.Interfaces.IControllerInterface
    {
        /// <summary>
        /// Shared application state: RouterDetails supplies IpAddress and credentials and also
        /// receives the capability flags, FwVersion and Model written by this class.
        /// </summary>
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }

        private string jnapRoute { get; } = "/JNAP/";

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private string sid { get; set; }
        private string language { get; set; }
        /// <summary>
        /// The HTTP Basic Authorization header value built by LoginLinksys. It is null until Login
        /// runs, and every request copies it into its Authorization header.
        /// </summary>
        private string Token { get; set; }

        // TimeAccessExtension tickets for the internet access timed session or device pause
        public List<string> TimedAccessExtensionTickets { get; set; }

        private LinkSysDevicesAndConnections LinkSysDevices { get; set; }

        private string manuallyBlocked { get; } = "000000000000000000000000000000000000000000000000";

        /// <summary>
        /// Replaced by a fresh list at the start of each GetParentalControlSettings call and
        /// returned directly, so a caller holds the same instance as this field until the next
        /// read.
        /// </summary>
        private List<DeviceDetails> BlockedDeviceList { get; set; }
        private List<DeviceDetails> KnownDeviceList { get; set; }

        // All the current schedules - all are assigned to devices
        public List<Schedule> CurrentSchedules { get; set; }

        // Constructor
        public Router084(AppData appData)
        {
            // AppData must be assigned before Init, because Init writes RouterDetails and reads
            // its IpAddress to build the client.
            this.AppData = appData;
            this.Init();
        }

        // Configure router behaviours based on API
        private void Init()
        {
            // Configure router special behaviours
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            // LoginLinksys builds credentials from AdminUsername, so setting it here at
            // construction replaces any username stored earlier with this fixed value.
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            // These capability values tell the rest of the app that blocking is per device,
            // schedules are daily whole-hour ranges that block inside the range, and at most eight
            // schedules are offered.
            AppData.RouterDetails.MaxSchedules = 8;

            // Create a new client
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Set on the client rather than per request, so every request carries the same
            // User-Agent.
            Client.UserAgent = Common.ClientHeader;

            // Create new lists
            BlockedDeviceList = new List<DeviceDetails>();
            KnownDeviceList = new List<DeviceDetails>();

            // Create a store for the LinkSys devices
            LinkSysDevices = new LinkSysDevicesAndConnections();
        }

        /// <summary>
        /// No model-specific information is reported for this router; callers get an empty string.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; the credential check happens only in
        /// Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        // Convert a Byte Array to a string
        private static string ByteArrayToString(byte[] ba)
        {
            // Each byte becomes two lowercase hex digits, hence the doubled capacity; for example
            // {0x0A, 0xFF} gives "0aff", and an empty array gives an empty string.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Has no body; LoginLinksys and Logout call it, so neither gathers device info through it.
        /// </summary>
        private void GetRouterDeviceInfo()
        {
            // Router info is gathered in login routine
        }

        // Check the admin login
        private bool CheckAdminPassword()
        {
            // see if we can even connect
            var checkConnection = new RestRequest("/", Method.GET, DataFormat.Xml);
            // Fetches the root page with the current Token. Success needs both a 200 status and a
            // vendor marker string in the body, so a wrong password that the router rejects with a
            // non-200 status yields false.
            checkConnection.AddHeader("Host", AppData.RouterDetails.IpAddress);
            checkConnection.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            checkConnection.AddHeader("Upgrade-Insecure-Requests", "1");
            checkConnection.AddHeader("Cache-Control", "no-cache");
            checkConnection.AddHeader("Accept-Encoding", "gzip, deflate");
            checkConnection.AddHeader("Accept-Language", "en-GB;q=1");
            checkConnection.AddHeader("Authorization", Token);

            // A failed connection also leaves StatusCode other than OK, so it takes the false
            // branch below.
            var result = Client.Execute(checkConnection);
            // If we can connect then check the username and password are good
            if (result.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // Just check the returned content has Linksys in it
            if (result.Content.Contains("Linksys"))
            {
                return true;
            }
            // A 200 page without the marker counts as failure, so another device answering at the
            // same address is not accepted as a login.
            return false;
        }

        /// <summary>
        /// Logout only calls an empty method, so this rebuilds the Token from the current
        /// credentials and checks it again.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }

        // Login to the LinkSys
        private bool LoginLinksys()
        {
            // Builds "username:password", encodes it as UTF-8 and then Base64, and prefixes "Basic
            // "; for example admin with password pw gives "Basic YWRtaW46cHc=". The Token is
            // stored before the check, so it stays set even when the check fails.
            GetRouterDeviceInfo();
            // Configure admin authentication
            string auth = (AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword);
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(auth);
            auth = System.Convert.ToBase64String(plainTextBytes);
            Token = "Basic " + auth;

            if (!CheckAdminPassword())
            {
                return false;
            }


            return true;
        }

        // Login to the router
        public LoginResult Login()
        {
            // Every failure, including an unreachable router, is reported as LoginFailMismatch,
            // because LoginLinksys returns only a bool.
            if (LoginLinksys())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }


        }

        // Logout of the router
        public void Logout()
        {
            // Token is kept and nothing is sent to the router, so later requests still
            // authenticate with the old header.
            GetRouterDeviceInfo();
        }

        // Device name can be restricted according to the router - format 
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            // DeviceNameFormat first turns spaces into dashes, then removes each listed
            // punctuation character in turn; for example "Tom's Phone (2)" becomes
            // "Tom's-Phone-(2)" and then "Toms-Phone-2". Letters, digits, dashes and underscores
            // survive, and a null name throws at the first Replace.
            return DeviceNameFormat(deviceName);
        }


        // Syncronization methods 
        public void SyncLaunch()
        {
            // Synchronization doesn't pertain to these routers 
        }

        /// <summary>
        /// ScanForNewDevices merges the DHCP clients into AppData's known devices, and Restrictions
        /// re-reads the access list; both return values are discarded, so the effect here is the
        /// refresh of AppData and BlockedDeviceList.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            // Refresh the list of all known devices on the router
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// RouterVersionInfo updates FwVersion and Model in RouterDetails as a side effect of
        /// reading the status page.
        /// </summary>
        public void SyncRouter()
        {
            // refresh the firmware version of the router
            RouterVersionInfo();
        }

        // Wifi MAC filtering methods

        // Prefered mode for WiFi MAC Filtering
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Fixed value; the router is not queried.
            return WirelessMacFilteringMode.Deny;
        }
        // Get the current mode
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            // Reports Deny whatever the router's state, without making a request.
            return WirelessMacFilteringMode.Deny;
        }
        // Set the current Mode
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            // Mode not supported
        }
        // Add a device to the WFi MAC Filtering List
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            // MAC filtering not available
        }
        /// <summary>
        /// The list overload does nothing either, so no device reaches a MAC filter through this
        /// class.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            // MAC filtering not available
        }

        // Device Management
        // Replace spaces with dashes and remove illegal characters
        private string DeviceNameFormat(string deviceName)
        {
            // Format spaces
            deviceName = deviceName.Replace(" ", "-");
            // Format device names - remove illegal characters
            return new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }
            .Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Reads the DHCP table and hands it to AppData.AllKnownDevicesAddAnyNewDevices with true,
        /// returning whatever that method returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> allDevices = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(allDevices, true);
        }

        // Get all the devices except the blank ones
        private List<DeviceDetails> getAllDevices()
        {
            // Reads DHCPTable.html, where the client list is one JavaScript line of the form var
            // dhcpclients = '...'; with entries split by '|' and fields split by ','.
            var dhcpTableRequest = new RestRequest("/DHCPTable.html", Method.GET, DataFormat.Xml);
            dhcpTableRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            dhcpTableRequest.AddHeader("Authorization", Token);
            dhcpTableRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            dhcpTableRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            dhcpTableRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/DHCPTable.html");
            dhcpTableRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            dhcpTableRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            IRestResponse dhcpTableResponse = Client.Execute(dhcpTableRequest);

            // Check the response
            if (dhcpTableResponse.StatusCode != HttpStatusCode.OK)
            {
                // A non-200 response gives an empty list, so callers cannot tell a failed read
                // from a router with no clients.
                return new List<DeviceDetails>();
            }

            List<DeviceDetails> myDevices = new List<DeviceDetails>();
            using (StringReader reader = new StringReader(dhcpTableResponse.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Only the first line holding the marker is parsed; the method returns right
                    // after it.
                    if (line.Contains("var dhcpclients = "))
                    {
                        foreach (string entry in line.Replace("var dhcpclients = '","").Replace("';", "").Split('|'))
                        {
                            // Entries of length 0 or 1 are skipped, which covers the empty piece
                            // after a trailing '|'.
                            if (entry.Length > 1)
                            {
                                string[] parts = entry.Split(',');
                                if (parts.Length != 0)
                                {
                                    // Create a device entry
                                    var thisDevice = new DeviceDetails();

                                    if (parts[0] != "0.0.0.0")
                                    {
                                        // Fields are read in order IP, name, MAC, type, and any
                                        // type other than "Ethernet" counts as wireless. An entry
                                        // with fewer than four fields throws
                                        // IndexOutOfRangeException before Add, so a partly filled
                                        // device is never added.
                                        try
                                        {

                                            // Set IP address
                                            thisDevice.DeviceIpAddress = parts[0];
                                            // Set Device Name
                                            thisDevice.DeviceName = parts[1];
                                            // Set MAC Address
                                            thisDevice.MacAddress = parts[2];
                                            // Set wire type
                                            thisDevice.WireType = parts[3] == "Ethernet" ? WireType.Wired : WireType.Wireless;
                                            // Set as connected
                                            thisDevice.Connected = true;
                                            // Add to device list
                                            myDevices.Add(thisDevice);
                                        }
                                        catch (Exception)
                                        {
                                            // Couldn't add the device
                                        }
                                    }


                                }

                            }
                        }
                        // Returns as soon as the marker line is handled; the return below is
                        // reached only when no line matched, giving an empty list.
                        return myDevices;
                    }
                }
                return myDevices;
            }
        }

        // Get all the connected WiFI, wired and guest clients
        public List<DeviceDetails> ConnectedDevices()
        {
            // Each call re-reads the DHCP table; nothing is cached.
            return getConnectedDevices();
        }

        // Get only the connected devices
        private List<DeviceDetails> getConnectedDevices()
        {
            // getAllDevices sets Connected to true on every device it returns, so this filter
            // keeps all of them.
            return getAllDevices().Where(m => m.Connected == true).ToList();
        }

        /// <summary>
        /// MAC filtering is not used on this router; restrictions go through the parental-control
        /// list instead.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            // No Mac Filtering - feature not implemented
        }

        /// <summary>
        /// No request is made.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
            // No Mac Filtering - feature not Implemented
        }

        /// <summary>
        /// Always returns a new empty list.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            // No Mac Filtering - feature not Implemented
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Both status calls go through GetSummaryInfo, so checking status also refreshes FwVersion
        /// and Model.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Same path as RouterStatusUpdate.
        /// </summary>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Delegates, adding no checks of its own.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return GetSummaryInfo();
        }

        /// <summary>
        /// The returned status is discarded; only the RouterDetails updates matter here.
        /// </summary>
        public void RouterVersionInfo()
        {
            GetSummaryInfo();
        }

        
        /// <summary>
        /// Reads Status_Router.html. Returns NoResponse on a non-200 status and Online otherwise,
        /// whether or not the firmware and model lines were found.
        /// </summary>
        private RouterStatus GetSummaryInfo()
        {
            var summaryRequest = new RestRequest("/Status_Router.html", Method.GET, DataFormat.Xml);
            summaryRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            summaryRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            summaryRequest.AddHeader("Cache-Control", "no-cache");
            summaryRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            summaryRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            summaryRequest.AddHeader("Authorization", Token);
            summaryRequest.AddHeader("Upgrade-Insecure-Requests", "1");

            IRestResponse sumamryResponse = Client.Execute(summaryRequest);
            if (sumamryResponse.StatusCode != HttpStatusCode.OK)
            {
                return RouterStatus.NoResponse;
            }

            using (StringReader reader = new StringReader(sumamryResponse.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Firmware version is on the next line
                    if (line.Contains("Capture(share.firmwarever)"))
                    {
                        // The firmware value sits on the line after the marker; tags are stripped,
                        // so "<TD><B>1.0.2</B></TD>" becomes "1.0.2". Since line is reassigned,
                        // the product check below runs on this value line, and any exception while
                        // stripping sets FwVersion to "Unknown".
                        line = reader.ReadLine();
                        try
                        {
                            AppData.RouterDetails.FwVersion = line.Replace("<TD>", "").Replace("<B>", "").Replace("</B>", "").Replace("</TD>", "").Trim();

                        }
                        catch (Exception)
                        {

                            AppData.RouterDetails.FwVersion = "Unknown";
                        }

                    }

                    if (line.Contains("var productnum = '"))
                    {
                        // Takes the text between the first pair of single quotes, so "var
                        // productnum = 'ABC123';" gives ABC123.
                        AppData.RouterDetails.Model = line.Split('\'')[1];

                    }

                }
            }


            // Reaching here means the page was served, which is the only thing Online depends on.
            return RouterStatus.Online;

        }

        /// <summary>
        /// Primary bands come first (none or two), then the guest network is always appended, so
        /// the list holds one or three entries; on a failed guest read the last entry is a default
        /// WirelessNetwork.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wireless = new List<WirelessNetwork>();
            wireless.AddRange(GetWirelessPrimary());
            wireless.Add(GetGuestNetwork());

            return wireless;
        }

        /// <summary>
        /// Reads Wireless_Manual.html and fills one record per band from quoted JavaScript values;
        /// fields whose marker is missing keep the empty defaults.
        /// </summary>
        private List<WirelessNetwork> GetManualPage()
        {
            // Our returnable
            List<WirelessNetwork> wireless = new List<WirelessNetwork>();
            var wirelessSsidRequest = new RestRequest("/Wireless_Manual.html", Method.GET, DataFormat.Xml);
            wirelessSsidRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            wirelessSsidRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            wirelessSsidRequest.AddHeader("Cache-Control", "no-cache");
            wirelessSsidRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            wirelessSsidRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            wirelessSsidRequest.AddHeader("Authorization", Token);
            wirelessSsidRequest.AddHeader("Upgrade-Insecure-Requests", "1");


            IRestResponse manualResponse = Client.Execute(wirelessSsidRequest);
            if (manualResponse.StatusCode != HttpStatusCode.OK)
            {
                // A non-200 response returns no band records at all, rather than two empty ones.
                return wireless;
            }
            // Defaults assume enabled and broadcasting; this page is not read for either value, so
            // they stay true.
            WirelessNetwork twoGig = new WirelessNetwork
            {
                Enabled = true,
                Name = "2.4 Ghz",
                Passphrase = "",
                Security = "",
                Ssid = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Primary,
            };
            WirelessNetwork fiveGig = new WirelessNetwork
            {
                Enabled = true,
                Name = "5 Ghz",
                Passphrase = "",
                Security = "",
                Ssid = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Primary,
            };
            using (StringReader reader = new StringReader(manualResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    // "var WpaPsk_1 = " does not contain "var WpaPsk = ", so this check and the 5
                    // GHz one below never match the same line.
                    if (line.Contains("var WpaPsk = "))
                    {
                        try
                        {
                            // The passphrase is the text between the first pair of quotes; a
                            // matching line with no quote has no element [1], the
                            // IndexOutOfRangeException is caught, and "Needs Configured" is
                            // stored.
                            twoGig.Passphrase = line.Split('\'')[1];

                        }
                        catch (Exception)
                        {

                            twoGig.Passphrase = "Needs Configured";
                        }

                    }
                    if (line.Contains("var ssid = '"))
                    {

                        // Unlike the passphrase, this has no try block, so a matching line without
                        // a quote throws to the caller.
                        twoGig.Ssid = line.Split('\'')[1];

                    }

                    if (line.Contains("var WpaPsk_1 = "))
                    {
                        try
                        {
                            // Same quote rule as the 2.4 GHz passphrase, with the same fallback
                            // text.
                            fiveGig.Passphrase = line.Split('\'')[1];

                        }
                        catch (Exception)
                        {

                            fiveGig.Passphrase = "Needs Configured";
                        }

                    }
                    // This marker has no quote after "=", but "var ssid = '" needs one, so the 2.4
                    // GHz check above does not match this line.
                    if (line.Contains("var ssid_1 = "))
                    {

                        fiveGig.Ssid = line.Split('\'')[1];

                    }

                }
            }
            // Order is fixed: 2.4 GHz first, then 5 GHz.
            wireless.Add(twoGig);
            wireless.Add(fiveGig);
            return wireless;
        }

        // This just simulates the actual process which find no existing SSID then pulls wireless names from router.
        private List<WirelessNetwork> GetAutoPage()
        {
            // Our returnable
            List<WirelessNetwork> wireless = new List<WirelessNetwork>();
            // Requests Wireless_WSC.html and returns an empty list whatever the status code.
            var wirelessWscRequest = new RestRequest("/Wireless_WSC.html", Method.GET, DataFormat.Xml);
            wirelessWscRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            wirelessWscRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            wirelessWscRequest.AddHeader("Cache-Control", "no-cache");
            wirelessWscRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            wirelessWscRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            wirelessWscRequest.AddHeader("Authorization", Token);
            wirelessWscRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            var sudo = Client.Execute(wirelessWscRequest).StatusCode;

            return wireless;
        }

        /// <summary>
        /// Wireless_Basic.html is requested first; only when it answers 200 is the manual page read
        /// for the actual settings.
        /// </summary>
        private List<WirelessNetwork> GetWirelessPrimary()
        {
            // Our returnable
            List<WirelessNetwork> wireless = new List<WirelessNetwork>();
            var wirelessSettingsRequest = new RestRequest("/Wireless_Basic.html", Method.GET, DataFormat.Xml);
            wirelessSettingsRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            wirelessSettingsRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            wirelessSettingsRequest.AddHeader("Cache-Control", "no-cache");
            wirelessSettingsRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            wirelessSettingsRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            wirelessSettingsRequest.AddHeader("Authorization", Token);
            wirelessSettingsRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            IRestResponse wirelessSettingsResponse = Client.Execute(wirelessSettingsRequest);
            if (wirelessSettingsResponse.StatusCode != HttpStatusCode.OK)
            {
                // A failed basic page returns an empty list without trying the manual page.
                return wireless;
            }

            // The wireless settings are always read from the Manual page
            wirelessSettingsResponse.Content.Contains("var wps_or_manual = '1'");
            return GetManualPage();
           
        }

        /// <summary>
        /// Reads Wireless_Guest.html and fills one Guest record from quoted JavaScript values.
        /// </summary>
        public WirelessNetwork GetGuestNetwork()
        {
            // Our returnable
            WirelessNetwork guest = new WirelessNetwork();
            var wirelessGuestRequest = new RestRequest("/Wireless_Guest.html", Method.GET, DataFormat.Xml);
            wirelessGuestRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            wirelessGuestRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            wirelessGuestRequest.AddHeader("Cache-Control", "no-cache");
            wirelessGuestRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            wirelessGuestRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            wirelessGuestRequest.AddHeader("Authorization", Token);
            wirelessGuestRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            IRestResponse wirelessGuestResponse = Client.Execute(wirelessGuestRequest);
            if (wirelessGuestResponse.StatusCode != HttpStatusCode.OK)
            {
                // On a non-200 status the result is a bare new WirelessNetwork, not one typed as
                // Guest.
                return guest;
            }

            // Enabled starts true, so if the enable marker is missing from the page the guest
            // network is reported as enabled.
            guest = new WirelessNetwork
            {
                Enabled = true,
                Name = "Guest",
                Passphrase = "",
                Security = "",
                Ssid = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Guest,
            };




            using (StringReader reader = new StringReader(wirelessGuestResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var guest_password = "))
                    {

                        // No try block here, so a matching line without a quote throws out of the
                        // method.
                        guest.Passphrase = line.Split('\'')[1];

                    }
                    if (line.Contains("var wlGuest1_ssid = "))
                    {

                        guest.Ssid = line.Split('\'')[1];

                    }
                    if (line.Contains("var wlGuest1_enbl = "))
                    {

                        // Enabled only when the line holds '1' in quotes; for example "var
                        // wlGuest1_enbl = '0';" gives false.
                        guest.Enabled = line.Contains("'1'");

                    }
                }
            }
            return guest;
        }

        // Get a list of all the devices blocked or scheduled - this lacks device names as all it gives us is the access lists
        private List<DeviceDetails> MacFilteringList()
        {
            // The entries come from the parental-control access list, so names are only those
            // stored in that list.
            return GetParentalControlSettings();
        }

        private List<DeviceDetails> GetParentalControlSettings()
        {
            // Reset before the request, so a failed read returns an empty list instead of the
            // previous contents.
            BlockedDeviceList = new List<DeviceDetails>();
            var parentalControlRequest = new RestRequest("/Parental_Control.html", Method.GET, DataFormat.Xml);
            parentalControlRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            parentalControlRequest.AddHeader("Accept", "application/json; charset=UTF-8");
            parentalControlRequest.AddHeader("Cache-Control", "no-cache");
            parentalControlRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/Status_Lan.html");
            parentalControlRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            parentalControlRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            parentalControlRequest.AddHeader("Authorization", Token);



            IRestResponse parentalControlResponse = Client.Execute(parentalControlRequest);
            if (parentalControlResponse.StatusCode != HttpStatusCode.OK)
            {
                return BlockedDeviceList;
            }
            using (StringReader reader = new StringReader(parentalControlResponse.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    // The prefix removed below has two spaces before the quote, matching the
                    // page's form of this line.
                    if (line.Contains("var accslists = "))
                    {
                        // Get list entries
                        string[] entries = line.Replace("var accslists =  '", "").Replace("';", "").Split('|');
                        // Create a schedule counter
                        int scheduleIndex = 0;
                        // Iterate through list
                        foreach (string entry in entries)
                        {
                            if (entry.Length > 1)
                            {
                                // Fields are split by ';'. Field 0 holds the name with the MAC in
                                // it, field 1 the MAC, fields 4 and 5 the start and end times, and
                                // field 7 the schedule type. An entry with fewer than eight fields
                                // throws at parts[7], outside the try block.
                                string[] parts = entry.Split(';');
                                if (parts.Length != 0)
                                {
                                    var thisDevice = new DeviceDetails();
                                    // Example: field 0 "kid-pc\tAA:BB:CC:DD:EE:FF" and field 1
                                    // "AA:BB:CC:DD:EE:FF" give the name "kid-pc" once the MAC is
                                    // removed and the tab is trimmed.
                                    thisDevice.DeviceName = parts[0].Replace(parts[1], "").Trim();
                                    thisDevice.MacAddress = parts[1];
                                    // Always blocked
                                    if (parts[7] == "Always")
                                    {
                                        // "Always" maps to a permanent block; a field 7 value
                                        // other than the three handled leaves the device's
                                        // RestrictMode at the DeviceDetails default.
                                        thisDevice.Blocked = true;
                                        thisDevice.RestrictMode = RestrictMode.Block;
                                    }
                                    else if (parts[7] == "Never")
                                    {
                                        // Off - Never restricted
                                        thisDevice.Blocked = false;
                                        // "Never" entries are kept in the list as unrestricted
                                        // rather than dropped.
                                        thisDevice.RestrictMode = RestrictMode.Unrestrict;
                                    }
                                    else if (parts[7] == "Specific")
                                    {
                                        // Scheduled - specific
                                        thisDevice.Blocked = false;
                                        // Only "Specific" entries get a schedule object, so
                                        // ScheduleAssigned is set only on these devices.
                                        thisDevice.RestrictMode = RestrictMode.Schedule;
                                        // Create a new schedule for this device
                                        // Get Start Times
                                        string[] start = parts[4].Split(':');
                                        string[] end = parts[5].Split(':');
                                        Schedule thisSchedule = new Schedule();
                                        thisSchedule.Enabled = true;
                                        // "21:00" parses to 21 h 0 min; a time that is not numeric
                                        // throws FormatException out of the method.
                                        thisSchedule.StartTime = new System.TimeSpan(int.Parse(start[0]), int.Parse(start[1]), 0); // hours, minutes, seconds
                                        thisSchedule.EndTime = new System.TimeSpan(int.Parse(end[0]), int.Parse(end[1]), 0); // hours, minutes, seconds
                                        // Every schedule read back is treated as daily, matching
                                        // the Daily scheduler mode set in Init.
                                        thisSchedule.Days = DaysOfWeek.EveryDay;
                                        thisSchedule.Name = thisDevice.MacAddress; // Schedule doesn't have a name, so we will tag it as the mac address
                                        thisSchedule.NameInternal = thisDevice.MacAddress; // The internal name of the schedule
                                        // The counter moves only on Specific entries, so for a
                                        // list of Always, Specific, Specific the two schedules get
                                        // Ids 0 and 1, not their list positions.
                                        thisSchedule.Id = scheduleIndex; // The schedule is assigned a number on its creation in the router
                                        ++scheduleIndex;
                                        thisSchedule.ScheduleType = ScheduleType.Router; // This is a device assisgned schedule, not a general schedule
                                        thisDevice.ScheduleAssigned = thisSchedule;
                                    }

                                    // Try and add the blocked device to the list
                                    try
                                    {
                                        // The list is the shared BlockedDeviceList field, so each
                                        // added entry is also visible through it.
                                        BlockedDeviceList.Add(thisDevice);
                                    }
                                    catch (Exception)
                                    {
                                        // Nevermind - device list not added
                                    }


                                }

                            }
                        }
                        // Returns after the first accslists line; the return below gives an empty
                        // list when no such line exists.
                        return BlockedDeviceList;
                    }
                }
                return BlockedDeviceList;
            }
        }

        // Device Restriction Management via parental controls page
        private void PcEnable()
        {
            // First enable Parental Controls
            var parentalControlEnableRequest = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            parentalControlEnableRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            parentalControlEnableRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            parentalControlEnableRequest.AddHeader("Authorization", Token);
            parentalControlEnableRequest.AddHeader("Cache-Control", "no-cache");
            parentalControlEnableRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            parentalControlEnableRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            parentalControlEnableRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            parentalControlEnableRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/Parental_Control.html");

            // Posts the parental-control Save action with pc_enabled=1; the status code is read
            // but not checked, so a failure here does not stop the rule posts that follow.
            parentalControlEnableRequest.AddParameter("submit_button", "Parental_Control");
            parentalControlEnableRequest.AddParameter("action", "Save");
            parentalControlEnableRequest.AddParameter("pc_enabled", "1");

            var sudo = Client.Execute(parentalControlEnableRequest).StatusCode;
        }

        /// <summary>
        /// Posts one ApplyPolicy rule at slot ruleIndex for the device's MAC. Schedule mode sends
        /// the device's times, Block sends "Always" with "NaN" times, and any other mode sends no
        /// schedule type or times. lastFlag sends "true" only on the final rule of a batch; the
        /// response status is not checked.
        /// </summary>
        private void setRule(DeviceDetails device, RestrictMode restrictMode, int ruleIndex, bool lastFlag = false)
        {

            // Assign our rule to the mac address in the list
            var parentalControlAddDeviceRequest = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            parentalControlAddDeviceRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            parentalControlAddDeviceRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            parentalControlAddDeviceRequest.AddHeader("Authorization", Token);
            parentalControlAddDeviceRequest.AddHeader("Cache-Control", "no-cache");
            parentalControlAddDeviceRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            parentalControlAddDeviceRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            parentalControlAddDeviceRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            parentalControlAddDeviceRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/Parental_Control.html");

            parentalControlAddDeviceRequest.AddParameter("submit_button", "Parental_Control");
            parentalControlAddDeviceRequest.AddParameter("action", "ApplyPolicy");

            parentalControlAddDeviceRequest.AddParameter("ap_idx", ruleIndex);
            parentalControlAddDeviceRequest.AddParameter("ap_device", device.MacAddress);
            
            // Schedule specific device
            if (restrictMode == RestrictMode.Schedule)
            {

                parentalControlAddDeviceRequest.AddParameter("ap_sch_type", "Specific");

                // Requires device.ScheduleAssigned to be set. Both the schedule and weekend ranges
                // receive the same start and end, so weekdays and weekends share one range.
                parentalControlAddDeviceRequest.AddParameter("ap_sch_from", Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.StartTime));
                parentalControlAddDeviceRequest.AddParameter("ap_sch_to", Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.EndTime));
                parentalControlAddDeviceRequest.AddParameter("ap_wek_from", Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.StartTime));
                parentalControlAddDeviceRequest.AddParameter("ap_wek_to", Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.EndTime));
                parentalControlAddDeviceRequest.AddParameter("ap_url_list", "");
                parentalControlAddDeviceRequest.AddParameter("ap_cate", "young_teen");

            }

            // Always block specific device
            if (restrictMode == RestrictMode.Block)
            {
           
                // A permanent block carries no time range, so "NaN" fills the four time fields.
                parentalControlAddDeviceRequest.AddParameter("ap_sch_type", "Always");
                parentalControlAddDeviceRequest.AddParameter("ap_sch_from", "NaN");
                parentalControlAddDeviceRequest.AddParameter("ap_sch_to", "NaN");
                parentalControlAddDeviceRequest.AddParameter("ap_wek_from", "NaN");
                parentalControlAddDeviceRequest.AddParameter("ap_wek_to", "NaN");
                parentalControlAddDeviceRequest.AddParameter("ap_url_list", "");
                parentalControlAddDeviceRequest.AddParameter("ap_cate", "young_teen");
                
            }

            // Sent as name, tab, MAC; GetParentalControlSettings removes the MAC from the first
            // field and trims it, which undoes a value of this form.
            parentalControlAddDeviceRequest.AddParameter("username", device.DeviceName + "\t" + device.MacAddress);
            parentalControlAddDeviceRequest.AddParameter("last_flag", lastFlag ? "true" : "");
             
            var sudo = Client.Execute(parentalControlAddDeviceRequest).StatusCode;


        }

        /// <summary>
        /// Reads the list, enables parental controls, removes the device by case-insensitive MAC
        /// match, then posts the remaining entries back at slots 0..n-1 with the last flag on the
        /// final one. For [A, B, C], unrestricting B posts A at 0 and C at 1. A device not in the
        /// list leaves every entry posted at its old slot, and a closing read refreshes
        /// BlockedDeviceList.
        /// </summary>
        private void DoUnrestrictkDevice(DeviceDetails device)
        {
            // First get the current device list
            List<DeviceDetails> macFilteringList = MacFilteringList();
            // Enable Parental Controls
            PcEnable();
            // Remove and Re-add Devices

            // Remove the target device from the list, if it is in the list
            int matchingIndex = macFilteringList.FindIndex(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (matchingIndex >= 0)
            {
                macFilteringList.RemoveAt(matchingIndex);
                if (macFilteringList.Count == 0)
                {
                    // When the removed device was the only entry, no entries remain to repost, so
                    // a single unrestrict rule at slot 0 carries the last flag.
                    setRule(device, RestrictMode.Unrestrict, 0, true);
                }
            }

            for (int i = 0; i < macFilteringList.Count; ++i)
            {
                // Each entry is reposted with the mode parsed from the router, so scheduled
                // entries keep their read-back times.
                setRule(macFilteringList[i], macFilteringList[i].RestrictMode, i, (i == (macFilteringList.Count - 1)));

            }

            // Get the latest top rules
            macFilteringList = MacFilteringList();

        }

        /// <summary>
        /// Reposts every existing entry at slots 0..n-1 without the last flag, then adds the block
        /// at slot n with it; for [A, B] the device lands at slot 2. Callers run
        /// DoUnrestrictkDevice first so the device is not already in the list being reposted.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device)
        {
            // First get the current device list
            List<DeviceDetails> macFilteringList = MacFilteringList();
            // Enable Parental Controls
            PcEnable();
            // Remove and Re-add Devices

            for (int i = 0; i < macFilteringList.Count; ++i)
            {
                setRule(macFilteringList[i], macFilteringList[i].RestrictMode, i, false);
            }

            // Now handle the blocked device
            setRule(device, RestrictMode.Block, macFilteringList.Count, true);

            // Get the latest top rules
            macFilteringList = MacFilteringList();

        }

        /// <summary>
        /// Same repost pattern as DoBlockDevice, but the new rule is a schedule, so
        /// device.ScheduleAssigned must hold the times to send.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            // First get the current device list
            List<DeviceDetails> macFilteringList = MacFilteringList();
            // Enable Parental Controls
            PcEnable();
            // Remove and Re-add Devices

            for (int i = 0; i < macFilteringList.Count; ++i)
            {
                setRule(macFilteringList[i], macFilteringList[i].RestrictMode, i, false);
            }

            // Now handle the scheduled device
            setRule(device, RestrictMode.Schedule, macFilteringList.Count, true);

            // Get the latest top rules
            macFilteringList = MacFilteringList();

        }


        /// <summary>
        /// Each call makes a fresh read of the router's access list; results are not cached.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            // Return the list of blocked devices
            return MacFilteringList();
        }

        /// <summary>
        /// Does nothing; IsBlockAllEnabled reports false to match.
        /// </summary>
        public void BlockAll(bool block)
        {
            // Feature not implemented and no directly supported behaviours
        }

        // Block or unblock a device
        public void BlockDevice(DeviceDetails device, bool block)
        {
            // block
            if (block)
            {
                // Unrestrict first removes any existing rule for the device, so the block is added
                // once. Each step reads the list again, so one block costs two full
                // read-and-repost cycles.
                DoUnrestrictkDevice(device);
                DoBlockDevice(device);
            }
            // unblock
            else
            {
                // Unblocking puts an enabled schedule back in place instead of lifting all
                // restriction; ScheduleAssigned must not be null here.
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

        // Restrict a device, unrestricting it first
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            // Every case starts by unrestricting, so switching a device between block and schedule
            // never leaves two rules for the same MAC.
            switch (restrictMode)
            {
                // Block It
                case RestrictMode.Block:
                    DoUnrestrictkDevice(device);
                    DoBlockDevice(device);
                    break;
                // Schedule It
                case RestrictMode.Schedule:
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                    break;
                // Don't Restrict it just unrestict it and leave it that way
                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(device);
                    break;
                // None of the above
                default:
                    break;
            }
        }

        // Execute the above restriction behaviours on a bunch of devices 
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            // Devices are handled one at a time, so n devices cost n full read-and-repost cycles
            // against the router.
            foreach (DeviceDetails device in blockDevice)
            {
                
                Restrict(device, restrictMode);
            }
        }


        /// <summary>
        /// Matches BlockAll, which does nothing.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            // Block all is not supported on this router
            return false;
        }

        // Reset devices for restrictions
        public void RestrictionsRemoveAll()
        {
            // as yet not defined this behaviour
        }

        // Unsupported function
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }


        // This is slightly clumsy in unit testing, so removed for now
        public void FactoryReset()
        {
            
        }

        /// <summary>
        /// No request is made.
        /// </summary>
        public void DisableApp(bool disableApp)
        {
            // App managment not supported currently 
        }

        /// <summary>
        /// Fixed instruction text for users; nothing is read from the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. " + 
           "WARNING All previous settings and data will be erased (SSID and paswords) " +
           "To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. " + 
           "The default device passwords are usually printed on the sticker on the back of the router." + 
           "Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";

        }

        /// <summary>
        /// Fixed text; the newlines are meant for display as separate lines.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Username and Password then press Return\n" +
            "NOTE: This is NOT the WiFi Password!\n" +
           "If you have changed the Router username password use your new credentials.\n" +
           "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        // Reboot the Router
        public bool Reboot()
        {
           
            // No reboot request is sent; false tells callers it did not happen.
            return false;
        }


        // Is the Guest Network Enabled
        public bool IsGuestWifiEnabled()
        {

            // Each call re-reads the guest page; when that read fails, the value comes from a
            // default WirelessNetwork.
            return GetGuestNetwork().Enabled;
        }

        /// <summary>
        /// Posts the Wireless_Guest form with both enable fields set to 1 or 0 and returns true
        /// only on a 200 status; the guest page is not read back to confirm the change.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            var guestWifiRequest = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            guestWifiRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            guestWifiRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            guestWifiRequest.AddHeader("Authorization", Token);
            guestWifiRequest.AddHeader("Cache-Control", "no-cache");
            guestWifiRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            guestWifiRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            guestWifiRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            guestWifiRequest.AddParameter("submit_button", "Wireless_Guest");
            guestWifiRequest.AddParameter("wlEnbl_2_wl0v1", (enable ? 1 : 0));

            guestWifiRequest.AddParameter("wlGuestEnabled", (enable ? 1 : 0));

            var response = Client.Execute(guestWifiRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schedules exist only as per-device rules, so creating one alone needs no request and
        /// reports success.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            // Not Needed in these routers
            return true;
           
        }

        // Set the schedule for device(s) including delete and re-add their destriction
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {

            // For each device the old rule is removed, the schedule object is assigned onto the
            // caller's device, and a schedule rule is added; true is returned without checking any
            // post.
            foreach (DeviceDetails device in devices)
            {
                DoUnrestrictkDevice(device);
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(device);
            }
            return true;
        }

        // Get schedule of device that is restricted, blocked or unrestricted and has schedule assigned to it
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            // Delegates to the private helper.
            return DoSchedulePerDeviceGet();
        }

        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            // Only entries read back with mode Schedule are kept, each carrying the schedule
            // parsed from its times.
            return Restrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }
       

        // A schedule only exists when assigned to a device
        public bool ScheduleDelete(Schedule schedule)
        {
            // Delegates; the schedule itself has nothing to delete on the router.
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Devices are matched in AppData.AllKnownDevices by ScheduleAssigned.Id, so every known
        /// device needs a non-null ScheduleAssigned and stored Ids must match the current ones;
        /// each match is unrestricted, and the loop runs over its own copied list.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            // Take schedule from each device assigned, because we are deleting the schedule
            foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                // This will unrestrict the device
                DoUnrestrictkDevice(device);
            }
            // Reports success without checking the individual posts.
            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            // Delegates to the private helper.
            return DoScheduleUpdate(schedule);
        }
        /// <summary>
        /// The schedule argument only selects devices by Id; each device is reposted with its own
        /// ScheduleAssigned, so new times take effect only if those objects already hold them.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            // Take schedule from each device assigned and then reassign it, because we are updating the schedule
            foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                // This will unrestrict the device
                DoUnrestrictkDevice(device);
                // this will restrict the device to its schedule
                DoScheduleDevice(device);
            }
            // Always returns true.
            return true;
        }

        // Unlike other routers, this router has schedules only assigned to devices, so lets collate up the active schedules from the devices
        public List<Schedule> SchedulesGet()
        {
            // Rebuilds schedules from the access list; only Specific entries get a schedule there,
            // and theirs are created with Enabled true.
            return GetParentalControlSettings().FindAll(m => m.ScheduleAssigned.Enabled == true).Select(m => m.ScheduleAssigned).ToList();
        }

        // Disable schedule for a device, or enable the device, or apply the new schedule
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            // This will unrestrict the device
            DoUnrestrictkDevice(device);
            // Assign schedule to device if enabled
            if (enable)
            {
                // Assigning onto the caller's device object means DoScheduleDevice sends this
                // schedule's times.
                device.ScheduleAssigned = schedule;
                // Activate the schedule
                DoScheduleDevice(device);

            }

            // Reports success whether disabling or enabling, without checking any post.
            return true;

        }

        // Disable schedule for a all assigned devices or enable it on those devices, but these devices must already have a schedule assigned
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // Find the devices assigned to the schedule
            List<DeviceDetails> devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);

            // Turn on the schedule if enabled - latest version
            if (enable)
            {
                
                // Enabling reposts each matched device with its existing ScheduleAssigned;
                // disabling below only unrestricts, so the schedule stays on the device object but
                // leaves the router.
                foreach (DeviceDetails device in devices)
                {
                    // This will unrestrict the device
                    DoUnrestrictkDevice(device);

                    DoScheduleDevice(device);

                }
            }
            else
            {
                // Turn off the schedule

                foreach (DeviceDetails device in devices)
                {
                    // This will unrestrict the device
                    DoUnrestrictkDevice(device);

                }
            }
            // Returns true for both branches without checking any post.
            return true;
        }

        /// <summary>
        /// No separate apply step exists on this router; each rule post takes effect on its own.
        /// </summary>
        public bool SchedulesApply()
        {
            // Not applicable for these routers
            return false;
        }

        // Haven't tested this - it is difficult to achieve for this router - anticipate we would have to use advanced DHCP reservations
        public bool DeviceRemove(List<DeviceDetails> devices)
        {


            // No request is made; false tells callers the devices were not removed.
            return false;
        }

        /// <summary>
        /// From here on each member returns a fixed false or a new empty list without contacting
        /// the router.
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
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
