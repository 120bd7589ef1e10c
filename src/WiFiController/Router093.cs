/*
 * Drives a router's web admin pages over plain HTTP with Basic authentication. It reads connected
 * devices, the firmware version, Wi-Fi SSIDs and passphrases, and per-device access rules by
 * scraping JavaScript variables and form inputs out of the returned HTML. Login builds the
 * Authorization header once and keeps it in Token, which every later request reuses; the page
 * readers log in and resend when the router answers 401. Blocking and scheduling are both stored
 * on the router as access rules posted to detail_access.tod: a block is a fixed 02:00–02:15 rule
 * that getRestrictions recognises on the way back, while a schedule carries the device's assigned
 * days and times. Each change first removes the device's existing rule, then posts the new rule
 * twice, taking the session key for the second post from the first reply. Members for features
 * this model does not offer return false, empty lists or Unsupported, or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using RestSharp;
using System.Net.NetworkInformation;

namespace WifiController
{
    /// <summary>
    /// Implements IControllerInterface for one router model and holds the HTTP client and the auth
    /// and session state that every request method below shares.
    /// </summary>
    public class Router093 : IControllerInterface
    {
        /// <summary>
        /// Shared application state: Init writes this router's fixed capabilities into
        /// RouterDetails, and the schedule methods read AppData.Schedules and
        /// AppData.AllKnownDevices.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Created once in Init with the router's IP address as its base URL, so a later change to
        /// RouterDetails.IpAddress does not move this client.
        /// </summary>
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Full Authorization header value, "Basic " plus base64 of username:password, set only by
        /// LoginPage. It stays null until Login has run, and every request copies it into its
        /// headers.
        /// </summary>
        private string Token { get; set; }
        /// <summary>
        /// Session key that GetSessionKey scrapes from the reply to the first POST of each change
        /// and that the second POST sends. It keeps its last value when a reply holds none.
        /// </summary>
        private string SessionKey { get; set; }

        /// <summary>
        /// Init reads AppData.RouterDetails straight away, so appData must be non-null and its
        /// RouterDetails must already hold the IP address.
        /// </summary>
        public Router093(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Sets fixed capability flags: blocking is done per device through MAC-keyed rules,
        /// schedules are kept on the router with hour granularity in daily mode up to a limit of
        /// 16, and a scheduled time range means access is denied.
        /// </summary>
        private void Init()
        {
            //router Details
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 16;
            // The cookie container lets any cookies the router sets persist across every later
            // request made through this client.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }
        
        /// <summary>
        /// This model has no device-specific text.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }
        
        /// <summary>
        /// Reports success without contacting the router; the real credential check happens in
        /// Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }
        
        /// <summary>
        /// Checks the credentials by fetching the main page with a Basic header. Success needs HTTP
        /// 200 and a page holding the brinfo variable, the same variable that getConnectedDevices
        /// later parses.
        /// </summary>
        private bool LoginPage()
        {
            // Username and password are joined by a colon, UTF-8 encoded and then base64 encoded.
            // For "admin" and "pw" the text before encoding is "admin:pw".
            string auth = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            auth = Convert.ToBase64String(Encoding.UTF8.GetBytes(auth));
            // Stored for reuse, so every later request authenticates with this same header without
            // logging in again.
            Token = "Basic " + auth;
            var request = new RestRequest("/index_real.html", Method.GET, DataFormat.Json);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index_real.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // A 401 or any other non-200 status fails the login. A 200 page without the brinfo
            // marker fails as well.
            var login = Client.Execute(request);
            if(login.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            if(login.Content.Contains("var brinfo"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Single-step login wrapper that returns true only when LoginPage succeeded.
        /// </summary>
        private bool LoginDo()
        {
            if (!LoginPage())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logout does nothing for this model, so this amounts to a fresh Login that rebuilds Token
        /// from the current credentials.
        /// </summary>
        private void refreshLogin()
        {
            Logout();
            Login();
        }
        /// <summary>
        /// Every failure, including a network error status, is reported as a credential mismatch,
        /// because LoginPage returns only true or false.
        /// </summary>
        public LoginResult Login()
        {
            if(LoginDo())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
        }

        /// <summary>
        /// Does nothing, and Token keeps its value.
        /// </summary>
        public void Logout()
        {

        }

        /// <summary>
        /// Public entry to DeviceNameFormat for callers that need the form of a name this router
        /// accepts.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        
        /// <summary>
        /// This model needs no work at app launch.
        /// </summary>
        public void SyncLaunch()
        {

        }

        /// <summary>
        /// After setup, merges the current device list into AppData and then reads the router's
        /// existing access rules; the returned rule list is discarded here.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Syncing only refreshes the firmware version in RouterDetails.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Spaces become hyphens first, then each listed character is deleted. For example "Kid's
        /// Tablet (2)" becomes "Kid's-Tablet-(2)" and then "Kids-Tablet-2".
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            // Remove any spaces as spaces are not allowed in the Vodafone classic.
            deviceName = deviceName.Replace(" ", "-");

            // List of characters the Vodafone classic does not allow in device names.
            var deviceNameCharsToRemove = new List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

            // Remove any illegal chars that are not alow for DHCP reservations.
            deviceName = deviceNameCharsToRemove.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
            // Hyphens and underscores survive, since neither is in the removal list.
            return deviceName;
        }

        /// <summary>
        /// Merges the live device list into AppData's known devices; the meaning of the true flag
        /// and of the returned list is defined by AppData.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var foundDevices = getConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(foundDevices, true);
        }

        /// <summary>
        /// Reads the router fresh on each call rather than returning a cached list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Scrapes the main page's brinfo variable, a single-quoted string of '|'-separated hosts.
        /// Each host is '/'-separated into a name with the IP address, the IP address and the MAC
        /// address.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/index_real.html", Method.GET, DataFormat.Json);

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/index_real.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            // A 401 triggers one Login and a single resend of the same request. A second failure,
            // or any other non-200 status, gives an empty list.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            try
            {
                var deviceList = new List<DeviceDetails>();
                using (var reader = new StringReader(response.Content))
                {
                    string content;
                    // Only the first line holding the brinfo marker is parsed; the break after it
                    // ends the scan.
                    while ((content = reader.ReadLine()) != null)
                    {
                        if (content.Contains("var brinfo = "))
                        {
                            // The line is HTML-decoded before splitting so that entity-encoded
                            // characters in device names come out as plain text.
                            var decodedString = HttpUtility.HtmlDecode(content);
                            // The prefix and the closing "';" are stripped before splitting. For
                            // example "var brinfo = 'A/B/C|D/E/F';" yields the hosts "A/B/C" and
                            // "D/E/F".
                            var hosts = decodedString.Replace("var brinfo = '", "").Replace("';", "").Trim().Split('|');
                            foreach(var host in hosts)
                            {
                                // A host with fewer than three '/' fields throws on indexing and
                                // is skipped by the empty catch, so one malformed or empty entry
                                // does not lose the rest.
                                try
                                {
                                    var info = host.Split('/');
                                    var deviceDetails = new DeviceDetails();
                                    deviceDetails.Connected = true;
                                    deviceDetails.DeviceIpAddress = info[1];
                                    deviceDetails.MacAddress = info[2];
                                    // The array Contains matches a whole field, so a host counts
                                    // as wired only when one of its '/' fields is exactly
                                    // "Ethernet"; every other host is treated as wireless.
                                    deviceDetails.WireType = info.Contains(("Ethernet")) ? WireType.Wired : WireType.Wireless;

                                    // The name field carries the IP address in parentheses.
                                    // Removing the address and both parentheses and then trimming
                                    // leaves the bare name, so "tv (IP)" becomes "tv".
                                    var deviceName = info[0].Replace(deviceDetails.DeviceIpAddress, "").Replace("(", "").Replace(")", "").Trim();
                                    deviceDetails.DeviceName = deviceName;
                                    deviceList.Add(deviceDetails);
                                }
                                catch (Exception)
                                {
                                }
                            }

                            break;
                        }
                    }
                }

                return deviceList.Where(m => m.MacAddress != null).ToList();
            }
            catch (Exception)
            {
            }

            // Reached when the outer parse throws or the page lacks the marker; any hosts
            // collected before an exception are discarded with the local list.
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Wireless MAC filtering is not offered here; blocking is done through the access-rule
        /// pages instead.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.NotSupported;
        }

        /// <summary>
        /// Reports the same NotSupported mode as the preferred-mode query above.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.NotSupported;
        }

        /// <summary>
        /// Setting the mode has no effect for this model.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
        }

        /// <summary>
        /// No-op, matching the NotSupported filtering mode.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        /// <summary>
        /// No-op for the list form as well.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// No-op, since there is no filter list to remove from.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        /// <summary>
        /// No-op, since there is no filter list to clear.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Always empty, because wireless MAC filtering is unsupported.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Status polling is not supported, so callers get Unsupported.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Unsupported;
        }

        /// <summary>
        /// Goes through GetOnlineStatus, which also reports Unsupported.
        /// </summary>
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Unsupported;
        }
        
        /// <summary>
        /// Fills AppData.RouterDetails.FwVersion as a side effect and returns nothing.
        /// </summary>
        public void RouterVersionInfo()
        {
            getModemStatus();
        }

        /// <summary>
        /// Reads the status page and copies the text between the first pair of single quotes on the
        /// soft_ver line into FwVersion.
        /// </summary>
        private void getModemStatus()
        {
            var request = new RestRequest("/modemstatus_home.html", Method.GET, DataFormat.Json);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.cgi");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);

            // There are two recovery steps: a 401 logs in and resends, and if the status is still
            // not 200 it logs in and resends once more. The response is then parsed whatever its
            // final status.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK )
            {
                Login();
                response = Client.Execute(request);
            }

            // If no soft_ver line is found, FwVersion keeps its earlier value. A matching line
            // without a quote pair throws on index 1, and the catch swallows it.
            try
            {
                using (var reader = new StringReader(response.Content))
                {
                    string content;
                    while ((content = reader.ReadLine()) != null)
                    {
                        if (content.Contains("var soft_ver"))
                        {
                            var decodedString = HttpUtility.HtmlDecode(content);
                            // var soft_ver = 'NW_TH7_58.21L.35.00.00_18.536_85EA';
                            AppData.RouterDetails.FwVersion = decodedString.Split('\'')[1];
                            // Only the first soft_ver line is used.
                            break;
                        }
                    }
                }
                return;
            }
            catch (Exception)
            {
            }
            return;
        }


        /// <summary>
        /// Reads the primary network's SSID and passphrase from the basic wireless page. The page
        /// may carry them as gv_ JavaScript variables or as hidden form inputs, and both forms are
        /// handled.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            // Starts as one placeholder entry whose Ssid the parse below fills in; the entry is
            // dropped at the end if no SSID was found.
            var primary = new WirelessNetwork
            {
                Enabled = true,
                Name = "Primary 2.4/5Ghz",
                Security = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Primary
            };
            wirelessNetworks.Add(primary);

            //wirelesssetup_basic.html
            var request = new RestRequest("/wirelesssetup_basic.html", Method.GET, DataFormat.Json);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wirelesssetup_radiosetup.html?wlIndex=0");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            // A non-200 reply returns a new empty list; a parse that finds nothing is filtered to
            // empty at the end instead.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }
            try
            {
                using (var reader = new StringReader(response.Content))
                {
                    string content;
                    while ((content = reader.ReadLine()) != null)
                    {
                        // In the JavaScript form the value sits between the first pair of double
                        // quotes, so Split('"')[1] picks it: gv_ssid = "Home"; gives Home.
                        if (content.Contains("gv_ssid = "))
                        {
                            wirelessNetworks[0].Ssid = content.Split('"')[1];
                        }
                        else if (content.Contains("gv_wlWpaPsk = "))
                        {
                            wirelessNetworks[0].Passphrase = content.Split('"')[1];
                        }
                        else if (content.Contains("<input type=\"hidden\" name=\"wlSsid_wl0v0\""))
                        {
                            // For a hidden input, splitting on double quotes puts the type value
                            // at index 1, the name at 3 and the next attribute's value at 5. With
                            // value following name, as in name="wlSsid_wl0v0" value="Home", index
                            // 5 is Home.
                            wirelessNetworks[0].Ssid = content.Split('"')[5];
                        }
                        else if (content.Contains("<input type=\"hidden\" name=\"wlWpaPsk_wl0v0\""))
                        {
                            // Each match overwrites the field, so whichever form appears later in
                            // the page wins.
                            wirelessNetworks[0].Passphrase = content.Split('"')[5];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // The result is empty when no SSID was found, and a passphrase without an SSID is
            // dropped with its entry.
            return wirelessNetworks.FindAll(m => !string.IsNullOrEmpty(m.Ssid));
        }

        /// <summary>
        /// Reads up to three networks from the security page, where gv_ssid[i] and gv_wlWpaPsk[i]
        /// use index 0 for the primary network and 1 and 2 for the two guest slots.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary_others()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            var primary = new WirelessNetwork
            {
                Enabled = true,
                Name = "Primary 2.4/5Ghz",
                Security = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Primary
            };
            var guestShared = new WirelessNetwork
            {
                Name = "Guest 2.4/5Ghz",
                Security = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Guest
            };
            // Second guest slot. Both guest entries share one display Name and leave Enabled at
            // its default.
            var guestNshared = new WirelessNetwork
            {
                Name = "Guest 2.4/5Ghz",
                Security = "",
                SsidBroadcast = true,
                WirelessNetworkType = WirelessNetworkType.Guest
            };
            // Added in index order, so wirelessNetworks[i] lines up with gv_ssid[i] in the page.
            wirelessNetworks.Add(primary);
            wirelessNetworks.Add(guestShared);
            wirelessNetworks.Add(guestNshared);

            var request = new RestRequest("/wirelesssetup_security.html", Method.GET, DataFormat.Json);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wirelesssetup_advanced.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            try
            {
                using (var reader = new StringReader(response.Content))
                {
                    string content;
                    while ((content = reader.ReadLine()) != null)
                    {
                        // The match text includes the opening quote, so each test only hits its
                        // own index. The value is the text between the first pair of double
                        // quotes.
                        if (content.Contains("gv_ssid[0] = \""))
                        {
                            wirelessNetworks[0].Ssid = content.Split('"')[1];
                        }
                        else if (content.Contains("gv_ssid[1] = \""))
                        {
                            wirelessNetworks[1].Ssid = content.Split('"')[1];
                        }
                        else if (content.Contains("gv_ssid[2] = \""))
                        {
                            wirelessNetworks[2].Ssid = content.Split('"')[1];
                        }
                        else if (content.Contains("gv_wlWpaPsk[0] = \""))
                        {
                            wirelessNetworks[0].Passphrase = content.Split('"')[1];
                        }
                        else if (content.Contains("gv_wlWpaPsk[1] = \""))
                        {
                            wirelessNetworks[1].Passphrase = content.Split('"')[1];
                        }
                        else if (content.Contains("gv_wlWpaPsk[2] = \""))
                        {
                            wirelessNetworks[2].Passphrase = content.Split('"')[1];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Slots whose SSID stayed empty are removed, so the result holds zero to three
            // networks in slot order.
            return wirelessNetworks.FindAll(m => !string.IsNullOrEmpty(m.Ssid));
        }


        /// <summary>
        /// Makes two page reads: the security page's networks come first, then the primary network
        /// from the basic page. Either part may be empty on failure.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<WirelessNetwork>();
            networks.AddRange(GetWirelessNetworkPrimary_others());
            networks.AddRange(GetWirelessNetworkPrimary());
            return networks;
        }


        /// <summary>
        /// Alias for getRestrictions.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            return getRestrictions();
        }


        /// <summary>
        /// Parses the scheduling-access page's schedulerules variable into one DeviceDetails per
        /// rule, tagging each as blocked or scheduled. The restrict methods consult this list
        /// before changing anything.
        /// </summary>
        private List<DeviceDetails> getRestrictions()
        {
            var request = new RestRequest("/advancedsetup_schedulingaccess.html", Method.GET, DataFormat.Json);

            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_schedulingaccess.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            // Declared outside the try so that rules parsed before an exception are still returned
            // by the final return.
            var deviceList = new List<DeviceDetails>();
            try
            {
                using (var reader = new StringReader(response.Content))
                {
                    string content;
                    while ((content = reader.ReadLine()) != null)
                    {
                        if (content.Contains("var schedulerules = '"))
                        {
                            var decodedString = HttpUtility.HtmlDecode(content);
                            // "var schedulerules = 'R1|R2|';" gives "R1", "R2" and an empty
                            // trailing entry, which the check below skips.
                            var schedules = decodedString.Replace("var schedulerules = '", "").Replace("';", "").Trim().Split('|');
                            foreach (var schedule in schedules)
                            {
                                if (string.IsNullOrEmpty(schedule))
                                {
                                    continue;
                                }
                                // Fields by position: field 0 is kept as VmStorageSegment and
                                // later sent as rmLst to delete the rule, field 1 is the MAC,
                                // field 2 the day names, and fields 3 and 4 the start and end
                                // times on a 12-hour clock with AM/PM. A rule with fewer than five
                                // fields throws and ends the whole parse.
                                var scheduleInfo = schedule.Split('/');
                                // Mac/siI/AE-4C-D8-E4-F9-2Emac_AE-4C-D8-E4-F9-2E/08:14AM/08:15AM
                                var deviceDetails = new DeviceDetails();
                                deviceDetails.VmStorageSegment = scheduleInfo[0];
                                deviceDetails.MacAddress = scheduleInfo[1];
                                string scheduleDays = scheduleInfo[2];
                                // Uses the invariant culture so that the AM/PM designator parses
                                // the same under every system locale.
                                var starttime = DateTime.ParseExact(scheduleInfo[3], "h:mtt", CultureInfo.InvariantCulture);
                                var startTimeSpan = starttime.TimeOfDay;
                                var endtime = DateTime.ParseExact(scheduleInfo[4], "h:mtt", CultureInfo.InvariantCulture);
                                var endTimeSpan = endtime.TimeOfDay;

                                // Recognises the rule DoBlockDevice writes: start_time 120 and
                                // end_time 135 minutes after midnight are 02:00 and 02:15. Any
                                // rule starting in hour 2 and ending at 02:15 is read as a block,
                                // whatever its days.
                                if (startTimeSpan.Hours == 02 && endTimeSpan.Hours == 02 && endTimeSpan.Minutes == 15)
                                {
                                    deviceDetails.Blocked = true;
                                    deviceDetails.RestrictMode = RestrictMode.Block;
                                }
                                else
                                {
                                    // Every other rule is read back as a schedule named after the
                                    // MAC.
                                    deviceDetails.RestrictMode = RestrictMode.Schedule;

                                    var newSchedule = new Schedule()
                                    {
                                        Enabled = true,
                                        NameInternal = deviceDetails.MacAddress,
                                        Name = deviceDetails.MacAddress,
                                        ScheduleType = ScheduleType.Router,
                                        Days = DaysOfWeek.None
                                    };


                                    // Day names are matched as substrings of field 2, each one
                                    // setting its flag. For example "MonWedFri" gives Monday |
                                    // Wednesday | Friday, and a field with none of the names
                                    // leaves Days as None.
                                    if (scheduleDays.Contains("Sun"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Sunday;
                                    }
                                    if (scheduleDays.Contains("Mon"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Monday;
                                    }
                                    if (scheduleDays.Contains("Tue"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Tuesday;
                                    }
                                    if (scheduleDays.Contains("Wed"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Wednesday;
                                    }
                                    if (scheduleDays.Contains("Thu"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Thursday;
                                    }
                                    if (scheduleDays.Contains("Fri"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Friday;
                                    }
                                    if (scheduleDays.Contains("Sat"))
                                    {
                                        newSchedule.Days |= DaysOfWeek.Saturday;
                                    }

                                    // Minutes 14, 29, 44 and 59 move up one minute onto the
                                    // quarter hour, so 08:14 becomes 08:15 and 09:59 becomes
                                    // 10:00; other minutes stay as read.
                                    if (startTimeSpan.Minutes == 14 || startTimeSpan.Minutes == 29 || startTimeSpan.Minutes == 44 || startTimeSpan.Minutes == 59)
                                    {
                                        startTimeSpan = startTimeSpan.Add(new TimeSpan(0, 1, 0));
                                    }

                                    if (endTimeSpan.Minutes == 14 || endTimeSpan.Minutes == 29 || endTimeSpan.Minutes == 44 || endTimeSpan.Minutes == 59)
                                    {
                                        endTimeSpan = endTimeSpan.Add(new TimeSpan(0, 1, 0));
                                    }

                                    newSchedule.StartTime = startTimeSpan;
                                    newSchedule.EndTime = endTimeSpan;

                                    // Prefers an app-side schedule with the same days and times,
                                    // so the device maps back to that schedule's Id and Enabled
                                    // flag. Otherwise the freshly built schedule, with Enabled
                                    // true, is used.
                                    var existingSchedule = ScheduleFindMatchingSchedule(newSchedule);
                                    if (existingSchedule == null)
                                    {
                                        existingSchedule = newSchedule;
                                    }
                                    deviceDetails.ScheduleAssigned = existingSchedule;
                                }
                                // Blocked and scheduled devices are both added;
                                // SchedulesPerDeviceGet filters the list down to the scheduled
                                // ones.
                                deviceList.Add(deviceDetails);
                            }

                            break;
                        }
                    }
                }

                return deviceList;
            }
            catch (Exception)
            {
            }

            return deviceList;
        }

        /// <summary>
        /// The first schedule in AppData.Schedules with equal Days, StartTime and EndTime wins;
        /// names and Enabled are not compared. It returns new Schedule(existing) rather than the
        /// stored instance, and null when nothing matches.
        /// </summary>
        private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule)
        {

            foreach (var existingSchedule in AppData.Schedules)
            {
                if ((mySchedule.Days == existingSchedule.Days) && (mySchedule.StartTime == existingSchedule.StartTime) &&
                    (mySchedule.EndTime == existingSchedule.EndTime))
                {
                    return new Schedule(existingSchedule);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the router on each call; DoBlockDevice and DoUnrestrictkDevice call it before
        /// every change.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        /// <summary>
        /// No-op, and IsBlockAllEnabled reports false to match.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// true adds a block rule. false removes the device's rule, whether that rule is a block or
        /// a schedule.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            if (block)
            {
                Restrict(blockDevice, RestrictMode.Block);
            }
            else
            {
                Restrict(blockDevice, RestrictMode.Unrestrict);
            }
        }

        /// <summary>
        /// Group blocking has no effect for this model.
        /// </summary>
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        /// <summary>
        /// Returns false; schedule changes are written to the router per device as they are made.
        /// </summary>
        public bool SchedulesApply()
        {
            return false;
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            DoRestrict(blockDevice, restrictMode);
        }

        /// <summary>
        /// Devices are handled one at a time, and each one makes its own router reads and posts.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
            {
                Restrict(device, restrictMode);
            }
        }

        /// <summary>
        /// Always false, since BlockAll does nothing.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// Runs Unrestrict for every known device. A device with no rule on the router costs one
        /// page read and no POST.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            foreach (var device in AppData.AllKnownDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
        }

        /// <summary>
        /// Block and Schedule first remove the device's current rule so that the new rule replaces
        /// it; Unrestrict only removes. Any other mode does nothing.
        /// </summary>
        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(device);
                    break;
                case RestrictMode.Block:
                    DoUnrestrictkDevice(device);
                    DoBlockDevice(device);
                    break;
                case RestrictMode.Schedule:
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice(device);
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Scans the whole reply and takes the value between the first pair of single quotes on any
        /// sessionKey line, with or without spaces around '='. The last such line wins, and
        /// SessionKey is left unchanged when none is found or the content cannot be read.
        /// </summary>
        private void GetSessionKey(IRestResponse response)
        {
            try
            {
                using (var reader = new StringReader(response.Content))
                {
                    string content;
                    while ((content = reader.ReadLine()) != null)
                    {
                        if (content.Contains("var sessionKey='"))
                        {
                            SessionKey = content.Split('\'')[1];
                        }
                        if (content.Contains("var sessionKey = '"))
                        {
                            SessionKey = content.Split('\'')[1];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds the fixed 02:00–02:15, day-64 rule that getRestrictions reads back as a block, and
        /// returns early when the device already has a rule read as blocked.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device)
        {
            //<h12 class="text_gray"> Internet Access Restricted- <span class="scheduleitemActiveMac"><script>
            var alreadyDenied = Restrictions().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).FirstOrDefault();
            // The MAC comparison ignores case. A device whose rule is a schedule does not return
            // early here, but DoRestrict has already removed that rule.
            if (alreadyDenied != null)
            {
                if (alreadyDenied.Blocked)
                {
                    return;
                }
            }
            //detail_access.tod HTTP/1.1" 200
            var request = new RestRequest("/detail_access.tod", Method.POST, DataFormat.Json);

            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_schedulingaccess.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // In the add form, start_time and end_time are minutes after midnight. The username is
            // the MAC, "_", and the days, start and end run together, here 64, 120 and 135, giving
            // "_64120135".
            request.AddParameter("action", "add");
            request.AddParameter("mac", device.MacAddress);
            request.AddParameter("username", device.MacAddress + "_64120135");
            request.AddParameter("days", "64"); //sunday 1, monday 2, tuesday 4, wednesday 8, thursday 16, friday 32, saturday 64, everyday 127
            request.AddParameter("start_time", "120");
            request.AddParameter("end_time", "135");
            // Only this first POST sends needthankyou, and its reply is where the next session key
            // is read from.
            request.AddParameter("needthankyou", "advancedsetup_schedulingaccess.html");
            request.AddParameter("sessionKey", SessionKey);

            var response = Client.Execute(request);

            // Any non-200 reply triggers Login and one resend of the same request.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }

            // Must run before the second request is built, so that request carries the key from
            // this reply rather than the one just sent.
            GetSessionKey(response);

            // The second POST repeats the add without needthankyou, using the refreshed key and
            // the thank-you page as Referer; its reply is not checked.
            request = new RestRequest("/detail_access.tod", Method.POST, DataFormat.Json);

            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "add");
            request.AddParameter("mac", device.MacAddress);
            request.AddParameter("username", device.MacAddress + "_64120135");
            request.AddParameter("days", "64"); //sunday 1, monday 2, tuesday 4, wednesday 8, thursday 16, friday 32, saturday 64, everyday 127
            request.AddParameter("start_time", "120");
            request.AddParameter("end_time", "135");
            request.AddParameter("sessionKey", SessionKey);

            response = Client.Execute(request);
        }

        /// <summary>
        /// Adds a rule for the device's assigned schedule. device.ScheduleAssigned must be set, as
        /// SchedulesPerDeviceSet and ScheduleDeviceEnable do before they call DoRestrict.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            getRestrictions();

            // Days, start and end come from the Common helpers, and the end time uses the
            // round-down helper.
            int days = Common.GetDaysOfWeekFromMonday(device.ScheduleAssigned.Days);
            string startTime = Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.StartTime);
            string endTime = Common.GetMinutesOfDayTimeStringRoundDown(device.ScheduleAssigned.EndTime);

            //detail_access.tod HTTP/1.1" 200
            var request = new RestRequest("/detail_access.tod", Method.POST, DataFormat.Json);

            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "add");
            request.AddParameter("mac", device.MacAddress);
            // The username is the MAC, "_", and the days, start and end concatenated, the same
            // layout as the block rule.
            request.AddParameter("username", device.MacAddress + "_" +
                $"{days}" + $"{startTime}" + $"{endTime}");
            request.AddParameter("days", days); //sunday 1, monday 2, tuesday 4, wednesday 8, thursday 16, friday 32, saturday 64, everyday 127
            request.AddParameter("start_time", startTime);
            request.AddParameter("end_time", endTime);
            request.AddParameter("needthankyou", "advancedsetup_schedulingaccess.html");
            request.AddParameter("sessionKey", SessionKey);

            // Follows the same two-step pattern as DoBlockDevice: the first POST sends
            // needthankyou, a non-200 reply brings Login and one resend, the session key is read,
            // and a second POST follows whose reply is ignored.
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }

            GetSessionKey(response);

            request = new RestRequest("/detail_access.tod", Method.POST, DataFormat.Json);

            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "add");
            request.AddParameter("mac", device.MacAddress);
            request.AddParameter("username", device.MacAddress + "_" +
               $"{days}" + $"{startTime}" + $"{endTime}");
            request.AddParameter("days", days); //sunday 1, monday 2, tuesday 4, wednesday 8, thursday 16, friday 32, saturday 64, everyday 127
            request.AddParameter("start_time", startTime);
            request.AddParameter("end_time", endTime);
            request.AddParameter("sessionKey", SessionKey);

            response = Client.Execute(request);
        }

        /// <summary>
        /// Removes the first rule on the router whose MAC matches, ignoring case, by sending its
        /// VmStorageSegment as rmLst. Nothing is sent when no rule matches.
        /// </summary>
        private void DoUnrestrictkDevice(DeviceDetails device)
        {
            //<a onClick="deleteItem(0);" href="#" title="Unblock"><img border="0" src="../images/remove_icon.png"></a>
            var rm = Restrictions().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).FirstOrDefault();
            if (rm == null)
            {
                return;
            }

            // detail_access.tod HTTP/1.1" 200
            var request = new RestRequest("/detail_access.tod", Method.POST, DataFormat.Json);

            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advancedsetup_schedulingaccess.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "remove");
            request.AddParameter("rmLst", rm.VmStorageSegment);
            request.AddParameter("needthankyou", "advancedsetup_schedulingaccess.html");
            request.AddParameter("sessionKey", SessionKey);

            var response = Client.Execute(request);

            // Any non-200 reply triggers Login and one resend before the session key is read.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }

            GetSessionKey(response);

            request = new RestRequest("/detail_access.tod", Method.POST, DataFormat.Json);

            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/todthankyou_hide.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("action", "remove");
            request.AddParameter("rmLst", rm.VmStorageSegment);
            request.AddParameter("sessionKey", SessionKey);

            // Unlike in the add methods, the second remove POST is also checked and resent after
            // Login on a non-200 reply.
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                response = Client.Execute(request);
            }
        }

        /// <summary>
        /// The app does not reset this router; the user follows the instructions below instead.
        /// </summary>
        public void FactoryReset()
        {
        }

        /// <summary>
        /// No-op for this model.
        /// </summary>
        public void DisableApp(bool disableApp)
        {

        }

        /// <summary>
        /// Fixed help text for the user on resetting the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        /// <summary>
        /// Fixed help text shown at the admin password prompt.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router 'Admin' Password then press Return\nThe password is found on the label at the back of the Router just under 'Admin Password for Hub Manager'  and is a eight alphanumeric password.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Reboot is not offered, so this reports false.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }
        
        /// <summary>
        /// Get DeviceDetails from reservered DNS Addresses
        /// </summary>
        /// <returns>List of DeviceDetails</returns>
        public List<DeviceDetails> GetAddressReservation()
        {
            // No reservation support, so the list is always empty.
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// DHCP control is not offered; this returns false without contacting the router.
        /// </summary>
        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }
        
        /// <summary>
        /// Reservations are not written; returns false.
        /// </summary>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            return false;
        }
        
        public bool AddressReservationRemoveAll()
        {
            return false;
        }
        
        /// <summary>
        /// Firewall range rules are not offered; returns false without contacting the router.
        /// </summary>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }
        
        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }

        /// <summary>
        /// Creating a schedule alone changes nothing on the router; rules are written when devices
        /// are assigned to it.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        /// <summary>
        /// Returns true without any request.
        /// </summary>
        private bool DoScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }

        /// <summary>
        /// Builds one Schedule per scheduled rule with new Schedule(...) from each device's
        /// ScheduleAssigned, so two devices on the same schedule give two entries.
        /// </summary>
        private List<Schedule> DoScheduleGet()
        {
            var schedules = new List<Schedule>();
            foreach (var device in SchedulesPerDeviceGet())
            {
                schedules.Add(new Schedule(device.ScheduleAssigned));
            }
            return schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Removes the router rule of every known device whose assigned schedule has the same Id,
        /// then reports true whatever the posts returned.
        /// </summary>
        private bool DoScheduleDelete(Schedule schedule)
        {
            var devicesToRemove = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            foreach(var device in devicesToRemove)
            {
                DoRestrict(device, RestrictMode.Unrestrict);
            }
            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Rewrites each matching device's rule from its own ScheduleAssigned. The argument is used
        /// only for its Id, so the devices' ScheduleAssigned must already carry the new days and
        /// times.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            var devicesToUpdate = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            foreach (var device in devicesToUpdate)
            {
                DoRestrict(device, RestrictMode.Schedule);
            }
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// A fresh read of the rules, filtered to schedules so that blocked devices are left out.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            return getRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Assigns the same schedule object to each device before writing its rule, and always
        /// returns true.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                device.ScheduleAssigned = schedule;
                DoRestrict(device, RestrictMode.Schedule);
            }
            return true;
        }

        /// <summary>
        /// true assigns the schedule and writes the rule. false removes the device's rule but
        /// leaves ScheduleAssigned as it was.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoRestrict(device, RestrictMode.Schedule);
            }
            else
            {
                DoRestrict(device, RestrictMode.Unrestrict);
            }
            return true;
        }

        /// <summary>
        /// Enabling rewrites each matched device's rule from its own ScheduleAssigned, and
        /// disabling removes those rules. Schedule.Enabled is not written here; on read-back
        /// getRestrictions takes it from the matching app schedule or sets it to true.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                foreach (var device in devices)
                {
                    DoRestrict(device, RestrictMode.Schedule);
                }
            }
            else
            {
                foreach (var device in devices)
                {
                    DoRestrict(device, RestrictMode.Unrestrict);
                }
            }
            return true;
        }

        /// <summary>
        /// True only when the router has a scheduled rule for this MAC and the first such rule's
        /// schedule is Enabled. A null ScheduleAssigned, or any other exception, gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var schedulePerDevice = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (schedulePerDevice == null)
            {
                return false;
            }
            if (schedulePerDevice.Count() == 0)
            {
                return false;
            }
            try
            {
                var enabled = schedulePerDevice.FirstOrDefault().ScheduleAssigned.Enabled;
                return enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removing devices is not offered; returns false.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// No event log is read, so the list is always empty.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }
        /// <summary>
        /// Guest Wi-Fi is always reported off.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }
        /// <summary>
        /// Guest Wi-Fi cannot be switched; returns false.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }
        /// <summary>
        /// Service blacklists are not supported; the getters return empty lists and the setters
        /// return false.
        /// </summary>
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
        /// Prioritization is not supported; these members return false.
        /// </summary>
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
        /// No bitrate statistics are read, so the list is always empty.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
