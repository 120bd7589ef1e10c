using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using WiFiController.Models.RouterDetection;
using Newtonsoft.Json;
using WiFiController.Cryptography;

namespace WiFiController.Router.RouterF
{
    public class Router045 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public RestClient Client { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Cross site request firgery
        /// https://blog.netsparker.com/explaining-anti-csrf-tokens/
        /// </summary>
        private string X_XSRF_TOKEN { get; set; }

        /// <summary>
        /// Cache the latest devices list
        /// </summary>
        private List<VerizonDeviceDetails> CurrentGetDevices { get; set; }


        /// <summary>
        /// Cache the last known number of rules
        /// </summary>
        private int RuleCount { get; set; }

        /// <summary>
        /// The contructor.
        /// </summary>
        /// <param name="appData"></param>
        public Router045(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Initialise everything not contained in Active Data
        /// </summary>
        private void Init()
        {
            /// Initialise everything that is not contained in Active Data.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;

            /// Set up the scheduler options
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 254;

            // Initialise the REST HTTP API client.
            Client = new RestClient("https://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;

            CurrentGetDevices = new List<VerizonDeviceDetails>();
        }

        /// <summary>
        /// Gets a Router000 Specific display field
        /// </summary>
        /// <returns></returns>
        public string DeviceSpecificInfo()
        {
            return string.Empty;
        }

        /// <summary>
        /// Check router state information required to Login to the router. 
        /// Determine what the next action is to login to the router.
        /// </summary>
        /// <returns>
        /// Information to determine the next login state
        /// </returns>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.RequireUsernamePassword;
        }

        // Create a string out of an array of bytes.
        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Login Get 
        /// </summary>
        /// <returns></returns>
        private VerizonLoginResponse LoginGet()
        {
            RestRequest loginGet = new RestRequest("/api/login", Method.GET);
            IRestResponse restLoginGetResponse = Client.Execute(loginGet);

            if (restLoginGetResponse.StatusCode == HttpStatusCode.Forbidden)
            {
                //Re initialise the websession
                Init();
            }

            try
            {
                VerizonLoginResponse verizonLoginResponse = JsonConvert.DeserializeObject<VerizonLoginResponse>(restLoginGetResponse.Content);
                return verizonLoginResponse;
            }
            catch (Exception)
            { }
            return new VerizonLoginResponse();
        }

        private bool LoginPost(VerizonLoginResponse verizonLoginResponse)
        {
            if (string.IsNullOrEmpty(verizonLoginResponse.passwordSalt))
            {
                return false;
            }

            if (verizonLoginResponse.requirePassword == false)
            {
                return true;
            }

            if (string.IsNullOrEmpty(verizonLoginResponse.passwordSalt))
            {
                return false;
            }

            // Post the Login key
            var restLoginRequestPost = new RestRequest("/api/login", Method.POST);

            // Create the post body from the passwordsalt from the previous response AND the AdminPassowrd and hash the result as output
            var passwordString = AppData.RouterDetails.AdminPassword + verizonLoginResponse.passwordSalt;

            // Hash the concatendated string
            var verizonLoginRequest = new VerizonLoginRequest() { password = Sha.GenerateSHA512String(passwordString).ToLower() };

            if (string.IsNullOrEmpty(verizonLoginRequest.password))
            {
                return false;
            }

            restLoginRequestPost.RequestFormat = DataFormat.Json;
            restLoginRequestPost.AddHeader("Content-Type", "application/json;charset=UTF-8");
            restLoginRequestPost.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

            restLoginRequestPost.AddBody(verizonLoginRequest);
            IRestResponse restLoginPostResponse = Client.Execute(restLoginRequestPost);

            if (restLoginPostResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    //...and extract the Cookie...
                    var xvalue = restLoginPostResponse.Headers.ToList().FindAll(x => x.Name == "Set-Cookie").Where(r => r.Value.ToString().Contains("XSRF-TOKEN"));
                    // ...then the XVALUE
                    foreach (Parameter parameter in xvalue)
                    {
                        //xvalue
                        string[] x = parameter.Value.ToString().Split(';');
                        foreach (string token in x)
                        {
                            if (token.ToString().Contains("XSRF-TOKEN"))
                            {
                                X_XSRF_TOKEN = token.ToString().Replace(";", "").Replace("Path=/", "").Replace("XSRF-TOKEN=", "").Replace(",", "").Trim();
                                return true;
                            }
                        }
                    }
                }               
                catch (Exception)
                { }
            }
            return false;
        }


        /// <summary>
        /// Re-Login to the router
        /// </summary>
        private void refreshLogin()
        {
            // Logout and Login.
            Logout();
            Login();
        }

        /// <summary>
        /// Login with the user / password
        /// </summary>
        /// <returns></returns>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Login Get, then if success, login Post
        /// </summary>
        /// <returns></returns>
        private bool DoLogin()
        {
            var verizonLoginResponse = LoginGet();
            if (verizonLoginResponse == null)
            {
                return false;
            }
            return LoginPost(verizonLoginResponse);
        }

        /// <summary>
        /// Logs out of the router.
        /// </summary>
        public void Logout()
        {
            var restBaseStatsRequest = new RestRequest("/api/logout", Method.GET);

            restBaseStatsRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            IRestResponse restBaseStatsResponse = Client.Execute(restBaseStatsRequest);
        }

        /// <summary>
        /// Formats the device name
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Before displaying the initial app window.
        /// </summary>
        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Process the controller device creation after the SetupWizard has completed
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            /// return is not required because any new devices are now added to the global data AppData.AllKnownDevices
            ScanForNewDevices();

