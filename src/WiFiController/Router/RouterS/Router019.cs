using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using RestSharp;
using Common = WiFiController.Models.Helpers.Common;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;

namespace WiFiController.Router.RouterS
{
    public class Router019 : IControllerInterface
    {
        /// <summary>
        /// Set by AddressReservationList to true only when the LAN setup page's lansideIPV6 input
        /// has the value "1". The reboot path reads it to decide whether to post the LAN IPv6
        /// disable form first.
        /// </summary>
        private bool IsV6Enabled; //used to check v6 is enabled while rebooting
        /// <summary>
        /// Private and only set by its initializer, so both reboot stages always refresh the
        /// reservation list and then check IsV6Enabled.
        /// </summary>
        private bool DisableIpV6 = true;
        public AppData AppData { get; set; }
        /// <summary>
        /// "Basic " followed by base64 of username:password, set by DoLogin and Login(route) and
        /// sent as the Authorization header on every request in this class.
        /// </summary>
        public string Token { get; set; }
        public RestClient Client { get; set; }

        private List<DeviceDetails> TrustedWifiStations { get; set; }
        private List<DeviceDetails> AvailableWifiStations { get; set; }
        /// <summary>
        /// Init creates it empty, and RouterVersionInfo appends one entry per cabled or wireless
        /// device in the status page's attach_dev list; nothing in this class removes entries.
        /// </summary>
        private List<DeviceDetails> DevicesWiredType { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// The field is set three ways: from the sessionId variable on the LAN IP setup page, and
        /// from the hidden sessionKey input on the schedule and block-sites pages. Whichever of
        /// those reads ran last decides the value that IPV6onLANsideDisable, DoScheduleCreate,
        /// ClearBlacklist and SetServiceBlacklist post. AddressReservationPage and RebootDevice2
        /// use their own local keys instead.
        /// </summary>
        private string sessionKey { get; set; } //found when enumerating reservations for use in removing index

        private int AddressReservationStartRange { get; } = 150;
        private int AddressReservationEndRange { get; } = 199;

        /// <summary>
        /// Prefix for every page path, as in "/" + productCode + "_attached_devices.html".
        /// productSuffixCode supplies the extension of some form-post targets, such as
        /// "_lanaddmac." + productSuffixCode.
        /// </summary>
        private string productCode {get; set; } = "sky";
        private string productSuffixCode {get; set; } = "sky";
        
        /// <summary>
        /// Read from the i_ipv6UlaPrefix input on the LAN IP setup page and posted back unchanged
        /// by IPV6onLANsideDisable. It is null until AddressReservationList has parsed that page.
        /// </summary>
        private string _ulaPrefix { get; set; }


        /// <summary>
        /// Construction writes capability flags into the shared AppData.RouterDetails and creates
        /// the HTTP client, so RouterDetails.IpAddress must already be set.
        /// </summary>
        public Router019(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// The flags tell the rest of the app how to drive this router: blocking by firewall rules,
        /// no per-device blocking, one daily router schedule at hour granularity, and up to 1024
        /// blacklist entries. The client's base address is fixed here from the IP, so a later IP
        /// change needs a new instance.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.FirewallRules;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = false;
            AppData.RouterDetails.IsRouterRestrictionAvailable = true;
            AppData.RouterDetails.IsBlockAppsAvailable = true;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.MaxSchedules = 1;
            AppData.RouterDetails.MaxBlacklistUrls = 1024;

            Client = new RestClient("http://"+ AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
            TrustedWifiStations = new List<DeviceDetails>();
            AvailableWifiStations = new List<DeviceDetails>();
            DevicesWiredType = new List<DeviceDetails>();
        }

#region Router Common Functions

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// The username is fixed to "admin" and the user is always asked for the password.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            return InitialLoginResult.RequirePassword;
        }

        /// <summary>
        /// Any failed login, including another administrator holding the session, is reported as
        /// ConnectionFailure.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            return new LoginResult() { LoginResultStatus = LoginResultStatus.ConnectionFailure };
        }

        /// <summary>
        /// Probes the wireless settings page with the new token and retries once on a non-OK
        /// status. It returns false if the second try is also non-OK or the page says another
        /// administrator is logged in. Token is stored even when the login fails.
        /// </summary>
        private bool DoLogin()
        {
            var usernamePassword = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            // Example: username "admin" and password "pw" give "admin:pw", which encodes to
            // "YWRtaW46cHc=", so the header becomes "Basic YWRtaW46cHc=".
            usernamePassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(usernamePassword));
            Token = "Basic " + usernamePassword;
            var request = new RestRequest("/"+productCode+"_wireless_settings.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            if (response.Content.Contains("Another administrator is logged in "))
                return false;

            return true;
        }

        /// <summary>
        /// Rebuilds the token and repeats a single GET of the given route. Callers swap their
        /// failed response for the returned one and then apply their usual status and content
        /// checks; this method makes no check and no retry of its own.
        /// </summary>
        public IRestResponse Login(string route)
        {
            var usernamePassword = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            usernamePassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(usernamePassword));
            Token = "Basic " + usernamePassword;
            var request = new RestRequest(route, Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response =  Client.Execute(request);
            return response;
        }


