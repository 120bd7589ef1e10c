namespace WifiController
{
    #region assemblys

    using HtmlAgilityPack;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using WiFiController.Models;
    using WiFiController.Models.Helpers;
    using WiFiController.Models.Interfaces;
    using WiFiController.Models.RouterModels;
    using Newtonsoft.Json;
    using RouterDetection = WiFiController.Models.RouterDetection;

    #endregion assemblys

    public class Router010 : IControllerInterface
    {
        /// <summary>
        /// Gets or sets the application data.
        /// </summary>
        /// <value>
        /// The application data.
        /// </value>
        public AppData AppData { get; set; }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        public string Token { get; set; }

        /// <summary>
        /// Gets or sets the mac filter action.
        /// </summary>
        /// <value>
        /// The mac filter action.
        /// </value>
        public string MacFilterAction { get; set; }

        /// <summary>
        /// Gets or sets the mac filter first empty slot.
        /// </summary>
        /// <value>
        /// The mac filter first empty slot.
        /// </value>
        public int MacFilterFirstEmptySlot { get; set; }

        /// <summary>
        /// Gets or sets the client.
        /// </summary>
        /// <value>
        /// The client.
        /// </value>
        public RestClient Client { get; set; }

        /// <summary>
        /// Gets or sets the wifi mac filter mode.
        /// </summary>
        /// <value>
        /// The wifi mac filter mode.
        /// </value>
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Router010"/> class.
        /// </summary>
        /// <param name="appData">The application data.</param>
        public Router010(AppData appData)
        {
            this.AppData = appData;
            Init();
        }

        /// <summary>
        /// Initializes router within specified capabilities
        /// </summary>
        private void Init()
        {
            this.AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;

            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            this.Client.UserAgent = Common.ClientHeader;
        }

        /// <summary>
        /// Gets the device specific information reported by router (if any)
        /// </summary>
        /// <returns>
        /// String of device specific information
        /// </returns>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Do initial login to the Router
        /// </summary>
        /// <returns>InitialLoginResult.SUCCESS if Login Succeeds on router with defaults and preset login details
        /// InitialLoginResult.USE_DEFAULT_CREDENTIALS if Login fails and should try to login with router defaults 
        /// InitalLoginResult.AUTHENTICATION_FAILURE_USE_DEFAULT_CREDENTIALS if the defaults fail and should do so before following through</returns>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "password";

            var loginResult = this.Login();

            if (loginResult.LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Do a login to the Router
        /// </summary>
        /// <returns>Whether login was a success or failure</returns>
        public LoginResult Login()
        {
            if (loginRouter())
            {
                return new LoginResult
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }

            return new LoginResult
            {
                LoginResultStatus = LoginResultStatus.LoginFailMismatch
            };
        }

        /// <summary>
        /// Getting login action
        /// </summary>
        /// <param name="doEncode">pass true or false if encoding is done</param>
        /// <returns>Login action </returns>
        private string getLoginAction(out bool doEncode)
        {
            doEncode = false;
            var request = new RestRequest("/", Method.GET, DataFormat.Xml);

            var loginActionResponse = this.Client.Execute(request);

            if (loginActionResponse.StatusCode == HttpStatusCode.OK)
            {
                doEncode = loginActionResponse.Content.Contains("doEncode()");

                var htmlResponse = new HtmlDocument();
                htmlResponse.LoadHtml(loginActionResponse.Content);

                var loginAction = htmlResponse.DocumentNode.Descendants("form")
                    .Where(input => input.GetAttributeValue("id", "") == "login")
                    .Select(input => input.Attributes["action"].Value).FirstOrDefault();
                return loginAction;
            }
            return "";
        }

        /// <summary>
        /// Logs in to the router.
        /// </summary>
        /// <returns></returns>
        private bool loginRouter()
        {
            bool doEncode;
            var loginAction = getLoginAction(out doEncode);
            if (string.IsNullOrEmpty(loginAction))
            {
                return false;
            }
            var loginPassword = doEncode ? Convert.ToBase64String(Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminPassword)) : AppData.RouterDetails.AdminPassword;

            var request = new RestRequest(loginAction, Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("loginUsername", AppData.RouterDetails.AdminUsername);
            request.AddParameter("loginPassword", loginPassword);
            request.AddParameter("LoginAction", "Login");
            request.AddParameter("this_file", "login.htm");
            request.AddParameter("next_file", "login.htm");

            var response = this.Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            if (response.Content.ToUpper().Contains("HOME"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does a logout from the Router.
        /// </summary>
        public void Logout()
        {
            DoLogout();
        }

        /// <summary>
        /// Logouts from router.
        /// </summary>
        private void DoLogout()
        {
            var request = new RestRequest("/logout.htm", Method.GET, DataFormat.Xml);
            var response = this.Client.Execute(request);
            _ = response.StatusCode;
        }

        /// <summary>
        /// Gets the formatted device name to be written to router specific
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns>
        /// Return device name
        /// </returns>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// run router specific logic to setup
        /// </summary>
        public void SyncLaunch()
        {
        }

        /// <summary>
        /// do router specific logic to sync after setup is complete
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            //Get devices
            this.ScanForNewDevices();

            //Get restricted devices
            this.Restrictions();
        }

        /// <summary>
        /// run router specific logic to sync
        /// </summary>
        public void SyncRouter()
        {
            this.RouterVersionInfo();
        }

        /// <summary>
        /// gets a list of connected devices on the router
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            return AppData.AllKnownDevicesAddAnyNewDevices(this.ConnectedDevices(), true);
        }

        /// <summary>
        /// Gets list of connected devices.
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Gets the connected devices.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/RgDhcp.htm", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var foundDevices = new List<DeviceDetails>();

            try
            {
                var htmlContent = new HtmlDocument();
                htmlContent.LoadHtml(response.Content);

                var clientTable = htmlContent.DocumentNode.Descendants("table")
                    .Where(table => table.InnerText.Contains("Attached Client List"))
                    .FirstOrDefault();

                var trs = clientTable.Descendants("tr");

                // loop through mac filetring trs to get client tr
                foreach (var tr in trs)
                {
                    if (tr.ChildNodes.Count == 5)
                    {
                        var device = new DeviceDetails
                        {
                            MacAddress = tr.ChildNodes[3].InnerText,
                            DeviceIpAddress = tr.ChildNodes[1].InnerText,
                            DeviceName = tr.ChildNodes[2].InnerText,
                            WireType = tr.ChildNodes[4].InnerText == "Ethernet" ? WireType.Wired : WireType.Wireless
                        };
                        foundDevices.Add(device);
                    }
                }
            }
            catch (Exception)
            {
            }

            return foundDevices;
        }

        /// <summary>
        /// Gets the blocked devices.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> getBlockedDevices()
        {
            var request = new RestRequest("/RgMacFiltering.htm", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var htmlContent = new HtmlDocument();
            htmlContent.LoadHtml(response.Content);

            var postUriGet = htmlContent.DocumentNode.Descendants("form")
                .Where(input => input.GetAttributeValue("name", "") == "RgMacFiltering")
                .Select(input => input.Attributes["action"].Value);

            this.MacFilterAction = postUriGet.FirstOrDefault();

            var foundDevices = new List<DeviceDetails>();

            var macFilterTable = htmlContent.DocumentNode.Descendants("table")
                .Where(table => table.InnerText.Contains("MAC Filters"))
                .FirstOrDefault();

            var macFilterTr = macFilterTable.Descendants("td")
                .Where(m => m.InnerText.Contains("MAC Addresses entered"))
                .FirstOrDefault();

            var macFilterTrChildNodesSelect = macFilterTr.ChildNodes.Where(m => m.Name == "select");
            var macFilterTrChildNodesText = macFilterTrChildNodesSelect.FirstOrDefault().ChildNodes.Where(m => m.Name == "#text");
            var macFilterTrChildNodesOption = macFilterTrChildNodesSelect.FirstOrDefault().ChildNodes.Where(m => m.Name == "option");

            var count = 0;
            for (var macIndex = 0; macIndex < macFilterTrChildNodesText.Count(); macIndex++)
            {
                try
                {
                    var wirelessMac = macFilterTrChildNodesText.ElementAt(macIndex).InnerText;

                    wirelessMac = wirelessMac.ToString().Replace("\n", "").Trim();
                    if (string.IsNullOrEmpty(wirelessMac))
                    {
                        continue;
                    }

                    var optionValue = int.Parse(macFilterTrChildNodesOption.ElementAt(count).OuterHtml.Replace("<option value=", "").Replace(">", "").Replace("\\", "").Replace("\"", ""));
                    count++;
                    var device = new DeviceDetails
                    {
                        MacAddress = wirelessMac,
                        Vm2Index = optionValue,

                        // Always add the MAC UnBlocking in WL List: https://askubuntu.com/questions/70795/blacklist-vs-whitelist
                        Blocked = true,
                        RestrictMode = RestrictMode.Block
                    };
                    foundDevices.Add(device);
                }
                catch (Exception)
                {
                }
            }

            return foundDevices;
        }

        /// <summary>
        /// Gets the wifi mac filter prefered mode.
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        /// <summary>
        /// Gets the wifi mac filtering mode.
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            // There is only one Mode: https://askubuntu.com/questions/70795/blacklist-vs-whitelist
            return WirelessMacFilteringMode.Deny;
        }

        /// <summary>
        /// Sets the wifi mac filtering mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            // There is only one Mode: https://askubuntu.com/questions/70795/blacklist-vs-whitelist
        }

        /// <summary>
        /// Wifi mac filtering add device.
        /// </summary>
        /// <param name="addDevice">The add device.</param>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            this.addMacFiltering(addDevice);
        }

        /// <summary>
        /// Wifi mac filtering add device.
        /// </summary>
        /// <param name="addDevices">The add devices.</param>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            // No Logic Needed
        }

        /// <summary>
        /// Wifi mac filtering remove device.
        /// </summary>
        /// <param name="removeDevice">The remove device.</param>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            this.removeMacFiltereering(removeDevice);
        }

        /// <summary>
        /// Adds the mac filtering.
        /// </summary>
        /// <param name="addDevice">The add device.</param>
        private void addMacFiltering(DeviceDetails addDevice)
        {
            var request = new RestRequest(MacFilterAction, Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("NewMacFilter", addDevice.MacAddress);
            request.AddParameter("MacFilterAction", 1);
            request.AddParameter("this_file", "RgMacFiltering.htm");
            request.AddParameter("next_file", "RgMacFiltering.htm");

            var response = this.Client.Execute(request);
            _ = response.StatusCode;
        }

        /// <summary>
        /// Removes the MAC filtereering.
        /// </summary>
        /// <param name="removeDevice">The remove device.</param>
        private void removeMacFiltereering(DeviceDetails removeDevice)
        {
            var request = new RestRequest(MacFilterAction, Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("NewMacFilter", "");
            request.AddParameter("MacFilterList", removeDevice.Vm2Index);
            request.AddParameter("MacFilterAction", 2);
            request.AddParameter("this_file", "RgMacFiltering.htm");
            request.AddParameter("next_file", "RgMacFiltering.htm");

            var response = this.Client.Execute(request);
            _ = response.StatusCode;
        }

        /// <summary>
        /// Wifi mac filtering remove all devices.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
            //No way to remove list doing 1 by 1
        }

        /// <summary>
        /// Wifi mac filtering filter list.
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            // Restrictions
            var restrictedDevices = this.getBlockedDevices();
            return restrictedDevices;
        }

        /// <summary>
        /// formats device name for the specific router
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns></returns>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            string[] charsToRemove = new string[] { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            foreach (var c in charsToRemove)
            {
                deviceName = deviceName.Replace(c, "");
            }
            return deviceName;
        }

        /// <summary>
        /// is the router online
        /// </summary>
        /// <returns></returns>
        public RouterDetection.RouterStatus RouterStatusUpdate()
        {
            return RouterDetection.RouterStatus.Online;
        }

        /// <summary>
        /// Gets the router online status.
        /// </summary>
        /// <returns></returns>
        public RouterDetection.RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Gets the online status.
        /// </summary>
        /// <returns></returns>
        private RouterDetection.RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        /// <summary>
        /// Gets the device information.
        /// </summary>
        /// <returns></returns>
        private RouterDetection.RouterStatus getDeviceInfo()
        {
            var request = new RestRequest("/RgSwInfo.htm", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return RouterDetection.RouterStatus.NoResponse;
            }

            var htmlContent = new HtmlDocument();
            htmlContent.LoadHtml(response.Content);

            var info = htmlContent.DocumentNode.Descendants("table")
                .Where(table => table.InnerText.Contains("Information")).FirstOrDefault();

            var hwVersion = info.Descendants("tr")
                .Where(hwV => hwV.InnerText.Contains("Hardware"))
                .FirstOrDefault().InnerText;

            this.AppData.RouterDetails.HwVersion = hwVersion.Replace("\n", "").Replace("Hardware Version", "").Trim();

            var row = htmlContent.DocumentNode.Descendants("table")
                .Where(table => table.InnerText.Contains("Status")).FirstOrDefault()
                .Descendants("tr")
                .Where(m => m.InnerText.Contains("IP Address"))
                .FirstOrDefault();

            if (row.InnerText.Contains("---"))
            {
                return RouterDetection.RouterStatus.Offline;
            }
            return RouterDetection.RouterStatus.Online;
        }

        /// <summary>
        /// Gets the router version information.
        /// </summary>
        public void RouterVersionInfo()
        {
            this.getAbout();
            return;
        }

        /// <summary>
        /// Gets the about.
        /// </summary>
        private void getAbout()
        {
            var request = new RestRequest("/About.htm", Method.GET, DataFormat.Xml);
            var response = this.Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("thisModelNumberIs"))
                        {
                            var htmlResponse = new HtmlDocument();
                            htmlResponse.LoadHtml(line);
                            this.AppData.RouterDetails.Model = htmlResponse.DocumentNode.InnerText.Trim();
                        }
                        else if (line.Contains("firmware Version"))
                        {
                            var htmlResponse = new HtmlDocument();
                            htmlResponse.LoadHtml(line);

                            var fwVersion = htmlResponse.DocumentNode.InnerText.Replace("\t", "").Replace("The firmware Version is ", "").Trim();
                            this.AppData.RouterDetails.FwVersion = fwVersion;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the wireless radio information.
        /// </summary>
        /// <returns></returns>
        private ArrisRadioInfo GetWirelessRadioInfo()
        {
            var request = new RestRequest("/wlanRadio.htm", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new ArrisRadioInfo();
            }

            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("uiConfig = JSON.parse"))
                    {
                        return JsonConvert.DeserializeObject<ArrisRadioInfo>(line.Split('\'')[1]);
                    }
                }
            }

            return new ArrisRadioInfo();
        }

        /// <summary>
        /// Gets the wireless network primary.
        /// </summary>
        /// <returns></returns>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var networkWifiInformation = new List<WirelessNetwork>();

            var primary24 = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Name = "Primary 2.4GHz"
            };

            var primary5 = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Name = "Primary 5GHz"
            };

            var request = new RestRequest("/wlanPrimaryNetwork.htm", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return networkWifiInformation;
            }

            using (var reader = new StringReader(response.Content))
            {
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("checked=\"checked\" value=\"1\" ><label for=\"PrimaryNetworkEnable24\""))
                    {
                        primary24.Enabled = true;
                    }
                    if (line.Contains("id=\"ssidbroadcast24_en\" checked=\"checked\""))
                        
                    {
                        primary24.SsidBroadcast = true;
                    }

                    if (line.Contains("id=\"PrimaryNetworkEnable5\" checked=\"checked\""))
                    {
                        primary5.Enabled = true;
                    }
                    if (line.Contains("id=\"ssidbroadcast5_en\" checked=\"checked\""))
                    {
                        primary5.SsidBroadcast = true;
                    }

                    // Ok found something we like, lets extract the value, if this line contains
                    if (line.Contains("var nvram_pri24_ssid"))
                    {
                        primary24.Ssid = line.Split('"')[1];
                    }
                    if (line.Contains("var nvram_pri5_ssid"))
                    {
                        primary5.Ssid = line.Split('"')[1];
                    }
                    if (line.Contains("var nvram_passphrase24"))
                    {
                        primary24.Passphrase = line.Split('"')[1];
                    }
                    if (line.Contains("var nvram_passphrase5 "))
                    {
                        primary5.Passphrase = line.Split('"')[1];
                    }
                }
            }
            networkWifiInformation.Add(primary24);
            networkWifiInformation.Add(primary5);
            return networkWifiInformation;
        }

        /// <summary>
        /// Gets the wireless network guest.
        /// </summary>
        /// <returns></returns>
        private List<WirelessNetwork> GetWirelessNetworkGuest()
        {
            var networkWifiInformation = new List<WirelessNetwork>();

            var guest24 = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Guest,
                Name = "Guest 2.4GHz"
            };

            var guest5 = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Guest,
                Name = "Guest 5GHz"
            };
            var request = new RestRequest("/wlanGuestNetwork.htm", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return networkWifiInformation;
            }

            try
            {
                var htmlContent = new HtmlDocument();
                htmlContent.LoadHtml(response.Content);

                var postUriGet =
                    htmlContent.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("id", "") == "GuestSsid24")
                        .Select(input => input.Attributes["value"].Value);
                guest24.Ssid = postUriGet.FirstOrDefault();

                postUriGet =
                    htmlContent.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("id", "") == "GuestSsid5")
                        .Select(input => input.Attributes["value"].Value);
                guest5.Ssid = postUriGet.FirstOrDefault();

                postUriGet =
                    htmlContent.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("id", "") == "GuestPassphrase24")
                        .Select(input => input.Attributes["value"].Value);
                guest24.Passphrase = postUriGet.FirstOrDefault();

                postUriGet =
                    htmlContent.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("id", "") == "GuestPassphrase5")
                        .Select(input => input.Attributes["value"].Value);
                guest5.Passphrase = postUriGet.FirstOrDefault();

                var tr = htmlContent.DocumentNode.Descendants("tr")
                    .Select(input => input);

                var networkenable = tr.Where(m => m.Id == "networkenable")
                    .Select(input => input);
                guest24.Enabled = networkenable.FirstOrDefault().InnerHtml.ToString().Contains("selected=\"\" lngid='Enabled'>Enabled");

                var networkenable1 = tr.Where(m => m.Id == "networkenable5")
                    .Select(input => input);
                guest5.Enabled = networkenable1.FirstOrDefault().InnerHtml.ToString().Contains("selected=\"\" lngid='Enabled'>Enabled");

                // Assuming this is always enable
                guest24.SsidBroadcast = true;
                guest5.SsidBroadcast = true;

                networkWifiInformation.Add(guest24);
                networkWifiInformation.Add(guest5);
                return networkWifiInformation;
            }
            catch (Exception)
            {
            }
            return networkWifiInformation;
        }

        /// <summary>
        /// Gets the wireless networks.
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var networkWifiInformation = new List<WirelessNetwork>();

            networkWifiInformation.AddRange(GetWirelessNetworkPrimary());
            networkWifiInformation.AddRange(GetWirelessNetworkGuest());
            return networkWifiInformation;
        }

        /// <summary>
        /// returns true if internet prioritization is enabled
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool PritoritizationEnable(bool enable)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// determines is prioritization is active
        /// </summary>
        /// <returns></returns>
        public bool IsPrioritization()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the prioritization for the specified device.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="prioritization"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// determines if a schedule is active for the specified device
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsScheduleActive(DeviceDetails device)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Restricts/Blocks the specified devices
        /// </summary>
        /// <param name="blockDevice">Devices to restrict/block</param>
        /// /// <param name="restrictMode">Which way the router blocks</param>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }

        /// <summary>
        /// Determines whether [is block all enabled].
        /// </summary>
        /// <returns></returns>
        public bool IsBlockAllEnabled()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Restrictionses the remove all.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Internets the bitrate snapshot.
        /// </summary>
        /// <returns></returns>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// gets a list of restricted devices
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> Restrictions()
        {
            return this.getBlockedDevices();
        }

        /// <summary>
        /// Blocks all.
        /// </summary>
        /// <param name="block">if set to <c>true</c> [block].</param>
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Blocks the device.
        /// </summary>
        /// <param name="blockDevice">The block device.</param>
        /// <param name="block">if set to <c>true</c> [block].</param>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var currentlyBlockedDevices = this.getBlockedDevices();

            if (block)
            {
                if (currentlyBlockedDevices.Contains(blockDevice))
                {
                    return;
                }

                this.WifiMacFilteringAddDevice(blockDevice);
                return;
            }

            if (!currentlyBlockedDevices.Contains(blockDevice))
            {
                return;
            }

            blockDevice.Vm2Index = currentlyBlockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).Vm2Index;
            this.WifiMacFilteringRemoveDevice(blockDevice);
        }

        /// <summary>
        /// Blocks the group.
        /// </summary>
        /// <param name="blockDevice">The block device.</param>
        /// <param name="block">if set to <c>true</c> [block].</param>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Factory resets the router.
        /// </summary>
        public void FactoryReset()
        {
        }

        /// <summary>
        /// Disables the application.
        /// </summary>
        /// <param name="disableApp">Disables App</param>
        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// gets the router factory reset instructions
        /// </summary>
        /// <returns>resources to factory reset device</returns>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times " +
                   "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        /// <summary>
        /// gets the router credentials instructions.
        /// </summary>
        /// <returns></returns>
        public string RouterCredentialsInstructions()
        {
            return
                "Enter the Router Admin Settings Username and Password and press Return\n" +
                "The Username and Password are found at base of Router. Username usually 'admin'. Password usually 'password'\n" +
                "NOTE: This is NOT the Wifi Password!\n";
        }

        /// <summary>
        /// reboots the router
        /// </summary>
        /// <returns>Whether the reboot was a success or failure</returns>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// Gets the address reservations for the router
        /// </summary>
        /// <returns>A list of address reservations</returns>
        public List<DeviceDetails> GetAddressReservation()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Sets the router as a DHCP server
        /// </summary>
        /// <param name="enable">Enables</param>
        /// <returns>Whether the set was a success or failure</returns>
        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        /// <summary>
        /// Takes in a list of devices and router reserves their IPs
        /// </summary>
        /// <param name="deviceDetails"></param>
        /// <returns>Whether the range add was a success or failure</returns>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            return false;
        }

        /// <summary>
        /// Removes all the address reservations
        /// </summary>
        /// <returns>Whether the remove all was a success or failure</returns>
        public bool AddressReservationRemoveAll()
        {
            return false;
        }

        /// <summary>
        /// Firewalls the rules block all in range.
        /// </summary>
        /// <param name="ipStartAddress">The ip star address.</param>
        /// <param name="ipAddressEndRange">The ip address end range.</param>
        /// <returns>TRUE when blocked.</returns>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        /// <summary>
        /// Firewalls the rules clear blocked range.
        /// </summary>
        /// <returns>TRUE when cleared.</returns>
        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }

        /// <summary>
        /// create a schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleCreate(Schedule schedule)
        {
            return false;
        }

        /// <summary>
        /// gets a list of schedules
        /// </summary>
        /// <returns></returns>
        public List<Schedule> SchedulesGet()
        {
            return new List<Schedule>();
        }

        /// <summary>
        /// Deletes the specified schedule.
        /// </summary>
        /// <param name="schedule">The scheduled to delete.</param>
        /// <returns>TRUE when Deleted.</returns>
        public bool ScheduleDelete(Schedule schedule)
        {
            return false;
        }

        /// <summary>
        /// Updates the specified schedule.
        /// </summary>
        /// <param name="schedule">The schedule to update.</param>
        /// <returns>TRUE when updated</returns>
        public bool ScheduleUpdate(Schedule schedule)
        {
            return false;
        }

        /// <summary>
        /// Schedules the per device get.
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Sets the device scheduled. This will overide arrays
        /// </summary>
        /// <param name="devices">The devices to scheduled.</param>
        /// <param name="schedule">The schedule.</param>
        /// <returns>TRUE when set</returns>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            return false;
        }

        /// <summary>
        /// enables a device based on its schedule. If a device is not included in a schedule this will do nothing
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="device"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            return false;
        }

        /// <summary>
        /// enables/disables a schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="enable"></param>
        /// <returns>TRUE when set</returns>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            return false;
        }

        /// <summary>
        /// gets list of services defined in UrlService
        /// </summary>
        /// <returns></returns>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// sets service of UrlService
        /// </summary>
        /// <param name="addService">true if it should be enabled (added to service blacklist) false if removed</param>
        /// <param name="service">service name as defined in UrlService</param>
        /// <returns>TRUE when set</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// gets a list of blocked services
        /// </summary>
        /// <returns></returns>
        public List<string> GetServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// sets a black list of blocked urls
        /// </summary>
        /// <param name="blackList"></param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// gets log of all blacklisted sites visited
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public List<List<string>> GetEventLog()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Is the Guest Wifi enabled?
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool IsGuestWifiEnabled()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Turns the guest wifi on and off.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool SetGuestWiFi(bool enable)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// thisapplies the schedule. Schedule will not update until this is run
        /// </summary>
        /// <returns>TRUE when applied</returns>
        public bool SchedulesApply()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// restricts the device as defined in restrictMode
        /// </summary>
        /// <param name="blockDevice"></param>
        /// <param name="restrictMode"></param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the device(s) from a router if supported.  Should be used when MAC addresses no longer
        /// exist on a router
        /// </summary>
        /// <param name="devices">list of devices to remove</param>
        /// <returns>TRUE when removed</returns>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
