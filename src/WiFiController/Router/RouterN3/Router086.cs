/*
 * Drives a router's web admin interface over HTTP through a single cookie-keeping RestClient. Most
 * reads call GetLocalApi, which fetches a JSON model of the router into netgearLocalApi; callers
 * then read devices, wireless settings, system info and the session token from that shared
 * snapshot. Changes are form POSTs to /Forms/config or /Forms/wifiACL. Each POST carries the
 * snapshot's token and is retried once after Login on a 401. Configuration changes are then
 * followed by a success.json poll, a WiFi restart and another poll. Blocking a device adds it to
 * the wireless access-control blacklist, and many interface members return fixed values without
 * contacting the router.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterN3
{
    public partial class Router086 : IControllerInterface
    {
        #region Properties

        /// <summary>
        /// Shared application state; Init writes this router's capability flags into
        /// AppData.RouterDetails, and IpAddress from it is used in every request's headers.
        /// </summary>
        public AppData AppData {get;set;}
        /// <summary>
        /// One client is reused for all requests, so the session cookie set during DoLogin is what
        /// authenticates every later call. Several methods switch FollowRedirects off and must set
        /// it back to true on every exit path.
        /// </summary>
        public RestClient Client {get;set;}
        /// <summary>
        /// Sent as the Authorization header by the reboot requests in RebootType2.
        /// </summary>
        private string Token {get;set;}
        private WirelessMacFilteringMode WifiMacFilterMode {get;set;}
        /// <summary>
        /// Last model parsed by GetLocalApi. A failed request or failed parse leaves the previous
        /// snapshot in place, so readers can see stale data rather than nothing.
        /// </summary>
        private NetgearM1RootObject netgearLocalApi {get;set;}
        /// <summary>
        /// Set while DoLogin runs GetLocalApi, so a 401 there does not call Login again and recurse
        /// through DoLogin.
        /// </summary>
        private bool isLoggingIn;

        #endregion

        #region LocalImplementation
        #region Initialisation
        /// <summary>
        /// AppData.RouterDetails must already hold the IP address, because Init builds the client's
        /// base URL from it exactly once.
        /// </summary>
        public Router086(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = false;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The base URL is fixed here; a later change to IpAddress alters the Host and Referer
            // headers but not the address the client connects to.
            Client = new RestClient($@"http://{AppData.RouterDetails.IpAddress}");
            // Without a cookie container the session cookie from the login POST would be dropped
            // and every later request would get a 401.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            // Starts non-null so the null checks in the readers pass before the first successful
            // fetch.
            netgearLocalApi = new NetgearM1RootObject();
        }
        public string DeviceSpecificInfo()
        {
            return "";
        }
        #endregion
        #region Authentication

        /// <summary>
        /// No network work is done here; the real authentication happens in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, e.g. one second after midnight on 1 January
        /// 1970 gives 1000. getDhcpReservations uses it as a cache-busting query value.
        /// </summary>
        private long currentTimestamp()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Any failure inside DoLogin, including a caught exception, is reported as
        /// LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }
        /// <summary>
        /// Returns a fixed value, so the x query parameter of GetLocalApi is identical on every
        /// call.
        /// </summary>
        private int randomNumber()
        {
            return 40020;
        }
        /// <summary>
        /// Fetches the router's JSON model and replaces netgearLocalApi with it. Most other methods
        /// call this first so that they read current values and a current security token.
        /// </summary>
        private void GetLocalApi()
        {
            var request = new RestRequest($@"/api/model.json?internalapi=1&x={randomNumber()}", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
            // A 401 triggers one Login and one resend, unless DoLogin is the caller. The second
            // response is used whatever its status.
            if (response.StatusCode == HttpStatusCode.Unauthorized && !isLoggingIn)
            {
                Login();
                response = Client.Execute(request);
            }
            // Any non-OK status returns without touching netgearLocalApi.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
            try
            {
                // A parse exception is swallowed, so the previous snapshot survives.
                netgearLocalApi = Newtonsoft.Json.JsonConvert.DeserializeObject<NetgearM1RootObject>(response.Content);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Loads index.html and discards the response; the only effect kept is any cookie the
        /// container records.
        /// </summary>
        private void GetIndexHtm()
        {
            var request = new RestRequest($@"index.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
        }

        /// <summary>
        /// Fetches a fresh token, then posts it with the admin password to /Forms/config with
        /// redirects disabled. Success or failure is judged from the text of the redirect page.
        /// Every exit restores FollowRedirects to true.
        /// </summary>
        private bool DoLogin()
        {
            try
            {
                // The flag brackets only the GetLocalApi call; the catch below also clears it in
                // case that call throws.
                isLoggingIn = true;
                GetLocalApi();
                isLoggingIn = false;
                // If the fetched model has no session, this throws and the catch returns false.
                var token = netgearLocalApi.session.secToken;
                // Redirects stay off so the body is the router's redirect page, which names the
                // err_redirect or ok_redirect target checked below.
                Client.FollowRedirects = false;
                var request = new RestRequest($@"/Forms/config", Method.POST, DataFormat.Xml);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Accept", "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                request.AddParameter("token", token);
                request.AddParameter("err_redirect", "/index.html?loginfailed");
                request.AddParameter("ok_redirect", "/index.html");
                request.AddParameter("session.password", AppData.RouterDetails.AdminPassword);
                var response = Client.Execute(request);
                // The body pointing at the err_redirect URL means the router rejected the
                // password.
                if (response.Content.Contains("/index.html?loginfailed"))
                {
                    Client.FollowRedirects = true;
                    return false;
                }
                else if (response.Content.Contains($@"<p>The page is <a href=""http://{AppData.RouterDetails.IpAddress}/index.html"""))
                {
                    GetIndexHtm();
                    Client.FollowRedirects = true;
                    return true;
                }
                // A body with neither marker, such as an error page, counts as a failed login.
                Client.FollowRedirects = true;
                return false;
            }
            catch (Exception)
            {
                isLoggingIn = false;
                Client.FollowRedirects = true;
                return false;
            }
        }
        /// <summary>
        /// Posts the login form with a fresh token and an empty password; the response is ignored.
        /// </summary>
        private void DoLogoutCmd()
        {
            GetLocalApi();
            // Reads the token from the snapshot just fetched, so the two calls in DoLogout each
            // post a different fetch's token.
            var token = netgearLocalApi.session.secToken;
            Client.FollowRedirects = false;
            var request = new RestRequest($@"/Forms/config", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html,application/xhtml xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("token", token);
            request.AddParameter("err_redirect", "/index.html?loginfailed");
            request.AddParameter("ok_redirect", "/index.html");
            request.AddParameter("session.password", "");
            //for some reason you need to send a blank password twice.
            var response = Client.Execute(request);
            Client.FollowRedirects = true;

        }
        /// <summary>
        /// The empty-password post is sent twice and index.html is then loaded, all without
        /// checking any response.
        /// </summary>
        private void DoLogout()
        {
            DoLogoutCmd();
            DoLogoutCmd();
            GetIndexHtm();
        }
        public void Logout()
        {
            DoLogout();
        }

        /// <summary>
        /// Turns a device name into the form this router accepts.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// At launch only the blacklist access-control mode is enforced.
        /// </summary>
        public void SyncLaunch()
        {
            EnsureAccessControlEnabledBlackList();
        }

        /// <summary>
        /// Order matters: new devices are recorded first, the blacklist mode is enforced, and the
        /// current blacklist is then read (its result is discarded here).
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            EnsureAccessControlEnabledBlackList();
            Restrictions();
        }
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Reports Disabled because blocking here uses the access-control blacklist (BlockingMode
        /// is MacFilter in Init), not a MAC-filter mode this class sets.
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
        /// Replaces spaces with hyphens first, then strips each listed character. For example,
        /// "Bob's Phone (2)" becomes "Bob's-Phone-(2)" and then "Bobs-Phone-2". A null name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            // Characters not listed, such as '-', '_', '}' and '\\', pass through unchanged.
            var charsToRemove = new List<string>() { "'", @"""", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", @"'", ",", ".", "<", ">", "/", "?" };

            // Aggregate applies one Replace per listed character, feeding each result into the
            // next.
            return charsToRemove.Aggregate(deviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
        }

        /// <summary>
        /// Checks the router for any new devices and adds to the stored device list
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            // The second argument is passed to AppData unchanged; the returned list comes from
            // AppData.
            var connectedDevices = getConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
        }

        /// <summary>
        /// Returns the live list without adding anything to AppData's known devices.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Converts the model's client list into DeviceDetails. A missing model, router section or
        /// client list gives an empty list. Because GetLocalApi keeps old data on failure, the list
        /// may come from an earlier successful fetch.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            GetLocalApi();
            var ret = new List<DeviceDetails>();
            if (netgearLocalApi == null)
            {
                return ret;
            }
            if (netgearLocalApi.router == null)
            {
                return ret;
            }
            if (netgearLocalApi.router.clientList == null)
            {
                return ret;
            }
            foreach (var client in netgearLocalApi.router.clientList)
            {
                try
                {
                    // Clients without a MAC are skipped, since the MAC is what identifies a
                    // device.
                    if (client.MAC == null)
                    {
                        continue;
                    }
                    var d = new DeviceDetails();
                    d.MacAddress = client.MAC;
                    d.DeviceIpAddress = client.IP;
                    d.DeviceName = client.name;
                    // The source is upper-cased before matching, so "Ethernet" becomes "ETHERNET"
                    // and counts as wired, while "WiFi" or any other value counts as wireless. A
                    // null source throws, and the catch drops only that client.
                    d.WireType = client.source.ToUpper().Contains("ETHER") ? WireType.Wired : WireType.Wireless;
                    ret.Add(d);
                }
                catch (Exception)
                {
                }
            }
            return ret;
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
        /// <summary>
        /// Reports Online without any request; RouterOnlineStatus is the call that actually checks.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }
        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }
        /// <summary>
        /// Copies the model's general section into RouterDetails. If the model or that section is
        /// missing, RouterDetails is left unchanged.
        /// </summary>
        private void GetSystemInfo()
        {
            GetLocalApi();
            if (netgearLocalApi == null)
            {
                return ;
            }
            if (netgearLocalApi.general == null)
            {
                return ;
            }
            AppData.RouterDetails.UpTime = netgearLocalApi.general.upTime.ToString();
            AppData.RouterDetails.Date = netgearLocalApi.general.currTime.ToString();
            AppData.RouterDetails.Model = netgearLocalApi.general.deviceName;
            AppData.RouterDetails.HwVersion = netgearLocalApi.general.HWversion;
            // The firmware version and build date are joined with one space, e.g. "1.2" and "b7"
            // give "1.2 b7".
            AppData.RouterDetails.FwVersion = netgearLocalApi.general.FWversion + " " + netgearLocalApi.general.buildDate;

        }
        /// <summary>
        /// Any null along model, wwan and connection gives Offline, as does any value other than
        /// the exact, case-sensitive string "Connected".
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            GetLocalApi();
            if (netgearLocalApi?.wwan?.connection != "Connected")
            {
                return RouterStatus.Offline;
            }

            return RouterStatus.Online;
        }
        /// <summary>
        /// Only refreshes the system details held in AppData; nothing is returned.
        /// </summary>
        public void RouterVersionInfo()
        {
            GetSystemInfo();
            return;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var ret = new List<WirelessNetwork>();
            ret.AddRange(getWirelessNetworks());

            return ret;
        }
        /// <summary>
        /// Builds two entries from the model's wifi section, the second from its guest subsection.
        /// A null wifi or guest throws inside the try. The list then holds whatever was added
        /// before the throw, e.g. a null guest gives just the first entry.
        /// </summary>
        private List<WirelessNetwork> getWirelessNetworks()
        {
            var ret = new List<WirelessNetwork>();
            try
            {
                GetLocalApi();
                {
                    var t = new WirelessNetwork();
                    // The first entry is always reported as enabled; the model supplies only its
                    // SSID, passphrase, security and broadcast flag.
                    t.Enabled = true;
                    t.Name = "Primary 2.4GHz";
                    t.Passphrase = netgearLocalApi.wifi.passPhrase;
                    t.Security = netgearLocalApi.wifi.encryption;
                    t.Ssid = netgearLocalApi.wifi.SSID;
                    // The model stores a hidden flag, so broadcast is its negation.
                    t.SsidBroadcast = !netgearLocalApi.wifi.hiddenSSID;
                    t.WirelessNetworkType = WirelessNetworkType.Primary;
                    ret.Add(t);
                }
                {
                    var t = new WirelessNetwork();
                    // This entry's enabled state, SSID and credentials all come from the guest
                    // subsection.
                    t.Enabled = netgearLocalApi.wifi.guest.enabled;
                    t.Name = "Primary 5GHz";
                    t.Passphrase = netgearLocalApi.wifi.guest.passPhrase;
                    t.Security = netgearLocalApi.wifi.guest.encryption;
                    t.Ssid = netgearLocalApi.wifi.guest.SSID;
                    t.WirelessNetworkType = WirelessNetworkType.Primary;
                    ret.Add(t);
                }

                return ret;
            }
            catch (Exception)
            {
            }

            return ret;
        }
        private bool RouterAdminChangePassword(string oldPassword, string newPassword, string newPasswordAgain)
        {
            return false;

        }
        private bool RouterFactoryReset()
        {

            return false;


        }
        private void KeywordFilterStatus()
        {

        }
        private void KeywordFilterTrustedDevices()
        {
        }
        private bool KeywordFilter()
        {

            return false;

        }
        /// <summary>
        /// Reads the router's wireless blacklist from a fresh model. Each entry's id is kept in
        /// VmStorageSegment because AccessControlUnrestrict needs it to delete the entry. A missing
        /// model, wifi section or list gives an empty list.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            GetLocalApi();
            var ret = new List<DeviceDetails>();
            if (netgearLocalApi == null)
            {
                return ret;
            }
            if (netgearLocalApi.wifi == null)
            {
                return ret;
            }
            if (netgearLocalApi.wifi.accessBlackList == null)
            {
                return ret;
            }
            foreach (var entry in netgearLocalApi.wifi.accessBlackList)
            {
                try
                {
                    // Entries without a MAC are skipped; any other failure on an entry drops only
                    // that entry.
                    if (entry.MAC == null)
                    {
                        continue;
                    }
                    var d = new DeviceDetails();
                    d.MacAddress = entry.MAC;
                    d.VmStorageSegment = entry.id;
                    d.DeviceName = entry.name;
                    d.Blocked = true;
                    d.RestrictMode = RestrictMode.Block;
                    ret.Add(d);
                }
                catch (Exception)
                {
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads success.json and discards the body; its only handling is one re-login and resend
        /// on a 401. It runs before and after each WiFi restart.
        /// </summary>
        private void JsonSuccess()
        {
            var request = new RestRequest($@"/success.json", Method.GET, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
        }

        /// <summary>
        /// Asks the router to restart WiFi so access-control changes take effect. It reads the
        /// token from the snapshot already loaded and does not fetch a new one, so a fresh
        /// GetLocalApi must come first.
        /// </summary>
        private void WiFiRestart()
        {
            var request = new RestRequest($@"/Forms/config", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("wifi.restart", "Restart");
            request.AddParameter("err_redirect", "/error.json");
            request.AddParameter("ok_redirect", "/success.json");
            // The retry after Login resends this same request object, so it carries the token read
            // here.
            request.AddParameter("token", netgearLocalApi.session.secToken);

            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
        }
        /// <summary>
        /// Switches wireless access control to blacklist mode when the fresh model shows any other
        /// mode. The change is then applied by poll, WiFi restart and poll. A missing model or wifi
        /// section skips the change.
        /// </summary>
        private void EnsureAccessControlEnabledBlackList()
        {
            GetLocalApi();
            if (netgearLocalApi == null)
            {
                return;
            }
            if (netgearLocalApi.wifi == null)
            {
                return;
            }
            // The comparison is exact and case-sensitive; when it matches, no request is sent and
            // WiFi is not restarted.
            if (netgearLocalApi.wifi.accessControl == "BlackList")
            {
                return;
            }
            var request = new RestRequest($@"/Forms/config", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("wifi.accessControl", "BlackList");
            request.AddParameter("err_redirect", "/error.json");
            request.AddParameter("ok_redirect", "/success.json");
            request.AddParameter("token", netgearLocalApi.session.secToken);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            JsonSuccess();
            WiFiRestart();
            JsonSuccess();


        }

        /// <summary>
        /// Adds the device to the blacklist, naming the entry after its MAC with colons removed,
        /// e.g. "AA:BB:CC:DD:EE:FF" gives the name "AABBCCDDEEFF". A null MacAddress throws.
        /// </summary>
        private void AccessControlBlock(DeviceDetails device)
        {
            var request = new RestRequest($@"/Forms/wifiACL", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("action", "create");
            request.AddParameter("wifi.acEntry.type", "black");
            request.AddParameter("wifi.newACentry.name", device.MacAddress.Replace(":", ""));
            request.AddParameter("wifi.newACentry.MAC", device.MacAddress);

            request.AddParameter("err_redirect", "/error.json");
            request.AddParameter("ok_redirect", "/success.json");
            request.AddParameter("token", netgearLocalApi.session.secToken);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
        }
        /// <summary>
        /// Deletes a blacklist entry by the id kept in VmStorageSegment, not by MAC, so that field
        /// must hold the router's id for this device.
        /// </summary>
        private void AccessControlUnrestrict(DeviceDetails device)
        {
            var request = new RestRequest($@"/Forms/wifiACL", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("wifi.acEntry.type", "black");
            request.AddParameter("wifi.accessControlList.deleteId", device.VmStorageSegment);
            request.AddParameter("action", "delete");
            request.AddParameter("err_redirect", "/error.json");
            request.AddParameter("ok_redirect", "/success.json");
            request.AddParameter("token", netgearLocalApi.session.secToken);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
        }


        /// <summary>
        /// Calling MacFilteringList first both loads the current blacklist and refreshes the
        /// snapshot, giving AccessControlBlock and WiFiRestart a current token. Redirects stay off
        /// for the whole change and are restored in finally. Exceptions are swallowed, so callers
        /// cannot tell a failed change from a successful one.
        /// </summary>
        private void MacFilterBlockDevice(DeviceDetails device, bool block)
        {
            var devices = MacFilteringList();
            try
            {
                Client.FollowRedirects = false;
                if (block)
                {
                    AccessControlBlock(device);
                    JsonSuccess();
                    WiFiRestart();
                    JsonSuccess();
                }
                else
                {
                    try
                    {
                        // Matches the device by MAC ignoring case. If no blacklist entry matches,
                        // Find returns null, the access throws and is caught, and the delete is
                        // still sent with whatever VmStorageSegment the device already held.
                        device.VmStorageSegment = devices.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).VmStorageSegment;
                    }
                    catch (Exception)
                    {
                    }
                    AccessControlUnrestrict(device);
                    JsonSuccess();
                    WiFiRestart();
                    JsonSuccess();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Client.FollowRedirects = true;
            }
        }
        /// <summary>
        /// Returns the router's current blacklist as blocked devices.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }
        public void BlockAll(bool block)
        {
        }
        /// <summary>
        /// The block flag picks between adding a blacklist entry and removing one.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            {
                MacFilterBlockDevice(blockDevice, block);
            }
        }
        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(device, restrictMode);
        }
        /// <summary>
        /// Each device runs its own fetch, post, poll and WiFi restart, so n devices cause n WiFi
        /// restarts.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            foreach (var device in blockDevice)
            {
                Restrict(device, restrictMode);
            }
        }
        /// <summary>
        /// Only Block and Unrestrict reach the router; Schedule and any other mode do nothing.
        /// </summary>
        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    {
                        BlockDevice(device, true);
                        break;
                    }
                case RestrictMode.Unrestrict:
                    {
                        BlockDevice(device, false);
                        break;
                    }
                case RestrictMode.Schedule:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Sends an unrestrict for every known device, including ones never blocked. Each one
        /// fetches the blacklist and restarts WiFi, so the cost grows with the number of known
        /// devices.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            foreach (var device in AppData.AllKnownDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
        }

        /// <summary>
        /// The private reset returns false without sending any request, and that result is
        /// discarded here.
        /// </summary>
        public void FactoryReset()
        {
            RouterFactoryReset();
        }
        public void DisableApp(bool disableApp)
        {
        }
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Hitron router credentials are (Username=cusadmin; <password from label>)";
        }

        public string RouterCredentialsInstructions()
        {

            return "Enter the Router 'Admin' Username and Password then press Return\nThe username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website. Possibly 'cusadmin'\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";

        }
        /// <summary>
        /// The result is true when the final reboot form was accepted with status OK.
        /// </summary>
        public bool Reboot()
        {
            return RebootType2();
        }

        /// <summary>
        /// Loads RST_status.htm (re-logging in once on a 401), then reboot.htm. It finds the reboot
        /// form's action in that page and posts the confirmation to it. A non-OK status on either
        /// page load throws; a non-OK status on the confirmation returns false.
        /// </summary>
        private bool RebootType2()
        {
            var request = new RestRequest($@"/RST_status.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("Wrong Commnads");
            }
            request = new RestRequest($@"/reboot.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("Wrong Commnads");
            }
            var xmlhtml = new HtmlAgilityPack.HtmlDocument();
            xmlhtml.LoadHtml(response.Content);
            // Takes the first form whose action contains "reboot". If none matches, formAction is
            // null and the interpolated path below becomes just "/".
            var formAction = xmlhtml.DocumentNode.Descendants("form").Where(input => input.GetAttributeValue("action", "").Contains("reboot")).Select(input => input.Attributes["action"].Value).FirstOrDefault();
            request = new RestRequest($@"/{formAction}", Method.POST, DataFormat.Xml);

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/reboot.htm");
            request.AddHeader("Origin", $@"http://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("submit_flag", "reboot");
            request.AddParameter("yes", "Yes");
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }



            // When the reply mentions reboot_waiting, the calling thread blocks for 120000 ms (two
            // minutes) before logging in again. Without that marker it returns true at once.
            if (response.Content.Contains("reboot_waiting"))
            {
                System.Threading.Tasks.Task.Delay(120000).GetAwaiter().GetResult();
                Login();
            }
            return true;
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
        /// Treats the password as default only when it is exactly 8 characters and parses as an
        /// int. "12345678" gives true and "1234567a" gives false. "-1234567" also gives true,
        /// because int.TryParse accepts a sign. A null password throws.
        /// </summary>
        public bool IsAdminPasswordDefault(Models.RouterModels.RouterDetails routerDetails)
        {
            if (routerDetails.AdminPassword.Length == 8)
            {
                int n;
                bool isNumeric = int.TryParse(routerDetails.AdminPassword, out n);
                if (isNumeric)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        public bool IsWanPingable()
        {
            return false;
        }
        public bool IsPnpEnabled()
        {
            return false;
        }
        public void WanPingDisable(bool disable)
        {
        }
        public bool IsWiFiApEnabled()
        {
            return false;
        }
        public bool IsWiFiApSupported()
        {
            return false;
        }
        public bool IsWiFiGuestNetworkSupported()
        {
            return false;
        }
        public List<WirelessSurveyDetail> SurveyWirelessInfo()
        {
            return new List<WirelessSurveyDetail>();
        }

        public List<DhcpReservation> DhcpReservations()
        {
            return getDhcpReservations();
        }

        /// <summary>
        /// Fetches the reservation list with a timestamp query. Unlike the model readers, it does
        /// not retry after a 401. A non-OK status or unparseable body gives an empty list.
        /// </summary>
        private List<DhcpReservation> getDhcpReservations()
        {
            var request = new RestRequest($@"/data/getReservList.asp?_={currentTimestamp().ToString()}", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/index.html");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DhcpReservation>();
            }
            try
            {
           
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<DhcpReservation>>(response.Content);
            }
            catch (Exception)
            {

            }
            return new List<DhcpReservation>();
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

        public List<List<string>> GetEventLog()
        {
            return DoGetEventLog();
        }

        /// <summary>
        /// Refreshes the model but always returns an empty list; Init also reports the event log as
        /// unavailable.
        /// </summary>
        private List<List<string>> DoGetEventLog()
        {
            var list = new List<List<string>>();
            GetLocalApi();
            return list;
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
        #endregion
        #endregion

        /// <summary>
        /// These members return fixed values without contacting the router.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return false;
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