        /// <summary>
        /// Sends browser-like headers with the logout request and ignores the reply.
        /// ConnectedDevices calls it between login attempts when the router keeps answering 401.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/"+productCode+"_logout.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Get Router formatted device name. Strips double quotes and other characters that are not typically accepted by routers, replaces spaces with -
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        public void SyncLaunch()
        {
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
        }

        public void SyncSetupWizardComplete()
        {
            //Sync with router the first time
            ScanForNewDevices();
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();            
        }

        /// <summary>
        /// Refreshes Model, FwVersion and the wired or wireless device list before re-reading the
        /// firewall block state.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo(); //Model FwVersion
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
        }

        /// <summary>
        /// Scan for any new devices found, incrementally add and save to AppData
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ScanForNewDevices()
        {
            // Merges devices seen as connected and then the address reservations into AppData's
            // known devices. The result joins the new entries from both passes.
            List<DeviceDetails> connected = ConnectedDevices();
            List<DeviceDetails> newDevices = AppData.AllKnownDevicesAddAnyNewDevices(connected, true);
            newDevices.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(AddressReservationList(), true));
            return newDevices;
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        #endregion
        #region Router Device Actions
        /// <summary>
        /// Spaces become hyphens first, then each listed character is removed. Example: "Kid's Tab
        /// (1)" becomes "Kid's-Tab-(1)", then "Kids-Tab-(1)" once the apostrophe is removed, then
        /// "Kids-Tab-1" once the parentheses are removed. Characters not in the list, such as
        /// underscore and hyphen, pass through.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            //Hardware only types only 0-9 a-z A-Z - in it's name. Remove other characters that could cause the router to be unable to identify a device
            var items = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            // Aggregate feeds each character's Replace result into the next, starting from the
            // hyphenated name.
            return items.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Makes up to three attempts. A 401 is answered with an immediate re-login GET whose
        /// response replaces the first. An OK page is parsed and returned at once, even if no
        /// devices are found. A response still at 401 triggers a logout and another login before
        /// the next attempt. After three failed attempts the result is an empty list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var connectedDevices = new List<DeviceDetails>();
            for(int retry=0; retry<3; retry++){
            var request = new RestRequest("/"+productCode+"_attached_devices.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
            
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_attached_devices.html");

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The value sits between the first and second single quote. Literal
                        // backslash-n pairs are removed before lone backslashes, so no stray "n"
                        // is left behind. Entries are split on "<lf>" and fields on "<br>". Field
                        // 0 is the MAC, 1 the name, 2 the IPv4 address and 4 the IPv6 address;
                        // field 3 is not read.
                        if (line.Contains("attach_dev = "))
                        {
                            var devices = line.Split(new[] { '\'' })[1];
                            devices = devices.Replace("\\n", "");
                            devices = devices.Replace("\\", "");
                            foreach (var device in devices.Split(new string[]{"<lf>"}, StringSplitOptions.None))
                            {
                                var wifidevice = device.Split(new string[]{"<br>"}, StringSplitOptions.None);
                                // Entries with fewer than five fields are skipped. This covers the
                                // empty piece after a trailing "<lf>":
                                // "m<br>n<br>ip<br>x<br>v6<lf>" yields one device.
                                if (wifidevice.Length < 5)
                                    continue;
                                var deviceDetails = new DeviceDetails
                                {
                                    MacAddress = wifidevice[0].Trim(),
                                    DeviceName = wifidevice[1].Trim(),
                                    DeviceIpAddress = wifidevice[2].Trim(),
                                    DeviceIpV6Address = wifidevice[4].Trim(),
                                    Connected = true
                                };
                                connectedDevices.Add(deviceDetails);
                            } 
                            // Only the first attach_dev line is parsed.
                            break;                    
                        }
                    }
                }
                return connectedDevices;
            }
            
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Logout();
                    // The login response is not parsed. The loop's next iteration issues a fresh
                    // GET.
                    response = Login("/"+productCode+"_attached_devices.html");
                }
            }
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Both status calls report Online without sending any request.
        /// </summary>
        public WiFiController.Models.RouterDetection.RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public WiFiController.Models.RouterDetection.RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private WiFiController.Models.RouterDetection.RouterStatus GetOnlineStatus()
        {
            return WiFiController.Models.RouterDetection.RouterStatus.Online;
        }

        /// <summary>
        /// Makes up to three attempts. An another-administrator message or a 401 is answered with a
        /// re-login GET, and the first OK page is parsed and ends the loop. If no attempt gets an
        /// OK page, the method returns without changing anything.
        /// </summary>
        public void RouterVersionInfo()
        {
            for(int retry=0; retry<3; retry++){
            var request = new RestRequest("/"+productCode+"_router_status.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_wan_setup.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            var response = Client.Execute(request);
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                response = Login("/"+productCode+"_router_status.html");
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_router_status.html");
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Model and firmware values sit on the line after their label span, so the
                        // reader advances one extra line to fetch them.
                        if (line.Contains(">Model</span>"))
                        {
                            AppData.RouterDetails.Model = reader.ReadLine().Trim();
                        }
                        else if (line.Contains(">Firmware Version</span>"))
                        {
                            AppData.RouterDetails.FwVersion = reader.ReadLine().Trim();
                        }
                        else if (line.Contains(">Modem Status</span>"))
                        {
                            var got = reader.ReadLine(); //Wireless: Up, Broadband: Up
                        }
                        else if (line.Contains("var sky_WirelessAllSSIDs"))
                        {
                            var broadcast = line.Split(new[] { '\'' })[1];
                        }
                        else if (line.Contains("attach_dev="))
                        {
                            var attach_devices = line.Split(new[] { '\'' })[1];
                            attach_devices = attach_devices.Replace("\\n", "");
                            attach_devices = attach_devices.Replace("\\", "");
                            foreach (var attach_device in attach_devices.Split(new string[]{"<lf>"}, StringSplitOptions.None))
                            {
                                var wireddevice = attach_device.Split(new string[]{","}, StringSplitOptions.None);
                                if (wireddevice.Length < 3)
                                    continue;
                                var wireType = WireType.Wireless;
                                if (wireddevice[2] == "Cabled")
                                    wireType = WireType.Wired;

                                var deviceDetails = new DeviceDetails
                                {
                                    DeviceName = wireddevice[0].Trim(),
                                    MacAddress = wireddevice[1].Trim(),
                                    WireType = wireType
                                };
                                DevicesWiredType.Add(deviceDetails);
                            }
                        }
                    }
                }

                break;
            }
            }
        }
