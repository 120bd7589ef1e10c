using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using Device = WiFiController.Models.RouterModels.DeviceDetails;

namespace WifiController
{
    /// <summary>
    /// 
    /// Specific code for controlling the router TP-Link TD-W8968 (V1) (Australian got to factory)
    /// 
    /// Generic Feature Implemented:
    ///   - Syncing the router to get details about the router
    ///   - Getting the list of all currently connected devices including their details
    ///   - Blocking and unblocking each individual device
    ///   
    /// Device Specific Feature Implemented:
    ///   - The router details fetching (FW, HW etc.)
    ///   - Getting the online status of the router
    ///   - Getting the current wireless 2.4GHz settings
    /// 
    /// Device Specific Features Not Implemented:
    ///   - Getting and setting the guest wireless settings
    ///   
    /// 
    /// List of Non Generic or Device Specific Methods:
    ///   - DeviceSpecificInfo()
    ///   - RouterFactoryResetInstructions()
    ///   
    /// </summary>
    public class Router040 : IControllerInterface
    {
        #region Properties

        /// <summary>
        /// The application object that contains shared resources like the router details
        /// </summary>
        public AppData AppData { get; set; }

        public string Token { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        #endregion

        #region Constructor and Initialise

        /// <summary>
        /// Only constructor for this class
        /// </summary>
        /// <param name="appData">The application object that contains shared resources like the router details</param>
        public Router040(AppData appData)
        {
            // record the shared resources
            AppData = appData;

            Init();
        }

        /// <summary>
        /// Private method, as this is a device and controlled specific setup
        /// </summary>
        private void Init()
        {
            this.AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            this.AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            Client = new RestClient("http://" + this.AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        #endregion
        /// <summary>
        /// For each router there will be other router specific control methods.
        /// This method expects to be used to request information about those device specific settings.
        /// For example routers manufactured by TP-Link will have a set of methods that are useful.
        /// </summary>
        /// <returns></returns>
        public string DeviceSpecificInfo()
        {
            string retStr = "";
            return retStr;
        }
        /// <summary>
        /// First Step in Logging in to the Router.
        /// 
        /// This step gets the login result by trying the default credentials.
        /// </summary>
        /// <returns>Returns a inital login result</returns>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin";
            var loginStatus = Login();

            if (loginStatus.LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;

            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Second step in Logging in to the Router
        /// 
        /// After the initial login, this is the second step in the login process.
        /// 
        /// Logs in to the router using using the password and username that have already been populated into the 
        /// AppData.RouterDetails.AdminUsername and AppData.RouterDetails.AdminPassword properties.
        /// </summary>
        /// <returns>Returns the class instance for LoginDetails populated with the login result</returns>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
        }

        private bool DoLogin()
        {

            var request = new RestRequest("/", Method.GET);
            IRestResponse registerResponse = Client.Execute(request);
            string credentials = string.Format("{0}:{1}", AppData.RouterDetails.AdminUsername, AppData.RouterDetails.AdminPassword);
            credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
            Token = string.Format("Basic {0}", credentials);
            request = new RestRequest("/", Method.GET);
            request.AddHeader("Authorization", Token);

            var loginResponse = Client.Execute(request);
            if (loginResponse.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }


        public IRestResponse Login(string route)
        {
            string credentials = string.Format("{0}:{1}", AppData.RouterDetails.AdminUsername, AppData.RouterDetails.AdminPassword);
            credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
            Token = string.Format("Basic {0}", credentials);
            var request = new RestRequest(route, Method.GET);
            request.AddHeader("Authorization", Token);
            var loginResponse = Client.Execute(request);
            if (loginResponse.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Login failed ({loginResponse.StatusCode.ToString()})");
            }
            return loginResponse;
        }

        /// <summary>
        /// Log out of the router.
        /// 
        /// This method should make a call to logout of the router if the device doesn't fully support this
        /// then it is safe to leave an empty stub in the device specific code.
        /// 
        /// This is a high level logout while the device doesn't support this then do nothing.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/cgi-bin/SETUP/sp_logout.asp", Method.GET);
            request.AddHeader("Authorization", Token);
            var logoutResponse = Client.Execute(request);
            var reponseCode = logoutResponse.StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        #region Sync
        /// <summary>
        /// Called on AppLaunch 
        /// 
        /// This is a high level launch method. This method will be called on app launch.
        /// 
        /// </summary>
        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Called on SetupWizardComplete
        /// 
        /// This is a high level launch method. This method will be called after setup wizard completion and will scan the router for attached devices
        /// and apply any restrictions.
        /// 
        /// This is a high level method
        /// 
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Called on fetch router
        /// 
        /// This is a high level method
        /// 
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Called On Fetch attached.
        /// 
        /// This method will update the AppData object to include newly discovered devices.
        /// 
        /// </summary>
        /// <returns>Returns a list of all known router devices (including newly discovered)</returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var deviceDetailsList = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(deviceDetailsList, true);
        }

        /// <summary>
        /// Called by the app when viewing the WifiMacFilteringMode for a router
        /// 
        /// Returns the prefered mode of blocking that the device prefers to operate.
        /// More then one mode may be supported, the prefered mode would be the mode
        /// that would result in almost immediate blocking and no more aggressive of attempts made by
        /// the router attempts to get itself online.
        /// This method is available in publci scope so that the app can show a list of avaialble
        /// router wifi macfiltering modes.
        /// 
        /// This is a high level command
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode) { }
        #endregion

        private void UpdatePostSession()
        {
            var request = new RestRequest("/cgi-bin/layout/_copyright.asp", Method.GET);
            request.AddHeader("Authorization", Token);
            var popResponse = Client.Execute(request);
            if (popResponse.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(popResponse.Content);
                var links = doc.DocumentNode.Descendants("input")
                                .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                                .Select(input => input.Attributes["value"].Value);
                PostSession = links.FirstOrDefault();
            }
        }

        public int MacFilterFirstEmptySlot { get; set; }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            var macBytes = addDevice.MacAddress.Split(':');
            var request = new RestRequest("/cgi-bin/ADVANCED/ad_filter_mac.asp", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddParameter("editRow", MacFilterFirstEmptySlot);
            request.AddParameter("button_type", "apply");
            request.AddParameter("macAddr", addDevice.MacAddress);
            request.AddParameter("macfilter_num", MacFilterFirstEmptySlot + 1);
            request.AddParameter("beginTime", "0:00");
            request.AddParameter("endTime", "0:00");
            request.AddParameter("DayTime", "Sun");
            request.AddParameter("filter_type", "on");
            request.AddParameter("filter_enable", "black");
            request.AddParameter("name", addDevice.DeviceName);
            request.AddParameter("mac0", macBytes[0]);
            request.AddParameter("mac1", macBytes[1]);
            request.AddParameter("mac2", macBytes[2]);
            request.AddParameter("mac3", macBytes[3]);
            request.AddParameter("mac4", macBytes[4]);
            request.AddParameter("mac5", macBytes[5]);
            request.AddParameter("time_enable", 0);
            request.AddParameter("sessionKey", PostSession);
            var response = Client.Execute(request);
            var reponseCode = response.StatusCode;
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) { }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            var request = new RestRequest("/cgi-bin/ADVANCED/ad_filter_mac.asp", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddParameter("editRow", -1);
            request.AddParameter("button_type", "delete");
            request.AddParameter("macAddr", string.Empty);
            request.AddParameter("macfilter_num", removeDevice.Vm2Index);
            request.AddParameter("beginTime", string.Empty);
            request.AddParameter("endTime", string.Empty);
            request.AddParameter("DayTime", string.Empty);
            request.AddParameter("filter_type", "on");
            request.AddParameter("filter_enable", "black");
            request.AddParameter("name", string.Empty);
            request.AddParameter("mac0", "00");
            request.AddParameter("mac1", "00");
            request.AddParameter("mac2", "00");
            request.AddParameter("mac3", "00");
            request.AddParameter("mac4", "00");
            request.AddParameter("mac5", "00");
            request.AddParameter("time_enable", 0);
            request.AddParameter($"enable_{removeDevice.Vm2Index}", 1);
            request.AddParameter("sessionKey", PostSession);
            var response = Client.Execute(request);
            var reponseCode = response.StatusCode;
        }

        public void WifiMacFilteringRemoveAllDevices() { }
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            UpdatePostSession();
            for (int retryCount = 0; retryCount < 3; retryCount++)
            {
                var request = new RestRequest("/cgi-bin/get/ADVANCED/ad_filter_mac.cgi", Method.GET);
                request.AddHeader("Authorization", Token);
                var advMacDevices = Client.Execute(request);
                if (advMacDevices.StatusCode != HttpStatusCode.OK)
                {
                    continue;
                }
                bool firstEmptySlot = false;
                MacFilterFirstEmptySlot = 0;
                var result = new List<DeviceDetails>();
                using (var reader = new System.IO.StringReader(advMacDevices.Content))
                {
                    string line;
                    int countinner = 0;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("macFilter" + countinner.ToString() + "_name"))
                        {
                            if (line.Contains("N/A"))
                            {
                                if (firstEmptySlot == false)
                                {
                                    firstEmptySlot = true;
                                    MacFilterFirstEmptySlot = countinner;
                                }
                                countinner = countinner + 1;
                                continue;
                            }
                            var filterDetails = new DeviceDetails();
                            var arr = line.Split(new[] { '\'' });
                            filterDetails.DeviceName = arr[1];
                            line = reader.ReadLine();
                            arr = line.Split(new[] { '\'' });
                            filterDetails.MacAddress = arr[1];
                            filterDetails.Vm2Index = countinner;
                            filterDetails.Blocked = true;
                            filterDetails.RestrictMode = RestrictMode.Block;
                            result.Add(filterDetails);
                            countinner = countinner + 1;
                        }
                    }
                }
                return result;
            }
            return new List<DeviceDetails>();
        }

