using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WiFiController.Router.RouterS;

namespace WiFiController.Router.RouterS
{
    /// <summary>
    /// Holds per-router state shared across calls: the HTTP client, the Basic token, the last
    /// scraped session key, and the IPv6 flag and ULA prefix read from the LAN setup page. Several
    /// methods depend on another having run first; for example, IPV6onLANsideDisable posts values
    /// that only AddressReservationList fills in.
    /// </summary>
    public class Router068 : Models.Interfaces.IControllerInterface
    {
        /// <summary>
        /// Shared application state. Init writes this router's capability flags into RouterDetails,
        /// and sync methods write BlockAllStatus, RouterRestriction and FwVersion back into it.
        /// </summary>
        public Models.AppData AppData { get; set; }
        /// <summary>
        /// "Basic " followed by the base64 of "username:password". Every login path rebuilds it,
        /// and every request copies it into its Authorization header, so a password change takes
        /// effect at the next login call.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Built once in Init from RouterDetails.IpAddress. A later change to IpAddress has no
        /// effect on requests until Client is replaced.
        /// </summary>
        public RestSharp.RestClient Client { get; set; }
        private List<Models.RouterModels.DeviceDetails> TrustedWifiStations { get; set; }
        private List<Models.RouterModels.DeviceDetails> AvailableWifiStations { get; set; }
        private List<Models.RouterModels.DeviceDetails> DevicesWiredType { get; set; }
        private Models.RouterModels.WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Last session key scraped from a page. AddressReservationList, AddressReservationPage,
        /// SchedulesGet and GetServiceBlacklist overwrite it, and posts read it, so the fetch that
        /// sets it must come right before the post that uses it.
        /// </summary>
        private string sessionKey { get; set; }
        /// <summary>
        /// Set by AddressReservationList to true only when the page's lansideIPV6 input has the
        /// value "1". RebootDevice reads it to decide whether to post the IPv6 form.
        /// </summary>
        private bool IsV6Enabled;
        /// <summary>
        /// ULA prefix read from the i_ipv6UlaPrefix input on the LAN setup page.
        /// IPV6onLANsideDisable sends it back unchanged in its form.
        /// </summary>
        private string _ulaPrefix { get; set; }
        /// <summary>
        /// When true, RebootDevice checks the LAN IPv6 state and posts the form that turns it off
        /// before rebooting. Nothing in this class assigns it again.
        /// </summary>
        private bool DisableIpV6 = true;
        private int AddressReservationStartRange => 150;
        private int AddressReservationEndRange => 199;
        /// <summary>
        /// Prefix and file extension used to build page paths. Some paths spell the prefix out
        /// literally, so changing these two properties does not move every request.
        /// </summary>
        private string productCode { get; set; } = "Now_TV";
        private string productSuffixCode { get; set; } = "ntv";
        /// <summary>
        /// RouterDetails must already hold the router's IP address, because Init uses it to build
        /// Client's base URL.
        /// </summary>
        public Router068(Models.AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Declares what this router supports: blocking through firewall rules rather than per
        /// device, a router-wide restriction, app blocking that is not tied to schedules, reboot,
        /// and a single daily router-side schedule at hour granularity. It also creates the HTTP
        /// client and empty device lists.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = Models.RouterModels.RouterBlockingMode.FirewallRules;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = false;
            AppData.RouterDetails.IsRouterRestrictionAvailable = true;
            AppData.RouterDetails.IsBlockAppsAvailable = true;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.SchedulerType = Models.RouterModels.ScheduleType.Router;
            AppData.RouterDetails.SchedulerMode = Models.RouterModels.SchedulerMode.Daily;
            AppData.RouterDetails.ScheduleHourGranulatiry = Models.RouterModels.ScheduleHourGranulatiry.Hour;
            // The router page exposes one schedule. SchedulesGet always builds exactly one, and
            // DoScheduleCreate posts a single form.
            AppData.RouterDetails.MaxSchedules = 1;
            AppData.RouterDetails.MaxBlacklistUrls = 1024;
            // Plain HTTP to the router's LAN address. Every request path below is relative to this
            // base.
            Client = new RestSharp.RestClient($"http://{AppData.RouterDetails.IpAddress}");
            Client.UserAgent = Models.Helpers.Common.ClientHeader;
            TrustedWifiStations = new List<Models.RouterModels.DeviceDetails>();
            AvailableWifiStations = new List<Models.RouterModels.DeviceDetails>();
            DevicesWiredType = new List<Models.RouterModels.DeviceDetails>();
        }
        /// <summary>
        /// Adds no router-specific text.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Fixes the admin username as "admin" and always asks for a password. Login later combines
        /// that username with AdminPassword.
        /// </summary>
        public Models.RouterModels.InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";

            return Models.RouterModels.InitialLoginResult.RequirePassword;
        }

        public Models.RouterModels.LoginResult Login()
        {
            return DoLogin();
        }