#endregion

#region Wireless Network

        /// <summary>
        /// Starts from an enabled network named "Primary 2.4GHz" and makes up to three attempts. On
        /// an another-administrator page it logs in again and moves to the next attempt. On OK it
        /// reads the passphrase, SSID and hide flag and returns. On a non-OK status it logs in
        /// again and retries. If every attempt fails, the defaults are returned without SSID or
        /// passphrase.
        /// </summary>
        private WirelessNetwork GetWirelessNetworkPrimary()
        {
            var wirelessNetwork = new WirelessNetwork {WirelessNetworkType = WirelessNetworkType.Primary, Enabled = true, Name = "Primary 2.4GHz"};

            for(int retry=0; retry<3; retry++){
            var request = new RestRequest("/"+productCode+"_wireless_settings.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);


            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                response = Login("/"+productCode+"_wireless_settings.html");
                else{
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var wpaPskKey = "))
                        {
                            var wpaPsk = line.Split('\'');
                            wirelessNetwork.Passphrase = wpaPsk[1];
                        }
                        else if (line.Contains("var sky_ssid"))
                        {
                            var ssid = line.Split('\'');
                            wirelessNetwork.Ssid = ssid[1];
                        }
                        else if (line.Contains("sky_wlHide"))
                        {
                            var broadcast = line.Split('\'');
                            // A hide value of "1" means the SSID is not broadcast; any other value
                            // counts as broadcast.
                            wirelessNetwork.SsidBroadcast = broadcast[1] != "1";
                        }
                    }
                }
                    return wirelessNetwork;
            }
            else
            {
                response = Login("/"+productCode+"_wireless_settings.html");
            }
            }
            }
            
            return wirelessNetwork;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            // Only the primary network is reported.
            var wirelessNetworks = new List<WirelessNetwork> { GetWirelessNetworkPrimary() };
            return wirelessNetworks;
        } 

#endregion

#region Device Restrictions

        /// <summary>
        /// The restriction is router-wide: the firewall state is read once and stamped on every
        /// reservation. Blocked is true only in Block mode, so a scheduled restriction leaves
        /// Blocked false with RestrictMode set to Schedule.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var restrictedDevices = new List<DeviceDetails>();
            AppData.RouterDetails.RouterRestriction = FirewallRestriction();
            var devices = GetAddressReservation();
            for (var i = 0; i < devices.Count; i++)
            {
                devices[i].Blocked = AppData.RouterDetails.RouterRestriction == RestrictMode.Block;
                devices[i].RestrictMode = AppData.RouterDetails.RouterRestriction;
            }
            return devices;
        }

        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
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
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Sky Admin Settings password and press Return\nYou have changed the default password from 'nowtv'. If you've forgotten it, see Reset Router to Factory Defaults.\nNOTE: This is NOT the Wifi Password!\n";
        }
