/*
 * Logs in to a router's web admin pages over HTTP with RestSharp and implements
 * IControllerInterface by reading JavaScript variables out of the returned pages and posting forms
 * back. The AppData constructor sets the router up for MAC-filter blocking and creates one
 * RestClient with a cookie container. Login runs a challenge-and-hash sequence, and the cookies it
 * leaves in that container are what later requests on the same client rely on. Each read
 * (connected devices, version, Wi-Fi, MAC filter list) fetches one page and parses the line that
 * holds a known variable by cutting a fixed prefix and suffix and splitting the rest. Blocking
 * reads the MAC filter page first, for its CSRF token and entry ids, then posts an add or delete
 * form. Many other interface members return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Timers;
using RestSharp;
using System.Net;
using System.Net.Http;

using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Cryptography;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace WifiController
{
    /// <summary>
    /// Router controller that works only through the admin web pages. Every request goes through
    /// the single Client, so requests share its cookies, and they also share the ChallengeSession
    /// and CsrfValue fields, which are overwritten on each login or MAC filter read.
    /// </summary>
    public class Router037 : IControllerInterface
    {
        /// <summary>
        /// Holds the router details (address, credentials, model fields) that this class both reads
        /// and writes.
        /// </summary>
        public AppData AppData { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Created by Init. It stays null when the parameterless constructor is used, so every
        /// request-making method needs the AppData constructor.
        /// </summary>
        public RestClient Client { get; set; }
        /// <summary>
        /// Challenge string from the last DoLogin. It is both mixed into the password hash and
        /// posted back as the "challange" field.
        /// </summary>
        private string ChallengeSession;
        /// <summary>
        /// Token taken from the MAC filter page by MacFilteringList. MacFilterAddDevice and
        /// MacFilterRemoveDevice send it, so the list must be read before either of them runs.
        /// </summary>
        private string CsrfValue;
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }


        /// <summary>
        /// Stores the shared AppData and prepares it and the HTTP client at once. No request is
        /// sent until a login or read method is called.
        /// </summary>
        public Router037(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Leaves AppData and Client null. Init is not run, so the instance cannot make requests as
        /// built.
        /// </summary>
        public Router037()
        {
        }

        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The cookie container must exist from the start, because the login flow relies on the
            // cookies the router sets between requests.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress)
            {
                CookieContainer = new System.Net.CookieContainer(),
                UserAgent = Common.ClientHeader
            };
        }

        /// <summary>
        /// No model-specific text is reported for this router.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Tries the built-in default credentials and records in IsUsingDefaultCredentials whether
        /// they worked. The method returns Success on both branches, so callers tell the outcome
        /// apart by that flag, not by the return value.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            // These defaults overwrite any credentials already held in RouterDetails before Login
            // is tried.
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin1234";
            // Login uses whatever is in RouterDetails, so it tests exactly the pair set above.
            if (Login().LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            else
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = false;
                return InitialLoginResult.Success;
            }
        }

        /// <summary>
        /// Turns the boolean from DoLogin into a LoginResult. Any false, whether from a network
        /// step or a non-200 reply, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }
            else
            {
                return new LoginResult
                {
                    LoginResultStatus = LoginResultStatus.LoginFailMismatch
                };
            }

        }

        /// <summary>
        /// Runs three requests in order: a POST to the root page, a GET of the challenge, then a
        /// POST of the login form with the hashed password. It returns false as soon as any step
        /// answers with a status other than 200. It returns true when the final POST answers 200,
        /// since no response body is checked.
        /// </summary>
        private bool DoLogin()
        {
            // Replaces the cookie jar so cookies from an earlier session are not sent with the new
            // login.
            Client.CookieContainer = new System.Net.CookieContainer();

            // The first request is made only for its status and for any cookies the router sets on
            // the root page.
            var requestPage = new RestRequest("/", Method.POST, DataFormat.Xml);
            requestPage.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");

            if (Client.Execute(requestPage).StatusCode != HttpStatusCode.OK)
                return false;

            // The challenge must be fetched after the root page and before the login post, because
            // the hash below depends on it.
            var requestPageUpdateChallenge = new RestRequest("/html/ajaxref/updatachallangeajax.asp", Method.GET, DataFormat.Xml);
            requestPageUpdateChallenge.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            var responsePageUpdateChallenge = Client.Execute(requestPageUpdateChallenge);

            if (responsePageUpdateChallenge.StatusCode != HttpStatusCode.OK)
                return false;

            // The reply body is the challenge with quotes and surrounding whitespace removed. For
            // example, a body of "\"k7\"" followed by a newline becomes k7.
            this.ChallengeSession = responsePageUpdateChallenge.Content.Replace("\"", "").Trim();

            // Sent as a urlencoded form together with fixed cookies for the user name, the
            // selected menu path and the language.
            var requestLogin = new RestRequest("/index/login.cgi", Method.POST, DataFormat.Xml);
            requestLogin.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            requestLogin.AddParameter("username", "user", ParameterType.Cookie);
            requestLogin.AddParameter("FirstMenu", "Admin_0", ParameterType.Cookie);
            requestLogin.AddParameter("SecondMenu", "Admin_0_0", ParameterType.Cookie);
            requestLogin.AddParameter("ThirdMenu", "Admin_0_0_0", ParameterType.Cookie);
            requestLogin.AddParameter("Language", "en", ParameterType.Cookie);

            // Hashing works from the inside out. SHA256Std.GetSHA256 is applied to the admin
            // password, that result is UTF-8 encoded and Base64 encoded, the challenge is
            // appended, and the combined string is hashed again. The password itself is never
            // sent.
            var loginSha = SHA256Std.GetSHA256(Convert.ToBase64String(Encoding.UTF8.GetBytes(SHA256Std.GetSHA256(AppData.RouterDetails.AdminPassword))) + ChallengeSession);
            requestLogin.AddParameter("Username", AppData.RouterDetails.AdminUsername);
            requestLogin.AddParameter("Password", loginSha);
            requestLogin.AddParameter("challange", ChallengeSession);

            // Only the HTTP status decides success here.
            if (Client.Execute(requestLogin).StatusCode != HttpStatusCode.OK)
                return false;

            return true;
        }

        /// <summary>
        /// Posts to the logout page. The status is read but not acted on.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/index/logout.cgi", Method.POST, DataFormat.Xml);
            var response = Client.Execute(request);
            HttpStatusCode statuscode = response.StatusCode;
        }

        /// <summary>
        /// Gives callers the router-specific form of a device name through DeviceNameFormat.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {

        }

        /// <summary>
        /// After setup it registers any devices currently on the Ethernet list, then reads the MAC
        /// filter list, which also refreshes CsrfValue.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Sync only refreshes the model and version fields in RouterDetails.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// This router's MAC filter modes are not used, so these members report Disabled, and the
        /// setters and add methods do nothing.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// Replaces spaces with hyphens, then removes each listed punctuation string in turn. For
        /// example, "Kid's Tablet #2" becomes "Kid's-Tablet-#2" and then "Kids-Tablet-2".
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            // Spaces are turned into hyphens before the removal step, and the hyphen is not in the
            // removal list, so word breaks survive.
            deviceName = deviceName.Replace(" ", "-");
            string[] removeChars = new string[] { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            return removeChars.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }


        /// <summary>
        /// Reads the connected devices and hands them to AppData with true, returning whatever that
        /// call returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);

        }

        /// <summary>
        /// Connected devices come only from the Ethernet status page.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return connectedEthernetDevices();
        }

        /// <summary>
        /// Fetches the Ethernet status page and parses the first line containing "var DeviceInfo
        /// =". It returns an empty list if the status is not 200 or no such line exists.
        /// </summary>
        private List<DeviceDetails> connectedEthernetDevices()
        {
            var request = new RestRequest("/html/status/ethenet.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();

            var lstNewDevices = new List<DeviceDetails>();

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Only the first matching line is used, because the method returns from inside
                    // this block.
                    if (line.Contains("var DeviceInfo ="))
                    {
                        // Cuts the "var DeviceInfo =  [[" prefix and the "],null]" tail, then
                        // splits the array literal into one string per device on "],[".
                        string[] arDevices = line.Replace("var DeviceInfo =  [[", "").Replace("],null]", "").Split(new string[] { "],[" }, StringSplitOptions.None);
                        foreach (var arDevice in arDevices)
                        {
                            // Within a device entry, position 2 is the name, 3 is the IP address
                            // and 4 is the MAC, each with its quotes removed.
                            string[] arDeviceInfo = arDevice.Split(',');

                            if (arDeviceInfo != null && arDeviceInfo.Count() >= 4)
                            {
                                var newDevice = new DeviceDetails
                                {
                                    DeviceIpAddress = arDeviceInfo[3].Replace("\"", ""),
                                    MacAddress = arDeviceInfo[4].Replace("\"", ""),
                                    DeviceName = arDeviceInfo[2].Replace("\"", ""),
                                };

                                lstNewDevices.Add(newDevice);
                            }
                        }

                        return lstNewDevices;
                    }
                }
            }
            return lstNewDevices;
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

        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Refreshes the model, hardware version and firmware version in RouterDetails from the
        /// device info page.
        /// </summary>
        public void RouterVersionInfo()
        {
            getRouterInfo();
        }

        //  http://192.168.6.1/html/status/deviceinfo.asp
        private void getRouterInfo()
        {
            // The status code is not checked, so the page content is scanned whatever the reply
            // was.
            var request = new RestRequest("/html/status/deviceinfo.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            HttpStatusCode statuscode = response.StatusCode;

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("temp = new Array(new stDeviceInfo("))
                    {
                        // Cuts the constructor prefix and the "),null);" tail and splits on
                        // commas. Field 1 becomes Model, 3 becomes HwVersion and 4 becomes
                        // FwVersion, with quotes removed. The loop does not stop at a match, so
                        // the last matching line wins.
                        var arRouterInfo = line.Replace("temp = new Array(new stDeviceInfo(", "").Replace("),null);", "").Split(',');

                        if (arRouterInfo != null && arRouterInfo.Count() >= 4)
                        {
                            AppData.RouterDetails.Model = arRouterInfo[1].Replace("\"", "");
                            AppData.RouterDetails.HwVersion = arRouterInfo[3].Replace("\"", "");
                            AppData.RouterDetails.FwVersion = arRouterInfo[4].Replace("\"", "");
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Reports at most one network, from GetWirelessBasic.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wn = new List<WirelessNetwork>();

            wn.AddRange(GetWirelessBasic());
            return wn;
        }

        //  http://192.168.6.1/html/status/wlaninfo.asp
        private List<WirelessNetwork> GetWirelessBasic()
        {
            // Reads the WLAN status page. Only the SSID is taken from it, and the passphrase needs
            // a second request through getSsidPassword.
            var request = new RestRequest("/html/status/wlaninfo.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            HttpStatusCode statuscode = response.StatusCode;

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var WlanInfo = new Array"))
                    {
                        // Cuts the "var WlanInfo = new Array(new stWlan(" prefix and the
                        // "),null);" tail and splits on commas. Field 2 holds the SSID.
                        var arWlanInfo = line.Replace("var WlanInfo = new Array(new stWlan(", "").Replace("),null);", "").Split(',');

                        if (arWlanInfo != null && arWlanInfo.Count() >= 4)
                        {
                            // Name, Enabled, Security, broadcast and type are fixed values. Only
                            // the SSID and passphrase come from the router.
                            var wn = new WirelessNetwork
                            {
                                Enabled = true,
                                Name = "Primary 2.4Ghz",
                                Passphrase = getSsidPassword(),
                                Security = "Enabled",
                                SsidBroadcast = true,
                                Ssid = arWlanInfo[2].Replace("\"", ""),
                                WirelessNetworkType = WirelessNetworkType.Primary
                            };

                            return new List<WirelessNetwork>() { wn };
                        }

                    }
                }
            }

            return new List<WirelessNetwork>();
        }

        /// <summary>
        /// Fetches the WLAN settings page and returns the passphrase from the "var wpaPskKey = [["
        /// line, or an empty string if that line is not found.
        /// </summary>
        private string getSsidPassword()
        {
            var request = new RestRequest("/html/ntwkall/wlan.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            HttpStatusCode statuscode = response.StatusCode;

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var wpaPskKey = [["))
                    {
                        // Splitting on double quotes puts the quoted values at odd indexes. For a
                        // line ending in [["a","b"]], the pieces are prefix, a, the comma, b and
                        // the tail, so index 3 is the second quoted value, b.
                        var sa = line.Split('"');

                        if (sa != null && sa.Count() >= 4)
                        {
                            var passphrase = sa[3];
                            return passphrase;
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Reads the MAC filter page. It takes the CSRF token, then returns the entries whose
        /// status field is "2" as blocked devices. A non-200 reply returns an empty list and leaves
        /// CsrfValue unchanged.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            var request = new RestRequest("/html/security/macfilter.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return new List<DeviceDetails>();


            var devices = new List<DeviceDetails>();

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The token is the first quoted value on its line. It is only picked up if
                    // that line comes before the MacFilter line, because the method returns once
                    // the filter line is parsed.
                    if (line.Contains("var csrf_token = "))
                    {
                        CsrfValue = line.Split('"')[1];
                    }

                    if (line.Contains("var MacFilter = "))
                    {
                        // Cuts the constructor prefix and the "),null);" tail, then splits on
                        // "),new stMacFilter(" so each string is one filter entry's argument list.
                        string[] arMacFilters = line.Replace("var MacFilter = new Array(new stMacFilter(", "").Replace("),null);", "").Split(new string[] { "),new stMacFilter(" }, StringSplitOptions.None);

                        foreach (var arMacFilter in arMacFilters)
                        {
                            string[] arMacFilterInfo = arMacFilter.Split(',');

                            if (arMacFilterInfo != null && arMacFilterInfo.Count() >= 9)
                            {
                                // Only status "2" entries are kept, which is the status
                                // MacFilterAddDevice posts. Field 0 is the storage segment used as
                                // the delete key, 1 is the name, 3 is the MAC and 9 is the number
                                // stored as Vm2Index.
                                if (arMacFilterInfo[2].Replace("\"", "") == "2")
                                {
                                    DeviceDetails newDevice = new DeviceDetails
                                    {
                                        DeviceName = arMacFilterInfo[1].Replace("\"", ""),
                                        MacAddress = arMacFilterInfo[3].Replace("\"", ""),
                                        Blocked = true,
                                        RestrictMode = RestrictMode.Block,
                                        Vm2Index = int.Parse(arMacFilterInfo[9].Replace("\"", "")),
                                        VmStorageSegment = arMacFilterInfo[0].Replace("\"", "")
                                    };

                                    devices.Add(newDevice);
                                }
                            }
                        }
                        return devices;
                    }
                }
            }
            return devices;
        }

        /// <summary>
        /// Adds a status-2 MAC filter entry for the device, using the CsrfValue read by the last
        /// MacFilteringList call.
        /// </summary>
        private void MacFilterAddDevice(DeviceDetails addDevice, List<DeviceDetails> currentBlockedDevices)
        {
            var priority = 1;

            // Picks the lowest priority from 1 to 99 not already used as a Vm2Index in the list.
            // For example, with 1 and 2 taken it picks 3. If all 99 are taken, priority stays 1.
            for (int priorityCurrent = 1; priorityCurrent < 100; priorityCurrent++)
            {
                if (!currentBlockedDevices.Any(m => m.Vm2Index == priorityCurrent))
                {
                    priority = priorityCurrent;
                    break;
                }
            }

            // The query string names the MacFilter object and the page the router should show
            // after the post.
            var request = new RestRequest("/html/security/addcfg.cgi?x=InternetGatewayDevice.X_FireWall.MacFilter&RequestFile=/html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("csrf_token", CsrfValue);
            request.AddParameter("x.Name", addDevice.DeviceName);
            request.AddParameter("x.Status", 2);
            request.AddParameter("x.Priority", priority);
            request.AddParameter("x.SourceMACAddress", addDevice.MacAddress);
            request.AddParameter("x.DestMACAddress", "");
            // TimeControl 0 with 00:00 to 23:59 on all seven days makes the block apply at all
            // times.
            request.AddParameter("x.TimeControl", 0);
            request.AddParameter("x.StartTime", "00:00");
            request.AddParameter("x.EndTime", "23:59");
            request.AddParameter("x.Days", "YYYYYYY");

            var response = Client.Execute(request);

            HttpStatusCode statuscode = response.StatusCode;
        }

        /// <summary>
        /// Deletes a MAC filter entry by posting its storage segment as a form key with an empty
        /// value.
        /// </summary>
        private void MacFilterRemoveDevice(DeviceDetails removeDevice, List<DeviceDetails> currentBlockedDevices)
        {
            // The segment is looked up by MAC in the list just read. If no entry has that MAC,
            // FirstOrDefault returns null and a NullReferenceException is thrown, which
            // BlockDevice catches.
            removeDevice.VmStorageSegment = currentBlockedDevices.FirstOrDefault(m => m.MacAddress == removeDevice.MacAddress).VmStorageSegment;

            var request = new RestRequest("/html/security/del.cgi?RequestFile=/html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("csrf_token", CsrfValue);
            request.AddParameter(removeDevice.VmStorageSegment, "");

            var response = Client.Execute(request);

            HttpStatusCode statuscode = response.StatusCode;
        }

        /// <summary>
        /// Current restrictions are the blocked entries of the MAC filter list. Reading them also
        /// refreshes CsrfValue.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        // Not implemented on this device
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reads the MAC filter list first, so the CSRF token and existing entries are current,
        /// then adds or deletes one entry. It does nothing when the device is already in the
        /// requested state, as judged by List.Contains.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            List<DeviceDetails> currentBlockedDevices = MacFilteringList();

            if (block)
            {
                if (currentBlockedDevices.Contains(blockDevice))
                    return;
                MacFilterAddDevice(blockDevice, currentBlockedDevices);
            }
            else
            {
                if (!currentBlockedDevices.Contains(blockDevice))
                    return;

                // Any exception from the lookup or the delete request is swallowed, so an unblock
                // failure leaves the router unchanged without telling the caller.
                try
                {
                    blockDevice.VmStorageSegment = currentBlockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).VmStorageSegment;
                    MacFilterRemoveDevice(blockDevice, currentBlockedDevices);

                }
                catch (Exception)
                {

                }

            }
        }

        // Not currently implemented
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        public void FactoryReset()
        {
        }

        // Not currently implemented
        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Fixed help text that is shown to the user, not parsed.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. " +
                        "WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router." +
                        "Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        /// <summary>
        /// Fixed help text for entering the admin credentials.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return ("Enter the Router 'Admin' Username and Password then press Return\n" +
                    "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials' or online search.\n" +
                    "NOTE: This is NOT the WiFi Password!\n" +
                    "If you have changed the Router username password use your new password.\n" +
                    "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n");
        }

        /// <summary>
        /// These members send no request: the bool ones return false and the list ones return new
        /// empty lists.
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
        /// Scheduling is not handled for this router. Each schedule member returns false or an
        /// empty list without contacting it.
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
        /// Restrict and RestrictionsRemoveAll do nothing, so blocking for this router goes only
        /// through BlockDevice.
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
        /// <summary>
        /// The event log, guest Wi-Fi, service blacklists and prioritization are not read from or
        /// written to the router. These members return false or empty lists.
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
        /// <summary>
        /// No traffic figures are collected, so the snapshot is always an empty list.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }

}
