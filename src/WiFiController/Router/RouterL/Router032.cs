// file Router032.cs

using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using WiFiController.Models.Interfaces;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.Helpers;
using Newtonsoft.Json;
using System.Text;


namespace WiFiController.Router.RouterL
{
    public class Router032 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        private string jnapRoute { get; } = "/JNAP/";
        private string manuallyBlocked { get; } = "000000000000000000000000000000000000000000000000"; 

        private string sid { get; set; }
        private string language { get; set; }
        private string Token { get; set; }
        public List<string> TimedAccessExtensionTickets { get; set; }

        private LinkSysDevicesAndConnections LinkSysDevices { get; set; }
        private List<DeviceDetails> RestrictionsDeviceList { get; set; }
        private List<DeviceDetails> KnownDeviceList { get; set; }
        public List<Schedule> CurrentSchedules { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appData"></param>
        public Router032(AppData appData)
        {
            AppData = appData;
            Init();
        }


        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Thrity; // 30 mintutes :-)
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsAccess;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 32;

            // change http to https for https support
            Client = new RestClient(AppData.RouterDetails.HttpType.ToString() + "://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;

            RestrictionsDeviceList = new List<DeviceDetails>();
            KnownDeviceList = new List<DeviceDetails>();

            LinkSysDevices = new LinkSysDevicesAndConnections();

        }


        /// <summary>
        /// For devices that have a browser based interface, must implement this to get the 
        /// sid for all further communication
        /// </summary>
        /// <returns>Nothing</returns>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Required to get the list of HTML that needs to be updated on the controller main window
        /// This also helps control the flow of log in page or if the user is already logged in etc..
        /// If InitialLoginResult.NeedCredentialsUserAndPassword is returned, this will invoke the prompt
        /// for the router name and password to the user. It will not require further credentials if the sid
        /// is available and valid. The sid will remain valid as long as the user is active. If this method is
        /// called and the result is InitialLoginResult.NeedCredentialsUserAndPassword the sid and language are cleared.
        /// </summary>
        /// <returns>InitialLoginResult.GetHtml - standard request.
        /// InitialLoginResult.NeedCredentialsUserAndPassword - if login is requested on router's default page (used by most routers)
        /// </returns>
        public InitialLoginResult InitialLogin()
        {
            // unknown, only returned on interfaces with standard login pages   
            return InitialLoginResult.RequireUsernamePassword;
        }

        /// <summary>
        /// Convert byte array to string
        /// </summary>
        /// <param name="ba"></param>
        /// <returns></returns>
        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }


        /// <summary>
        /// Get the Router trype and software versions
        /// </summary>
        private void GetRouterDeviceInfo()
        {
            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress );
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/core/Transaction");
            string body = "[{\"request\":{},\"action\":\"http:\\/\\/linksys.com\\/jnap\\/core\\/GetDeviceInfo\"},{\"request\":{},\"action\":\"http:\\/\\/linksys.com\\/jnap\\/ownednetwork\\/GetOwnedNetworkID\"},{\"request\":{},\"action\":\"http:\\/\\/linksys.com\\/jnap\\/core\\/GetUnsecuredWiFiWarning\"}]";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            System.Net.HttpStatusCode status = response.StatusCode;
            if (status != System.Net.HttpStatusCode.OK)
            {
                return;
            }

            LinkSysGetRouterDeviceInfo LinkSysDevice = JsonConvert.DeserializeObject<LinkSysGetRouterDeviceInfo>(response.Content);
            if (LinkSysDevice?.responses?.FirstOrDefault()?.output == null)
            {
                return;
            }