        /// <summary>
        /// Builds the Basic token, then uses a GET of the wireless settings page as the credential
        /// check. One non-OK reply is retried once. If the second reply is also not OK,
        /// Unauthorized maps to LoginFailMismatch and anything else to ConnectionFailure. A 200
        /// page that carries the other-administrator text gives AnotherAdminSessionInUse. For
        /// example, a wrong password returns 401 twice and yields LoginFailMismatch.
        /// </summary>
        private Models.RouterModels.LoginResult DoLogin()
        {
            // For example, user "admin" with password "pw" becomes "admin:pw", which is UTF-8
            // encoded and then base64 encoded.
            string auth = $"{AppData.RouterDetails.AdminUsername}:{AppData.RouterDetails.AdminPassword}";
            auth = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(auth));
            Token = $"Basic {auth}";
            RestSharp.RestRequest request = new RestSharp.RestRequest("/Now_TV_wireless_settings.html");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            // Only one retry is made. The status check that follows decides the result from
            // whichever reply came last.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                //retry
                response = Client.Execute(request);
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                if ( response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    return new Models.RouterModels.LoginResult { LoginResultStatus = Models.RouterModels.LoginResultStatus.LoginFailMismatch };
                
                return new Models.RouterModels.LoginResult { LoginResultStatus = Models.RouterModels.LoginResultStatus.ConnectionFailure };
            }
            // The router can answer 200 and still refuse access while another admin session is
            // open. Only this text shows that, so a success status alone is not enough.
            if (response.Content.Contains("Another administrator is logged in "))
            {
                return new Models.RouterModels.LoginResult { LoginResultStatus = Models.RouterModels.LoginResultStatus.AnotherAdminSessionInUse };
            }
            else
                return new Models.RouterModels.LoginResult { LoginResultStatus = Models.RouterModels.LoginResultStatus.Success };
        
        }
        /// <summary>
        /// Re-authenticates by requesting the given route with a freshly built token, and returns
        /// that reply. Callers then parse it in place of the reply that failed. No status is
        /// checked here, so each caller inspects the result itself.
        /// </summary>
        public RestSharp.IRestResponse Login(string route)
        {
            string auth = $"{AppData.RouterDetails.AdminUsername}:{AppData.RouterDetails.AdminPassword}";
            auth = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(auth));
            Token = $"Basic {auth}";
            RestSharp.RestRequest request = new RestSharp.RestRequest(route);
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            var status = response.StatusCode;
            return response;
        }
        /// <summary>
        /// Requests the logout page with the current token and ignores the reply. Callers run it
        /// before logging in again when a 401 or another admin session blocks a page.
        /// </summary>
        public void Logout()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest("/Now_TV_logout.html");
            request.AddHeader("Authorization", Token);
            Client.Execute(request);
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// On launch, only the block-all state is refreshed from the firewall page.
        /// </summary>
        public void SyncLaunch()
        {
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
            
           
        }
        /// <summary>
        /// Runs the full first sync: merges attached and reserved devices into AppData, reads the
        /// block-all state, and stores the restriction mode. Restrictions' returned list is
        /// discarded; only its write to RouterDetails.RouterRestriction matters here.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
            Restrictions();

        }
        /// <summary>
        /// A failed firmware scrape is swallowed inside RouterVersionInfo, so the block-all check
        /// still runs.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
        }
        /// <summary>
        /// Merges two sources into AppData's known devices: devices the router lists as attached,
        /// and devices with address reservations. Each batch goes through
        /// AllKnownDevicesAddAnyNewDevices separately, and the two returned lists are concatenated.
        /// </summary>
        public List<Models.RouterModels.DeviceDetails> ScanForNewDevices()
        {
          var  devices = ConnectedDevices();
            var updatedAppDataAllDevices = AppData.AllKnownDevicesAddAnyNewDevices(devices, true);

            updatedAppDataAllDevices.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(AddressReservationList(), true));

            return updatedAppDataAllDevices;
        }

        /// <summary>
        /// MAC filtering is not offered on this router. Both getters report NotSupported, and the
        /// setters and add/remove methods below do nothing.
        /// </summary>
        public Models.RouterModels.WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return Models.RouterModels.WirelessMacFilteringMode.NotSupported;
        }

        public Models.RouterModels.WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return Models.RouterModels.WirelessMacFilteringMode.NotSupported;
        }

        public void WifiMacFilteringMode(Models.RouterModels.WirelessMacFilteringMode mode)
        {
          
        }
        public void WifiMacFilteringAddDevice(Models.RouterModels.DeviceDetails addDevice)
        {
           
        }

        public void WifiMacFilteringAddDevice(List<Models.RouterModels.DeviceDetails> addDevices)
        {
           
        }

        /// <summary>
        /// Turns spaces into hyphens, then removes each listed punctuation string in turn. For
        /// example, "Tom's Phone (2)" becomes "Tom's-Phone-(2)" and then "Toms-Phone-2". Characters
        /// not in the list, such as '-' and '_', are kept. A null name throws on the first Replace.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }
            .Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Makes up to three attempts to read the attached-devices page. On the first 200 it
        /// returns whatever the attach_dev line yields, which is an empty list if that line is
        /// missing. After three failed attempts it also returns an empty list. A device record with
        /// fewer than five "&lt;br&gt;" fields throws IndexOutOfRangeException, which is not caught
        /// here.
        /// </summary>
        public List<Models.RouterModels.DeviceDetails> ConnectedDevices()
        {
            var devices = new List<Models.RouterModels.DeviceDetails>();
            for (int i = 0; i < 3; i++)
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest("/Now_TV_attached_devices.html");
                request.AddHeader("Authorization", Token);
                var response = Client.Execute(request);
                // Login returns the same page fetched with a rebuilt token, so a successful
                // re-login is parsed in this same iteration.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    response = Login("/Now_TV_attached_devices.html");
                }
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    using (System.IO.StringReader reader = new System.IO.StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Contains("attach_dev = "))
                            {
                                // The device data is the text between the first two single quotes
                                // on the line.
                                string lineTagDetails = line.Split(new[] { '\'' })[1];
                                // The order matters. Literal "\n" sequences are removed first,
                                // then any remaining backslashes. Stripping backslashes first
                                // would leave a stray "n" wherever "\n" appeared.
                                lineTagDetails = lineTagDetails.Replace("\\n", "");
                                lineTagDetails = lineTagDetails.Replace("\\", "");
                                // "<lf>" separates devices and "<br>" separates fields. Fields 0,
                                // 1, 2 and 4 give the MAC, name, IPv4 and IPv6 address; field 3 is
                                // skipped. Each parsed device is marked Connected.
                                foreach (var device in lineTagDetails.Split(new string[] { "<lf>" }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    string[] detailsArray = device.Split(new string[] { "<br>" }, StringSplitOptions.None);
                                    Models.RouterModels.DeviceDetails tmpDetails = new Models.RouterModels.DeviceDetails
                                    {
                                        MacAddress = detailsArray[0].Trim(),
                                        DeviceName = detailsArray[1].Trim(),
                                        DeviceIpAddress = detailsArray[2].Trim(),
                                        DeviceIpV6Address = detailsArray[4].Trim(),
                                        Connected = true
                                    };
                                    devices.Add(tmpDetails);
                                }
                                // Only the first attach_dev line is parsed.
                                break;
                            }
                        }
                    }
                    return devices;
                }
                // Still unauthorized after the in-loop login: the session is dropped and a new
                // login made. The next iteration then issues a fresh request, and the reply
                // assigned here is not read.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    Logout();
                    response = Login("/Now_TV_attached_devices.html");
                
                }
            }
            return new List<Models.RouterModels.DeviceDetails>();
        }
    

        public void WifiMacFilteringRemoveDevice(Models.RouterModels.DeviceDetails removeDevice)
        {
           
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
            
        }

        public List<Models.RouterModels.DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<Models.RouterModels.DeviceDetails>();
        }

        /// <summary>
        /// Both status methods report Online without contacting the router.
        /// </summary>
        public Models.RouterDetection.RouterStatus RouterStatusUpdate()
        {
            return RouterOnlineStatus();
        }

        public Models.RouterDetection.RouterStatus RouterOnlineStatus()
        {
            return Models.RouterDetection.RouterStatus.Online;
        }

        /// <summary>
        /// Any exception while scraping, including no matching firmware text, is swallowed, and
        /// FwVersion keeps its previous value.
        /// </summary>
        public void RouterVersionInfo()
        {
            try
            {
                UpdateRouterVerInfo();
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// Fetches the status page. Another admin session leads to logout and login, and a 401
        /// leads to logout and login as well. A 200 page is then parsed with HtmlAgilityPack for
        /// the firmware text. If no div matches, LastOrDefault gives null, and the Replace call
        /// throws into RouterVersionInfo's catch.
        /// </summary>
        private void UpdateRouterVerInfo()
        {
            RestSharp.RestRequest request2 = new RestSharp.RestRequest($"/Now_TV_router_status.html");
            request2.AddHeader("Authorization", Token);
            var response2 = Client.Execute(request2);
            if (response2.Content.Contains("Another administrator is logged in to the"))
            {
                //clear the user
                Logout();
                response2 = Login("/Now_TV_router_status.html");
            }

            if (response2.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Logout();
                response2 = Login("/Now_Tv_router_status.html");

            }

            if (response2.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response2.Content);
                // Descendants yields divs in document order, and an outer div containing the label
                // matches as well as the inner one. Taking the last match therefore picks the
                // innermost candidate when they are nested. The "1." and ".R" filters keep only
                // divs whose text also contains those substrings.
                IEnumerable<string> fwVersion = from input in doc.DocumentNode
                    .Descendants("div") where input.InnerText.Contains("Firmware Version") where input.InnerText.Contains("1.") where input.InnerText.Contains(".R") select input.InnerText;

                // Removes the label, newlines and surrounding whitespace, leaving just the version
                // text.
                AppData.RouterDetails.FwVersion = fwVersion.LastOrDefault().Replace(" Firmware Version ", "").Replace("\n", "").Trim();
            }
        }
        /// <summary>
        /// Up to three attempts to read the 2.4 GHz band page. If another admin is logged in, or
        /// the status is not OK, a login via the wireless settings page follows; that reply is not
        /// parsed, and the next iteration requests the band page again. On 200, the script
        /// variables for passphrase, SSID and hidden flag are read line by line. After three
        /// failures the network comes back with only its defaults, still marked Enabled.
        /// </summary>
        private Models.RouterModels.WirelessNetwork GetWirelessNetworkPrimary2p4Ghz()
        {
            Models.RouterModels.WirelessNetwork network = new Models.RouterModels.WirelessNetwork
            {
                WirelessNetworkType = Models.RouterModels.WirelessNetworkType.Primary,
                Enabled = true,
                Name = "Primary 2.4GHz"
            };
            for (int i = 0; i < 3; i++)
            {
                RestSharp.RestRequest request2 = new RestSharp.RestRequest("/Now_TV_wireless_band.cgi?band=2.4GHz");
                request2.AddHeader("Authorization", Token);


                var response2 = Client.Execute(request2);
                // The other-admin text is checked before the status, so that case always takes the
                // login path, even on a 200.
                if (response2.Content.Contains("Another administrator is logged in to the"))
                {
                    //Log in without logging out
                    response2 = Login("/Now_TV_wireless_settings.html");
                }
                else
                {
                    if (response2.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        using (System.IO.StringReader reader = new System.IO.StringReader(response2.Content))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line.Contains("var wpaPskKey = "))
                                {
                                    // The value sits between the first pair of single quotes. A
                                    // matching line with no quote throws IndexOutOfRangeException,
                                    // which GetWirelessNetworks catches.
                                    string[] key = line.Split(new[] { '\'' });
                                    network.Passphrase = key[1];
                                }
                                else if (line.Contains("var sky_ssid"))
                                {
                                    string[] key = line.Split(new[] { '\'' });
                                    network.Ssid = key[1];
                                }
                                else if (line.Contains("sky_wlHide"))
                                {
                                    string[] key = line.Split(new[] { '\'' });
                                    // "1" means hidden, so broadcast is false only for that value.
                                    // Any other value, including an empty string, counts as
                                    // broadcasting.
                                    network.SsidBroadcast = key[1] != "1" ? true : false;
                                }
                            }
                        }
                        return network;
                    }
                    else
                    {
                        response2 = Login("/Now_TV_wireless_settings.html");
                    }
                }
            }
            return network;
        }
        /// <summary>
        /// Same procedure as the 2.4 GHz reader; only the band query and the network name differ.
        /// Its other-admin check matches a shorter prefix of the message.
        /// </summary>
        private Models.RouterModels.WirelessNetwork GetWirelessNetworkPrimary5Ghz()
        {
            Models.RouterModels.WirelessNetwork network = new Models.RouterModels.WirelessNetwork
            {
                WirelessNetworkType = Models.RouterModels.WirelessNetworkType.Primary,
                Enabled = true,
                Name = "Primary 5GHz"
            };
            for (int i = 0; i < 3; i++)
            {
                RestSharp.RestRequest request2 = new RestSharp.RestRequest("/Now_TV_wireless_band.cgi?band=5GHz");
                request2.AddHeader("Authorization", Token);

                var response2 = Client.Execute(request2);
                if (response2.Content.Contains("Another administrator is logged in to"))
                {
                    //Log in without logging out
                    response2 =Login("/Now_TV_wireless_settings.html");
                }
                else
                {
                    if (response2.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        using (System.IO.StringReader reader = new System.IO.StringReader(response2.Content))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line.Contains("var wpaPskKey = "))
                                {
                                    string[] key = line.Split(new[] { '\'' });
                                    network.Passphrase = key[1];
                                }
                                else if (line.Contains("var sky_ssid"))
                                {
                                    string[] key = line.Split(new[] { '\'' });
                                    network.Ssid = key[1];
                                }
                                else if (line.Contains("sky_wlHide"))
                                {
                                    string[] key = line.Split(new[] { '\'' });
                                    network.SsidBroadcast = key[1] != "1" ? true : false;
                                }
                            }
                        }
                        return network;
                    }
                    else
                    {
                        response2 = Login("/Now_TV_wireless_settings.html");
                    }
                }
            }
            return network;
        }
        /// <summary>
        /// Each band is read in its own try, so a failure on one band still returns the other. The
        /// list holds zero to two networks, with 2.4 GHz first when both succeed.
        /// </summary>
        public List<Models.RouterModels.WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<Models.RouterModels.WirelessNetwork>();          
            try
            {
                networks.Add(GetWirelessNetworkPrimary2p4Ghz());
            }
            catch (Exception)
            {
               
            }
            try
            {
                networks.Add(GetWirelessNetworkPrimary5Ghz());
            }
            catch (Exception)
            {
               
            }
            return networks;
        }
        /// <summary>
        /// Reads the router-wide restriction mode from the firewall page into AppData, then returns
        /// the reserved devices, each tagged with that mode. Blocked is true only for Block;
        /// Schedule and Unrestrict leave it false. On any exception the empty list is returned, but
        /// RouterRestriction may already have been updated.
        /// </summary>
        public List<Models.RouterModels.DeviceDetails> Restrictions()
        {
            List<Models.RouterModels.DeviceDetails> devices = new List<Models.RouterModels.DeviceDetails>();
            try
            {
                AppData.RouterDetails.RouterRestriction = FirewallRestriction();

                var reservations = GetAddressReservation();  
               
                for(int i =0; i < reservations.Count; i++)
                {
                    reservations[i].Blocked = AppData.RouterDetails.RouterRestriction == Models.RouterModels.RestrictMode.Block ? true : false;
                    reservations[i].RestrictMode = AppData.RouterDetails.RouterRestriction;
                }
                return reservations;
            }
            catch (Exception)
            {
                return devices;
            }
        }

        public void BlockAll(bool block)
        {
          
        }
        /// <summary>
        /// Init reports per-device blocking as unavailable, and this method sends nothing to the
        /// router.
        /// </summary>
        public void BlockDevice(Models.RouterModels.DeviceDetails blockDevice, bool block)
        {
         
        }

        public void BlockGroup(Models.RouterModels.DeviceGroups blockDevice, bool block)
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
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 60 seconds and use the default device password once reset.\n";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Admin 'Router Password' and press Return\nThe Admin 'Router Password' is usually nowtv and has been changed.\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\nNOTE: This is NOT the WiFi Password!\n";
        }
        public bool Reboot()
        {
            return  RebootDevice();
        }
        /// <summary>
        /// Besides the list, this call refreshes sessionKey, IsV6Enabled and _ulaPrefix from the
        /// LAN setup page. RebootDevice relies on those side effects.
        /// </summary>
        public List<Models.RouterModels.DeviceDetails> GetAddressReservation()
        {
           return AddressReservationList();
        }
        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }
        /// <summary>
        /// Posts the LAN IPv6 setup form with lansideIPV6, router advertisements, DHCPv6 and the
        /// MLD querier all set to 0. It echoes the ULA prefix and uses the session key captured by
        /// the last AddressReservationList, so that call must come first. Returns true only on HTTP
        /// 200; the page content is not checked.
        /// </summary>
        private bool IPV6onLANsideDisable()
        {
                RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_lan_ipv6_setup.{productSuffixCode}", RestSharp.Method.POST);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Authorization", Token);
                request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/{productCode}_lan_ip_setup.html");
                request.AddParameter("action", "savapply");
                request.AddParameter("this_file", $"{productCode}_lan_ip_setup.html");
                request.AddParameter("next_file", $"{productCode}_lan_ip_setup.html");
                request.AddParameter("enblRadvd", 0);
                request.AddParameter("enblDhcp6s", 0);
                request.AddParameter("enblMldQuerier", 0);
                request.AddParameter("lanIntfAddr6", string.Empty);
                request.AddParameter("enblRadvdUla", 1);
                request.AddParameter("ipv6UlaRandom", 1);
                request.AddParameter("ipv6UlaPrefix", _ulaPrefix);
                request.AddParameter("ipv6UlaPlt", (int)-1);
                request.AddParameter("ipv6UlaVlt", (int)-1);
                request.AddParameter("lansideIPV6", 0);
                request.AddParameter("sessionKey", sessionKey);
                request.AddParameter("todo", "reboot");

                var response = Client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return true;
                }

            return false;
            }
        /// <summary>
        /// Reads the current reservations, then for each one from the highest index down to 1
        /// refreshes sessionKey from the add-MAC page and posts a removal of that index. With three
        /// reservations, indices 3, 2 and 1 are removed in that order, so lower indices are
        /// unaffected if the router renumbers after each removal. Success turns false only when a
        /// page fetch fails, because each removal reports true. An empty list makes no removal
        /// requests and returns true.
        /// </summary>
        public bool AddressReservationRemoveAll()
        {
            var addressReservations = AddressReservationList();
            bool success = true;
            for (int i = addressReservations.Count; i > 0; i--)
            {
                if (!AddressReservationPage())
                    success = false;
                if (!AddressReservationRemoveIndex(i))
                    success = false;
            }
            return success;
        }

        public bool AddressReservationAddRange(List<Models.RouterModels.DeviceDetails> deviceDetails)
        {
            bool success = true;
            int index = AddressReservationStartRange;
            foreach (var device in deviceDetails)
            {
                device.DeviceIpAddress = $"192.168.0.{index}";
                if (!AddressReservationAdd(device))
                    success = false;
                index++;
            }
            return success;
        }
     
        /// <summary>
        /// When DisableIpV6 is set, it first reads the LAN page and turns LAN IPv6 off if it is on,
        /// ignoring that post's result. It then loads the reboot page, takes the reboot key from
        /// the script line that builds the reboot URL, and sends the reboot command with it. The
        /// result is false on another admin session, a non-200 reply, a missing key or a failed
        /// command.
        /// </summary>
        private bool RebootDevice()
        {
            if (DisableIpV6)
            {
                GetAddressReservation(); //single request retreives v6status
                if (IsV6Enabled)
                {
                    IPV6onLANsideDisable();
                }
            }

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/Now_TV_rebootCPE.html");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            // No re-login is tried here. An occupied session or a non-200 reply simply gives
            // false.
            if (response.Content.Contains("Another administrator is logged in"))
                return false;
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;

            string rebootcode = "";
            using (System.IO.StringReader reader = new System.IO.StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(".cgi?todo=reboot&sessionKey"))
                    {
                        string[] details = line.Split(new char[] { '=' });
                        if (details.Count() != 3)
                            return false;
                       rebootcode = details[2].Replace("\",", "").Trim();
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(rebootcode))
                return false;
            if (!RebootDeviceSendCommand(rebootcode))
                return false;

            return true;
        }
        /// <summary>
        /// The parameter shadows the sessionKey field and leaves the field unchanged. The key is
        /// sent in the query string with the reboot page as Referer. The result is true only for
        /// 200 with no other-admin text.
        /// </summary>
        private bool RebootDeviceSendCommand(string sessionKey)
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/Now_TV_rebootCPE.cgi?todo=reboot&sessionKey={sessionKey}");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/Now_TV_rebootCPE.html");
            var response = Client.Execute(request);
            if (response.Content.Contains("Another administrator is logged in"))
                return false;
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            return true;
        }
        /// <summary>
        /// Infers the restriction mode from the firewall rules page after one re-login on 401.
        /// Another admin session, a non-200 reply, or no rule text for the 150–199 range all give
        /// Unrestrict. With the rule present, the text "BLOCK by schedule" anywhere on the page
        /// gives Schedule; otherwise the result is Block.
        /// </summary>
        private Models.RouterModels.RestrictMode FirewallRestriction()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_firewall_rules.html");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);

            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                response = Login($"/{productCode}_firewall_rules.html");

            }
            if (response.Content.Contains($"Another administrator is logged in "))
            {
                return Models.RouterModels.RestrictMode.Unrestrict;
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return Models.RouterModels.RestrictMode.Unrestrict;
            }
            if (!response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)"))
                return Models.RouterModels.RestrictMode.Unrestrict;
            else
            {
                if (response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)"))
                {
                    if (response.Content.Contains("BLOCK by schedule"))
                        return Models.RouterModels.RestrictMode.Schedule;
                    else
                        return Models.RouterModels.RestrictMode.Block;
                }
                else
                    return Models.RouterModels.RestrictMode.Unrestrict;
            }
        }
        /// <summary>
        /// Returns true only when a 200 firewall page contains the rule text for the 150–199 range.
        /// A scheduled rule therefore also counts as block-all here, unlike FirewallRestriction.
        /// The other-admin text is checked before the status, and a 401 leads to logout and login.
        /// </summary>
        private bool IsOutboundRulesBlockAllApplied()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/Now_TV_firewall_rules.html");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.Content.Contains("Another administrator is logged in"))
                return false;
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Logout();
                response = Login("/Now_TV_firewall_rules.html");
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            if (!response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)"))
                return false;

            return true;
        }
        /// <summary>
        /// Loads the outbound rules page and returns the key from its `var sessionID = '...';`
        /// line: the prefix and the `';` suffix are removed, then whitespace is trimmed, so `var
        /// sessionID = 'abc';` gives "abc". It returns "" on failure. The result goes to a local
        /// variable, not to the sessionKey field.
        /// </summary>
        private string FirmwareOutboundRulesPage()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/Now_TV_firewall_rules-out.html");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                response = Login($"/Now_TV_firewall_rules-out.html");

            }
            if (response.Content.Contains("Another administrator is logged in"))
                return "";

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return "";

            using (System.IO.StringReader reader = new System.IO.StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var sessionID"))
                    {
                        var sessionKey = line.Replace("var sessionID = '", "").Replace("';", "").Trim();
                        return sessionKey;                
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Posts a delete of the outbound rule at selected index 0, declaring one outbound and no
        /// inbound rules. The form names no address range, so the rule removed is chosen by that
        /// index. An empty key from FirmwareOutboundRulesPage is still posted. Returns true on HTTP
        /// 200 without checking the page.
        /// </summary>
        public bool FirewallRulesClearBlockedRange()
        {
            var sessionKey = FirmwareOutboundRulesPage();

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/Now_TV_firewall_rules.cmd", RestSharp.Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/Now_TV_firewall_rules.html");
            request.AddParameter("enable_ipv6_firewall", "on");
            request.AddParameter("out_sel", "Any(All)");
            request.AddParameter("ip_version", 4);
            request.AddParameter("out_enable_1", "i\"Any(All)\"");
            request.AddParameter("outboundRuleCnt", 1);
            request.AddParameter("enable_ipsec_firewall", "on");
            request.AddParameter("inboundRuleCnt", 0);
            request.AddParameter("h_ip_version", 4);
            request.AddParameter("fwall_action", "remove");
            request.AddParameter("h_in_sel", "");
            request.AddParameter("h_out_sel", "Any(All)");
            request.AddParameter("in_enable", "");
            request.AddParameter("out_enable", 1);
            request.AddParameter("in_fwrule_seq", "");
            request.AddParameter("out_fwrule_seq", "");
            request.AddParameter("in_fwrule_ipversion_seq", "");
            request.AddParameter("out_fwrule_ipversion_seq", "");
            request.AddParameter("new_position", "");
            request.AddParameter("ipv6firewallenable", 1);
            request.AddParameter("ipsecfirewallenable", 1);
            request.AddParameter("selected_index_edit_delete", 0);
            request.AddParameter("todo", "delete");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("this_file", $"Now_TV_firewall_rules.html");
            request.AddParameter("next_file", $"Now_TV_firewall_rules.html");        
            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            return true;

        }
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            bool lowPriority = false;
            if(ipStartAddress.Contains("schedule"))
            {
                lowPriority = true;
                ipStartAddress = ipStartAddress.Replace("schedule", "");
            }
            var sessionKey = FirmwareOutboundRulesPage();
            var ipAddresStart = ipStartAddress.Split(new char[] { '.' });
            var ipAddressEnd = ipAddressEndRange.Split(new char[] { '.' });

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_firewall_rules.cmd", RestSharp.Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/{productCode}_firewall_rules-out.html");
            request.AddParameter("service_list", "Any(All)");
            request.AddParameter("fw_action", lowPriority == false ? 0 : 1);
            request.AddParameter("fw_laniptype", "rangeip");
            // The router form takes each address both as four separate octets and as a whole
            // string (the c4_ fields), so both forms are sent.
            request.AddParameter("lan_start_ip1", ipAddresStart[0]);
            request.AddParameter("lan_start_ip2", ipAddresStart[1]);
            request.AddParameter("lan_start_ip3", ipAddresStart[2]);
            request.AddParameter("lan_start_ip4", ipAddresStart[3]);
            request.AddParameter("lan_finish_ip1", ipAddressEnd[0]);
            request.AddParameter("lan_finish_ip2", ipAddressEnd[1]);
            request.AddParameter("lan_finish_ip3", ipAddressEnd[2]);
            request.AddParameter("lan_finish_ip4", ipAddressEnd[3]);
            request.AddParameter("fw_waniptype", "anyip");
            request.AddParameter("fw_logging", 0);
            request.AddParameter("fwall_action", "add");
            request.AddParameter("h_fw_action", lowPriority == false ? 0 : 1);
            request.AddParameter("h_fw_laniptype", "rangeip");
            request.AddParameter("h_fw_waniptype", "anyip");
            request.AddParameter("h_fw_logging", 0);
            request.AddParameter("fw_direction", 0);
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("h_service_list", "Any(All)");
            request.AddParameter("c4_lan_start_ip", ipStartAddress);
            request.AddParameter("c4_lan_finish_ip", ipAddressEndRange);
            request.AddParameter("c4_wan_start_ip", "0.0.0.0");
            request.AddParameter("c4_wan_finish_ip", "0.0.0.0");
            request.AddParameter("h_ruleSelect", "");
            request.AddParameter("fw_ip_version", 4);
            request.AddParameter("edit", 0);
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", $"{productCode}_firewall_rules-out.html");
            request.AddParameter("next_file", $"{productCode}_firewall_rules.html");

            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            return true;
         
        }
        /// <summary>
        /// Loads the LAN IP setup page, logging in again once on 401, and returns an empty list if
        /// another admin holds the session. It always records the IPv6 flag and ULA prefix from the
        /// HTML, whatever the status. On 200 it captures sessionKey from the `var sessionId =` line
        /// and parses reservations from the staticIPList line, returning at the first such line; a
        /// sessionId line appearing after it is not read.
        /// </summary>
        private List<Models.RouterModels.DeviceDetails> AddressReservationList()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_lan_ip_setup.html");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/Now_TV_lanaddmac.{productSuffixCode}");
            var response = Client.Execute(request);   
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                response = Login($"/{productCode}_lan_ip_setup.html");
            }
            if (response.Content.Contains("Another administrator is logged in"))
                return new List<Models.RouterModels.DeviceDetails>();
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(response.Content);
            var v6Status = from input in doc.DocumentNode
                .Descendants("input") where input.GetAttributeValue("name", "") == "lansideIPV6" select input.Attributes["value"].Value;
            var v6 = v6Status.FirstOrDefault();
            // Anything other than "1", including a missing input, counts as disabled.
            IsV6Enabled = v6 == "1" ? true : false;

            IEnumerable<string>sessionId = from input in doc.DocumentNode
                .Descendants("input") where input.GetAttributeValue("name", "") == "i_ipv6UlaPrefix" select input.Attributes["value"].Value;
            _ulaPrefix = sessionId.FirstOrDefault();

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var dictionary = new List<Models.RouterModels.DeviceDetails>();
                using (System.IO.StringReader reader = new System.IO.StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var sessionId ="))
                        {
                            sessionKey = line.Split(new[] { '\'' })[1];                            
                        }
                        if (line.Contains("var staticIPList"))
                        {
                            string content = line.Split(new[] { '\'' })[1];
                            content = content.Replace("\\n", "");
                            content = content.Replace("\\", "");
                            foreach (var client in content.Split(new string[] { "<lf>" }, StringSplitOptions.None))
                            {
                                if (string.IsNullOrEmpty(client))
                                    break;
                                string[] connectedDevice = client.Split(new[] { "<br>" }, StringSplitOptions.None);
                                Models.RouterModels.DeviceDetails device = new Models.RouterModels.DeviceDetails
                                {
                                    MacAddress = connectedDevice[0].Trim(),
                                    DeviceIpAddress = connectedDevice[1].Trim(),
                                    DeviceName = connectedDevice[2].Trim(),
                                };
                                dictionary.Add(device);
                            }
                            return dictionary;
                        }
                    }
                    return dictionary;
                }
            }
            else
                return new List<Models.RouterModels.DeviceDetails>();
        }
        /// <summary>
        /// Fetches the add-MAC page only to read the hidden sessionKey input into the field. It
        /// returns false on another admin session (with no re-login) or a non-200 reply after
        /// logout and login on 401. It returns true even when the input is absent, leaving
        /// sessionKey null.
        /// </summary>
        private bool AddressReservationPage()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_lan_ip_setup_addmac.html");
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.Content.Contains("Another administrator is logged in"))
                return false;
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Logout();
                response = Login($"/{productCode}_lan_ip_setup_addmac.html");
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(response.Content);
            IEnumerable<string> sessionId = from input in doc.DocumentNode
                .Descendants("input") where input.GetAttributeValue("name", "") == "sessionKey" select input.Attributes["value"].Value;
            sessionKey = sessionId.FirstOrDefault();
            return true;
        }
        /// <summary>
        /// Refreshes LAN state, then loads the add-MAC page for a session key and posts the
        /// reservation: IP octets, formatted MAC and name. The device's DeviceIpAddress must be a
        /// four-part dotted address. The post's status is not checked. The result is that of
        /// fetching the add-MAC page again, which also refreshes sessionKey, so true means that
        /// page loaded.
        /// </summary>
        private bool AddressReservationAdd(Models.RouterModels.DeviceDetails addReservation)
        {
            AddressReservationList();
            if (!AddressReservationPage())
                return false;

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_lanaddmac.{productSuffixCode}", RestSharp.Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/Now_TV_lan_ip_setup_addmac.html");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Origin", $"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Host", $"{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", "1");

            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddHeader("Authorization", Token);

            var ipAddressArray = addReservation.DeviceIpAddress.Split(new char[] { '.' });
            request.AddParameter("new_lan_ip_addr1", ipAddressArray[0]);
            request.AddParameter("new_lan_ip_addr2", ipAddressArray[1]);
            request.AddParameter("new_lan_ip_addr3", ipAddressArray[2]);
            request.AddParameter("new_lan_ip_addr4", ipAddressArray[3]);
            // This value is sent exactly as written, braces included.
            request.AddParameter("new_lan_ip_num", "{new_mac_num}");
            request.AddParameter("new_lan_mac", Models.Helpers.Common.MacAddressFormat(addReservation.MacAddress));
            request.AddParameter("new_lan_devname", addReservation.DeviceName);

            request.AddParameter("mac", "addnewmac");
            request.AddParameter("static_ip", addReservation.DeviceIpAddress);
            request.AddParameter("action", "add");
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", $"{productCode}_lan_ip_setup_addmac.html");
            request.AddParameter("next_file", $"{productCode}_lan_ip_setup.html");
            request.AddParameter("sessionKey", sessionKey);

            var response = Client.Execute(request);
            var status = response.StatusCode;

            return AddressReservationPage();
        }
        /// <summary>
        /// Posts removal of the given index with whatever sessionKey is current, so callers refresh
        /// it first, as AddressReservationRemoveAll does. Returns true whatever the reply.
        /// </summary>
        private bool AddressReservationRemoveIndex(int index)
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_lanaddmac.{productSuffixCode}", RestSharp.Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);

            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("index", index);
            request.AddParameter("mac", "");
            request.AddParameter("action", "remove");
            request.AddParameter("todo", "");

            request.AddParameter("this_file", $"{productCode}_lan_ip_setup.html");
            request.AddParameter("next_file", $"{productCode}_lan_ip_setup.html");
            var response = Client.Execute(request);
            var status = response.StatusCode;

            return true;
        }

       
        public bool ScheduleCreate(Models.RouterModels.Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        /// <summary>
        /// Sends each day twice. The visible checkbox field appears only for selected days, while
        /// the hidden h_ field is always sent as "enable" or "disable". For Monday and Wednesday
        /// 21:30–07:00, that gives checkboxNameMon and checkboxNameWed, start 21:30 and end 7:00,
        /// h_ fields enabled for those two days and disabled for the other five. The result is
        /// false on a non-200 reply or "Session expired" text.
        /// </summary>
        private bool DoScheduleCreate(Models.RouterModels.Schedule schedule)
        {
            // below called to retrieve current sessionKey - required for this request to complete
            SchedulesGet();

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_schedule.cmd", RestSharp.Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);

            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Sunday))
                request.AddParameter("checkboxNameSun", "checkboxNameSun");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Monday))
                request.AddParameter("checkboxNameMon", "checkboxNameMon");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Tuesday))
                request.AddParameter("checkboxNameTue", "checkboxNameTue");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Wednesday))
                request.AddParameter("checkboxNameWed", "checkboxNameWed");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Thursday))
                request.AddParameter("checkboxNameThu", "checkboxNameThu");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Friday))
                request.AddParameter("checkboxNameFri", "checkboxNameFri");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Saturday))
                request.AddParameter("checkboxNameSat", "checkboxNameSat");

            // TimeSpan.Hours and Minutes are components, so a span of a day or more loses its
            // whole days. 24:00 would be sent as hour 0.
            request.AddParameter("cfSchedule_StartHour", schedule.StartTime.Hours);
            request.AddParameter("cfSchedule_StartMinute", schedule.StartTime.Minutes);
            request.AddParameter("cfSchedule_EndHour", schedule.EndTime.Hours);
            request.AddParameter("cfSchedule_EndMinute", schedule.EndTime.Minutes);
            request.AddParameter("h_checkboxNameAll", "disable");

            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Sunday))
                request.AddParameter("h_checkboxNameSun", "enable");
            else
                request.AddParameter("h_checkboxNameSun", "disable");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Monday))
                request.AddParameter("h_checkboxNameMon", "enable");
            else
                request.AddParameter("h_checkboxNameMon", "disable");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Tuesday))
                request.AddParameter("h_checkboxNameTue", "enable");
            else
                request.AddParameter("h_checkboxNameTue", "disable");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Wednesday))
                request.AddParameter("h_checkboxNameWed", "enable");
            else
                request.AddParameter("h_checkboxNameWed", "disable");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Thursday))
                request.AddParameter("h_checkboxNameThu", "enable");
            else
                request.AddParameter("h_checkboxNameThu", "disable");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Friday))
                request.AddParameter("h_checkboxNameFri", "enable");
            else
                request.AddParameter("h_checkboxNameFri", "disable");
            if (schedule.Days.HasFlag(Models.RouterModels.DaysOfWeek.Saturday))
                request.AddParameter("h_checkboxNameSat", "enable");
            else
                request.AddParameter("h_checkboxNameSat", "disable");

            request.AddParameter("h_checkboxNamehours", "disable");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", $"{productCode}_schedule.html");
            request.AddParameter("next_file", $"{productCode}_schedule.html");
            request.AddParameter("TimeZoneName", "");
            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            if (response.Content.Contains("Session expired"))
                return false;
            return true;
        }

        /// <summary>
        /// Reads the router's single schedule from hidden inputs, first capturing sessionKey, which
        /// DoScheduleCreate relies on. Days are set only where the hidden field says "enable". Any
        /// missing time input makes int.Parse throw, and the catch then returns an empty list. A
        /// 401 leads to one re-login; another admin session or a non-200 reply gives an empty list.
        /// </summary>
        public List<Models.RouterModels.Schedule> SchedulesGet()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_schedule.html");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/{productCode}_schedule.cmd");
            var response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                response = Login($"/{productCode}_schedule.html");
            }
            if (response.Content.Contains("Another administrator is logged in"))
                return new List<Models.RouterModels.Schedule>();
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var schedules = new List<Models.RouterModels.Schedule>();
                    var doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(response.Content);
                    IEnumerable<string> sessionId = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "sessionKey" select input.Attributes["value"].Value;
                    sessionKey = sessionId.FirstOrDefault();

                    var startHour = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "cfSchedule_StartHour" select input.Attributes["value"].Value;
                    var hourStart = startHour.FirstOrDefault();
                    var startMinute = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "cfSchedule_StartMinute" select input.Attributes["value"].Value;
                    var minuteStart = startMinute.FirstOrDefault();
                    var endHour = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "cfSchedule_EndHour" select input.Attributes["value"].Value;
                    var hourEnd = endHour.FirstOrDefault();
                    var endMinute = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "cfSchedule_EndMinute" select input.Attributes["value"].Value;
                    var minuteEnd = endMinute.FirstOrDefault();

                    Models.RouterModels.DaysOfWeek day = Models.RouterModels.DaysOfWeek.None;

                    var allDays = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameAll" select input.Attributes["value"].Value;
                    var allDaysValue = allDays.FirstOrDefault();

                    var sundayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameSun" select input.Attributes["value"].Value;
                    var sundayDay = sundayValue.FirstOrDefault();

                    if (sundayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Sunday;

                    var mondayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameMon" select input.Attributes["value"].Value;
                    var mondayDay = mondayValue.FirstOrDefault();
                    if (mondayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Monday;
                    var tuesdayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameTue" select input.Attributes["value"].Value;
                    var tuesdayDay = tuesdayValue.FirstOrDefault();
                    if (tuesdayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Tuesday;
                    var wensdayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameWed" select input.Attributes["value"].Value;
                    var wednesdayDay = wensdayValue.FirstOrDefault();
                    if (wednesdayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Wednesday;
                    var thursdayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameThu" select input.Attributes["value"].Value;
                    var thursdayDay = thursdayValue.FirstOrDefault();
                    if (thursdayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Thursday;
                    var fridayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameFri" select input.Attributes["value"].Value;
                    var fridayDay = fridayValue.FirstOrDefault();
                    if (fridayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Friday;
                    var saturdayValue = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "h_checkboxNameSat" select input.Attributes["value"].Value;
                    var saturdayDay = saturdayValue.FirstOrDefault();
                    if (saturdayDay == "enable")
                        day |= Models.RouterModels.DaysOfWeek.Saturday;


                    Models.RouterModels.Schedule schedule = new Models.RouterModels.Schedule();
                    schedule.Id = 0;
                    schedule.Name = "Weekly Schedule";
                    schedule.Enabled = true;
                    schedule.ScheduleType = Models.RouterModels.ScheduleType.Router;
                    // For example, the inputs "21", "30", "7" and "0" give a start of 21:30 and an
                    // end of 07:00.
                    schedule.StartTime = new TimeSpan(int.Parse(hourStart), int.Parse(minuteStart), 0);
                    schedule.EndTime = new TimeSpan(int.Parse(hourEnd), int.Parse(minuteEnd), 0);

                    schedule.Days = day;
                    schedules.Add(schedule);
                    return schedules;
                }
                catch (Exception)
                {
                    return new List<Models.RouterModels.Schedule>();
                }
            }
            else
                return new List<Models.RouterModels.Schedule>();
        }

        public bool ScheduleDelete(Models.RouterModels.Schedule schedule)
        {

            return true;
        }

        /// <summary>
        /// Sends the same form as creation. With MaxSchedules set to 1, there is only the one
        /// router schedule to write.
        /// </summary>
        public bool ScheduleUpdate(Models.RouterModels.Schedule schedule)
        {
            return DoScheduleCreate(schedule); 
        }

        /// <summary>
        /// Attaches the one schedule read from the router, or null if none was read, to every
        /// reserved device.
        /// </summary>
        public List<Models.RouterModels.DeviceDetails> SchedulesPerDeviceGet()
        {
            var schedule = SchedulesGet().FirstOrDefault();
            var devices = AddressReservationList();
            for(int i =0; i < devices.Count; i++)
            {
                devices[i].ScheduleAssigned = schedule;
            }
            return devices;
        }
        public bool SchedulesPerDeviceSet(List<Models.RouterModels.DeviceDetails> devices, Models.RouterModels.Schedule schedule)
        {
            return false;
        }
        public bool ScheduleDeviceEnable(Models.RouterModels.Schedule schedule, Models.RouterModels.DeviceDetails device, bool enable)
        {
            return false;
        }
        public bool ScheduleEnable(Models.RouterModels.Schedule schedule, bool enable)
        {
            return false;
        }

        public List<Models.RouterModels.UrlService> GetKnownServiceBlacklist()
        {
            throw new NotSupportedException();
        }
        public bool SetKnownServiceBlacklist(bool addService, Models.RouterModels.UrlServiceName service)
        {
            throw new NotSupportedException();
        }
        public List<string> GetServiceBlacklist()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_block_sites.html");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/{productCode}_block_sites.html");
            var response = Client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                response = Login($"/{productCode}_block_sites.html");
            }
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return new List<string>();
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var schedules = new List<string>();
                    var doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(response.Content);
                    IEnumerable<string> sessionId = from input in doc.DocumentNode.Descendants("input") where input.GetAttributeValue("name", "") == "sessionKey" select input.Attributes["value"].Value;
                    sessionKey = sessionId.FirstOrDefault();

                    var sites = from input in doc.DocumentNode.Descendants("textarea") where input.GetAttributeValue("name", "") == "url_setting" select input.InnerText;
                    var siteList = sites.FirstOrDefault();
                    // A missing textarea makes siteList null, so Split throws and the catch
                    // returns an empty list.
                    foreach(var site in siteList.Split(new string[] { "<br>" },StringSplitOptions.None))
                    {
                        if (site.Length > 1)
                            if(!site.Contains("0.0.0.0"))
                            schedules.Add(site);
                    }
                    return schedules;
                }
                catch (Exception)
                {
                    return new List<string>();
                }
            }
            else
                return new List<string>();
        }
        /// <summary>
        /// Fetches the block-sites page for a fresh sessionKey, then posts clear_list with every
        /// list field empty. Returns false on a non-200 reply or "Session expired" text.
        /// </summary>
        private bool ClearBlacklist()
        {

            GetServiceBlacklist();

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_blocksite.{productSuffixCode}", RestSharp.Method.POST);

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);

            request.AddParameter("skeyword", "1");
            request.AddParameter("cfKeyWord_Domain", "");
            request.AddParameter("h_skeyword", "");
            request.AddParameter("h_KeyWordList", "");
            request.AddParameter("h_KeyWordListRemove", "");
            request.AddParameter("h_ruleSelect", "0");
            request.AddParameter("h_trustipenable", "disable");
            request.AddParameter("c4_Trusted_IPAddress", "");
            request.AddParameter("todo", "clear_list");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo_urlAddaction", "");
            request.AddParameter("todo_urlRemoveaction", "");
            request.AddParameter("url_setting", "");
            request.AddParameter("this_file", $"{productCode}_block_sites.html");
            request.AddParameter("next_file", $"{productCode}_block_sites.html");

            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            if (response.Content.Contains("Session expired"))
                return false;

            return true;
        }
        /// <summary>
        /// Clears the list first, ignoring that result, then fetches the page again so the save
        /// carries a key read after the clear. Entries are joined with '^', so ["a.com", "b.net"]
        /// is sent as "a.com^b.net" and an empty list as an empty string. Returns false on a
        /// non-200 reply or "Session expired" text.
        /// </summary>
        public bool SetServiceBlacklist(List<string> blackList)
        {
            ClearBlacklist();
            GetServiceBlacklist();

            RestSharp.RestRequest request = new RestSharp.RestRequest($"/{productCode}_blocksite.{productSuffixCode}", RestSharp.Method.POST);

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);

            request.AddParameter("skeyword", "1");
            request.AddParameter("cfKeyWord_Domain", "");
            request.AddParameter("ruleSelect", "");
            request.AddParameter("h_skeyword", "1");
            request.AddParameter("h_KeyWordList", string.Join("^", blackList));
            request.AddParameter("h_KeyWordListRemove", "");
            request.AddParameter("h_ruleSelect", "");
            request.AddParameter("h_trustipenable", "disable");
            request.AddParameter("c4_Trusted_IPAddress", "0.0.0.0");
            request.AddParameter("todo", "save");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo_urlAddaction", "set_url");
            request.AddParameter("todo_urlRemoveaction", "");
            request.AddParameter("url_setting", "1<br>0<br>0.0.0.0<br>");
            request.AddParameter("this_file", $"{productCode}_block_sites.html");
            request.AddParameter("next_file", $"{productCode}_block_sites.html");

            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;
            if (response.Content.Contains("Session expired"))
                return false;
            return true;
        }


        /// <summary>
        /// The members from here down throw NotSupportedException instead of returning a default,
        /// except the list form of Restrict, which does nothing, and DeviceRemove, which returns
        /// false.
        /// </summary>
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

        public void Restrict(Models.RouterModels.DeviceDetails blockDevice, Models.RouterModels.RestrictMode restrictMode)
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

        public bool PrioritizationDevice(Models.RouterModels.DeviceDetails device, string prioritization, Models.RouterModels.Prioritization priority)
        {
            throw new NotSupportedException();
        }

        public bool IsScheduleActive(Models.RouterModels.DeviceDetails device)
        {
            throw new NotSupportedException();
        }

        public void Restrict(List<Models.RouterModels.DeviceDetails> blockDevice, Models.RouterModels.RestrictMode restrictMode)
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

        public List<Models.RouterModels.InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotSupportedException();
        }

        public bool DeviceRemove(List<Models.RouterModels.DeviceDetails> devices)
        {
            return false;
        }
    }
}