#endregion

        /// <summary>
        /// RebootDevice swallows exceptions from the second stage and discards its result, so this
        /// returns true whenever the first stage finishes.
        /// </summary>
        public bool Reboot()
        {
            return RebootDevice();
        }

        public List<DeviceDetails> GetAddressReservation()
        {
            return AddressReservationList();
        }

        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        private void DisableDhcpV6()
        {
        }

        private bool IPV6onLANsideDisable ()
        {
            var request = new RestRequest("/"+productCode+"_lan_ipv6_setup."+productSuffixCode, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_lan_ip_setup.html");
            request.AddParameter("action", "savapply");
            request.AddParameter("this_file", productCode+"_lan_ip_setup.html");
            request.AddParameter("next_file", productCode+"_lan_ip_setup.html");
            request.AddParameter("enblRadvd", 0);
            request.AddParameter("enblDhcp6s", 0);
            request.AddParameter("enblMldQuerier",0);
            request.AddParameter("lanIntfAddr6","");
            request.AddParameter("enblRadvdUla", 1);
            request.AddParameter("ipv6UlaRandom", 1);
            request.AddParameter("ipv6UlaPrefix", _ulaPrefix);
            request.AddParameter("ipv6UlaPlt", -1);
            request.AddParameter("ipv6UlaVlt", -1);
            request.AddParameter("lansideIPV6", 0);
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo","reboot");
            var response = Client.Execute(request);
            return response.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// Removes indexes from the current count down to 1. With three reservations it sends 3,
        /// then 2, then 1, so earlier removals never shift the index of a later one. A failed
        /// removal marks the result false but the loop continues.
        /// </summary>
        public bool AddressReservationRemoveAll()
        {
            var devices = AddressReservationList();
            var ok = true;
            for(var i=devices.Count;i>0;i--)
            {
                if (AddressReservationRemoveIndex(i) == false)
                {
                    ok = false;
                }
            }
            return ok;
        }

        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            var ok = true;
            var reservationIp = this.AddressReservationStartRange;
            foreach(var device in deviceDetails)
            {
                device.DeviceIpAddress = "192.168.0."+reservationIp;
                if (AddressReservationAdd(device) == false)
                {
                    ok = false;
                }
                reservationIp++;
            }
            return ok;
        }

        /// <summary>
        /// Reboot Router
        /// </summary>
        /// <returns></returns>
        private bool RebootDevice()
        {
            if (this.DisableIpV6 == true)
            {
                // The list is not used; the call is for its side effects. It sets IsV6Enabled,
                // sessionKey and _ulaPrefix, which the next check and IPV6onLANsideDisable depend
                // on.
                var devices = GetAddressReservation();
                if (this.IsV6Enabled == true)
                {
                    this.IPV6onLANsideDisable();
                }
            }

            var request = new RestRequest("/"+productCode+"_rebootinfo.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);

            try
            {
                RebootDevice2(); //ignore any response, as we may get a bad response if the device is already being shut down
            }
            catch (Exception) { }
            return true;
        }

        /// <summary>
        /// Reboot Router
        /// </summary>
        /// <returns></returns>
        private bool RebootDevice2()
        {
            if (this.DisableIpV6 == true)
            {
                var devices = GetAddressReservation();
                if (this.IsV6Enabled == true)
                {
                    this.IPV6onLANsideDisable();
                }
            }

            var request = new RestRequest("/"+productCode+"_rebootCPE.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
            if (response.Content.Contains("Another administrator is logged in"))
                return false;
            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            var sessionKeyIdentified = "";
            
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(".cgi?todo=reboot&sessionKey"))
                    {
                        var words = line.Split('=');
                        if(words.Count() != 3)
                        {
                            return false;
                        }
                        sessionKeyIdentified = words[2].Replace("\",", "").Trim();
                        break;
                    }

                }
            }
            if (string.IsNullOrEmpty(sessionKeyIdentified))
                return false;        
            
             if (!RebootDeviceSendCommand(sessionKeyIdentified))
                return false;

            return true;
        }

        /// <summary>
        /// Passes the key in the query string with the reboot page as Referer. The result is false
        /// on an another-administrator page or a non-OK status.
        /// </summary>
        private bool RebootDeviceSendCommand(string sessionKey)
        {
            var request = new RestRequest("/"+productCode+"_rebootCPE.cgi?todo=reboot&sessionKey=" + sessionKey, Method.GET);
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_rebootCPE.html");
            var response = Client.Execute(request);
            if (response.Content.Contains("Another administrator is logged in"))
                return false;
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            return true;
        }