            AppData.RouterDetails.FwVersion = LinkSysDevice.responses.FirstOrDefault().output.firmwareVersion;
            AppData.RouterDetails.Model = LinkSysDevice.responses.FirstOrDefault().output.modelNumber;
            AppData.RouterDetails.HwVersion = LinkSysDevice.responses.FirstOrDefault().output.hardwareVersion;
            AppData.RouterDetails.Operator = LinkSysDevice.responses.FirstOrDefault().output.manufacturer;

        }

        /// <summary>
        /// Test the admin password/token for validity
        /// </summary>
        /// <returns></returns>
        private bool CheckAdminPassword()
        {
            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress );
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/core/CheckAdminPassword");
            string body = "{}";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("OK"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// calls Logout then LogIn to refresh sid and language
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login(); // do not request global login here
        }

        /// <summary>
        /// Log into Linksys LinkSys device
        /// </summary>
        /// <returns></returns>
        private bool LoginLinksys()
        {
            GetRouterDeviceInfo();
            string credentials = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
            Token = "Basic " + credentials;
            if (!CheckAdminPassword())
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// This method allows to log into the device. It must keep the sid and clear the language
        /// </summary>
        /// <returns>status</returns>
        public LoginResult Login()
        {
            if (LoginLinksys())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            } 
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }


        /// <summary>
        /// This method allows to log out of the device. 
        /// Logout in some routers must not reset the sid
        /// </summary>
        public void Logout()
        {
            GetRouterDeviceInfo();
        }


        /// <summary>
        /// If the controller needs to do any special name tweking to the TLM notify name, 
        /// do it here. Otherwise just return the original name passed in.
        /// </summary>
        /// <param name="deviceName">Device Name</param>
        /// <returns>properly formated device name for a notification (empty string if unknown or cannot format)</returns>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }


        /// <summary>
        /// Called when the controller startup phase began. You must be logged in by now
        /// Because now AppData is available - load necessary information
        /// </summary>
        public void SyncLaunch()
        {
        }


        /// <summary>
        /// Called after the startup phase:
        /// - The user completed the Setup Wizard and Settings has WizardCompleted = true
        /// - The last start of the application is detected
        ///this method is called after wizard is completed and when the application is started
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            // on wizard complete, the app builds a complete device list
            // we just need it to import and try to work out the device names
            // or possibly just send the list if the router has a setup complete option. 
            ScanForNewDevices();
            // now see if restrictions are setup. If not just continue
            // this setup is for if the user has skipped the wizard

            Restrictions();

        }


        /// <summary>
        /// Called after SyncLaunch and ControllerLaunch - now we are in stage 3.
        /// normally used to update router status with calls to RouterStatusUpdate
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }


        /// <summary>
        /// Returns the best mode for this router. If the router does not support
        /// restrictions based on devicedetails.MacAddress, then this should return WirelessMacFilteringMode.Disabled
        /// </summary>
        /// <returns>WirelessMacFilteringMode</returns>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        /// <summary>
        /// Get the current wifi mode on the router
        /// In most cases this will be the user supplied file: /user/macfilter
        /// </summary>
        /// <returns>WifiMacFilteringMode</returns>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
        }


        /// <summary>
        /// Called if user needs to select a wireless filtering mode. This is used when WifiMacFile name does not exist on the router 
        /// and further calls to WifiMacFilteringMode must return a value. In most cases this just 
        /// Sets the WifiMacFilterMode to the selected option. This is used to create the user supplied file; /user/macfilter for example.
        /// Check your router notes for any additional considerations.
        /// </summary>
        /// <param name="mode"></param>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }

        /// <summary>
        /// Add a device to a blocked list in hardware - included for more advanced controllers that do not use software blocking and allow 
        /// hadrware blocking patterns. sid will be added if not null
        /// </summary>
        /// <param name="addDevice">contains device details of device to permantently block</param>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        /// <summary>
        /// Add a list of devices to a blocked list in hardware - included for more advanced controllers that do not use software blocking and allow 
        /// hadrware blocking patterns
        /// sid will be added if not null
        /// </summary>
        /// <param name="addDevices">contains device details of devices to permanently block</param>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }


        /// <summary>
        /// simple formatting to remove characters that are not allowed in device names
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        private string DeviceNameFormat(string deviceName)
        {
            // device names seem to be restrictive
            var charsToRemoveList = new List<string> { "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")"
                , "=", "+", "[", "]", "{", "|", ";", ":", ",", ".", "<", ">", "/", "?", "-" };
            return charsToRemoveList.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }


        /// <summary>
        /// Scans the router for all devices. The main purpose of this call is to update the known devices list.
        /// If the router requires two calls, one for connected devices and one for known devices you may intemediately save AppData.Save() and
        /// call AppData.AllKnownDevicesAppendMac and then subsequently call AppData.AllKnownDevicesAppendDHCP 
        /// instead of calling AppData.AllKnownDevices. Using multiple calls decreases the chance of timing errors in congested
        /// networks but is slower. The list returned from this call is the delta of known devices that AND connected devices that
        /// were added during the scan. DontSave will determine if to preserve the list. To be safe set this to true and save when
        /// it fits into your program flow. 
        /// </summary>
        /// <returns>List of devices that were added to known list</returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> list = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(list, true); // let the method handle the errors and messaging
        }


        /// <summary>
        /// Can be used to get a list of all connected and known devices on this router. If the router has two calls to build this list
        /// separate but equal calls execute on this method.
        /// </summary>
        /// <returns>List of DeviceDetails</returns>
        private List<DeviceDetails> getAllDevices()
        {
            // in this particular linksys/belkin case everything is packed into one call/response
            return populateAllDevices(GetDevicesAll());
        }


        /// <summary>
        /// Returns a list of all connected devices to the router - included for more advanced controllers that do not use software blocking and allow 
        /// hadrware blocking patterns
        /// </summary>
        /// <returns>list of connected devices reported by the router</returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            // in this particular linksys/belkin case everything is packed into one call/response
            return getConnectedDevices();
        }


        private List<DeviceDetails> getConnectedDevices()
        {
            return populateAllDevices(GetDevicesAll()).Where(m => m.Connected).ToList();
        }


        /// <summary>
        /// Get all devices as defined in the LinkSysDevices class 
        /// </summary>
        /// <returns>Class LinkSysDevicesAndConnections</returns>
        private LinkSysDevicesAndConnections GetDevicesAll()
        {
            LinkSysDevices = new LinkSysDevicesAndConnections();

            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/core/Transaction");
            string body = "[{\"request\":{},\"action\":\"http:\\/\\/linksys.com\\/jnap\\/networkconnections\\/GetNetworkConnections\"},{\"request\":{\"sinceRevision\":0},\"action\":\"http:\\/\\/linksys.com\\/jnap\\/devicelist\\/GetDevices\"}]";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return LinkSysDevices;
            }

            if (response.Content.Contains("OK"))
            {
                try
                {
                    LinkSysDevices = JsonConvert.DeserializeObject<LinkSysDevicesAndConnections>(response.Content);
                }
                catch (Exception)
                {
                }
            }

            return LinkSysDevices;
        }


        /// <summary>
        /// Populate a list of known devices. Here the only difference is the use of LinkSysDevicesAndConnections object to move the data 
        /// but the return type remains as a List<DeviceDetails
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        private List<DeviceDetails> populateAllDevices(LinkSysDevicesAndConnections devices)
        {
            KnownDeviceList = new List<DeviceDetails>();

            try
            {
                foreach (var Device in devices.responses[1].output.devices) // do not need the first load - not enough data
                {
                    var knownDevice = new DeviceDetails();
                    try
                    {
                        knownDevice.DeviceIpAddress = Device.connections.FirstOrDefault().ipAddress;
                    }
                    catch (Exception)
                    {
                        knownDevice.DeviceIpAddress = "";
                    }
                    try
                    {
                        knownDevice.DeviceIpV6Address = Device.connections.FirstOrDefault().ipv6Address;
                    }
                    catch (Exception)
                    {
                        knownDevice.DeviceIpV6Address = "";
                    }
                    try
                    {
                        knownDevice.MacAddress = Device.knownMACAddresses.FirstOrDefault();
                    }
                    catch (Exception)
                    {
                        knownDevice.MacAddress = "";
                    }

                    if (string.IsNullOrEmpty(Device.friendlyName))
                    {
                        knownDevice.DeviceName = Common.UnknownDeviceName;
                    }
                    else
                    {
                        knownDevice.DeviceName = Device.friendlyName;
                    }

                    // use VmStorageSegment for device.id - will be different every refresh so be careful.
                    // generates the DVCxxx naming scheme
                    knownDevice.VmStorageSegment = Device.deviceID;
                    if (knownDevice.DeviceIpAddress != AppData.RouterDetails.IpAddress)
                    {
                        KnownDeviceList.Add(knownDevice);
                    }

                }

                foreach (var connection in devices.responses.FirstOrDefault().output.connections)
                {
                    var connectedDevice = new DeviceDetails();
                    connectedDevice.MacAddress = connection.macAddress;
                    if (connection.negotiatedMbps == 1000 || connection.negotiatedMbps == 100)
                    {
                        connectedDevice.WireType = WireType.Wired;
                    }
                    else
                    {
                        connectedDevice.WireType = WireType.Wireless;
                    }
                    connectedDevice.DeviceSpeed = connection.negotiatedMbps;

                    try
                    {
                        int index = KnownDeviceList.FindIndex(m => m.MacAddress.ToUpper() == connectedDevice.MacAddress.ToUpper());
                        KnownDeviceList[index].Connected = true;
                        KnownDeviceList[index].WireType = connectedDevice.WireType;
                    }
                    catch (Exception) { /* not in list yet - this is okay*/ }
                }
            }
            catch (Exception) { }

            return KnownDeviceList;
        }


        /// <summary>
        /// Remove a device from the filter - sets it to allow access - included for more advanced controllers that do not use software blocking and allow hardware 
        /// hadrware blocking patterns
        /// </summary>
        /// <param name="removeDevice">contains device details of device to remove</param>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }


        /// <summary>
        /// Remove all devices from the filter - sets controller to allow access to all devices - included for more advanced controllers that do not use software blocking and allow 
        /// hardware hadrware blocking patterns
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
        }


        /// <summary>
        /// Get all devices blacklisted in hardware - included for more advanced controllers that do not use software blocking and allow 
        /// hardware hadrware blocking patterns
        /// </summary>
        /// <returns>Returns list of DeviceDetails of all devices as listed in the device hardware - may not contain sid all the time...</returns>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }


        /// <summary>
        /// Current status of the router based on a JSON request (so far - returns NoResponse only if router is down)
        /// </summary>
        /// <returns></returns>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }


        /// <summary>
        /// Called before each refresh to test and see if the router is still online. If it's not the Notificaiton will be suppressed
        /// for 15 minutes. Must return NoResponse if the router is unavailable.
        /// </summary>
        /// <returns>router status</returns>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {

            return GetSummaryInfo();
        }



        /// <summary>
        /// Required to be called after online test to be sure router is running a supported firmware version
        /// </summary>
        public void RouterVersionInfo()
        {
            GetSummaryInfo();
        }

        private RouterStatus GetSummaryInfo()
        {

            return RouterStatus.Available;

        }

        /// <summary>
        /// Returns the list of wireless networks available on the router. Use the network.Enabled and network.NetworkType to filter the guest and primary ssid's. 
        /// </summary>
        /// <returns>List of Wireless Networks</returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            wirelessNetworks.AddRange(GetWirelessPrimary());
            wirelessNetworks.Add(GetGuestNetwork());
            return wirelessNetworks;
        }


        /// <summary>
        /// Get the list of primary wireless networks available on the router. Use the network.Enabled and network.NetworkType to filter the guest and primary ssid's
        /// </summary>
        /// <returns>List of Wirelss Networks</returns>
        private List<WirelessNetwork> GetWirelessPrimary()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/wirelessap/GetRadioInfo");
            string body = "{}";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return wirelessNetworks;
            }

            LinkSysGetRadioInfoResponse LinkSysNetworks = JsonConvert.DeserializeObject<LinkSysGetRadioInfoResponse>(response.Content);
            

            foreach (var item in LinkSysNetworks.output.radios)
            {
                var wirelessNetwork = new WirelessNetwork();
                string passphrase = "";
                try
                {
                    passphrase = item.settings.wpaPersonalSettings.passphrase;
                }
                catch (Exception) { }

                wirelessNetwork.Name = "Primary " + item.band;
                wirelessNetwork.Ssid = item.settings.ssid;
                wirelessNetwork.Enabled = item.settings.isEnabled;
                wirelessNetwork.SsidBroadcast = item.settings.broadcastSSID;
                wirelessNetwork.Passphrase = passphrase;
                wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Primary;
                wirelessNetworks.Add(wirelessNetwork);
            }
            return wirelessNetworks;
        }


        public WirelessNetwork GetGuestNetwork()
        {
            var wirelessNetwork = new WirelessNetwork();
            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/guestnetwork/GetGuestNetworkSettings");
            string body = "{}";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return wirelessNetwork;
            }

            LinkSysGuestNetwork LinkSysNetworks = JsonConvert.DeserializeObject<LinkSysGuestNetwork>(response.Content);

            wirelessNetwork.Ssid = LinkSysNetworks.output.guestSSID;
            wirelessNetwork.Name = "Guest 2.4Ghz";
            wirelessNetwork.Passphrase = LinkSysNetworks.output.guestPassword;
            wirelessNetwork.Enabled = LinkSysNetworks.output.isGuestNetworkEnabled;
            wirelessNetwork.SsidBroadcast = LinkSysNetworks.output.broadcastGuestSSID;
            wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Guest;
            return wirelessNetwork;
        }


        /// <summary>
        /// Return the specific access list for this router model.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> MacFilteringList()
        {
            return GetParentalControlSettings();
        }


        /// <summary>
        /// Return a list of DeviceDetails that are in the Restricted Device List on the router (GUI Only blocked list)
        /// </summary>
        /// <returns>List<DeviceDetails></returns>
        private List<DeviceDetails> GetParentalControlSettings()
        {
            RestrictionsDeviceList = new List<DeviceDetails>();

            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/core/Transaction");
            string body = "[{\"request\":{},\"action\":\"http:\\/\\/linksys.com\\/jnap\\/parentalcontrol\\/GetParentalControlSettings\"}]";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return RestrictionsDeviceList;
            }

            try
            {
                GetParentalControlSettingsResponse LinkSysRestrictionsList = JsonConvert.DeserializeObject<GetParentalControlSettingsResponse>(response.Content);
                
                if (LinkSysRestrictionsList.result != "OK")
                {
                    return RestrictionsDeviceList;
                }

                ParentalControlSettingsOutputRespons LinkSysRestrictions = LinkSysRestrictionsList.responses.FirstOrDefault();

                bool isParentalControlEnabled = LinkSysRestrictions.output.isParentalControlEnabled;
                int maxRules = LinkSysRestrictions.output.maxRules;
                int maxRuleBlockedURLLength = LinkSysRestrictions.output.maxRuleBlockedURLLength;
                int maxRuleBlockedURLs = LinkSysRestrictions.output.maxRuleBlockedURLs;
                int maxRuleDescriptionLength = LinkSysRestrictions.output.maxRuleDescriptionLength;
                int maxRuleMACAddresses = LinkSysRestrictions.output.maxRuleMACAddresses;

                foreach (var item in LinkSysRestrictions.output.rules)
                {
                    bool manuallyBlocked = false;
                    var schedule = new Schedule();
                    if (item.wanSchedule.sunday == this.manuallyBlocked
                        && item.wanSchedule.monday == this.manuallyBlocked
                        && item.wanSchedule.tuesday == this.manuallyBlocked
                        && item.wanSchedule.wednesday == this.manuallyBlocked
                        && item.wanSchedule.thursday == this.manuallyBlocked
                        && item.wanSchedule.friday == this.manuallyBlocked
                        && item.wanSchedule.saturday == this.manuallyBlocked)
                    {
                        manuallyBlocked = true;
                    }
                    else
                    {
                        schedule.ScheduleType = ScheduleType.Router;
                        schedule.Enabled = item.isEnabled;
                        schedule.Id = 1; // only one schedule to a device
                        schedule.Name = "";
                        schedule.NameInternal = "";
                        schedule.Description = item.description;
                        schedule.DayInfo = GetScheduleDays(item);
                    }

                    foreach (string macAddress in item.macAddresses)
                    {
                        var deviceDetails = new DeviceDetails();
                        deviceDetails.Blocked = manuallyBlocked;
                        deviceDetails.RestrictMode = manuallyBlocked ? RestrictMode.Block : RestrictMode.Schedule;
                        deviceDetails.MacAddress = macAddress.ToUpper();
                        deviceDetails.ScheduleAssigned = schedule;
                        RestrictionsDeviceList.Add(deviceDetails);
                    }

                }

            }
            catch (Exception) { }

            return RestrictionsDeviceList;
        }


        private List<string> GetScheduleDays(ParentalControlSettingsRule rule)
        {
            return new List<string>()
            {
                GetDayInfoFromRuleDay(rule.wanSchedule.sunday) + "0000001",
                GetDayInfoFromRuleDay(rule.wanSchedule.monday) + "0000010",
                GetDayInfoFromRuleDay(rule.wanSchedule.tuesday) + "0000100",
                GetDayInfoFromRuleDay(rule.wanSchedule.wednesday) + "0001000",
                GetDayInfoFromRuleDay(rule.wanSchedule.thursday) + "0010000",
                GetDayInfoFromRuleDay(rule.wanSchedule.friday) + "0100000",
                GetDayInfoFromRuleDay(rule.wanSchedule.saturday) + "1000000"
            };
        }

        private string GetDayInfoFromRuleDay(string dayInfo)
        {
            var chunks = Split(dayInfo, 2);
            string buildDayInfo = "";
            foreach (string chunk in chunks)
            {
                if (chunk == "00")
                {
                    buildDayInfo += "1";
                }
                else if (chunk == "11")
                {
                    buildDayInfo += "0";
                }
                else if (chunk.Contains("0"))
                {
                    buildDayInfo += "1";
                }
                else
                {
                    buildDayInfo += "0";
                }
            }
            return buildDayInfo;
        }

        private IEnumerable<string> Split(string str, int chunkSize)
        {
            return Enumerable.Range(0, str.Length / chunkSize)
                .Select(i => str.Substring(i * chunkSize, chunkSize));
        }

        private LinkSysParentalWanschedule LinkSysBlockedSchedule()
        {
            return new LinkSysParentalWanschedule()
            {
                sunday = manuallyBlocked,
                monday = manuallyBlocked,
                tuesday = manuallyBlocked,
                wednesday = manuallyBlocked,
                thursday = manuallyBlocked,
                friday = manuallyBlocked,
                saturday = manuallyBlocked
            };
        }

        private LinkSysParentalWanschedule LinkSysFormatSchedule(Schedule schedule)
        {
            return new LinkSysParentalWanschedule()
            {
                sunday = GetDayInfoFromSchedule(schedule.DayInfo[0]),
                monday = GetDayInfoFromSchedule(schedule.DayInfo[1]),
                tuesday = GetDayInfoFromSchedule(schedule.DayInfo[2]),
                wednesday = GetDayInfoFromSchedule(schedule.DayInfo[3]),
                thursday = GetDayInfoFromSchedule(schedule.DayInfo[4]),
                friday = GetDayInfoFromSchedule(schedule.DayInfo[5]),
                saturday = GetDayInfoFromSchedule(schedule.DayInfo[6])
            };
        }

        private string GetDayInfoFromSchedule(string dayInfo)
        {
            if (dayInfo.Length < 24)
            {
                return "";
            }
            string LinkSysHourBlockItems = "";
            for (int i = 0; i < 24; i++)
            {
                if (dayInfo[i] == '0')
                {
                    LinkSysHourBlockItems += "11";
                }
                else
                {
                    LinkSysHourBlockItems += "00";
                }
            }

            return LinkSysHourBlockItems;
        }

        private void MacFilterUpdateDevice(DeviceDetails changeDevice, bool block)
        {
            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/parentalcontrol/SetParentalControlSettings");


            var settings = new ParentalControlsSetRequest();

            settings.isParentalControlEnabled = true;

            // clone the blocked devices
            var blockedDevices = AppData.AllKnownDevices.Where(m => m.Blocked == true);

            if (blockedDevices != null)
            {
                // re-add all blocked devices - block this one or unblock this one
                foreach (var blockedDevice in blockedDevices)
                {
                    if (blockedDevice.MacAddress.ToUpper() != changeDevice.MacAddress.ToUpper() || block == true)
                    {
                        LinkSysParentalRule rule = new LinkSysParentalRule();

                        rule.blockedURLs = new List<string>();
                        rule.description = blockedDevice.MacAddress.ToString().ToUpper() + " block rule";
                        rule.macAddresses = new List<string>() { blockedDevice.MacAddress.ToUpper() };
                        rule.isEnabled = true;
                        rule.wanSchedule = LinkSysBlockedSchedule();

                        settings.rules.Add(rule);
                    }
                }
            }

            // re-add all the restricted devices with a schedule
            foreach (var scheduledDevice in AppData.AllKnownDevices.Where(m => m.ScheduleAssigned.Enabled == true))
            {
                if (scheduledDevice.MacAddress.ToUpper() != changeDevice.MacAddress.ToUpper() || block == false)
                {
                    LinkSysParentalRule rule = new LinkSysParentalRule();
                    rule.blockedURLs = new List<string>();
                    rule.description = scheduledDevice.MacAddress.ToUpper() + " schedule";
                    rule.macAddresses = new List<string>() { scheduledDevice.MacAddress.ToUpper() };
                    rule.isEnabled = true;
                    rule.wanSchedule = LinkSysFormatSchedule(scheduledDevice.ScheduleAssigned);
                    settings.rules.Add(rule);
                }
            }

            if (block)
            {
                LinkSysParentalRule rule = new LinkSysParentalRule();
                rule.blockedURLs = new List<string>();
                rule.description = changeDevice.MacAddress.ToString().ToUpper() + " schedule";
                rule.macAddresses = new List<string>() { changeDevice.MacAddress.ToUpper() };
                rule.isEnabled = true;
                rule.wanSchedule = LinkSysBlockedSchedule();
                settings.rules.Add(rule);
            }
 
            request.RequestFormat = DataFormat.Json;
            request.AddBody(settings);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return;
            }

            if (response.Content.Contains("OK"))
            {
                // do nothing
            }
        }

        private void MacFilterUpdateDevice(List<DeviceDetails> newRestrictionDevicesList, RestrictMode restrictMode)
        {
            // get all restriction now on file
            List<DeviceDetails> currentRestrictedDeviceList = GetParentalControlSettings();

            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/parentalcontrol/SetParentalControlSettings");

            var settings = new ParentalControlsSetRequest();
            settings.isParentalControlEnabled = true;

            // re-add all restricted devices - replace the one that need replacement
            foreach (DeviceDetails currentRestrictedDevice in currentRestrictedDeviceList)
            {
                if (!newRestrictionDevicesList.Any(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper())
                    || restrictMode != RestrictMode.Unrestrict) // no longer in device list or change to block/schedule
                {
                    LinkSysParentalRule rule = new LinkSysParentalRule();

                    rule.blockedURLs = new List<string>();
                    rule.description = currentRestrictedDevice.MacAddress.ToString().ToUpper() + " rule";
                    rule.macAddresses = new List<string>() { currentRestrictedDevice.MacAddress.ToUpper() };
                    if (restrictMode == RestrictMode.Block && newRestrictionDevicesList.Any(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper()))
                    {
                        rule.isEnabled = true;
                        rule.wanSchedule = LinkSysBlockedSchedule();
                    }
                    else
                    {
                        int foundDevice = newRestrictionDevicesList.FindIndex(m => m.MacAddress.ToUpper() == currentRestrictedDevice.MacAddress.ToUpper());
                        if (foundDevice >= 0)
                        {
                            rule.isEnabled = newRestrictionDevicesList[foundDevice].ScheduleAssigned.Enabled;
                            rule.wanSchedule = LinkSysFormatSchedule(newRestrictionDevicesList[foundDevice].ScheduleAssigned);
                        }
                        else if (currentRestrictedDevice.Blocked)
                        {
                            rule.isEnabled = true;
                            rule.wanSchedule = LinkSysBlockedSchedule();
                        }
                        else
                        {
                            rule.isEnabled = currentRestrictedDevice.ScheduleAssigned.Enabled;
                            rule.wanSchedule = LinkSysFormatSchedule(currentRestrictedDevice.ScheduleAssigned);
                        }
                    }
                    settings.rules.Add(rule);
                }
            }

            if (restrictMode != RestrictMode.Unrestrict)
            {
                // restricted or blocked removed
                var currentllyRestrictedMacs = new HashSet<string>(currentRestrictedDeviceList.Select(s => s.MacAddress));
                foreach (DeviceDetails newDevice in newRestrictionDevicesList.Where(m => currentllyRestrictedMacs.Contains(m.MacAddress) == false).ToList())
                {
                    LinkSysParentalRule rule = new LinkSysParentalRule();
                    rule.blockedURLs = new List<string>();
                    rule.description = newDevice.MacAddress.ToString().ToUpper() + " schedule";
                    rule.macAddresses = new List<string>() { newDevice.MacAddress.ToUpper() };
                    if (restrictMode == RestrictMode.Block)
                    {
                        rule.wanSchedule = LinkSysBlockedSchedule();
                        rule.isEnabled = true;
                    }
                    else
                    {
                        rule.wanSchedule = LinkSysFormatSchedule(newDevice.ScheduleAssigned);
                        rule.isEnabled = newDevice.ScheduleAssigned.Enabled;
                    }
                    settings.rules.Add(rule);
                }
            }

            request.RequestFormat = DataFormat.Json;
            request.AddBody(settings);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return;
            }

            if (response.Content.Contains("OK"))
            {
                // do nothing
            }
        }


        private void MacFilterUpdateDevice(DeviceDetails changeDevice, RestrictMode restrictMode)
        {
            // get all restriction now on file
            List<DeviceDetails> currentRestrictedDeviceList = GetParentalControlSettings();

            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/parentalcontrol/SetParentalControlSettings");

            var settings = new ParentalControlsSetRequest();

            settings.isParentalControlEnabled = true;


            // re-add all restricted devices - replace the one that need replacement
            foreach (DeviceDetails currentRestrictedDevice in currentRestrictedDeviceList)
            {
                if (currentRestrictedDevice.MacAddress.ToUpper() != changeDevice.MacAddress.ToUpper()
                    || restrictMode != RestrictMode.Unrestrict) // not for change or change to block/schedule
                {
                    LinkSysParentalRule rule = new LinkSysParentalRule();

                    rule.blockedURLs = new List<string>();
                    rule.description = currentRestrictedDevice.MacAddress.ToString().ToUpper() + " rule";
                    rule.macAddresses = new List<string>() { currentRestrictedDevice.MacAddress.ToUpper() };

                    if (currentRestrictedDevice.MacAddress.ToUpper() == changeDevice.MacAddress.ToUpper() )
                    {
                        if (restrictMode == RestrictMode.Block)
                            {
                                rule.isEnabled = true;
                                rule.wanSchedule = LinkSysBlockedSchedule();
                            }
                        else
                        {
                                rule.isEnabled = changeDevice.ScheduleAssigned.Enabled;
                                rule.wanSchedule = LinkSysFormatSchedule(changeDevice.ScheduleAssigned);
                        }
                    }
                    else if (currentRestrictedDevice.Blocked)
                    {
                        rule.isEnabled = true;
                        rule.wanSchedule = LinkSysBlockedSchedule();
                    }
                    else
                    {
                        rule.isEnabled = currentRestrictedDevice.ScheduleAssigned.Enabled;
                        rule.wanSchedule = LinkSysFormatSchedule(currentRestrictedDevice.ScheduleAssigned);
                    }
                    
                    settings.rules.Add(rule);
                }
            }
            
            // device were added
            if (restrictMode != RestrictMode.Unrestrict && !currentRestrictedDeviceList.Any(m => m.MacAddress.ToUpper() == changeDevice.MacAddress.ToUpper()))
                {
                    LinkSysParentalRule rule = new LinkSysParentalRule();
                    rule.blockedURLs = new List<string>();
                    rule.description = changeDevice.MacAddress.ToString().ToUpper() + " schedule";
                    rule.macAddresses = new List<string>() { changeDevice.MacAddress.ToUpper() };
                    if (restrictMode == RestrictMode.Block)
                    {
                        rule.wanSchedule = LinkSysBlockedSchedule();
                        rule.isEnabled = true;
                    }
                    else
                    {
                        rule.wanSchedule = LinkSysFormatSchedule(changeDevice.ScheduleAssigned);
                        rule.isEnabled = changeDevice.ScheduleAssigned.Enabled;
                    }
                    settings.rules.Add(rule);
                }

            request.RequestFormat = DataFormat.Json;
            request.AddBody(settings);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return;
            }

            if (response.Content.Contains("OK")) 
            {
                // do nothing
            }
        }

        /// <summary>
        /// Returns a list of DeviceDetails for a blocked list maintained by the router. 
        /// </summary>
        /// <returns>list of DeviceDetails that are restricted. If Wifi access is delievered with a sid and txt request then only sid is in the DeviceDetail list</returns>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        /// <summary>
        /// Block or unblock all devices - included for more advanced controllers that do not use software blocking and allow 
        /// hadrware blocking patterns
        /// </summary>
        /// <param name="block">true to block all, false to unblock all</param>
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Block or unblock devices - included for more advanced controllers that do not use software blocking and allow 
        /// hadrware blocking patterns
        /// </summary>
        /// <param name="blockDevice">DeviceDetails of device to block</param>
        /// <param name="block">true to block, false to unblock</param>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var macFilterListCurrent = MacFilteringList();
            if (block == true)
            {
                if (macFilterListCurrent.Contains(blockDevice)) { return; }
            } 
            else
            {
                if (!macFilterListCurrent.Contains(blockDevice)) { return; }
            }

            MacFilterUpdateDevice(blockDevice, block);
        }


        /// <summary>
        /// Block or unblock a whole group (not a set of devices!) on the router - included for more advanced controllers that do not use software blocking and allow 
        /// hadrware blocking patterns
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="block"></param>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Set the restriction mode for the device - no schedules (if device not already on schedule set to block access)
        /// </summary>
        /// <param name="blockDevice">DeviceDetails of device to restrict</param>
        /// <param name="restrictMode">Allow, Schedule, Block</param>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(blockDevice, restrictMode);
        }


        /// <summary>
        /// Set the restriction mode for the devices - no schedules (if a device is already on schedule set to block access)
        /// </summary>
        /// <param name="devices">List of DeviceDetails of devices to restrict</param>
        /// <param name="restrictMode">Allow, Schedule, Block</param>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            MacFilterUpdateDevice(devices, restrictMode);
        }

        /// <summary>
        /// Returns the status of Block All devices
        /// </summary>
        /// <returns>true if enabled, false if disabled</returns>
        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// Permantently remove restrictions - if not supported use Restrictions(false)
        /// </summary>
        public void RestrictionsRemoveAll()
        {
        }

        /// <summary>
        /// Reset Router to factory default settings.  WARNING, unable to login until
        /// router is logged into with default router credentials the router SID is not 
        /// valid after a factory reset
        /// </summary>
        public void FactoryReset()
        {
        }

        /// <summary>
        /// Used to indentify when the user marks intentical routers as disabled not supported or ignored
        /// </summary>
        /// <param name="disableApp">if true disable the app</param>
        public void DisableApp(bool disableApp)
        {

        }

        /// <summary>
        /// Model specific instructions on how to reset the router to factory defaults
        /// </summary>
        /// <returns></returns>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        /// <summary>
        /// Enter the username and password to for the router here
        /// </summary>
        /// <returns></returns>
        public string RouterCredentialsInstructions()
        {
return
@"Enter the Router Username and Password then press Return
NOTE: This is NOT the WiFi Password!
If you have changed the Router username password use your new credentials.
If you have changed and forgotten the Router username password see Reset Router to factory defaults.
";


        }

        /// <summary>
        /// Optional router reboot.  If not supported not implementing and 
        /// return false (standard response)
        /// 
        /// Returns: True if rebooting is supported and the message has been 
        /// sent to the router.  If rebooting is not supported return false
        /// and do not implement.
        /// </summary>
        /// <returns></returns>
        public bool Reboot()
        {
            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/core/Reboot");
            string body = "{}";
            request.AddParameter("application/json; charset=UTF-8", body, ParameterType.RequestBody);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("OK"))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        ///  Reserved IP's by MAC. If this list cannot be retrieved return an empty list
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> GetAddressReservation()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Set router DHCP server to enabled or disabled
        /// </summary>
        /// <returns></returns>
        public bool UseRouterAsDHCPServer(bool enable)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Add a list of reserved IP/MACs to DHCP
        /// </summary>
        /// <param name="deviceDetails"></param>
        /// <returns></returns>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clear all Reserved IP's from the router
        /// </summary>
        /// <returns></returns>
        public bool AddressReservationRemoveAll()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Firewalls rules to block all trafiic between a range of IPAddresses. 
        /// If range includes IP of router controller take appropiate steps!
        /// </summary>
        /// <param name="ipStartAddress"></param>
        /// <param name="ipAddressEndRange"></param>
        /// <returns></returns>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Remove all firewall blocks added by the controller app
        /// </summary>
        /// <returns></returns>
        public bool FirewallRulesClearBlockedRange()
        {
            throw new NotImplementedException();
        }



        /// <summary>
        /// The status of the guest wifi
        /// </summary>
        /// <returns></returns>
        public bool IsGuestWifiEnabled()
        {
            return GetGuestNetwork().Enabled;
        }


        /// <summary>
        /// Enable/Disable Guest WiFi - if the router does not support this return false and 
        /// do not implement. 
        /// </summary>
        /// <returns></returns>
        public bool SetGuestWiFi(bool enable)
        {
            var network = GetGuestNetwork();
            if (string.IsNullOrWhiteSpace(network.Passphrase)) {
                throw new Exception("Need to prompt for password! and set WPA2...");
            }

            return false;
        }


        /// <summary>
        /// Optional.  If not supported, do not implement and return false.  Returns the event log in simple properties for a UI
        /// </summary>
        /// <returns></returns>
        public List<List<string>> GetEventLog()
        {
            return GetEventLogs();
        }

        private List<List<string>> GetEventLogs()
        {
            List<List<string>> eventlist = new List<List<string>>();

            return eventlist;
        }

        /// <summary>
        /// Get list of blocked services on a router
        /// </summary>
        /// <returns></returns>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Add or remove a known blocked service
        /// </summary>
        /// <param name="addService"></param>
        /// <param name="service"></param>
        /// <returns></returns>
        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///  Get list of blocked services that are not known to the application already entered on the router
        /// </summary>
        /// <returns></returns>
        public List<string> GetServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Set the list of blocked services that are not already entered on the router
        /// </summary>
        /// <returns></returns>
        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Create a new schedule on the router and save it to AppData.Schedule. 
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleCreate(Schedule schedule)
        {
            // linksys devices do not have schedules - but never return false - some OS's still think it and will not
            // accept Schedule calls
            return true;
        }


        /// <summary>
        /// Return the schedules. This data is stored in AppData.Schedules and is just returned.
        /// </summary>
        /// <returns></returns>
        public List<Schedule> SchedulesGet()
        {
            return AppData.Schedules;
        }


        /// <summary>
        /// Set the schedule for a specific set of devices, overriding the schedule saved in the database
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            // replace the schedule in these devices and send them to the router
            List<DeviceDetails> outDevices = devices.ToList();
            for (int i = 0; i < devices.Count; i++)
            {
                outDevices[i].ScheduleAssigned = schedule;
            }
            MacFilterUpdateDevice(devices, RestrictMode.Schedule);

            return true;
        }


        /// <summary>
        /// Return the schedule for each device if it exists. This information is stored
        /// in the LAN setup for some routers. 
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return GetDeviceSchedules();
        }


        /// <summary>
        /// Return DeviceDetails list of all devices that have schedules
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> GetDeviceSchedules()
        {
            return GetParentalControlSettings().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }


        /// <summary>
        /// Delete a schedule on the router - this router allows only one schedule per device so get devices assigned to 
        /// this schedule and set them to RestrictMode.Allow
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleDelete(Schedule schedule)
        {
            // find all devices with this schedule and allow them.
            List<DeviceDetails> resetDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            MacFilterUpdateDevice(resetDevices, RestrictMode.Unrestrict);
            return true;
        }

        /// <summary>
        ///  Update an existing schedule on the router - this router allows only one schedule per device so we must
        ///  reset all devices that have this schedule and reapply the new schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleUpdate(Schedule schedule)
        {
            // find all devices with this schedule and reapply the new schedule
            List<DeviceDetails> resetDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            MacFilterUpdateDevice(resetDevices, RestrictMode.Schedule);
            return true;
        }


        /// <summary>
        /// This router only allows one schedule so this will set the schedule to the device or reset the scheduel
        /// depending upon the value of enable
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="device"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            // returns true if completed, false if in progress
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                MacFilterUpdateDevice(device, RestrictMode.Schedule);
            }
            else
            {
                MacFilterUpdateDevice(device, RestrictMode.Unrestrict);
            }
            return true;
        }


        /// <summary>
        /// This router only allows one schedule so this will restrict all assigned to the schedule or unrestrict all
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            // returns true if completed, false if in progress
            List<DeviceDetails> resetDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                MacFilterUpdateDevice(resetDevices, RestrictMode.Schedule);
            }
            else
            {
                MacFilterUpdateDevice(resetDevices, RestrictMode.Unrestrict);
            }
            return true;
        }


        /// <summary>
        /// Call this to let the device know that the schedules have been updated. The
        /// calls to update schedules will not be commited to the router until this function 
        /// completes. Returns true is schedules execute (if supported) successfully. 
        /// </summary>
        /// <returns></returns>
        public bool SchedulesApply()
        {
            // there is no concept of a schedule independant of the device on this router...
            // so just rebuild the device table using the saved devices

            var request = new RestRequest(jnapRoute, Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "application/json; charset=UTF-8");
            request.AddHeader("Cache-Control", "no-cache");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB;q=1");
            request.AddHeader("X-JNAP-Authorization", Token);
            request.AddHeader("Content-Type", "application/json; charset=UTF-8");
            request.AddHeader("X-JNAP-Action", "http://linksys.com/jnap/parentalcontrol/SetParentalControlSettings");


            var settings = new ParentalControlsSetRequest();

            settings.isParentalControlEnabled = true;

            // re-add all blocked devices
            var blockedDevices = AppData.AllKnownDevices.Where(m => m.Blocked == true);

            if (blockedDevices != null)
            {
                // re-add all blocked devices
                foreach (var blockedDevice in blockedDevices)
                {
                    LinkSysParentalRule rule = new LinkSysParentalRule();

                    rule.blockedURLs = new List<string>();
                    rule.description = blockedDevice.MacAddress.ToString().ToUpper() + " block rule";
                    rule.macAddresses = new List<string>() { blockedDevice.MacAddress.ToUpper() };
                    rule.isEnabled = true;
                    rule.wanSchedule = LinkSysBlockedSchedule();

                    settings.rules.Add(rule);
                }
            }

            // re-add all the restricted devices with a schedule
            foreach (var scheduledDevice in AppData.AllKnownDevices.Where(m => m.ScheduleAssigned.Enabled == true))
            {
                LinkSysParentalRule rule = new LinkSysParentalRule();
                rule.blockedURLs = new List<string>();
                rule.description = scheduledDevice.MacAddress.ToUpper() + " schedule";
                rule.macAddresses = new List<string>() { scheduledDevice.MacAddress.ToUpper() };
                rule.isEnabled = true;
                rule.wanSchedule = LinkSysFormatSchedule(scheduledDevice.ScheduleAssigned);
                settings.rules.Add(rule);
            }


            request.RequestFormat = DataFormat.Json;
            request.AddBody(settings);

            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("OK"))
            {
                // do nothing
            }

            return false;
        }

        /// <summary>
        /// Enables or disables Prioritization/QoS/Smart Device Queueing - if not supported by router - do NOT implement
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool PritoritizationEnable(bool enable)
        {
            return false;
        }

        /// <summary>
        /// Returns the flag set by PritoritizationEnable - if fetching this is not supported do NOT implement
        /// </summary>
        /// <returns></returns>
        public bool IsPrioritization()
        {
            return false;
        }

        /// <summary>
        /// Set a device to be prioritized or dep-prioritized
        /// </summary>
        /// <param name="device"></param>
        /// <param name="prioritization"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            return false;
        }

        /// <summary>
        ///  Returns if the schedule should be enforced, same as DeviceDetails.IsScheduleActive
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        /// <summary>
        /// Status of band utilization for this device
        /// </summary>
        /// <returns></returns>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        /// <summary>
        /// Remove devices from router list devices - DANGER: This could come back if
        /// the router scans and find one of the devices.
        /// </summary>
        /// <param name="devices"> DeviceDetails list of devices to remove</param>
        /// <returns>true for success, false for failure</returns>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }






    }
}