            /// Get the restictions for all devices. This will set the restriction state for each device
            /// Scheduler based control has to go here, because we need to sync the scheduler state to the restricted devices during startup
            /// Again, data is set to the global data AppData.AllKnownDevices
            Restrictions();
        }

        /// <summary>
        /// Refresh all of the global data. Fetch and Refresh
        /// get a new router connections and retult a diagnostic string and updated the executable version info
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Get the prefered Mac filtering mode
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        /// <summary>
        /// Get the current mac filter mode
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        /// <summary>
        /// Set the current mac filter mode
        /// </summary>
        /// <param name="mode"></param>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }

        /// <summary>
        /// Set the list of devices to allow by mac address
        /// </summary>
        /// <param name="addDevice"></param>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        /// <summary>
        /// Set the list of devices to allow by mac address
        /// </summary>
        /// <param name="addDevices"></param>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// Strips unwanted characters from a device name.
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(' ', '-');
            IEnumerable<string> charsToRemove = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            return charsToRemove.Aggregate(deviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
        }

        /// <summary>
        /// Gets all of the 2.4 and 5Ghz clinets registered to the router and all devices connected to the Router using LAn or Wi-Fi. 
        /// Adds or updates the list of all of the devices found.
        /// </summary>
        /// <returns>A list of all devices that are registered at the router</returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            List<DeviceDetails> allKnownDevices = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(allKnownDevices, true);
        }

        /// <summary>
        /// Get all known devices.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> getAllDevices()
        {
            return populateAllDevices(GetDevices());
        }

        /// <summary>
        /// Get the list of devices connected to the router with an IP Address
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Get the list of connected devices.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> getConnectedDevices()
        {
            return populateAllDevices(GetDevices()).FindAll(m => m.Connected).ToList();
        }

        /// <summary>
        /// Get the list of devices known to the router and cache it.
        /// </summary>
        /// <returns></returns>
        private List<VerizonDeviceDetails> GetDevices()
        {
            CurrentGetDevices = new List<VerizonDeviceDetails> { };

            var restRequest = new RestRequest("/api/devices", Method.GET);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");

            IRestResponse restResponse = Client.Execute(restRequest);

            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                return CurrentGetDevices;
            }

            try
            {
                CurrentGetDevices = JsonConvert.DeserializeObject<List<VerizonDeviceDetails>>(restResponse.Content);
            }
            catch (Exception)
            {
            }
            return CurrentGetDevices;
        }

        /// <summary>
        /// Generates a listing of all known router devices by mac and ip address.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> populateAllDevices(List<VerizonDeviceDetails> devices)
        {
            List<DeviceDetails> deviceList = new List<DeviceDetails>();

            foreach (VerizonDeviceDetails device in devices)
            {
                DeviceDetails deviceDetails = new DeviceDetails();

                deviceDetails.DeviceIpAddress = device.ipAddress;
                deviceDetails.DeviceIpV6Address = device.ipv6Address;
                deviceDetails.MacAddress = device.mac;
                deviceDetails.DeviceName = device.name;
                deviceDetails.Vm2Index = device.id;
                deviceDetails.Connected = device.status;
                deviceDetails.Blocked = device.blocked;
                deviceDetails.WireType = device.connectionType == 0 ? WireType.Wired : WireType.Wireless;
                deviceList.Add(deviceDetails);
            }

            return deviceList;
        }

        /// <summary>
        /// Remove a device from the allowed list
        /// </summary>
        /// <param name="removeDevice"></param>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        /// <summary>
        /// Remove all devices from the allow list
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Get the MAC filter list
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Scans for the presence of the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Gets the status of the routers online state.
        /// </summary>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Gets the routers online status.
        /// </summary>
        /// <returns></returns>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Determine the SW / HW version of the router.
        /// </summary>
        public void RouterVersionInfo()
        {
            var restRequest = new RestRequest("/api/firmware", Method.GET);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");
            IRestResponse restResponse = Client.Execute(restRequest);

            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            /// {"version":"2.0.8.10"}
            /// VerizonFirmware

            if (restResponse.StatusCode == HttpStatusCode.OK)
            {             
                try
                {
                    VerizonFirmware verizonFirmware = JsonConvert.DeserializeObject<VerizonFirmware>(restResponse.Content);
                    AppData.RouterDetails.FwVersion = verizonFirmware.version;
                }
                catch (Exception)
                {}
            }

            /// Next get the /api/settings/system for the model name and hardvare version

            var restInfoRequest = new RestRequest("/api/settings/system", Method.GET);
            restInfoRequest.RequestFormat = DataFormat.Json;
            restInfoRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restInfoRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restInfoRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");
            IRestResponse restInfoResponse = Client.Execute(restInfoRequest);

            /// {"id":0,"hwVersion":"30A","modelName":"Samsung_FAST_3200"}
            /// VerizonSettingsSystemResponse
            if (restInfoResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    VerizonSettingsSystemResponse verizonSystemResponse = JsonConvert.DeserializeObject<VerizonSettingsSystemResponse>(restInfoResponse.Content);
                    AppData.RouterDetails.Model = verizonSystemResponse.modelName;
                    AppData.RouterDetails.HwVersion = verizonSystemResponse.hwVersion;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Gets a network name of all Wireless networks (Guest Wifi and Primary Wifi networks
        /// Update the values for the Wireless network Guest ssid name and Primary SSid Name paremeters.
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            wirelessNetworks.AddRange(GetWirelessBasic());
            return wirelessNetworks;
        }

        /// <summary>
        /// Get the wireles
        /// </summary>
        /// <returns></returns>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            RestRequest restWirelessBasicRequest = new RestRequest("/api/wireless", Method.GET);
           
            restWirelessBasicRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restWirelessBasicRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restWirelessBasicRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");
            IRestResponse restWirelessBasicResult = Client.Execute(restWirelessBasicRequest);

            if (restWirelessBasicResult.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restWirelessBasicResult = Client.Execute(restWirelessBasicRequest);
            }

            if (restWirelessBasicResult.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            List<WirelessNetwork> Wirelessnetworks = new List<WirelessNetwork>();

            try
            {
                /// ID 0. 2.4Ghz Primary SSID
                /// ID 1  5Ghz Primary SSID
                /// ID 2  2.4Ghz guest SSID
                /// ID 3  5Ghz guest SSID
                List<VerizonWirelessResponse> verizonWirelessResponses = JsonConvert.DeserializeObject<List<VerizonWirelessResponse>>(restWirelessBasicResult.Content);
                foreach (VerizonWirelessResponse verizonWirelessResponse in verizonWirelessResponses)
                {
                    WirelessNetwork wirelessNetwork = new WirelessNetwork();

                    wirelessNetwork.Enabled = verizonWirelessResponse.radioEnabled;
                    wirelessNetwork.Ssid = verizonWirelessResponse.ssid;
                    wirelessNetwork.SsidBroadcast = verizonWirelessResponse.ssidBroadcast;


                    try
                    {
                        wirelessNetwork.Passphrase = verizonWirelessResponse.security.wpa.key;
                    }
                    catch (Exception)
                    {
                        wirelessNetwork.Passphrase = "";
                    }

                    switch (verizonWirelessResponse.id)
                    {
                        case 0:
                            {
                                wirelessNetwork.Name = "Primary 2.4Ghz";
                                wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Primary;
                                break;
                            }
                        case 1:
                            {
                                wirelessNetwork.Name = "Primary 5Ghz";
                                wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Primary;
                                break;
                            }
                        case 2:
                            {
                                wirelessNetwork.Name = "Guest 2.4Ghz";
                                wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Guest;

                                /// The Guest network is ennabled / disabled seperately to the Radio. Update the guest network ennabled field with the 'enable' value.
                                wirelessNetwork.Enabled = verizonWirelessResponse.enabled;

                                /// If the guest SSID is 'Guest' if it cannot be configured by the User. This case the setup wizard default is populated as the Guest SSid
                                if (!AppData.RouterDetails.IsGuestWiFiSsidNameConfigurable)
                                {
                                    AppData.RouterDetails.Guest2p4GhzSsid = wirelessNetwork.Ssid;
                                }
                                break;
                            }
                        case 3:
                            {
                                wirelessNetwork.Name = "Guest 5Ghz";
                                wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Guest;
                                /// The Guest network is ennabled / disabled seperately to the Radio. Update the guest network ennabled field with the 'enable' value.
                                wirelessNetwork.Enabled = verizonWirelessResponse.enabled;
                                AppData.RouterDetails.Guest5GhzPassword = wirelessNetwork.Passphrase;
                                break;
                            }
                    }

                    Wirelessnetworks.Add(wirelessNetwork);
                }
            }
            catch (Exception)
            {

            }
            return Wirelessnetworks;
        }

        /// <summary>
        /// Get a listing of all devices that are blocked
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> MacFilteringList()
        {
            /// blocked within a get list of devices is TRUE
            return populateAllDevices(GetDevices()).FindAll(m => m.Blocked).ToList(); ;
        }

        /// <summary>
        /// Update a device to blocked (or unblocked)
        /// </summary>
        /// <param name="addDevice"></param>
        private void MacFilterUpdateDevice(DeviceDetails addDevice, bool update)
        {
            //Get a reference to the current device.
            var currentDevice = CurrentGetDevices.Find(m => m.mac == addDevice.MacAddress);

            if (currentDevice != null)
            {
                currentDevice.blocked = update;

                var restRequest = new RestRequest("/api/devices/" + currentDevice.id.ToString(), Method.PUT);
                restRequest.RequestFormat = DataFormat.Json;
                restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
                restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
                restRequest.AddHeader("Accept", "application/json, text/plain, *");
                restRequest.AddHeader("Cache-Control", "no-cache");
                restRequest.AddBody(currentDevice);
                IRestResponse restResponse = Client.Execute(restRequest);
            }
        }

        /// <summary>
        /// Block (or unblock) all devices
        /// </summary>
        /// <param name="block"></param>
        public void BlockAll(bool block)
        {
            //Do nothing for this router version
        }

        /// <summary>
        /// Block a device Wireles or Ethernet
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="block"></param>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            DoBlockDevice(blockDevice, block);
        }

        private void DoBlockDevice(DeviceDetails blockDevice, bool block)
        {
            List<DeviceDetails> blockList = MacFilteringList();

            if (block)
            {
                if (blockList.Contains(blockDevice))
                {
                    return;
                }
                MacFilterUpdateDevice(blockDevice, true);
            }
            else
            {
                if (!blockList.Contains(blockDevice))
                {
                    return;
                }
                try
                {
                    MacFilterUpdateDevice(blockDevice, false);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Block a group
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="block"></param>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
            /// This is not supported
        }

        /// <summary>
        /// Restricts a device.
        /// </summary>
        /// <param name="device">The router device.</param>
        /// <param name="restrictMode">The restrict mode.</param>
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(device, restrictMode);
        }

        /// <summary>
        /// Applies the requested restrict mode to a device.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="restrictMode"></param>
        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            /// Restricting a device is based on a 3 possible states. In a restricted device set, there can be 3 possible states; Scheduled, Blocked or Unrestricted
            /// The resizct logic must deal with possible toggels between these 3 states, and ensure the resulting router state is consistent with the requested 
            /// new state. The 3 states are:
            /// Scheduled, the device is subject to a schedule of some description - a lower or upper times reqstriction, or a defined time window
            /// blocked, the device is completely blocked from accessing wi-fi (possibly all intertes)
            /// Unrestricted, the device is unrestricted

            /// A device may be scheduled and its schedule paused (not active). In that case the device is un-restricted and we remove it from the 
            /// schedule list. If it is scheduled and unpaused, then it is blocked.

            switch (restrictMode)
            {
                case RestrictMode.Block:
                    {
                        /// Ensure the device is blocked - firt check if it is already blocked then we toggle between these 2 states
                        if (!device.Blocked)
                        {
                            BlockDevice(device, true);
                        }

                        break;
                    }
                case RestrictMode.Schedule:
                    {
                        /// Ensure the device is not blocked.
                        if (device.Blocked)
                        {
                            BlockDevice(device, false);
                        }

                        /// Ensure the device is added to the schedule only if it is not already scheduled
                        if (!IsScheduleActive(device))
                        {
                            List<DeviceDetails> deviceList = new List<DeviceDetails>();
                            deviceList.Add(device);
                            SchedulesPerDeviceSet(deviceList, device.ScheduleAssigned);
                        }
                        break;
                    }
                case RestrictMode.Unrestrict:
                    {
                        // Ensure the device is not blocked.
                        if (device.Blocked)
                        {
                            BlockDevice(device, false);
                        }

                        if (IsScheduleActive(device))
                        {
                            ScheduleDeviceEnableSet(device, false);
                        }
                        break;
                    }
            }                   
        }

        /// <summary>
        /// Restricts a group of devices
        /// </summary>
        /// <param name="devices">The router devices list to restrict.</param>
        /// <param name="restrictMode">The restrict mode.</param>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (DeviceDetails device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        /// <summary>
        /// Gets the list of restricted devices from the router. This information is the 'source of truth' what restrictions are in place.
        /// </summary>
        /// <returns>The restriction state of every known device</returns>
        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }

        private List<DeviceDetails> DoRestrictions()
        {
            List<DeviceDetails> allRestrictionsList = new List<DeviceDetails>();
            List<DeviceDetails> devicesScheduledList = SchedulesPerDeviceGet();
            List<DeviceDetails> devicesBlockedList = MacFilteringList();

            foreach (var device in AppData.AllKnownDevices)
            {
                DeviceDetails restrictedDevice = new DeviceDetails { MacAddress = device.MacAddress };

                if (devicesBlockedList.Any(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()))
                {
                    restrictedDevice.Blocked = true;
                    // Deliberately set to Blocked state because the DeviceRestrict.Add will overwrite this list of device restrict objects.
                    restrictedDevice.RestrictMode = RestrictMode.Block;
                }
                else
                {
                    if (devicesScheduledList.Any(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()))
                    {
                        restrictedDevice.Blocked = false;
                        restrictedDevice.RestrictMode = RestrictMode.Schedule;
                    }
                    else
                    {
                        restrictedDevice.Blocked = false;

                        restrictedDevice.RestrictMode = RestrictMode.Unrestrict;
                    }
                }
                allRestrictionsList.Add(restrictedDevice);
            }
            return allRestrictionsList;
        }

        /// <summary>
        /// Runs soft factory
        /// </summary>
        public void FactoryReset()
        {
            /// No implementation. User must press reset button for factory reset.
        }

        /// <summary>
        /// Disables the app.
        /// </summary>
        /// <param name="disableApp">if set to <c>true</c> [disable application].</param>
        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Router factory reset instructions
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
               "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        /// <summary>
        /// Router credentials instructions
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router 'Admin' Username and Password then press Return\n" +
                "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\n" +
                "NOTE: This is NOT the WiFi Password!\n" +
                "If you have changed the Router username password use your new credentials.\n" +
                "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Reboot the device.
        /// </summary>
        public bool Reboot()
        {
            var restRequest = new RestRequest("/api/settings/reboot", Method.POST);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Cache-Control", "no-cache");

            IRestResponse restResponse = Client.Execute(restRequest);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                //Login and retry again
                Login();
                restResponse = Client.Execute(restRequest);
            }

            return true;
        }

        /// <summary>
        /// Get the IP reservations
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> GetAddressReservation()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Enable the router as a DHCP server.
        /// </summary>
        /// <param name="enable"></param>
        public bool UseRouterAsDHCPServer(bool enable)
        {
            /// This method not supported
            return false;
        }

        /// <summary>
        /// This method reserves a range of addresses to a device
        /// </summary>
        /// <param name="deviceDetails"></param>
        /// <returns></returns>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            /// This method not supported
            return false;
        }

        /// <summary>
        /// This method removes all address reservations from the device
        /// </summary>
        public bool AddressReservationRemoveAll()
        {
            /// This method not supported
            return false;
        }

        /// <summary>
        /// Firewall rules to block a complete subnet or range of IP Addresses.
        /// </summary>
        /// <param name="ipStartAddress"></param>
        /// <param name="ipAddressEndRange"></param>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            /// This method not supported
            return false;
        }

        /// <summary>
        /// This method removes a range block
        /// </summary>
        public bool FirewallRulesClearBlockedRange()
        {
            /// This method not supported
            return false;
        }

        /// <summary>
        /// Create a new schedule
        /// </summary>
        /// <param name="schedule"></param>
        public bool ScheduleCreate(WiFiController.Models.RouterModels.Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Gets the list of schedules created
        /// </summary>
        /// <returns>List of schedules</returns>
        public List<WiFiController.Models.RouterModels.Schedule> SchedulesGet()
        {
            return DoSchedulesGet();
        }

        /// <summary>
        /// Gets the schedules from the devices schedules
        /// </summary>
        /// <returns></returns>
        private List<WiFiController.Models.RouterModels.Schedule> DoSchedulesGet()
        {
            List<WiFiController.Models.RouterModels.Schedule> schedules = new List<WiFiController.Models.RouterModels.Schedule>();

            foreach (var device in SchedulesPerDeviceGet())
            {
                string name = device.ScheduleAssigned.Name;
                if (!schedules.Any(m => m.Description == device.ScheduleAssigned.Description) && device.ScheduleAssigned.Description.Contains("Timed Access Schedule.Id "))
                {
                    schedules.Add(device.ScheduleAssigned);
                }
                else if (!device.ScheduleAssigned.Description.Contains("Timed Access Schedule.Id "))
                {
                    // Rules not created by the controller are added as they are
                    schedules.Add(device.ScheduleAssigned);
                }
            }
            return schedules;
        }

        /// <summary>
        /// Deletes the schedule
        /// </summary>
        /// <param name="schedule">Object for schedule to be deleted</param>
        public bool ScheduleDelete(WiFiController.Models.RouterModels.Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Deletes the rules of every device assigned to the schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool DoScheduleDelete(WiFiController.Models.RouterModels.Schedule schedule)
        {
            bool status = true;

            string searchDescriptionString = string.Format("Timed Access Schedule.Id {0}", schedule.Id);

            List<DeviceDetails> devices = SchedulesPerDeviceGet().FindAll(m => m.ScheduleAssigned.Description == searchDescriptionString).ToList();
   
            foreach(var device in devices)
            {               
                var scheduleDevice = SchedulesPerDeviceGet().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());              
                if (scheduleDevice != null)
                {
                        if (!DoDeleteScheduleRuleByIndex(scheduleDevice.ScheduleAssigned.NameInternal))
                        {
                            status = false;
                        }
                }
            }
            
            return status;
        }

        /// <summary>
        /// Delete rule by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool DoDeleteScheduleRuleByIndex(string index)
        {
            var restRequest = new RestRequest("/api/parental/"+index, Method.DELETE);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Cache-Control", "no-cache");

            IRestResponse restResponse = Client.Execute(restRequest);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }


            return true;
        }

        /// <summary>
        /// Update a schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleUpdate(WiFiController.Models.RouterModels.Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Udate rule with new details
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private bool DoScheduleUpdate(WiFiController.Models.RouterModels.Schedule schedule)
        {
            bool status = true;

            string searchDescriptionString = string.Format("Timed Access Schedule.Id {0}", schedule.Id);           
            List<DeviceDetails> devices = SchedulesPerDeviceGet().FindAll(m => m.ScheduleAssigned.Description == searchDescriptionString).ToList();
            
            foreach (var device in devices)
            {
                var scheduleDevice = SchedulesPerDeviceGet().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                if (scheduleDevice != null)
                {                 
                        if (!DoUpdateScheduleRuleByIndex(scheduleDevice, schedule))
                        {
                            status = false;
                        }                    
                }
            }

            return status;
        }

        /// <summary>
        /// Update rule by index number.
        /// </summary>
        /// <param name="deviceToUpdate"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private bool DoUpdateScheduleRuleByIndex(DeviceDetails deviceToUpdate, WiFiController.Models.RouterModels.Schedule schedule)
        {
            VerizonParentalControlsCommand verizonParentalControlsCommand = ScheduleParentalControlCommand(deviceToUpdate, schedule);
            
            var restRequest = new RestRequest("/api/parental/" + deviceToUpdate.ScheduleAssigned.NameInternal, Method.PUT);

            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Cache-Control", "no-cache");
            restRequest.AddBody(verizonParentalControlsCommand);

            IRestResponse restResponse = Client.Execute(restRequest);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            return true;
        }

        /// <summary>
        /// Enable or disable a schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool ScheduleEnable(WiFiController.Models.RouterModels.Schedule schedule, bool enable)
        {
            /// Set the enabled or disabled status
            schedule.Enabled = enable;
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Gets the list of devices assigned with a schedule
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulesPerDeviceGet();
        }

        /// <summary>
        /// Gets the list of devices assigned with a schedule
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> DoSchedulesPerDeviceGet()
        {
            List<DeviceDetails> devicesWithSchedulesNotEnabled = new List<DeviceDetails>();

            var restRequest = new RestRequest("/api/parental", Method.GET);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Referer", "https://" + AppData.RouterDetails.IpAddress + "/");

            IRestResponse restResponse = Client.Execute(restRequest);

            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                return devicesWithSchedulesNotEnabled;
            }

            try
            {
                RuleCount = 0;
                List <VerizonParentalControlsResponse> verizonParentalControlsResponses = JsonConvert.DeserializeObject<List<VerizonParentalControlsResponse>>(restResponse.Content);
                int i = 0;
                foreach (VerizonParentalControlsResponse verizonParentalControlsResponse in verizonParentalControlsResponses)
                {
                    var schedule = GetScheduleItem(verizonParentalControlsResponse);
                    schedule.NameInternal = i.ToString();
                    schedule.Name = verizonParentalControlsResponse.name;                    
                    schedule.Description = verizonParentalControlsResponse.description;
                    schedule.Enabled = verizonParentalControlsResponse.enabled;
                    schedule.ScheduleType = ScheduleType.Router;

                    foreach (var host in verizonParentalControlsResponse.hosts)
                    {
                        DeviceDetails deviceDetails = new DeviceDetails();
                        deviceDetails.MacAddress = host.ToString();
                        deviceDetails.ScheduleAssigned = schedule;
                        devicesWithSchedulesNotEnabled.Add(deviceDetails);
                    }

                    i++;
                    RuleCount++;
                }
            }
            catch (Exception)
            { }

            return devicesWithSchedulesNotEnabled;
        }

        /// <summary>
        /// Converts schedule time segments to an app schedule item.
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private WiFiController.Models.RouterModels.Schedule GetScheduleItem(VerizonParentalControlsResponse schedule)
        {
            WiFiController.Models.RouterModels.Schedule scheduleItem = new Schedule();
            scheduleItem.Name = schedule.name;

            if (schedule.schedule.activeDuring == true)
            {
                foreach(VerizonParentalControlsTimesegment verizonParentalControlsTimesegment in schedule.schedule.timeSegments)
                {
                    foreach (int day in verizonParentalControlsTimesegment.daysOfTheWeek)
                    {
                        switch (day)
                        {
                            case 0:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Sunday;
                                break;
                            case 1:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Monday;
                                break;
                            case 2:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Tuesday;
                                break;
                            case 3:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Wednesday;
                                break;
                           case 4:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Thursday;
                                break;
                            case 5:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Friday;
                                break;
                            case 6:
                                scheduleItem.Days = scheduleItem.Days | DaysOfWeek.Saturday;
                                break;
                        }
                    }

                    /// Time segments is a list of 1 therefore get the item from the list or return a default schedule
                    var verizonHourRange = verizonParentalControlsTimesegment.hourRanges.FirstOrDefault();
                    if (verizonHourRange == null)
                    {
                        return new Schedule();
                    }

                    scheduleItem.StartTime = new TimeSpan(verizonHourRange.startTimeHour, verizonHourRange.startTimeMinute, 0);
                    scheduleItem.EndTime = new TimeSpan(verizonHourRange.endTimeHour, verizonHourRange.endTimeMinute, 0);

                }

            }

            /// Schedule contoller description is of the form 'Timed Access Schedule.Id <n>'
            /// Check that the rule loaded has the schedule controller description
            scheduleItem.Description = schedule.description;
            if(schedule.description.Contains("Timed Access Schedule.Id "))
            {
                string scheduleItemId = schedule.description.Replace("Timed Access Schedule.Id ","");
                int itemId = -1;
                if (int.TryParse(scheduleItemId,out itemId))
                {
                    scheduleItem.Id = itemId;
                }
                else
                {
                    scheduleItem.Id = AppData.ScheduleGenerateNewId();
                }
            }
            else
            {
                scheduleItem.Id = AppData.ScheduleGenerateNewId();
            }

            return scheduleItem;
        }

        /// <summary>
        /// Converts an app schedule item to schedule time segments.
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private List<VerizonParentalControlsTimesegment> GetScheduleItem(WiFiController.Models.RouterModels.Schedule schedule)
        {
            List<VerizonParentalControlsTimesegment> verizonParentalControlsTimesegments = new List<VerizonParentalControlsTimesegment>();
            VerizonParentalControlsTimesegment segment = new VerizonParentalControlsTimesegment();
            segment.daysOfTheWeek = new List<int>();
            {
                if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
                {
                    segment.daysOfTheWeek.Add(0);
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Monday))
                {
                    segment.daysOfTheWeek.Add(1);
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
                {
                    segment.daysOfTheWeek.Add(2);
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
                {
                    segment.daysOfTheWeek.Add(3);
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
                {
                    segment.daysOfTheWeek.Add(4);
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Friday))
                {
                    segment.daysOfTheWeek.Add(5);
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
                {
                    segment.daysOfTheWeek.Add(6);
                }

                var verizonHourRange = new VerizonParentalControlsHourrange();
                verizonHourRange.startTimeHour = schedule.StartTime.Hours;
                verizonHourRange.startTimeMinute = schedule.StartTime.Minutes;
                verizonHourRange.endTimeHour = schedule.EndTime.Hours;
                verizonHourRange.endTimeMinute = schedule.EndTime.Minutes;
                segment.hourRanges = new List<VerizonParentalControlsHourrange>() { verizonHourRange };

            }
            verizonParentalControlsTimesegments.Add(segment);
            return verizonParentalControlsTimesegments;
        }

        /// <summary>
        /// Gets the next free rule index.
        /// </summary>
        /// <returns></returns>
        private string GetNextAvailableScheduleInternalName()
        {          
            SchedulesPerDeviceGet();
            return RuleCount.ToString();
        }

        /// <summary>
        /// Builds the parental control command for a device and schedule.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private VerizonParentalControlsCommand ScheduleParentalControlCommand(DeviceDetails device, WiFiController.Models.RouterModels.Schedule schedule)
        {
            VerizonParentalControlsCommand verizonSchedule = new VerizonParentalControlsCommand();
            /// If the schedule is enabled, the schedule does not have an internal name. This is essentially the index name of the rule in the VM2 rule list (one of 254 rules possible)           
            if (schedule.Enabled == true)
            {
                schedule.NameInternal = GetNextAvailableScheduleInternalName();              
            }
            /// If the schedule is disabled, it is possible that the schedule has no internal name. This will be generated for the disabled state.
            else if(string.IsNullOrEmpty(schedule.NameInternal))
            {
                schedule.NameInternal = GetNextAvailableScheduleInternalName();               
            }

            /// Internal VM2 name is 'from field' for the paramental controls schedule item      
            string internalName = device.MacAddress.ToUpper().Replace(":","-") ?? "";
            string scheduleDescriptionInternalName = string.Format("Schedule.Id {0}", schedule.Id);

            verizonSchedule.accessType = 2;
            if (schedule.Description == null)
            {
                verizonSchedule.description = "Timed Access" + " " + scheduleDescriptionInternalName;
            }
            else
            {
                verizonSchedule.description = schedule.Description;
            }
            verizonSchedule.enabled = schedule.Enabled;
            verizonSchedule.hosts = new List<string>() { device.MacAddress };
            
            verizonSchedule.name = internalName;
            verizonSchedule.restrictions = new List<object>();

            verizonSchedule.schedule = new VerizonParentalControlsScheduleCommand();
            verizonSchedule.schedule.activeDuring = true;
            verizonSchedule.schedule.name = internalName;
            /// We should only have 1 time segment
            verizonSchedule.schedule.timeSegments = GetScheduleItem(schedule);

            verizonSchedule.status = true;

            return verizonSchedule;
        }

        /// <summary>
        /// Assign devices to a schedule
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, WiFiController.Models.RouterModels.Schedule schedule)
        {
            return DoSchedulesPerDeviceSet(devices, schedule);
        }

        /// <summary>
        /// Core method to assign devices to a schedule. Device may already be scheduled therefore we need to determine if the device schedule must be added or changed.
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private bool DoSchedulesPerDeviceSet(List<DeviceDetails> devices, WiFiController.Models.RouterModels.Schedule schedule)
        {
            bool status = true;

            foreach (var device in devices)
            {
                List<DeviceDetails> deviceList = SchedulesPerDeviceGet();
                var scheduleDevice = deviceList.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

                if (schedule.Enabled)
                {
                    if (deviceList.Any(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()))
                    {
                        if (scheduleDevice != null)
                        {
                            string index = scheduleDevice.ScheduleAssigned.NameInternal;
                            scheduleDevice.ScheduleAssigned = schedule;
                            if (!ScheduleAssignDeviceExisting(scheduleDevice, index))
                            {
                                status = false;
                            }
                        }
                    }
                    else
                    {
                        device.ScheduleAssigned = schedule;
                        if (!ScheduleAssignDeviceNew(device))
                        {
                            status = false;
                        }
                    }
                }
                else
                {
                    if (deviceList.Count != 0)
                    {
                        if (scheduleDevice != null)
                        {
                            if (!DoDeleteScheduleRuleByIndex(scheduleDevice.ScheduleAssigned.NameInternal))
                            {
                                status = false;
                            }
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Schedule to be added to VM2
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private bool ScheduleAssignDeviceNew(DeviceDetails device)
        {
            bool status = true;

            VerizonParentalControlsCommand verizonParentalControlsCommand = ScheduleParentalControlCommand(device, device.ScheduleAssigned);

            var restRequest = new RestRequest("/api/parental", Method.POST);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Cache-Control", "no-cache");
            restRequest.AddBody(verizonParentalControlsCommand);


            IRestResponse restResponse = Client.Execute(restRequest);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Schedule that already exists to be updated.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool ScheduleAssignDeviceExisting(DeviceDetails device, string index)
        {
            bool status = true;

            VerizonParentalControlsCommand verizonParentalControlsCommand = ScheduleParentalControlCommand(device, device.ScheduleAssigned);

            var restRequest = new RestRequest("/api/parental/"+index, Method.PUT);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Cache-Control", "no-cache");
            restRequest.AddBody(verizonParentalControlsCommand);


            IRestResponse restResponse = Client.Execute(restRequest);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Enable
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="device"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool ScheduleDeviceEnable(WiFiController.Models.RouterModels.Schedule schedule, DeviceDetails device, bool enable)
        {
            return DoScheduleDeviceEnable(schedule, device, enable);
        }

        /// <summary>
        /// Schedule enable with Schedule and Device
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="device"></param>
        /// <param name="enable"></param>
        private bool DoScheduleDeviceEnable(WiFiController.Models.RouterModels.Schedule schedule, DeviceDetails device, bool enable)
        {
            // Note that this method assumes all the PUT values in the REST object to be the same as read in the REST GET

            var deviceToAmmend = SchedulesPerDeviceGet().Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (deviceToAmmend == null)
            {
                return false;
            }

            // Cache the current internal schedule name (which is a number). Can't serialize a private member set.
            var index = deviceToAmmend.ScheduleAssigned.NameInternal;
            deviceToAmmend.ScheduleAssigned.Enabled = enable;
            VerizonParentalControlsCommand verizonParentalControlsCommand = ScheduleParentalControlCommand(deviceToAmmend, deviceToAmmend.ScheduleAssigned);
          
            var restRequest = new RestRequest("/api/parental/"+index, Method.PUT);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequest.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequest.AddHeader("Accept", "application/json, text/plain, */*");
            restRequest.AddHeader("Cache-Control", "no-cache");
            restRequest.AddBody(verizonParentalControlsCommand);


            IRestResponse restResponse = Client.Execute(restRequest);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequest);
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schedule Enable with Device only. Used when interggating the device list and there is no schedule attribute.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="enable"></param>
        public bool ScheduleDeviceEnableSet(DeviceDetails device, bool enable)
        {
            return DoScheduleDeviceEnable(device.ScheduleAssigned, device, enable);
        }

        /// <summary>
        /// Not Supported
        /// </summary>
        /// <returns></returns>
        public bool SchedulesApply()
        {
            /// Do nothing this is not supported
            return true;
        }

        /// <summary>
        /// Determine if the device provided has a schedule.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsScheduleActive(DeviceDetails device)
        {
            List<DeviceDetails> devicesList = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());

            if (devicesList == null)
            {
                return false;
            }

            if (devicesList.Count() == 0)
            {
                return false;
            }


            try
            {
                DeviceDetails firstItem = devicesList.FirstOrDefault();
                return firstItem.ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Get the guest wifi state
        /// </summary>
        /// <returns></returns>
        public bool IsGuestWifiEnabled()
        {
            var guestNetworks = GetWirelessNetworks().FindAll(m => m.WirelessNetworkType == WirelessNetworkType.Guest).ToList();

            return guestNetworks.Any(m => m.Enabled == true);
        }

        /// <summary>
        /// Set the Guest WiFi
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool SetGuestWiFi(bool enable)
        {
            return DoSetGuestWiFi(enable);
        }

        /// <summary>
        /// Enable or disable the 2.4Ghz guest network
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        private bool DoSetGuestWiFi(bool enable)
        {
            var restRequestGetGuestPassword = new RestRequest("/api/wireless/2/wpa", Method.GET);
            restRequestGetGuestPassword.RequestFormat = DataFormat.Json;
            restRequestGetGuestPassword.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequestGetGuestPassword.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequestGetGuestPassword.AddHeader("Accept", "application/json, text/plain, */*");
            restRequestGetGuestPassword.AddHeader("Cache-Control", "no-cache");

            IRestResponse restResponse = Client.Execute(restRequestGetGuestPassword);
            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponse = Client.Execute(restRequestGetGuestPassword);
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            VerizonGuestWiFiPasswordGetResponse verizonGetGuestPasswordResponse = JsonConvert.DeserializeObject<VerizonGuestWiFiPasswordGetResponse>(restResponse.Content);

            /// Store the guest password for later reference.
            if (!AppData.RouterDetails.IsGuestWiFiSsidNameConfigurable)
            {
                AppData.RouterDetails.Guest2p4GPassword = verizonGetGuestPasswordResponse.key;
            }

            VerizonGuestWiFiSecurity verizonGuestWiFiSecurity = new VerizonGuestWiFiSecurity();
            if(verizonGetGuestPasswordResponse.noPassword)
            {
                verizonGuestWiFiSecurity.enabled = false;
                verizonGuestWiFiSecurity.type = 1;
                verizonGuestWiFiSecurity.wpa = new VerizonGuestWiFiWpa() { key = AppData.RouterDetails.Guest2p4GPassword, noPassword = true, type = 1, wpaShowKeyInUI = true };
            }
            else
            {
                verizonGuestWiFiSecurity.enabled = true;
                verizonGuestWiFiSecurity.type = 1;
                verizonGuestWiFiSecurity.wpa = new VerizonGuestWiFiWpa() { key = AppData.RouterDetails.Guest2p4GPassword, noPassword = false, type = 1, wpaShowKeyInUI = true };
            }

            VerizonGuestWiFiSetRequest verizonGuestWiFiEnabled = new VerizonGuestWiFiSetRequest()
            {
                configurationInProgress = false,
                enabled = enable,
                id = 2,
                maxTotalNoAssociatedDevices=10,
                radioFreq = 1,
                security = verizonGuestWiFiSecurity,
                ssid = AppData.RouterDetails.Guest2p4GhzSsid                              
            };

            var restRequestPutGuest2GhzEnable = new RestRequest("/api/wireless/2", Method.PUT);
            restRequestPutGuest2GhzEnable.RequestFormat = DataFormat.Json;
            restRequestPutGuest2GhzEnable.AddHeader("X-XSRF-TOKEN", X_XSRF_TOKEN);
            restRequestPutGuest2GhzEnable.AddHeader("Content-Type", "application/json;charset=utf-8");
            restRequestPutGuest2GhzEnable.AddHeader("Accept", "application/json, text/plain, */*");
            restRequestPutGuest2GhzEnable.AddHeader("Cache-Control", "no-cache");
            restRequestPutGuest2GhzEnable.AddBody(verizonGuestWiFiEnabled);
            IRestResponse restResponsePutGuest2GhzEnable = Client.Execute(restRequestPutGuest2GhzEnable);

            if (restResponsePutGuest2GhzEnable.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                restResponsePutGuest2GhzEnable = Client.Execute(restRequestPutGuest2GhzEnable);
            }

            if (restResponsePutGuest2GhzEnable.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove a list of devices
        /// </summary>
        /// <param name="devices"></param>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public bool IsBlockAllEnabled()
        {
            /// This method not supported
            return false;
        }
        public void RestrictionsRemoveAll()
        {
            /// This method not supported
        }
        public List<List<string>> GetEventLog()
        {
            /// This method not supported
            return new List<List<string>>();
        }
        public List<UrlService> GetKnownServiceBlacklist()
        {
            /// This method not supported
            return new List<UrlService>();
        }
        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            /// This method not supported
            return false;
        }
        public List<string> GetServiceBlacklist()
        {
            /// This method not supported
            return new List<string>();
        }
        public bool SetServiceBlacklist(List<string> blackList)
        {
            /// This method not supported
            return false;
        }
        public bool PritoritizationEnable(bool enable)
        {
            /// This method not supported
            return false;
        }
        public bool IsPrioritization()
        {
            /// This method not supported
            return false;
        }
        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            /// This method not supported
            return false;
        }
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            /// This method not supported
            return new List<InternetUsDsBpsStats>();
        }
    }
}