#region Firewall/Outbound Rules

        /// <summary>
        /// Maps the firewall page to a mode. If the page shows the .150-.199 all-ports rule text
        /// and also contains "BLOCK by schedule" anywhere, the mode is Schedule. If the rule text
        /// is there without that phrase, the mode is Block. A missing rule, a non-OK status or
        /// another administrator all give Unrestrict.
        /// </summary>
        private RestrictMode FirewallRestriction()
        {
            var request = new RestRequest("/"+productCode+"_firewall_rules.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_firewall_rules.html");
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return RestrictMode.Unrestrict;
            if (response.StatusCode != HttpStatusCode.OK)
                return RestrictMode.Unrestrict;
            
            if(response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)") == false)
                return RestrictMode.Unrestrict;
           

            if (response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)"))
            {
                if (response.Content.Contains(@"BLOCK by schedule"))
                    return RestrictMode.Schedule;
                
                return RestrictMode.Block;
            }
            
            return RestrictMode.Unrestrict; //Don't know what state this would be
        }
        
        /// <summary>
        /// Get Block All state flag, also used during sync.
        /// </summary>
        /// <returns></returns>
        private bool IsOutboundRulesBlockAllApplied()
        {
            var request = new RestRequest("/"+productCode+"_firewall_rules.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_firewall_rules.html");
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return false;
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            
            if(response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)") == false)
                return false;
         
            return true;
        }

        /// <summary>
        /// Returns the quoted value from the first line containing "var sessionID", by stripping
        /// the prefix and the closing "';". For example, "var sessionID = '987';" gives "987". It
        /// returns an empty string on a 401 that survives re-login, an another-administrator page,
        /// or no such line. The match is case-sensitive, unlike the sessionId variable read from
        /// the LAN page.
        /// </summary>
        private string FirmwareOutboundRulesPage()
        {
            var request = new RestRequest("/"+productCode+"_firewall_rules-out.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_firewall_rules-out.html");
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return "";
            if (response.StatusCode != HttpStatusCode.OK)
                return "";
            using (var reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (@line.Contains("var sessionID"))
                    {
                        return line.Replace("var sessionID = '", "").Replace("';","").Trim();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Posts a delete for outbound rules using the session ID from the outbound rules page. The
        /// rule is chosen by selected_index_edit_delete 0, not by matching the address range. The
        /// result is true on an OK status.
        /// </summary>
        public bool FirewallRulesClearBlockedRange()
        {
            var sessionkey = FirmwareOutboundRulesPage();
            var request=new RestRequest("/"+productCode+"_firewall_rules.cmd",Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_firewall_rules.html");
            request.AddParameter("enable_ipv6_firewall", "on");
            request.AddParameter("out_sel", "Any(All)");
            request.AddParameter("ip_version", 4);
            request.AddParameter("out_enable_1", "i\"Any(All)\"");
            request.AddParameter("outboundRuleCnt", 1);
            request.AddParameter("enable_ipsec_firewall", "on");
            request.AddParameter("inboundRuleCnt", 0);
            request.AddParameter("h_ip_version", 4);
            request.AddParameter("fwall_action", "remove"); //flag to say we want to clear the rule
            request.AddParameter("h_in_sel", "");
            request.AddParameter("h_out_sel", "Any(All)");
            request.AddParameter("in_enable", "");
            request.AddParameter("out_enable", 1);
            request.AddParameter("in_fwrule_seq", "");
            request.AddParameter("out_fwrule_seq", "");
            request.AddParameter("in_fwrule_ipversion_seq", "");
            request.AddParameter("out_fwrule_ipversion_seq", "");
            request.AddParameter("new_position", "");
            request.AddParameter("ipv6firewallenable",1);
            request.AddParameter("ipsecfirewallenable",1);            
            request.AddParameter("selected_index_edit_delete",0);
            request.AddParameter("todo", "delete");
            request.AddParameter("sessionKey", sessionkey);
            request.AddParameter("this_file", productCode+"_firewall_rules.html");
            request.AddParameter("next_file", productCode+"_firewall_rules.html");
            var response=Client.Execute(request);          
            return response.StatusCode==HttpStatusCode.OK;
        }


        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            bool withSchedule = false;
            if(ipStartAddress.Contains("schedule"))
            {
                withSchedule = true;
                ipStartAddress = ipStartAddress.Replace("schedule", "");
            }
            
                
            var sessionKey = FirmwareOutboundRulesPage();
            //The only required fields are service_list, fw_action, fw_laniptype, lan_start_ip1, lan_start_ip2, lan_start_ip3, lan_start_ip4, lan_finish_ip1, lan_finish_ip2, lan_finish_ip3, lan_finish_ip4, fw_waniptype, fw_logging,fwall_action, h_fw_action, h_fw_laniptype, h_fw_waniptype, h_fw_logging, fw_direction, sessionKey, h_service_list, c4_lan_start_ip, c4_lan_finish_ip, c4_wan_start_ip, c4_wan_finish_ip, edit, todo, this_file and next_file.

            var startRangeIp = ipStartAddress.Split('.');
            var endRangeIp = ipAddressEndRange.Split('.');
            var request=new RestRequest("/"+productCode+"_firewall_rules.cmd",Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_firewall_rules-out.html");
            request.AddParameter("service_list", "Any(All)");
            // fw_action and its hidden twin h_fw_action are 1 for a schedule-bound rule and 0 for
            // a plain block.
            request.AddParameter("fw_action", withSchedule == true ? 1 : 0);
            request.AddParameter("fw_laniptype", "rangeip");
            request.AddParameter("lan_start_ip1", startRangeIp[0]);
            request.AddParameter("lan_start_ip2", startRangeIp[1]);
            request.AddParameter("lan_start_ip3", startRangeIp[2]);
            request.AddParameter("lan_start_ip4", startRangeIp[3]);
            request.AddParameter("lan_finish_ip1", endRangeIp[0]);
            request.AddParameter("lan_finish_ip2", endRangeIp[1]);
            request.AddParameter("lan_finish_ip3", endRangeIp[2]);
            request.AddParameter("lan_finish_ip4", endRangeIp[3]);
            request.AddParameter("fw_waniptype", "anyip");
            request.AddParameter("fw_logging", "0");
            request.AddParameter("fwall_action", "add");
            request.AddParameter("h_fw_action", withSchedule == true ? 1 : 0);
            request.AddParameter("h_fw_laniptype", "rangeip");
            request.AddParameter("h_fw_waniptype", "anyip");
            request.AddParameter("h_fw_logging", "0");
            request.AddParameter("fw_direction", "0");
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
            request.AddParameter("this_file", productCode+"_firewall_rules-out.html");
            request.AddParameter("next_file", productCode+"_firewall_rules.html");
            var response=Client.Execute(request);
            return response.StatusCode==HttpStatusCode.OK;


        }
#endregion

#region AddressReseverations
        /// <summary>
        /// Reads the LAN IP setup page and refreshes IsV6Enabled, _ulaPrefix and sessionKey as side
        /// effects. The IPv6 inputs are read before the status check, so a non-OK page leaves
        /// IsV6Enabled false. An another-administrator page returns an empty list before any of
        /// this state changes.
        /// </summary>
        private List<DeviceDetails> AddressReservationList()
        {
            var request = new RestRequest("/"+productCode+"_lan_ip_setup.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/sky_lanaddmac." + productSuffixCode);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_lan_ip_setup.html");
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return new List<DeviceDetails>();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var ipv6Enabled = //sky_ipv6_setup
                                doc.DocumentNode.Descendants("input")
                                .Where(input => input.GetAttributeValue("name", "") == "lansideIPV6")
                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();

            IsV6Enabled = ipv6Enabled == "1";

            var ulaPrefix = //sky_ipv6_setup
                                doc.DocumentNode.Descendants("input")
                                .Where(input => input.GetAttributeValue("name", "") == "i_ipv6UlaPrefix")
                                .Select(input => input.Attributes["value"].Value);

            _ulaPrefix = ulaPrefix.FirstOrDefault();
            
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var reservations = new List<DeviceDetails>();
                using (var reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The page must carry the sessionId line before the staticIPList line,
                        // since parsing returns as soon as the list line is handled.
                        if (line.Contains("var sessionId ="))
                        {
                            sessionKey = line.Split(new[] { '\'' })[1];
                        }

                        if (line.Contains("var staticIPList"))
                        {
                            var devices = line.Split(new[] { '\'' })[1];
                            devices = devices.Replace("\\n", "");
                            devices = devices.Replace("\\", "");
                            // Reservation fields are ordered MAC, IP, name, unlike the
                            // attached-devices order. Parsing stops at the first empty entry,
                            // which is normally the piece after the trailing "<lf>".
                            foreach (var device in devices.Split(new string[]{"<lf>"}, StringSplitOptions.None))
                            {
                                if (string.IsNullOrEmpty(device))
                                    break;
                                var wifidevice = device.Split(new string[]{"<br>"}, StringSplitOptions.None);
                                var deviceDetails = new DeviceDetails
                                {
                                    MacAddress = wifidevice[0].Trim(),
                                    DeviceIpAddress = wifidevice[1].Trim(),
                                    DeviceName = wifidevice[2].Trim(),
                                };
                                reservations.Add(deviceDetails);
                            }
                            return reservations;
                        }
                    }
                    return reservations;
                }
            }
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Loads the add-MAC page and returns the hidden sessionKey input through the out
        /// parameter, which is null if that input is absent. It returns true for any OK page, and
        /// the key is local, not the shared field.
        /// </summary>
        private bool AddressReservationPage(out string sessionKey)
        {
            sessionKey = "";
            var request = new RestRequest("/"+productCode+"_lan_ip_setup_addmac.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            var response = Client.Execute(request);
           if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_lan_ip_setup_addmac.html");
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return false;
            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var output = //FORM action="sky_lanaddmac.sky" method="POST" name="cfform"><INPUT TYPE="hidden" NAME="sessionKey"
                                doc.DocumentNode.Descendants("input")
                                .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                                .Select(input => input.Attributes["value"].Value);

            sessionKey = output.FirstOrDefault();   
            return true;         
        }

        /// <summary>
        /// Refreshes the reservation list for its side effects, takes a fresh key from the add
        /// page, and posts the reservation with the IP split into octets and the MAC normalized.
        /// The return value is whether the add page loads again afterwards; the post's own status
        /// is not checked.
        /// </summary>
        private bool AddressReservationAdd(DeviceDetails addReservation)
        {
            var reservations = AddressReservationList();
            if (!this.AddressReservationPage(out var sessionKey))
                return false;

            var request = new RestRequest("/"+productCode+"_lanaddmac." + productSuffixCode, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_lan_ip_setup_addmac.html");
            request.AddHeader("Authorization", this.Token);
            // DeviceIpAddress must be a four-part dotted address, as AddressReservationAddRange
            // sets it.
            var ipAddress = addReservation.DeviceIpAddress.Split('.');
            request.AddParameter("new_lan_ip_addr1", ipAddress[0]);
            request.AddParameter("new_lan_ip_addr2", ipAddress[1]);
            request.AddParameter("new_lan_ip_addr3", ipAddress[2]);
            request.AddParameter("new_lan_ip_addr4", ipAddress[3]);
            request.AddParameter("new_lan_ip_num", "new_mac_num");
            request.AddParameter("new_lan_mac", WiFiController.Models.Helpers.Common.MacAddressFormat(addReservation.MacAddress));
            request.AddParameter("new_lan_devname", addReservation.DeviceName);
            request.AddParameter("mac", "addnewmac");
            request.AddParameter("static_ip", addReservation.DeviceIpAddress);
            request.AddParameter("action", "add");
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", productCode+"_lan_ip_setup_addmac.html");
            request.AddParameter("next_file", productCode+"_lan_ip_setup.html");
            request.AddParameter("sessionKey", sessionKey);
            var response = Client.Execute(request);
            
            return this.AddressReservationPage(out sessionKey);
        }

        /// <summary>
        /// Sends the 1-based index with a fresh key from the add page. The result is false only
        /// when that page fails to load or the reply contains "Session expired".
        /// </summary>
        public bool AddressReservationRemoveIndex(int index)
        {
            if (!this.AddressReservationPage(out var sessionKey))
                return false;

            var request = new RestRequest("/"+productCode+"_lanaddmac." + productSuffixCode, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", this.Token);
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("index", index);
            request.AddParameter("mac", "");
            request.AddParameter("action", "remove");
            request.AddParameter("todo", "");
            request.AddParameter("this_file", productCode+"_lan_ip_setup.html");
            request.AddParameter("next_file", productCode+"_lan_ip_setup.html");
            var response = Client.Execute(request);
            var result = response.StatusCode;
            if(response.Content.Contains("Session expired"))
                return false;
            
            return true;
        }
        #endregion

#region Schedule

        public bool ScheduleCreate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        /// <summary>
        /// Calls SchedulesGet first so this.sessionKey holds the schedule page's key. It then posts
        /// a checkbox field only for selected days, the start and end hours and minutes, and an
        /// enable or disable hidden field for every day. The result is false on a non-OK status or
        /// a "Session expired" reply.
        /// </summary>
        private bool DoScheduleCreate(Schedule schedule)
        {
                var devices = this.SchedulesGet();
            var request = new RestRequest("/"+productCode+"_schedule.cmd", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", this.Token);
            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                request.AddParameter("checkboxNameSun", "checkboxNameSun");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                request.AddParameter("checkboxNameMon", "checkboxNameMon");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                request.AddParameter("checkboxNameTue", "checkboxNameTue");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                request.AddParameter("checkboxNameWed", "checkboxNameWed");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                request.AddParameter("checkboxNameThu", "checkboxNameThu");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                request.AddParameter("checkboxNameFri", "checkboxNameFri");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                request.AddParameter("checkboxNameSat", "checkboxNameSat");
            }

            
            // Only the Hours and Minutes components are sent. Example: Monday and Friday from
            // 21:30 to 07:00 gives StartHour 21, StartMinute 30, EndHour 7, EndMinute 0, with
            // h_checkboxNameMon and h_checkboxNameFri set to enable and the other days to disable.
            request.AddParameter("cfSchedule_StartHour", schedule.StartTime.Hours);
            request.AddParameter("cfSchedule_StartMinute", schedule.StartTime.Minutes);
            request.AddParameter("cfSchedule_EndHour", schedule.EndTime.Hours);
            request.AddParameter("cfSchedule_EndMinute", schedule.EndTime.Minutes);
            
            
            // The all-days and all-hours switches are always sent as disable, so the chosen days
            // and times are what the form carries.
            request.AddParameter("h_checkboxNameAll", "disable");
            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                request.AddParameter("h_checkboxNameSun", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameSun", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                request.AddParameter("h_checkboxNameMon", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameMon", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                request.AddParameter("h_checkboxNameTue", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameTue", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                request.AddParameter("h_checkboxNameWed", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameWed", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                request.AddParameter("h_checkboxNameThu", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameThu", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                request.AddParameter("h_checkboxNameFri", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameFri", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                request.AddParameter("h_checkboxNameSat", "enable");
            }
            else
            {
                request.AddParameter("h_checkboxNameSat", "disable");
            }
            request.AddParameter("h_checkboxNamehours", "disable");            
            request.AddParameter("sessionKey", this.sessionKey);
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", productCode+"_schedule.html");
            request.AddParameter("next_file", productCode+"_schedule.html");
            request.AddParameter("TimeZoneName", "");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            if(response.Content.Contains("Session expired"))
                return false;
            return true;
        }

        //Returns saves schedules that are present in the router.
        public List<Schedule> SchedulesGet()
        {
            var request = new RestRequest("/"+productCode+"_schedule.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_schedule.cmd");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_schedule.html");
            if (response.Content.Contains("Another administrator is logged in"))
                return new List<Schedule>();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var schedules = new List<Schedule>();
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    var sessionKeyTag = //FORM action="sky_schedule.cmd" method="POST" name="cfform"><INPUT TYPE="hidden" NAME="sessionKey" VALUE="1586611320"><INPUT TYPE="hidden" NAME="cfSchedule_StartHour" VALUE="9">
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                        .Select(input => input.Attributes["value"].Value);
                    this.sessionKey = sessionKeyTag.FirstOrDefault();          
                    var startHour = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_StartHour")
                        .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    var startMinute = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_StartMinute")
                        .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    var endHour = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_EndHour")
                        .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    var endMinute = doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_EndMinute")
                        .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                // A day is included only when its hidden h_ input has exactly the value "enable".
                var enabledDays = DaysOfWeek.None;
                var getDoAll = doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameAll")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameSun")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                    enabledDays |= DaysOfWeek.Sunday;
                }
                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameMon")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                    enabledDays |= DaysOfWeek.Monday;
                }
                                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameTue")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                    enabledDays |= DaysOfWeek.Tuesday;
                }
                                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameWed")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                    enabledDays |= DaysOfWeek.Wednesday;
                }
                                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameThu")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                    enabledDays |= DaysOfWeek.Thursday;
                }
                                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameFri")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                    enabledDays |= DaysOfWeek.Friday;
                }
                                if (doc.DocumentNode.Descendants("input")
                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameSat")
                .Select(input => input.Attributes["value"].Value).FirstOrDefault() == "enable")
                {
                     enabledDays |= DaysOfWeek.Saturday;
                }
                       
                    var schedule = new Schedule
                    {
                        Id = 0,
                        Name = "Weekly Schedule",
                        Enabled = true,
                        ScheduleType = ScheduleType.Router,
                        StartTime = new TimeSpan(int.Parse(startHour),int.Parse( startMinute), 0),
                        EndTime = new TimeSpan(int.Parse(endHour), int.Parse(endMinute), 0),
                        Days = enabledDays
                    };
                    schedules.Add(schedule);
                    return schedules;
                }
                catch (Exception e)
                {
                    return new List<Schedule>();
                }
            }
            return new List<Schedule>();
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Sends the same post as create. Init caps the router at one schedule, so create and
        /// update both write that single schedule form.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        /// <summary>
        /// The one schedule read from the router, or null if none could be read, is assigned to
        /// every reservation.
        /// </summary>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            var schedule = SchedulesGet().FirstOrDefault(); //only one overall schedule
            var devices = AddressReservationList();
            for (var i = 0; i < devices.Count; i++)
            {
                devices[i].ScheduleAssigned = schedule;
            }
            return devices;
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
#endregion //Schedule

