/*
 * Drives a router's web management interface over HTTP with RestSharp: it logs in, reads devices,
 * wireless settings and firmware details, and writes parental-control rules, guest Wi-Fi state and
 * reboots. Login runs in a fixed order. The login page yields a page-version token (Manafest) used
 * in page URLs and Referer headers. A read of the login form yields an RSA public key, and the
 * admin password encrypted with that key is exchanged for a session token (Stok), which is placed
 * in the path of the data requests. Most requests retry once through ExecuteAfterLogin after a
 * non-OK status. Blocks and schedules are both stored as per-device parental-control entries with
 * a weekly calendar, converted to and from the 24-hour grid strings kept in Schedule.DayInfo.
 */
namespace WiFiController.Router.RouterT1
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Net;
    using HtmlAgilityPack;
    using RestSharp;
    using System.Linq;
    using Newtonsoft.Json;
    using WiFiController.Router.RouterT1;
    using WiFiController.Models.Interfaces;
    using WiFiController.Models.RouterModels;
    using WiFiController.Models;
    using WiFiController.Models.RouterDetection;

    using WiFiController.Models.Helpers;
    using WiFiController.Cryptography;
    using WiFiController.Cryptography.RsaBigInt;

    /// <summary>
    /// Implements IControllerInterface for one router family. Features the router lacks are filled
    /// with members that return false, empty lists or fixed values without sending any request.
    /// </summary>
    public class Router054 : IControllerInterface
    {
        public AppData AppData { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// One RestClient is shared by every call, so the cookie container set in the constructor
        /// carries session cookies from login into later requests.
        /// </summary>
        public RestClient Client { get; set; }

        /// <summary>
        /// Holds the token parsed from the login page's manifest attribute, or an empty string when
        /// it could not be read. GetLoginKeys, GetConnectedClientDevices, GoAdvanced and GoDhcpPage
        /// use it when building page names and Referer headers.
        /// </summary>
        private string Manafest { get; set; }
        /// <summary>
        /// Holds the last key response from GetLoginKeys. It stays null until a read succeeds, and
        /// it keeps an older value when a later read fails.
        /// </summary>
        private TpLinkLoginKeys TpLinkLoginK { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Holds the session token returned by DoLogin. Request paths embed it as
        /// ";stok=&lt;token&gt;/", and ExecuteAfterLogin swaps it in place when it logs in again.
        /// </summary>
        private string Stok { get; set; }
        /// <summary>
        /// Keeps the parental-control state from the last CheckParentalControlsEnabled call. That
        /// method resets it to false before each read.
        /// </summary>
        private bool IsParentalControlEnabled { get; set; }

        public Router054(AppData appData)
        {
            AppData = appData;
            // Advertises this router's capabilities through the shared RouterDetails before any
            // request is made. Blocking is per device, schedules live on the router with hourly
            // granularity, and a scheduled time range means blocked time.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.MaxSchedules = 32;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;

            // The base address is plain HTTP to the configured router IP. Every resource below is
            // a path relative to it.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        /// <summary>
        /// Returns an empty string; nothing device-specific is read from this router.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            var deviceInfo = "";
            return deviceInfo;
        }

        /// <summary>
        /// Reports success without contacting the router. The real handshake happens in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Fetches the login HTML and extracts the page-version token into Manafest. Any failure
        /// leaves Manafest empty rather than null, so later string concatenation still works.
        /// </summary>
        private void GetLoginPage()
        {
            var restRequest = new RestRequest("/webpages/login.html", Method.GET);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Upgrade-Insecure-Requests", "1");
            restRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(restRequest);
            // A non-OK response clears the token so that URLs built later do not carry a value
            // from an earlier session.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Manafest = "";
                return;
            }

            using (var reader = new StringReader(response.Content))
            {
                string line;
                // Scans line by line and stops at the first line that contains "manifest=". If no
                // line matches, Manafest keeps its previous value.
                while ((line = reader.ReadLine()) != null)
                {
                    // <html lang="en" manifest="app.e890667d.manifest">
                    if (line.Contains("manifest="))
                    {
                        try
                        {
                            // Splitting on double quotes takes the fourth piece, which is the
                            // second quoted value on the line. For `<html lang="en"
                            // manifest="app.abc.manifest">` the pieces are `<html lang=`, `en`, `
                            // manifest=`, `app.abc.manifest`, so piece 3 becomes "abc" after the
                            // prefix and suffix are stripped. A line with fewer quotes throws
                            // IndexOutOfRangeException, and the catch turns that into an empty
                            // token.
                            Manafest = line.Split('"')[3].Replace("app.", "").Replace(".manifest", "");
                            return;
                        }
                        catch (Exception)
                        {
                            Manafest = "";
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the login form for the RSA public key that DoLogin needs. It must run before
        /// DoLogin in each Login call.
        /// </summary>
        private void GetLoginKeys()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=/login?form=login", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, *; q=0.01");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            // The Referer carries the page-version token from GetLoginPage, so that step has to
            // run first for the header to be filled.
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/webpages/login.html?t=" + Manafest);
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            var response = Client.Execute(restRequest);
            // On failure TpLinkLoginK is left as it was. DoLogin then either stops on null or
            // reuses the key from an earlier successful read.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            try
            {
                TpLinkLoginK = JsonConvert.DeserializeObject<TpLinkLoginKeys>(response.Content);
                // Reading success makes a null deserialization result throw inside the try. That
                // exception is swallowed, and TpLinkLoginK has already been set to null, so
                // DoLogin returns false.
                var f = TpLinkLoginK.success;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Encrypts the admin password with the key from GetLoginKeys, posts it, and stores the
        /// returned session token in Stok. It returns true only when the status is OK, success is
        /// set, data is present and the token is non-empty.
        /// </summary>
        private bool DoLogin()
        {
            if (TpLinkLoginK == null)
            {
                return false;
            }
            // The key arrives as a two-element array: element 0 is passed as the modulus and
            // element 1 as the exponent of the public key. A shorter array throws here, outside
            // the try below.
            var n = TpLinkLoginK.data.password[0];
            var e = TpLinkLoginK.data.password[1];
            var rsa = new RSA();
            rsa.SetPublic(n, e);
            // The encrypted result is lower-cased here and again when it is added as a parameter.
            // The router receives lower-case text either way.
            var hashedPasswd = rsa.Encrypt(AppData.RouterDetails.AdminPassword).ToLower();

            // Login is posted with an empty token in the path, because no session exists yet.
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=/login?form=login", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, *; q=0.01");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/webpages/login.html");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "login");
            restRequest.AddParameter("password", hashedPasswd.ToLower());

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            try
            {
                var logindataResult = JsonConvert.DeserializeObject<TpLinkLoginResponse>(response.Content);
                if (!logindataResult.success)
                {
                    return false;
                }
                if (logindataResult.data == null)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(logindataResult.data.stok))
                {
                    return false;
                }
                // Stok is replaced only on a fully successful login. Every failed check above
                // keeps the earlier token.
                Stok = logindataResult.data.stok;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the three login steps in the order they depend on each other: the page token, then
        /// the key, then the credential exchange. Any failure, including a network or parse error,
        /// is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            GetLoginPage();
            GetLoginKeys();
            return DoLogin() ? new LoginResult() { LoginResultStatus = LoginResultStatus.Success } : new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Sends nothing to the router. The retry paths call it before ExecuteAfterLogin, so in
        /// practice a retry is just a fresh login.
        /// </summary>
        public void Logout()
        {
        }

        /// <summary>
        /// Logs in again and reissues a request that failed. Because the old token is baked into
        /// the resource path, the path is rewritten: with an old Stok of "abc" and a new one of
        /// "def", "/cgi-bin/luci/;stok=abc/admin/status?form=all" becomes
        /// "/cgi-bin/luci/;stok=def/admin/status?form=all". The response is returned without a
        /// further retry. The caller checks its status.
        /// </summary>
        private IRestResponse ExecuteAfterLogin(RestRequest request)
        {
            var oldStok = Stok;
            Login();
            request.Resource = request.Resource.Replace(";stok=" + oldStok + "/", ";stok=" + Stok + "/");
            return Client.Execute(request);
        }

        /// <summary>
        /// Turns spaces into hyphens, then strips each listed character in turn. For example,
        /// "Kid's Tablet #1" becomes "Kid's-Tablet-#1" and then "Kids-Tablet-1". Characters not in
        /// the list, such as the closing brace or a backslash, stay in the name.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            var charactersToRemove = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            var newName = charactersToRemove.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
            return newName;
        }

        /// <summary>
        /// Refreshes known devices, then reads the router's parental-control entries. Both results
        /// are discarded, but reading the restrictions can add new Schedule objects to
        /// AppData.Schedules through ScheduleFindMatchingSchedule.
        /// </summary>
        public void SyncLaunch()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Runs the same two steps as SyncLaunch once setup finishes.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// A router sync only refreshes the firmware, model and uptime fields in RouterDetails.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Merges the router's current device list into AppData's known devices and returns what
        /// AllKnownDevicesAddAnyNewDevices returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var machineDiscoveriesOnRouter = ConnectedDevices();

            return AppData.AllKnownDevicesAddAnyNewDevices(machineDiscoveriesOnRouter, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            var devices = GetConnectedDevices();
            return devices;
        }

        /// <summary>
        /// Reads the DHCP reservation table and turns each entry into a DeviceDetails.
        /// ReservationType records whether the reservation is switched on.
        /// </summary>
        private List<DeviceDetails> GetDevicesStaticAddresses()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/dhcps?form=reservation", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "load");

            // On a non-OK status it logs in once more and retries. A second non-OK status gives an
            // empty list rather than an exception.
            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var devices = new List<DeviceDetails>();

            // A parse failure partway through keeps the devices already added and drops the rest.
            // A null data list returns an empty list.
            try
            {
                var tpLinkRouterDetails = JsonConvert.DeserializeObject<TpLinkRouter_ReservedClientList>(response.Content);
                for (var i = 0; i < tpLinkRouterDetails.data.Count; i++)
                {
                    var tpLinkRouterDetailsData = tpLinkRouterDetails.data[i];
                    var device = new DeviceDetails();
                    // Reserved entries are marked Connected even though the reservation table
                    // itself does not show whether they are online.
                    device.Connected = true;
                    device.MacAddress = tpLinkRouterDetailsData.mac;
                    device.DeviceIpAddress = tpLinkRouterDetailsData.ip;
                    device.DeviceName = tpLinkRouterDetailsData.comment;
                    device.ReservationType = tpLinkRouterDetailsData.enable == "on" ? "Static(enabled)" : "Static(disabled)";
                    devices.Add(device);
                }
            }
            catch (Exception)
            {
            }

            return devices;
        }

        /// <summary>
        /// Reads the live DHCP client table. Unlike the reservation and status reads, its Referer
        /// names the index page with the page-version token.
        /// </summary>
        private List<DeviceDetails> GetConnectedClientDevices()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/dhcps?form=client", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/webpages/index." + Manafest + ".html");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "load");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var devices = new List<DeviceDetails>();

            try
            {
                // Each client becomes a DeviceDetails from its MAC, IP and name. WireType is left
                // unset because this table does not say how the client is attached.
                var tpLinkRouterDetails = JsonConvert.DeserializeObject<TpLinkRouter_DhcpClientList>(response.Content);
                for (var i = 0; i < tpLinkRouterDetails.data.Count; i++)
                {
                    var tpLinkRouterDetailsData = tpLinkRouterDetails.data[i];
                    var device = new DeviceDetails();
                    device.Connected = true;
                    device.MacAddress = tpLinkRouterDetailsData.macaddr;
                    device.DeviceIpAddress = tpLinkRouterDetailsData.ipaddr;
                    device.DeviceName = tpLinkRouterDetailsData.name;
                    devices.Add(device);
                }
            }
            catch (Exception)
            {
            }

            return devices;
        }

        /// <summary>
        /// Reads the status page and builds devices from its wired and wireless host lists. This is
        /// the only source that sets WireType.
        /// </summary>
        private List<DeviceDetails> GetDevicesSummary()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/status?form=all", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var devices = new List<DeviceDetails>();

            try
            {
                var dashboardPage = JsonConvert.DeserializeObject<TpLinkRouterDashboardPage>(response.Content);
                var wiredDevices = dashboardPage.data.access_devices_wired;
                var wirelessDevices = dashboardPage.data.access_devices_wireless_host;
                // Wired hosts are added before wireless ones. If the wireless list is null, the
                // foreach throws, the catch swallows it, and the wired entries already added are
                // still returned.
                foreach (var wiredDevice in wiredDevices)
                {
                    var device = new DeviceDetails();
                    device.Connected = true;
                    device.MacAddress = wiredDevice.macaddr;
                    device.DeviceIpAddress = wiredDevice.ipaddr;
                    device.DeviceName = wiredDevice.hostname;
                    device.WireType = WireType.Wired;
                    devices.Add(device);
                }
                foreach (var wirelessDevice in wirelessDevices)
                {
                    var device = new DeviceDetails();
                    device.Connected = true;
                    device.MacAddress = wirelessDevice.macaddr;
                    device.DeviceIpAddress = wirelessDevice.ipaddr;
                    device.DeviceName = wirelessDevice.hostname;
                    device.WireType = WireType.Wireless;
                    devices.Add(device);
                }
            }
            catch (Exception)
            {
            }

            return devices;
        }

        /// <summary>
        /// Combines three router sources and drops MAC duplicates, with the first source winning:
        /// the status summary, then DHCP clients, then reservations. For example, a MAC present in
        /// both the summary and the reservation table keeps the summary's hostname and WireType,
        /// and the reservation is skipped.
        /// </summary>
        private List<DeviceDetails> GetConnectedDevices()
        {
            var currentDevices = new List<DeviceDetails>();
            try
            {
                currentDevices = GetDevicesSummary();
            }
            catch (Exception)
            {
                // ignored
            }

            // then go and get connected devices
            foreach (var clientDevice in GetConnectedClientDevices())
            {
                // MACs are compared after lower-casing, so "AA-BB" and "aa-bb" count as the same
                // device.
                if (!currentDevices.Any(m => m.MacAddress.ToLower() == clientDevice.MacAddress.ToLower()))
                {
                    currentDevices.Add(clientDevice);
                }
            }

            // and also get devices that have static addresses.
            foreach (var clientDevice in GetDevicesStaticAddresses())
            {
                if (!currentDevices.Any(m => m.MacAddress.ToLower() == clientDevice.MacAddress.ToLower()))
                {
                    currentDevices.Add(clientDevice);
                }
            }
            return currentDevices;
        }

        /// <summary>
        /// Requests the advanced-settings frame page named with the page-version token and discards
        /// the response. The only effect is on the router's side and on session cookies.
        /// </summary>
        private void GoAdvanced()
        {
            var restRequest = new RestRequest("/webpages/pages/frame/advanced." + Manafest + ".html", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "text/html, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/webpages/index." + Manafest + ".html");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
        }

        /// <summary>
        /// Requests the DHCP server page named with the page-version token and discards the
        /// response, like GoAdvanced.
        /// </summary>
        private void GoDhcpPage()
        {
            var restRequest = new RestRequest("/webpages/pages/userrpm/dhcpServer." + Manafest + ".html", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "text/html, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/webpages/index." + Manafest + ".html");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
        }

        /// <summary>
        /// Wireless MAC filtering is reported as deny mode, while the filter-list members below
        /// send nothing. Blocking goes through the parental-control entries instead.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            // all wifi is by mac address.
            return WirelessMacFilteringMode.Deny;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            // Not relevant for this router.
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            // Not relevant for this router.
        }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            // Not relevant for this router.
        }

        public void WifiMacFilteringGetPageDetails()
        {
            // Not relevant for this router.
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            // Not relevant for this router.
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
            // Not relevant for this router.
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            // Not relevant for this router.
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Reports Online without contacting the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Reads the firmware page and copies hardware version, firmware version and total uptime
        /// into RouterDetails.
        /// </summary>
        public void RouterVersionInfo()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/firmware?form=upgrade", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }

            // Parsing is attempted on whatever response came back, even after a failed retry. A
            // parse failure is swallowed, and the earlier RouterDetails values stay.
            try
            {
                var r = JsonConvert.DeserializeObject<TpLinkRouterInfo>(response.Content);
                AppData.RouterDetails.Model = r.data.hardware_version;
                AppData.RouterDetails.FwVersion = r.data.firmware_version;
                AppData.RouterDetails.Operator = "tplink";
                // UpTime is stored as the text form of whatever totaltime holds; no unit
                // conversion is done.
                AppData.RouterDetails.UpTime = $"{r.data.totaltime}";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lists the guest networks first (2.4 GHz, then 5 GHz), followed by the primary networks
        /// in the same band order. A band whose read fails is simply missing.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            wirelessNetworks.AddRange(getGuestWirelessNetwork());
            wirelessNetworks.AddRange(getPrimaryWirelessNetwork());
            return wirelessNetworks;
        }

        /// <summary>
        /// Reads the 2.4 GHz and 5 GHz guest settings with two separate requests. A failed 2.4 GHz
        /// read returns at once, so the 5 GHz band is not read either.
        /// </summary>
        private List<WirelessNetwork> getGuestWirelessNetwork()
        {
            var wirelessNetworks = new List<WirelessNetwork>();

            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/wireless?form=guest_2g", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return wirelessNetworks;
            }

            try
            {
                // The Name strings set here are what SetGuestWiFi later searches for "2" and "5",
                // so changing them affects that method. Enabled is true only when the router
                // reports "on".
                var r = JsonConvert.DeserializeObject<TpLink_Router_Guest_Get>(response.Content).data;
                var wirelessNetwork = new WirelessNetwork()
                {
                    Ssid = r.ssid,
                    Passphrase = r.psk_key,
                    Security = r.encryption,
                    Name = "2.4 GHz Guest",
                    WirelessNetworkType = WirelessNetworkType.Guest,
                    Enabled = r.enable == "on" ? true : false,
                };
                wirelessNetworks.Add(wirelessNetwork);
            }
            catch (Exception)
            {
            }

            // This request is built after any re-login done by the first one, so it picks up the
            // refreshed Stok.
            restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/wireless?form=guest_5g", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return wirelessNetworks;
            }

            try
            {
                var r = JsonConvert.DeserializeObject<TpLink_Router_Guest_Get>(response.Content).data;
                var wirelessNetwork = new WirelessNetwork()
                {
                    Ssid = r.ssid,
                    Passphrase = r.psk_key,
                    Security = r.encryption,
                    Name = "5 GHz Guest",
                    WirelessNetworkType = WirelessNetworkType.Guest,
                    Enabled = r.enable == "on" ? true : false,
                };
                wirelessNetworks.Add(wirelessNetwork);
            }
            catch (Exception)
            {
            }

            return wirelessNetworks;
        }

        /// <summary>
        /// Reads both primary bands in one request by giving the form parameter twice. The response
        /// data holds separate 2g and 5g fields.
        /// </summary>
        private List<WirelessNetwork> getPrimaryWirelessNetwork()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/wireless?form=wireless_2g&form=wireless_5g", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            var wirelessNetworks = new List<WirelessNetwork>();
            try
            {
                var r = JsonConvert.DeserializeObject<TpLink_Router_Wireless_Info>(response.Content).data;
                // Primary networks are always reported as enabled and carry no Security value,
                // because no enable or encryption field is read from this response.
                var wirelessNetwork = new WirelessNetwork()
                {
                    Ssid = r.wireless_2g_ssid,
                    Passphrase = r.wireless_2g_psk_key,
                    Name = "2.4 GHz Primary",
                    WirelessNetworkType = WirelessNetworkType.Primary,
                    Enabled = true,
                };
                wirelessNetworks.Add(wirelessNetwork);
                wirelessNetwork = new WirelessNetwork()
                {
                    Ssid = r.wireless_5g_ssid,
                    Passphrase = r.wireless_5g_psk_key,
                    Name = "5 GHz Primary",
                    WirelessNetworkType = WirelessNetworkType.Primary,
                    Enabled = true,
                };
                wirelessNetworks.Add(wirelessNetwork);
            }
            catch (Exception)
            {
            }

            return wirelessNetworks;
        }

        /// <summary>
        /// The router's parental-control device list is the only restriction store, so this is just
        /// that list.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Reads whether parental control is switched on. The flag is reset first, so a failed
        /// request or parse reports false, and EnsureParentalControlsEnabled then tries to switch
        /// it on.
        /// </summary>
        private bool CheckParentalControlsEnabled()
        {
            IsParentalControlEnabled = false;
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/parental_control?form=enable", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "read");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return IsParentalControlEnabled;
            }
            try
            {
                var r = JsonConvert.DeserializeObject<TpLink_Router_ParentalControl_Status>(response.Content);
                IsParentalControlEnabled = r.data.enable == "on";
                return IsParentalControlEnabled;
            }
            catch (Exception)
            {
            }
            return IsParentalControlEnabled;
        }

        /// <summary>
        /// Writes enable=on only when the read says it is off or could not be read. The response to
        /// the write is not checked, so a failed enable is not reported.
        /// </summary>
        private void EnsureParentalControlsEnabled()
        {
            if (!CheckParentalControlsEnabled())
            {
                var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/parental_control?form=enable", Method.POST);
                restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
                restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
                restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
                restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
                restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

                restRequest.AddParameter("operation", "write");
                restRequest.AddParameter("enable", "on");

                var response = Client.Execute(restRequest);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logout();
                    response = ExecuteAfterLogin(restRequest);
                }
            }
        }

        /// <summary>
        /// Loads every parental-control device entry and turns each into a DeviceDetails. Entries
        /// noted "BlockRule" become full blocks. Any other note is treated as the name of a
        /// schedule, and the entry's calendar becomes that schedule's DayInfo.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/parental_control?form=device", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "load");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            var devices = new List<DeviceDetails>();
            try
            {
                var r = JsonConvert.DeserializeObject<TpLink_Router_ParentalControl_Devices>(response.Content);
                // Vm2Index records the entry's position in the router's list. DoUnrestrictDevice
                // uses it as the removal index, so it is only valid until the list changes.
                for (int i = 0; i < r.data.Count; i++)
                {
                    var device = new DeviceDetails()
                    {
                        MacAddress = r.data[i].mac,
                        DeviceName = r.data[i].name,
                        VmStorageSegment = r.data[i].DotName,
                        Vm2Index = i,
                    };
                    // The note text is the only thing that tells a block from a schedule.
                    // DoBlockDevice writes this exact string, and DoSchedulekDevice writes the
                    // schedule name instead.
                    if (r.data[i].note == "BlockRule")
                    {
                        device.Blocked = true;
                        device.RestrictMode = RestrictMode.Block;
                    }
                    else
                    {
                        var schedule = new Schedule();
                        schedule.Name = r.data[i].note;
                        schedule.NameInternal = r.data[i].note;
                        schedule.ScheduleType = ScheduleType.Router;
                        // A calendar that fails to parse, or holds out-of-range hours, throws
                        // here. The catch below then ends the whole scan, keeping only the entries
                        // read before it.
                        schedule.DayInfo = GetScheduleDaysInfo(r.data[i].calendar);
                        device.RestrictMode = RestrictMode.Schedule;
                        device.Blocked = false;
                        // Matching is by name only. Two entries with the same note and different
                        // calendars resolve to the first stored schedule with that name.
                        Schedule matchingSchedule = ScheduleFindMatchingSchedule(schedule);
                        device.ScheduleAssigned = matchingSchedule;
                    }
                    devices.Add(device);
                }
            }
            catch (Exception)
            {

            }
            return devices;
        }

        /// <summary>
        /// Returns a new Schedule built from the stored schedule with the same name. When none
        /// exists, the schedule built from the router is given a fresh Id, added to
        /// AppData.Schedules, and returned itself, so later scans match it by name.
        /// </summary>
        private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule)
        {
            foreach (var schedule in AppData.Schedules)
            {
                if (mySchedule.Name == schedule.Name)
                {
                    return new Schedule(schedule);
                }
            }
            mySchedule.Id = AppData.ScheduleGenerateNewId();
            AppData.Schedules.Add(mySchedule);
            return mySchedule;
        }

        /// <summary>
        /// Builds seven day strings in order, Sunday through Saturday, one per calendar key. Each
        /// is a 24-character hour grid followed by the text Common.GetHourlyDayBinaryInfo gives for
        /// that day. A null day gets an all-zero grid, meaning no restricted hours.
        /// </summary>
        private List<string> GetScheduleDaysInfo(string calendar)
        {
            var result = new List<string>();
            /*
              "calendar": 
              "{\"sun\":[[0,24]],\"mon\":[[0,9,11,24]],\"tue\":null,\"wed\":null,\"thu\":null,\"fri\":null,\"sat\":null}"
    "calendar": "{\"sun\":[[0,24]],\"mon\":[[0,24]],\"tue\":[[0,24]],\"wed\":[[0,24]],\"thu\":[[0,24]],\"fri\":[[0,24]],\"sat\":[[0,24]]}"
    */
            var dailyResult = JsonConvert.DeserializeObject<TpLink_Router_ParentalControl_Calendar>(calendar);
            if (dailyResult.sun == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Sunday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.sun, DayOfWeek.Sunday));
            }

            if (dailyResult.mon == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Monday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.mon, DayOfWeek.Monday));
            }

            if (dailyResult.tue == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Tuesday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.tue, DayOfWeek.Tuesday));
            }

            if (dailyResult.wed == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Wednesday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.wed, DayOfWeek.Wednesday));
            }

            if (dailyResult.thu == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Thursday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.thu, DayOfWeek.Thursday));
            }

            if (dailyResult.fri == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Friday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.fri, DayOfWeek.Friday));
            }

            if (dailyResult.sat == null)
            {
                result.Add("000000000000000000000000" + Common.GetHourlyDayBinaryInfo(DayOfWeek.Saturday));
            }
            else
            {
                result.Add(ScheduleGetDayInfoFromDayPeriods(dailyResult.sat, DayOfWeek.Saturday));
            }
            return result;
        }

        /// <summary>
        /// Marks each [start, stop) pair of hours with '1' in a 24-character grid. For mon
        /// [[0,9,11,24]], the pair (0,9) sets positions 0 through 8 and the pair (11,24) sets 11
        /// through 23, giving "111111111001111111111111". The grid is then passed through
        /// Common.Reverse before the day suffix is appended.
        /// </summary>
        private string ScheduleGetDayInfoFromDayPeriods(List<List<int>> blockItems, DayOfWeek dayOfWeek)
        {
            var blocked = "000000000000000000000000";
            // {\"sun\":[[0,24]],\"mon\":[[0,9,11,24]],\"tue\":null,\"wed\":null,\"thu\":null,\"fri\":null,\"sat\":null}"
            foreach (var blockItem in blockItems)
            {
                // Values are read two at a time, so an inner list can hold several ranges, and an
                // odd trailing value is ignored. Both the single-list form [[0,9,11,24]] and the
                // split form [[0,9],[11,24]] from GetDailyResult give the same grid.
                for (var j = 0; j + 1 < blockItem.Count; j += 2)
                {
                    var startHour = blockItem[j];
                    var stopMinusStart = blockItem[j + 1] - startHour;
                    // Remove and Insert replace exactly stop-start characters, so the length stays
                    // 24. A start or stop outside 0 to 24, or a stop below its start, throws
                    // ArgumentOutOfRangeException.
                    blocked = blocked.Remove(startHour, stopMinusStart).Insert(startHour, new String('1', stopMinusStart));
                }
            }
            // GetCalendarJsonString applies Common.Reverse to the hour part again before
            // rebuilding ranges. Keep the two reversals paired if either side changes.
            blocked = Common.Reverse(blocked) + Common.GetHourlyDayBinaryInfo(dayOfWeek);
            return blocked;
        }

        /// <summary>
        /// Switches parental control on if needed and removes any existing entry for the device.
        /// Then it adds a block or schedule entry, or adds nothing for Unrestrict. The removal must
        /// come first: DoBlockDevice and DoSchedulekDevice return without writing when the MAC
        /// already has an entry.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            EnsureParentalControlsEnabled();
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoUnrestrictDevice(blockDevice);
                    DoBlockDevice(blockDevice);
                    break;
                case RestrictMode.Schedule:
                    DoUnrestrictDevice(blockDevice);
                    DoSchedulekDevice(blockDevice);
                    break;
                case RestrictMode.Unrestrict:
                    DoUnrestrictDevice(blockDevice);
                    break;
            }
        }

        /// <summary>
        /// Adds a parental-control entry that covers every hour of every day and carries the note
        /// "BlockRule", which getBlockedDevices reads back as a block. If the MAC already has any
        /// entry, it returns without writing.
        /// </summary>
        private void DoBlockDevice(DeviceDetails device)
        {
            var devices = getBlockedDevices().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devices.Count > 0)
            {
                return;
            }

            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/parental_control?form=device", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // The insert places the new entry at index 0 using the router's add key. This shifts
            // the positions, and so the Vm2Index values, of existing entries.
            restRequest.AddParameter("operation", "insert");
            restRequest.AddParameter("key", "add");
            restRequest.AddParameter("index", "0");
            restRequest.AddParameter("old", "add");
            // The entry is a JSON object whose calendar field is itself a JSON string, so the
            // calendar's inner quotes are backslash-escaped within the C# literal.
            restRequest.AddParameter("new", "{\"name\":\""
                + device.DeviceName
                + "\",\"mac\":\""
                + device.MacAddress
                + "\",\"calendar\":\"{\\\"sun\\\":[[0,24]],\\\"mon\\\":[[0,24]],\\\"tue\\\":[[0,24]],\\\"wed\\\":[[0,24]],\\\"thu\\\":[[0,24]],\\\"fri\\\":[[0,24]],\\\"sat\\\":[[0,24]]}\",\"note\":\""
                 + "BlockRule"
                + "\",\"enable\":\"on\"}");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
        }

        /// <summary>
        /// Adds a scheduled entry whose calendar comes from the device's assigned schedule and
        /// whose note is that schedule's name. The note is how getBlockedDevices later links the
        /// entry back to a Schedule. ScheduleAssigned must be set before this is called.
        /// </summary>
        private void DoSchedulekDevice(DeviceDetails device)
        {
            var devices = getBlockedDevices().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devices.Count > 0)
            {
                return;
            }

            // GetCalendarJsonString returns text with its key quotes already escaped, so it can
            // sit directly inside the quoted calendar value below.
            var calendarJsonString = GetCalendarJsonString(device.ScheduleAssigned.DayInfo);

            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/parental_control?form=device", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "insert");
            restRequest.AddParameter("key", "add");
            restRequest.AddParameter("index", "0");
            restRequest.AddParameter("old", "add");
            // {\"sun\":[[0,24]],\"mon\":[[0,24]],\"tue\":[[0,24]],\"wed\":[[0,24]],\"thu\":[[0,24]],\"fri\":[[0,24]],\"sat\":[[0,24]]}\",
            restRequest.AddParameter("new", "{\"name\":\""
                + device.DeviceName
                + "\",\"mac\":\""
                + device.MacAddress
                + "\",\"calendar\":\""
                + calendarJsonString
                + "\",\"note\":\""
                 + device.ScheduleAssigned.Name
                + "\",\"enable\":\"on\"}");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
        }

        /// <summary>
        /// Turns Schedule.DayInfo strings back into the router's calendar JSON. The last seven
        /// characters select the day, and the rest is the hour grid, reversed and converted into
        /// ranges. A day whose suffix matches none of the seven patterns is skipped, and a later
        /// string for the same day overwrites an earlier one.
        /// </summary>
        private string GetCalendarJsonString(List<string> dayInfo)
        {
            var n = new TpLink_Router_ParentalControl_Calendar();
            foreach (var day in dayInfo)
            {
                var dayOfWeekBits = day.Substring(day.Length - 7);
                var hourBits = Common.Reverse(day.Substring(0, day.Length - 7));
                if (dayOfWeekBits == "0000001")
                {
                    n.sun = GetDailyResult(hourBits);
                }
                else if (dayOfWeekBits == "0000010")
                {
                    n.mon = GetDailyResult(hourBits);
                }
                else if (dayOfWeekBits == "0000100")
                {
                    n.tue = GetDailyResult(hourBits);
                }
                else if (dayOfWeekBits == "0001000")
                {
                    n.wed = GetDailyResult(hourBits);
                }
                else if (dayOfWeekBits == "0010000")
                {
                    n.thu = GetDailyResult(hourBits);
                }
                else if (dayOfWeekBits == "0100000")
                {
                    n.fri = GetDailyResult(hourBits);
                }
                else if (dayOfWeekBits == "1000000")
                {
                    n.sat = GetDailyResult(hourBits);
                }
            }
            // With nulls written, only Monday set gives
            // {"sun":null,"mon":[[0,9],[11,24]],...,"sat":null}. Removing the null entries leaves
            // {"mon":[[0,9],[11,24]]}, and escaping the keys gives {\"mon\":[[0,9],[11,24]]}. The
            // removals assume sat is written last. When every day is null, the earlier removals
            // leave {"sat":null} with no comma, so the second sat removal turns it into {}.
            var json = JsonConvert.SerializeObject(n);
            // remember the unset ones
            return json.Replace("\"sun\":null,", "").
                Replace("\"mon\":null,", "").
                Replace("\"tue\":null,", "").
                Replace("\"wed\":null,", "").
                Replace("\"thu\":null,", "").
                Replace("\"fri\":null,", "").
                Replace(",\"sat\":null", "").Replace("\"sat\":null", "").
                Replace("\"sun\"", "\\\"sun\\\"").
                Replace("\"mon\"", "\\\"mon\\\"").
                Replace("\"tue\"", "\\\"tue\\\"").
                Replace("\"wed\"", "\\\"wed\\\"").
                Replace("\"thu\"", "\\\"thu\\\"").
                Replace("\"fri\"", "\\\"fri\\\"").
                Replace("\"sat\"", "\\\"sat\\\"");
        }

        /// <summary>
        /// Converts a 24-character grid into separate [from, to) hour ranges, or null when no hour
        /// is set. For "111111111001111111111111", position 0 starts a run, the 0 at position 9
        /// closes it as [0,9], position 11 starts another run, and position 23 being 1 closes it as
        /// [11,24], giving [[0,9],[11,24]].
        /// </summary>
        private List<List<int>> GetDailyResult(String hourGridValue)
        {
            // [[0,9,11,24]]
            var result = new List<List<int>>();

            if (hourGridValue == "000000000000000000000000")
            {
                return null;
            }

            var previous = 0;
            var @from = 0;
            var to = 0;
            for (var i = 0; i < hourGridValue.Length; i++)
            {
                var n = hourGridValue[i] == '1' ? 1 : 0;
                if (i == 0 && n == 1)
                {
                    from = 0;
                }
                if (n != previous && n == 1)
                {
                    from = i;
                }
                // A run still open at the last hour is closed at 24 here, because no later 0
                // exists to close it. An all-ones grid therefore gives [[0,24]].
                if (i == 23 && n == 1)
                {
                    result.Add(new List<int>() { from, 24 });
                }

                // The i != 0 guard matters only for the first character, where previous is 0. A
                // grid of another length never reaches the i == 23 close and can lose a trailing
                // run.
                if (n != previous && n == 0 && i != 0)
                {
                    to = i;
                    result.Add(new List<int>() { from, to });
                }
                previous = n;
            }
            return result;
        }

        /// <summary>
        /// Deletes the first router entry whose MAC matches, case-insensitively, using the position
        /// read moments earlier. An entry third in the list is removed with key "key-2" and index
        /// 2. Only one entry is removed per call, and a device with no entry sends nothing.
        /// </summary>
        private void DoUnrestrictDevice(DeviceDetails device)
        {
            var devices = getBlockedDevices().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devices.Count == 0)
            {
                return;
            }

            var n = devices.Count;
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/parental_control?form=device", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "remove");
            restRequest.AddParameter("key", $"key-{devices[0].Vm2Index}");
            restRequest.AddParameter("index", $"{devices[0].Vm2Index}");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
        }

        /// <summary>
        /// Handles each device through the single-device Restrict. Every device repeats the enable
        /// check and reloads the entry list, so positions stay current after each change.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            foreach (var device in blockDevice)
            {
                Restrict(device, restrictMode);
            }
        }

        public void RestrictionsRemoveAll()
        {
            // Each entry from getBlockedDevices is given either Block or Schedule, so this filter
            // keeps every entry. DoUnrestrictDevice reloads the list before each removal, so
            // indices from earlier removals are not reused.
            var blockedDevices = getBlockedDevices().FindAll(m => m.RestrictMode != RestrictMode.Unrestrict);
            // First we need to unblock all devices
            foreach (var device in blockedDevices)
            {
                DoUnrestrictDevice(device);
            }
        }

        /// <summary>
        /// Block-all, per-device and per-group blocking, factory reset and app disabling are not
        /// carried out on this router. These members return false or do nothing.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            // Not relevant for this router.
            return false;
        }

        public void BlockAll(bool airplaneMode)
        {
            // Not relevant for this router.
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // Not relevant for this router.
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
            // Not relevant for this router.
        }

        public void FactoryReset()
        {
            // Not relevant for this router.
        }

        public void DisableApp(bool disableApp)
        {
            // Not relevant for this router.
        }

        /// <summary>
        /// Fixed help text shown to the user; nothing is read from the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: " +
                "If you change the password and have forgotten it, you can reset the device to its factory settings. " +
                "WARNING All previous settings and data will be erased (SSID and paswords) " +
                "To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. " +
                "The default device passwords are printed on the sticker on the back of the device.";
        }

        public string RouterCredentialsInstructions()
        {
            return
                "Enter the 'Router Password' and press Return\n" +
                "You've changed the default password from 'admin'\n" +
                "If you have changed and forgotten the Router password see Reset Router to factory defaults.\n" +
                "NOTE: This is NOT the WiFi Password!";
        }

        /// <summary>
        /// Posts a write to the reboot form, with the usual single retry. It returns true whatever
        /// the response, so a true result does not confirm the reboot started.
        /// </summary>
        public bool Reboot()
        {
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/system?form=reboot", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "write");

            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            return true;
        }

        /// <summary>
        /// Address reservation, DHCP server switching and firewall range members send nothing. They
        /// return an empty list or false.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            var devices = new List<DeviceDetails>();
            return devices;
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
        /// Returns true without a router call. A schedule reaches the router only when devices are
        /// restricted to it, via DoSchedulekDevice.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            /*
            This is not used for individual mode because you can't "assign" a device to a schedule.
            The Schedule Creation is done in RestrictDevices.
            That is, you first save the schedule,
            then for the device you enter the properties and save....
            */
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            // Returns AppData's own list object, so changes a caller makes to the list are made to
            // the shared schedules.
            return AppData.Schedules;
        }

        /// <summary>
        /// Removes the router entries of every known device whose assigned schedule has this name.
        /// The schedule itself stays in AppData.Schedules.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Name == schedule.Name).ToList();
            foreach (var d in devices)
            {
                DoUnrestrictDevice(d);
            }
            return true;
        }

        /// <summary>
        /// Resends each matching device through Restrict, which removes and re-adds its entry. The
        /// calendar sent comes from each device's own ScheduleAssigned, not from the schedule
        /// passed in.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            // get all the devices that are assigned, and send a new schedule
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Name == schedule.Name).ToList();
            Restrict(devices, RestrictMode.Schedule);
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            // Re-reads the router on every call and keeps only entries parsed as schedules.
            return Restrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule).ToList();
        }

        /// <summary>
        /// Assigns the schedule to each device before restricting it, because DoSchedulekDevice
        /// reads the calendar and note from ScheduleAssigned.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                device.ScheduleAssigned = schedule;
                Restrict(device, RestrictMode.Schedule);
            }
            return true;
        }

        /// <summary>
        /// Enabling assigns the schedule and writes a scheduled entry. Disabling removes the
        /// device's entry whatever kind it is.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                Restrict(device, RestrictMode.Schedule);
            }
            else
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
            return true;
        }

        /// <summary>
        /// Applies the enable or disable to every known device assigned a schedule with this name,
        /// using the same steps as ScheduleDeviceEnable.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Name == schedule.Name);
            if (enable)
            {
                Restrict(devices, RestrictMode.Schedule);
            }
            else
            {
                Restrict(devices, RestrictMode.Unrestrict);
            }
            return true;
        }

        /// <summary>
        /// Reads the router's scheduled entries and reports the Enabled flag of the schedule linked
        /// to the first entry with this MAC. No entry, or any exception, gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var devices = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devices == null) return false;
            if (devices.Count() == 0) return false;
            try
            {
                return devices.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Schedules are written per device as they change, so there is nothing left to apply.
        /// </summary>
        public bool SchedulesApply()
        {
            return true;
        }

        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }

        /// <summary>
        /// True when either guest band reports "on". Each call reads both bands from the router.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return getGuestWirelessNetwork().Any(mbox => mbox.Enabled);
        }

        /// <summary>
        /// Rewrites both guest bands with the requested on/off state, sending back the SSID,
        /// encryption and passphrase just read so they stay as they are. Hidden is always sent as
        /// off.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            /*
            Slightly different from the basic guest network method, because this router also has a 5GHz
            guest network. So we get the guest network, which will get us the basic 2.4 GHz, and then
            find the 5GHz and set that too.
             */
            var onOff = enable ? "on" : "off";
            var networks = getGuestWirelessNetwork();
            // The bands are found by their Name text: "2.4 GHz Guest" contains "2" and no "5", and
            // "5 GHz Guest" contains "5" and no "2".
            var guest_2 = networks.Find(m => m.Name.Contains("2"));
            var guest_5 = networks.Find(m => m.Name.Contains("5"));
            var ssid_2 = guest_2?.Ssid;
            var ssid_5 = guest_5?.Ssid;
            // If either band could not be read, nothing is written and the method returns false.
            if (ssid_2 == null || ssid_5 == null)
            {
                return false;
            }
            var restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/wireless?form=guest_2g", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "write");
            restRequest.AddParameter("enable", onOff);
            restRequest.AddParameter("ssid", ssid_2);
            restRequest.AddParameter("hidden", "off");
            restRequest.AddParameter("encryption", guest_2.Security);
            restRequest.AddParameter("psk_key", guest_2.Passphrase);
            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            // Built after the first write's possible re-login, so this request uses the current
            // Stok.
            restRequest = new RestRequest("/cgi-bin/luci/;stok=" + Stok + "/admin/wireless?form=guest_5g", Method.POST);
            restRequest.AddHeader("Host", AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restRequest.AddParameter("operation", "write");
            restRequest.AddParameter("enable", onOff);
            restRequest.AddParameter("ssid", ssid_5);
            restRequest.AddParameter("hidden", "off");
            restRequest.AddParameter("encryption", guest_5.Security);
            restRequest.AddParameter("psk_key", guest_5.Passphrase);

            response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Logout();
                response = ExecuteAfterLogin(restRequest);
            }
            // Returns true once both writes have been sent, without checking either response.
            return true;
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            /*
            Not applicable
            */
            return false;
        }

        /// <summary>
        /// Service blacklists, prioritisation and bitrate statistics are not read from this router.
        /// These members return empty lists or false.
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