        private string DeviceNameFormat(string deviceName)
        {
            //remove spaces
            deviceName = deviceName.Replace(" ", "-");
            var invalidChars = new List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            return invalidChars.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }
        /// <summary>
        /// Called By The App on Fetch attached.
        /// 
        /// This method returns a list of known devices attached to the router. The router may have
        /// scanned the wifi networks and only show the devices that have connected recently.
        /// If the router does this then the AppData object will be updated to include all the devices next time
        /// ScanForNewDevices is called.
        /// 
        /// If the device doesn't support this then this would perform the same as the SetupWizardSync command/method
        /// 
        /// </summary>
        /// <returns>Returns a list of discovered devices</returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            for (int retryCount = 0; retryCount < 3; retryCount++)
            {
                var request = new RestRequest("/cgi-bin/get/SETUP/sp_lan.cgi", Method.GET);
                request.AddHeader("Authorization", Token);
                var devicesConnectedResult = Client.Execute(request);
                if (devicesConnectedResult.StatusCode != HttpStatusCode.OK)
                {
                    continue;
                }

                var result = new List<DeviceDetails>();

                using (var reader = new System.IO.StringReader(devicesConnectedResult.Content))
                {
                    string line;
                    int count = 0;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("allClient" + count.ToString() + "_ip"))
                        {
                            if (!line.Contains("N/A"))
                            {
                                var deviceDetails = new DeviceDetails();
                                var arr = line.Split(new[] { '\'' });
                                deviceDetails.DeviceIpAddress = arr[1];
                                line = reader.ReadLine();
                                arr = line.Split(new[] { '\'' });
                                deviceDetails.MacAddress = arr[1];
                                line = reader.ReadLine();
                                arr = line.Split(new[] { '\'' });
                                deviceDetails.DeviceName = arr[1];
                                line = reader.ReadLine();
                                arr = line.Split(new[] { '\'' });
                                if (arr[1].ToUpper() == "ETHERNET")
                                {
                                    deviceDetails.WireType = WireType.Wired;
                                }
                                else
                                {
                                    deviceDetails.WireType = WireType.Wireless;
                                }
                                line = reader.ReadLine();
                                line = reader.ReadLine();
                                line = reader.ReadLine();
                                arr = line.Split(new[] { '\'' });
                                if (arr[1] == "1")
                                {
                                    deviceDetails.Connected = true;
                                }
                                else
                                {
                                    deviceDetails.Connected = false;
                                }

                                result.Add(deviceDetails);
                                count++;
                            }
                            else
                            {
                                count++;
                                continue;
                            }

                        }
                    }
                }
                return result;
            }
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Called after FactoryResetRouter, This is a High Level Command.
        /// 
        /// Called when the app wants to double check the router is resetting to defaults.
        /// 
        /// </summary>
        /// <returns>Returns the check router reset status</returns>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }


        /// <summary>
        /// Called by the Router Status Update call - This is a device specific command
        /// 
        ///  This method returns the current router online status, this is a low level check of the routers internet connection. The device can
        ///  be online but the rest of the internet be offline.
        /// </summary>
        /// <returns>Returns the router internet connection status</returns>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            var request = new RestRequest("/cgi-bin/get/STATUS/st_deviceinfo.asp", Method.GET);
            request.AddHeader("Authorization", Token);
            var onlineStatus = Client.Execute(request);
            if (onlineStatus.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new System.IO.StringReader(onlineStatus.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var wan_uptime"))
                        {
                            var token = line.Split('\'');
                            if (token[1] == "0")
                            {
                                return RouterStatus.Offline;
                            }
                            return RouterStatus.Online;
                        }
                    }
                    return RouterStatus.Unknown;
                };
            }
            return RouterStatus.Unknown;
        }

        /// <summary>
        /// This device specific command is called by the SyncRouter command/method - This is a High Level Command
        /// 
        /// </summary>
        public void RouterVersionInfo()
        {
            var request = new RestRequest("/cgi-bin/Wizard/Wizard_Summary_General_adsl.asp", Method.GET);
            request.AddHeader("Authorization", Token);
            var routerDetailsResult = Client.Execute(request);
            if (routerDetailsResult.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new System.IO.StringReader(routerDetailsResult.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var mode_name"))
                        {
                            var arr = line.Split(new[] { '\'' });
                            AppData.RouterDetails.Model = arr[1];
                        }
                        else if (line.Contains("var fwver"))
                        {
                            var arr = line.Split(new[] { '\'' });
                            AppData.RouterDetails.FwVersion = arr[1];
                        }
                        else if (line.Contains("var screen_hardware"))
                        {
                            var arr = line.Split(new[] { '\'' });
                            AppData.RouterDetails.HwVersion = arr[1];
                        }
                    }
                }
            }
        }

        private WirelessNetwork GetWirelessNetworkPrimary()
        {
            var network = new WirelessNetwork() { WirelessNetworkType = WirelessNetworkType.Primary, Enabled = true, Name = "Primary 2.4GHz" };
            for (int retryCount = 0; retryCount < 3; retryCount++)
            {
                var request = new RestRequest("/cgi-bin/Wizard/Wizard_Wireless.asp", Method.GET);
                request.AddHeader("Authorization", Token);
                var result = Client.Execute(request);
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    using (var reader = new System.IO.StringReader(result.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Contains("var enable"))
                            {
                                var arr = line.Split(new[] { '\'' });
                                network.Enabled = (arr[1] == "1") ? true : false;
                            }
                            if (line.Contains("var ssid"))
                            {
                                var arr = line.Split(new[] { '\'' });
                                network.Ssid = arr[1];
                            }
                            if (line.Contains("var authtype"))
                            {
                                var arr = line.Split(new[] { '\'' });
                                network.Security = arr[1];
                            }
                            if (line.Contains("var key"))
                            {
                                var arr = line.Split(new[] { '\'' });
                                network.Passphrase = arr[1];
                            }
                            if (line.Contains("var HideSSID"))
                            {
                                var arr = line.Split(new[] { '\'' });
                                network.SsidBroadcast = (arr[1] == "0") ? true : false;
                            }
                        }
                    }
                    break;
                }
            }
            return network;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var retNetworks = new List<WirelessNetwork>();
            retNetworks.Add(GetWirelessNetworkPrimary());
            return retNetworks;
        }

        public List<DeviceDetails> Restrictions()
        {
            return WifiMacFilteringFilterList();
        }
        /// <summary>
        /// This method is called by the app if the user selects block all on the router controller page.
        /// 
        /// The result of calling this command should lead to what ever mode the router supports universally being invoked.
        /// 
        /// The user would then need to go through the scan for new, fetch attached and get wifi setup mode
        /// to ensure that the router block modes hold.
        /// </summary>
        /// <param name="block">true to block, false to unblock</param>
        public void BlockAll(bool block) { }

        /// <summary>
        /// This method is called by the app if the user toggles the block switch on current device block setting
        /// 
        /// The method will attempt to set the blocking mode for the router to the block state for the passed in device
        /// 
        /// </summary>
        /// <param name="blockDevice">The device to block</param>
        /// <param name="block">true to block, false to unblock</param>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var blockList = WifiMacFilteringFilterList();

            if (block == true)
            {
                if (blockList.Contains(blockDevice))
                {
                    return;
                }
                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                if (!blockList.Contains(blockDevice))
                {
                    return;
                }
                blockDevice.Vm2Index = blockList.Where(m => m.MacAddress == blockDevice.MacAddress).FirstOrDefault().Vm2Index;
                WifiMacFilteringRemoveDevice(blockDevice);
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block) { }

        /// <summary>
        /// This method is called by the app when the user selects Factory Reset.
        /// 
        /// The device specific code needs to make a call to the device so that the device will
        /// reset itself and come back on with factory default wifi SSIDs and passwords and admin passwords.
        /// </summary>
        public void FactoryReset()
        {
        }

        /// <summary>
        /// This method is called by the app when the app wants the router to disable or resume restricting blocking behaviours
        /// 
        /// The device specific code should attempt to allow/disallow traffic as per the passed in disableApp parameter
        /// </summary>
        /// <param name="disableApp"></param>
        public void DisableApp(bool disableApp) { }

        /// <summary>
        /// This method is called by the app when the app needs to show the instructions for how the
        /// user should factory reset the router.
        /// </summary>
        /// <returns></returns>
        public string RouterFactoryResetInstructions()
        {
            return ("Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website");
        }

        /// <summary>
        /// This is typically not implemented.
        /// </summary>
        /// <returns>REturns a string that has basic instructions about how to enter credentials</returns>
        public string RouterCredentialsInstructions()
        {
            return (@"Enter the Router Admin Settings password and press Return" + "\n" + "NOTE: This is NOT the Wifi Password!" + "\n");
        }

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

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode) { }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public RestClient Client { get; set; }
        public string PostSession { get; set; }

        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode) { }
        public void RestrictionsRemoveAll() { }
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
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