#region Security & Parental Controls

        public List<string> GetServiceBlacklist()
        {
            var request = new RestRequest("/"+productCode+"_block_sites.html", Method.GET);
            request.AddHeader("Authorization", this.Token);
                        request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/"+productCode+"_block_sites.html");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                response = Login("/"+productCode+"_block_sites.html");
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                return new List<string>();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                try { 
                var listToReturn = new List<string>();
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                    var sessionKeyTag = //FORM action="sky_schedule.cmd" method="POST" name="cfform"><INPUT TYPE="hidden" NAME="sessionKey" VALUE="1586611320"><INPUT TYPE="hidden" NAME="cfSchedule_StartHour" VALUE="9">
                        doc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                        .Select(input => input.Attributes["value"].Value);
                    this.sessionKey = sessionKeyTag.FirstOrDefault();          

              var restrictList = doc.DocumentNode.Descendants("textarea")
                .Where(input => input.GetAttributeValue("name", "") == "url_setting")
                .Select(input => input.InnerText).FirstOrDefault();
                foreach(var url in restrictList.Split(new string[]{"<br>"}, StringSplitOptions.None))
                {
                    if (url.Length> 1 && !url.Contains("0.0.0.0")) //strip the IP and other settings added in
                        listToReturn.Add(url);
                }
                return listToReturn;
                }
                catch(Exception e)
                {
                    return new List<string>();
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Clear the blocked keyword list
        /// </summary>
        /// <returns></returns>
        private bool ClearBlacklist()
        {
            GetServiceBlacklist();
            var request = new RestRequest("/"+this.productCode+"_blocksite."+this.productSuffixCode, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
              request.AddHeader("Authorization", this.Token);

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
            request.AddParameter("this_file", productCode+"_block_sites.html");
            request.AddParameter("next_file", productCode+"_block_sites.html");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            if(response.Content.Contains("Session expired"))
                return false;

            return true;
        }

        /// <summary>
        /// Clears the list, reads the page again so the save carries the key from the page as it
        /// stands after the clear, and sends the whole list at once. For example, ["a.com",
        /// "b.net"] is posted as "a.com^b.net".
        /// </summary>
        public bool SetServiceBlacklist(List<string> blackList)
        {
            ClearBlacklist();
            GetServiceBlacklist(); //get sessionkey
            var request = new RestRequest("/"+this.productCode+"_blocksite."+this.productSuffixCode, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", this.Token);
            request.AddParameter("skeyword", "1");
            request.AddParameter("cfKeyWord_Domain", "");
            request.AddParameter("ruleSelect", ""); 
            request.AddParameter("h_skeyword", "1"); //h_ indicates a hidden form tag
            request.AddParameter("h_KeyWordList", string.Join("^", blackList)); //rule form will seperate by the ^ character
            request.AddParameter("h_KeyWordListRemove", ""); //we don't remove anything, we have to store the entire list
            request.AddParameter("h_ruleSelect", "");
            request.AddParameter("h_trustipenable", "disable");
            request.AddParameter("c4_Trusted_IPAddress", "0.0.0.0");
            request.AddParameter("todo", "save");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo_urlAddaction", "set_url");
            request.AddParameter("todo_urlRemoveaction", "");
            request.AddParameter("url_setting", "1<br>0<br>0.0.0.0<br>");
            request.AddParameter("this_file", productCode+"_block_sites.html");
            request.AddParameter("next_file", productCode+"_block_sites.html");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            if(response.Content.Contains("Session expired"))
                return false;

            return true;
        }

#endregion

        public bool SchedulesApply()
        {
            
            return false;
        }

        /// <summary>
        /// Schedule mode makes no call. Block calls BlockDevice with false and then true.
        /// Unrestrict calls BlockDevice with false only.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            switch (restrictMode) {
                case RestrictMode.Schedule:
                    break;
                case RestrictMode.Block:
                    BlockDevice(blockDevice, false);
                    BlockDevice(blockDevice, true);
                    break;
                case RestrictMode.Unrestrict:
                    BlockDevice(blockDevice, false);
                    break;
            }
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach(var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// Applies Unrestrict to every device in AppData.AllKnownDevices, not only those read from
        /// the router.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            var allDevices = AppData.AllKnownDevices;
            foreach (var device in allDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            return false;
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode macFilterMode)
        {
        }
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }
        public void WifiMacFilteringRemoveDevice(DeviceDetails addDevice)
        {
        }
        public void WifiMacFilteringRemoveAllDevices()
        {
        }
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
