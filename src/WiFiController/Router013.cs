/*
 * Drives a router's web admin pages over plain HTTP to implement IControllerInterface. It logs in
 * with a form POST, then uses HtmlAgilityPack to scrape HTML pages for connected devices, the
 * managed-device block list, wireless settings and version details. It blocks a device by posting
 * a form and unblocks it by requesting a delete link captured from the block list, so the list
 * must be read before a removal. Every request goes through the single RestClient built in Init
 * from the IP address held in the shared AppData. Several readers spot the login form in a reply,
 * call Login and retry once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    /// <summary>
    /// Most interface members make no request and return fixed or empty values; the working paths
    /// are login, device scanning, blocking, status and wireless reads.
    /// </summary>
    public class Router013 : IControllerInterface
    {
        private int FilteringTimeZone { get; set; } = -1;

        #region Properties and data

        /// <summary>
        /// Text of the login form's username field. A reply containing it means the session has
        /// lapsed, so the caller logs in again and repeats the request once.
        /// </summary>
        private const string NOT_LOGGED_IN = @"id=""username""";

        /// <summary>
        /// Pause in milliseconds before the single retry of the block-list page after a 404: 7000
        /// ms is 7 seconds, and the wait blocks the calling thread.
        /// </summary>
        private int FourOFourTimeout = 7000;
        public AppData AppData { get; set; }

        public string Token { get; set; }
        public string PostSession { get; set; }

        public int MacFilterFirstEmptySlot { get; set; }
        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        private bool RgMacFiltering { get; set; }
       #endregion

        #region Public Implementations
        /// <summary>
        /// Stores the shared AppData and configures everything at once, so RouterDetails.IpAddress
        /// must already be set when the object is built.
        /// </summary>
        public Router013(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            AppData.RouterDetails.Operator = "Comcast XFinity";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            RgMacFiltering = false;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true; // import won't work without usernames

            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
        }

        /// <summary>
        /// Tries a fixed default username and password first. They stay in RouterDetails whether or
        /// not they work, and IsUsingDefaultCredentials records the outcome. A failure asks the
        /// caller for real credentials, which must be stored in RouterDetails before Login is
        /// called.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "password";
            if (loginRouter())
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.RequireUsernamePassword;
        }

        /// <summary>
        /// Uses whatever credentials RouterDetails currently holds. Any failure, whether a non-200
        /// reply, a network error or a wrong password, is reported as LoginFailMismatch. The page
        /// readers below also call it to renew a session and ignore its result.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter())
            {
                return new LoginResult {LoginResultStatus = LoginResultStatus.Success};
            }

            return new LoginResult {LoginResultStatus = LoginResultStatus.LoginFailMismatch};
        }

        /// <summary>
        /// Posts username and password as form fields to the logged-out home page. Success is
        /// judged by content: only a 200 reply whose body contains "Connected Devices" counts. Any
        /// other body, including the login form, is a failure.
        /// </summary>
        private bool loginRouter()
        {
            var request = new RestRequest("/home_loggedout.php", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("username", AppData.RouterDetails.AdminUsername);
            request.AddParameter("password", AppData.RouterDetails.AdminPassword);


            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            // A null body makes Contains throw, and the catch turns that into a failed login
            // instead of an exception.
            try
            {
                if (response.Content.Contains("Connected Devices"))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return false;
        }

        public void Logout()
        {
            //GET /home_loggedout.php?&out=1 HTTP/1.1
            //Host: 192.168.1.1
            //User-Agent: Mozilla/5.0 (Windows NT 6.2; WOW64; rv:44.0) Gecko/20100101 Firefox/44.0
            //Accept: text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8
            //Accept-Language: en-US,en;q=0.5
            //Accept-Encoding: gzip, deflate
            //Referer: http://192.168.1.1/home_loggedout.php?&out=1
            //DNT: 1
            //Connection: keep-alive
            //Upgrade-Insecure-Requests: 1

            var request = new RestRequest("/home_loggedout.php?&out=1", Method.GET, DataFormat.Xml);

            // The status is read but never checked, so a failed logout goes unnoticed.
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            // Callers get the same cleaned name that DeviceNameFormat produces.
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// After setup, first merges newly seen devices into AppData, then reads the block list.
        /// That read can also repost the router's filtering settings (see getBlockedDevices).
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // Only refreshes the hardware, model and firmware fields that getAbout stores,
            // discarding the status it returns.
            RouterVersionInfo();
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = getConnectedDevices();
            // Hands every scraped entry, online or offline, to
            // AppData.AllKnownDevicesAddAnyNewDevices and returns whatever that call returns.
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
        }

        #endregion
        #region Private Implementations

        #region USED FOR PLUGIN 
        /// <summary>
        /// Used by plugin
        /// </summary>
        // DEVICE NAME MAXIMUM = 63 characters - found in the DHCP settings in the original router code, but not being used in spain version.
        public List<DeviceDetails> ConnectedDevices()
        {
            // Keeps only the entries built from the online-devices table, the ones parsed with
            // Connected set to true.
            var deviceDetailses = getConnectedDevices().Where(m => m.Connected == true).ToList();
            return deviceDetailses;
        }
        #endregion

        /// <summary>
        /// Reads the devices page with no logged-out check. A non-200 reply gives an empty list at
        /// once.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/connected_devices_computers.php", Method.GET, DataFormat.Xml);
            
            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var deviceList = new List<DeviceDetails>();
            // If no table matches, FirstOrDefault gives null and the member access throws. Any
            // exception is swallowed, so the method returns whatever was collected before the
            // failure, possibly nothing.
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);

                // Tables are picked by the "Host Name" heading. The first match supplies online
                // rows and the last supplies offline rows; both are found through the
                // computer_name= link, and online rows must also show "Edit".
                var tables = doc.DocumentNode.Descendants("table").Where(input => input.InnerText.Contains("Host Name"));
                var connectedDevices = tables.FirstOrDefault().ChildNodes.Where(m => m.InnerHtml.Contains("computer_name=") && m.InnerText.Contains("Edit"));
                var restrictedDevices = tables.LastOrDefault().ChildNodes.Where(m => m.InnerHtml.Contains("computer_name="));
                    

                    foreach (var data in connectedDevices)
                    {
                        //S: HTTP/1.x 200 OK
                        //C: /connected_devices_computers_modify.php?computer_name=[name]&computer_mac=[mac]&staticIPAddress=[ip]&time=[timestamp]

                        var replace = data.InnerHtml.Split('&');
                        // Fields come from fixed positions after splitting the row HTML on '&':
                        // index 1 is the name, index 2 the IP and index 5 the MAC. A row that
                        // splits into fewer than six pieces throws IndexOutOfRangeException, which
                        // ends all parsing through the catch below.
                        var device = new DeviceDetails
                        {
                            MacAddress = replace[5].Replace("computer_mac=", "").Replace("\n", ""),
                            DeviceIpAddress = replace[2].Replace("staticIPAddress=", ""),
                            DeviceName = replace[1].Replace("computer_name=", ""),
                            Connected = true
                        };
                        deviceList.Add(device);
                    }

                    foreach (var data in restrictedDevices)
                    {
                        //S: HTTP/1.x 200 OK
                        //C: /connected_devices_computers_modify.php?computer_name=[name]&computer_mac=[mac]&staticIPAddress=[ip]&time=[timestamp]
                        //C: /connected_devices_computers_modify.php?deleteCompName=[name]&amp;deleteTimestamp=[timestamp]


                        var replace = data.InnerHtml.Split('&');
                        // Offline rows use index 1 for the name and index 2 for the MAC, cut at
                        // the first double quote. For example, computer_mac=aa:bb:cc:dd:ee:ff"
                        // class=x becomes aa:bb:cc:dd:ee:ff.
                        var devicename = replace[1].Replace("computer_name=", "");
                        var mac = replace[2].Replace("computer_mac=", "").Split('"')[0];
                        var device = new DeviceDetails
                        {
                            MacAddress = mac,
                            DeviceName = devicename,
                            Connected = false
                        };

                        deviceList.Add(device);
                    }
                }
            catch (Exception e)
            {
                // ignored
            }

            return deviceList;
        }

        /// <summary>
        /// Keeps only block-list rows whose schedule column contains "Always"; rows with other
        /// schedules are dropped.
        /// </summary>
        private List<DeviceDetails> blockedDeviceX()
        {
            return getBlockedDevices().Where(m => m.Blocked == true).ToList();
        }

        private void EnsureFilteirngEnabled()
        {
            // Posts the managed-devices form with access type allow_all and both enable fields set
            // to Enabled. The reply status is read but not checked.
            var request = new RestRequest("/managed_devices.php", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("access_en", "allow_all");
            request.AddParameter("manage_device_en", "Enabled");
            request.AddParameter("triggering_en", "Enabled");
            request.AddParameter("access_type", "allow_all");
            
            var response = Client.Execute(request);
            var statusCode = response.StatusCode;
        }

        private void EnableMacFilterMode()
        {
        }
        
        /// <summary>
        /// Parses the managed-devices page into devices, each carrying its name, MAC, an
        /// Always-blocked flag and its delete link. Unlike getConnectedDevices, exceptions from
        /// parsing are not caught here and reach the caller.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            var request = new RestRequest("/managed_devices.php", Method.GET, DataFormat.Xml);

            // Allow access to device / allow access to all.
            var response = Client.Execute(request);
            // Why am I getting timeouts when checking restrictions for the D3?
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                // A 404 gets exactly one more try after the FourOFourTimeout pause; a second 404
                // falls through to the non-200 check below.
                Task.Delay(FourOFourTimeout).GetAwaiter().GetResult();
                response = Client.Execute(request);
            }

            // Login's result is ignored, so if the repeated request still returns a non-200 reply
            // the method returns an empty list.
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            // The managed-devices switch is read from checked triggering_en inputs. The last
            // checked one wins, and if none is checked the value counts as disabled.
            var dataTables1 = doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "triggering_en");
            var allowAll = dataTables1.Where(input => input.OuterHtml.Contains("checked=\"checked\"")).Select(input => input.Attributes["value"].Value);
            var blockListEnabled = (allowAll.LastOrDefault() ?? "").Contains("Enabled");

            var block = doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "mdac_type").Select(input => input.Attributes["value"].Value);
            var blockTest = (block.LastOrDefault() ?? "").Contains("block_all");
            // If the page shows block_all or the switch is off, the settings form is reposted.
            // Parsing still uses the page fetched before that post.
            if (blockTest == true || blockListEnabled == false)
            {
                EnsureFilteirngEnabled();
            }
  
            var deviceList = new List<DeviceDetails>();

            // Rows come from the last table on the page. Rows without td cells, such as header
            // rows, yield a null first cell and are skipped.
            foreach (var tr in doc.DocumentNode.Descendants("table").Select(input => input).LastOrDefault().Descendants("tr").Select(input => input))
            {
                var column = tr.Descendants("td").Select(cellData => cellData);

                var tagsX = column.FirstOrDefault();
                if (tagsX != null)
                {
                    var tags = column.ToArray();

                    // The delete link is the first quoted attribute value in the first cell whose
                    // HTML mentions "delete". For example, <a href="del.php?id=3"> gives
                    // del.php?id=3. A row with no such cell throws.
                    var vmStorageSegment = tags.Where(m => m.OuterHtml.Contains("delete")).FirstOrDefault().InnerHtml.Split('"')[1];
                    var device = new DeviceDetails
                    {
                        MacAddress = tags[1].InnerText,
                        DeviceName = tags[0].InnerText,
                        Blocked = tags[2].InnerText.Contains("Always"),
                        VmStorageSegment = vmStorageSegment
                    };
                    deviceList.Add(device);
                }
            }
            return deviceList;
        }

        /// <summary>
        /// Both mode getters return NotSupported without contacting the router.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.NotSupported;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.NotSupported;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            // Don't change, also it breaks
        }

        /// <summary>
        /// Adding a device here means blocking it through the managed-devices page, not any
        /// wireless MAC filter.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            blockDeviceXfinity(addDevice);
        }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            
        }
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            unblockDevice_Xfinity(removeDevice);
        }
        /// <summary>
        /// Posts the device name and MAC as a custom entry with block=yes. The name is sent as
        /// given, without going through DeviceNameFormat. The page is repeated once after a
        /// re-login, and the final status is ignored.
        /// </summary>
        private void blockDeviceXfinity(DeviceDetails addDevice)
        {

            var request = new RestRequest("/managed_devices_add_computer_blocked.php", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("computer", "custom");
            request.AddParameter("custom_name", addDevice.DeviceName);
            request.AddParameter("custom_mac", addDevice.MacAddress);
            request.AddParameter("block", "yes");



            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            var statusCode = response.StatusCode;

        }

        private void unblockDevice_Xfinity(DeviceDetails removeDevice)
        {
            // Requests the delete link scraped by getBlockedDevices as a path. VmStorageSegment
            // must therefore come from a fresh block-list read; if it is null the request goes to
            // "/".
            var request = new RestRequest("/" + removeDevice.VmStorageSegment, Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            var statusCode = response.StatusCode;
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            // Returns only the Always-blocked entries, not every managed device.
            return blockedDeviceX();
        }

        /// <summary>
        /// Spaces become hyphens first, then each listed character is removed. For example, "Kid's
        /// Tablet #2" becomes "Kid's-Tablet-#2", then "Kids-Tablet-#2", then "Kids-Tablet-2".
        /// Hyphens and underscores survive, length is not limited, and a null name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var invalidDeviceCharacters = new List<string>
            {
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

            // Strip invalid chars
            var cleanString = invalidDeviceCharacters.Aggregate(deviceName,
                (current, charsToRemove) => current.Replace(charsToRemove, ""));
            
            return cleanString;
        }
        
        public RouterStatus RouterStatusUpdate()
        {
            // Returns Online without any request; RouterOnlineStatus is the member that actually
            // asks the router.
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {
            // Goes through GetOnlineStatus and getDeviceInfo to getAbout, so every status check
            // fetches the network page and also refreshes the stored version fields.
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        private RouterStatus getDeviceInfo()
        {
            return getAbout();
        }

        public void RouterVersionInfo()
        {
            getAbout();
        }

        /// <summary>
        /// Fetches the network status page, refreshes the hardware, model and firmware fields from
        /// it, and maps the reply to a router status.
        /// </summary>
        private RouterStatus getAbout()
        {
            //GET /comcast_network.php HTTP/1.1
            //Host: 192.168.1.1
            //User-Agent: Mozilla/5.0 (Windows NT 6.2; WOW64; rv:68.0) Gecko/20100101 Firefox/68.0
            //Accept: text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8
            //Accept-Language: en-US,en;q=0.5
            //Accept-Encoding: gzip, deflate
            //Referer: http://192.168.1.1/network-diagnostics.php
            //DNT: 1
            //Connection: keep-alive
            //Upgrade-Insecure-Requests: 1
            //HTTP / 1.1 200 OK
            //Server: Comcast
            //Pragma: no-cache
            //Date: Fri, 19 Nov 2021 00:31:59 GMT
            //Cache-Control: no-cache
            //Content-Length: 4060
            //Content-Type: text/html
            //Connection: close
            //X-Frame-Options: DENY

            var request = new RestRequest("/comcast_network.php", Method.GET, DataFormat.Xml);

            var response = Client.Execute(request);
            
            // Repeats the request once after a re-login. The login result is not checked; the
            // status test below decides what happens next.
            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }
            
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                // HW/Version
                var hwVer = doc.DocumentNode.Descendants("TR").Where(input =>
                    input.InnerHtml.Contains("HW Version:")).Select(input => input.InnerText.Trim());
                AppData.RouterDetails.HwVersion = (hwVer.FirstOrDefault() ?? "").Replace("HW Version:", "");


                // Model XB6 (GIGA Premium Master)
                var model = doc.DocumentNode.Descendants("TR").Where(input =>
                    input.InnerHtml.Contains("Model:")).Select(input => input.InnerText.Trim());
                AppData.RouterDetails.Model = (model.FirstOrDefault() ?? "").Replace("Model:", "");


                // Firmware Versions
                var fwVer = doc.DocumentNode.Descendants("TR").Where(input =>
                    input.InnerHtml.Contains("Download Version:")).Select(input => input.InnerText.Trim());
                AppData.RouterDetails.FwVersion = (fwVer.FirstOrDefault() ?? "").Replace("Download Version:", "");


                // A 200 page containing "Status: Disconnected" means Offline and any other 200
                // page means Online; a non-200 reply falls through to NoResponse.
                if (response.Content.Contains("Status: Disconnected"))
                {
                    return RouterStatus.Offline;
                }
                
                return RouterStatus.Online;
            }

            return RouterStatus.NoResponse;
        }



        /// <summary>
        /// Type, name and Enabled are fixed before any request. The SSID and passphrase are the
        /// value attributes of the inputs named ssid and netPassword, and are null if those inputs
        /// are absent.
        /// </summary>
        private WirelessNetwork GetWirelessNetworkPrimary()
        {
            var wirelessNetwork = new WirelessNetwork()
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true,
                Name = "Primary 2.4GHz"
            };
            var request = new RestRequest("/wireless_network_configuration_edit.php", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.Content.Contains(NOT_LOGGED_IN))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // The blank object returned here lacks the prefilled type, name and Enabled
                // values, unlike a successful read.
                return new WirelessNetwork();
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var ssids = doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "ssid").Select(input => input.Attributes["value"].Value);
            wirelessNetwork.Ssid = ssids.FirstOrDefault();

            var netPassword = doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "netPassword").Select(input => input.Attributes["value"].Value);
            wirelessNetwork.Passphrase = netPassword.FirstOrDefault();

            var broadcastSSIDchkd = doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "broadcastSSID").Select(input => input.GetAttributeValue("checked", ""));
            // Broadcast is true only when the broadcastSSID input has a checked attribute whose
            // value contains "checked"; a bare or missing attribute reads as false.
            wirelessNetwork.SsidBroadcast = ((broadcastSSIDchkd.FirstOrDefault() ?? "").Contains("checked")) ? true : false;

            return wirelessNetwork;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            // The list always holds exactly one entry, the primary network read above, even when
            // that read failed.
            var wirelessNetworkList = new List<WirelessNetwork>();
            var primary24Ghz = GetWirelessNetworkPrimary();
            wirelessNetworkList.Add(primary24Ghz);
            return wirelessNetworkList;
        }

        public List<DeviceDetails> Restrictions()
        {
            // Same result as WifiMacFilteringFilterList: the Always-blocked entries of the
            // managed-devices list.
            return blockedDeviceX();
        }

        public void BlockAll(bool block)
        {
            
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // Reads the current block list each time. Membership uses whatever equality
            // DeviceDetails defines, so blocking an already listed device and unblocking an
            // unlisted one both return without a request.
            var list = blockedDeviceX();
            if (block == false)
            {
                if (!list.Contains(blockDevice)) return;
                // The caller's object does not carry the scraped delete link, so it is copied from
                // the listed entry whose MAC matches, ignoring letter case.
                blockDevice.VmStorageSegment = list.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).VmStorageSegment; // Fixes some match issues
                WifiMacFilteringRemoveDevice(blockDevice);
                return;
            }
            if (list.Contains(blockDevice)) return;
            WifiMacFilteringAddDevice(blockDevice);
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
            // Fixed text shown to the user; it makes no request.
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }

        public bool Reboot()
        {
            // Returns false without sending any request to the router.
            return false;
        }
        #endregion

        // DHCP Server & Range ////////////////////////////////////////////////////////////////////////////////////////////
        public List<DeviceDetails> GetAddressReservation()
        {
            // This member and every one from here to the end of the class send no request: lists
            // come back empty, bool results are false and void members do nothing.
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
        #region schedule

        /// <summary>
        /// The schedule members return false or an empty list whatever schedule or device they are
        /// given.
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

        #endregion
        public List<UrlService> GetKnownServiceBlacklist()
        {
          
            return new  List<UrlService>();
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
        /// Returns an empty outer list, not null, so callers get no rows.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
      
            return new  List<List<string>>();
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

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public string DeviceSpecificInfo()
        {
            // Returns an empty string, not null.
            return "";
        }
    }
}
