/*
 * Drives one router's web admin pages over HTTP to read connected devices and set per-device
 * blocking and time schedules. A single RestClient with a shared cookie container carries the
 * login session, so Login must succeed before the page readers and form posts can work. Every
 * reader that gets a non-OK status logs in once and repeats its request. The readers parse tables
 * with HtmlAgilityPack, and two of them store the hidden "__form" and "__formtok" values that the
 * matching POST methods later send back. Blocking and scheduling rebuild the whole LAN schedule
 * form from a fresh read of the router's rule list, then post it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using ControllerArrisTg8xxCommon = WiFiController.Router.RouterV.ControllerVirginMediaCommon;

namespace WifiController
{
    public partial class Router087 : IControllerInterface
    {
        /// <summary>
        /// Shared by every request. The cookie container attached in Init keeps the login session
        /// between calls, so all page reads and posts must go through this one client.
        /// </summary>
        public RestClient Client { get; set; }
        private string Token { get; set; }
        private string Sid { get; set; }
        private string DmCookie { get; set; }
        /// <summary>
        /// Hidden form values from the advanced LAN clients page. DoAdvancedConnectedDevices sets
        /// them and ReserveDeviceIpAddress sends them back, so a reservation post is only valid
        /// after that page has been read in the same session.
        /// </summary>
        private string advancedLanEditKey { get; set; }
        private string advancedLanEditCommand { get; set; }
        /// <summary>
        /// Hidden form values from the LAN schedule page. Each MacFilteringFilterList call sets
        /// them and the three schedule POST methods send them, so each post reads the list first to
        /// get current values.
        /// </summary>
        private string macFilterEditKey { get; set; }
        private string macFilterEditCommand { get; set; }


        public AppData AppData { get; set; }
        public int SessionId = 11111;

        /// <summary>
        /// Init runs here, so the capability flags and the HTTP client exist before any other
        /// member is used.
        /// </summary>
        public Router087(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Advertises this router's abilities to the rest of the app: blocking is done through
            // router-side schedules, devices can be blocked one at a time, and schedules are daily
            // with whole-hour granularity and at most 32 entries.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 32;
            // All requests are plain HTTP to the router's configured address. If
            // RouterDetails.IpAddress changes later, a new instance is needed, because the base
            // URL is fixed here.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Without a cookie container the session cookie set at login would not be resent, and
            // every later page read would get a non-OK status and log in again.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        /// <summary>
        /// Returns an empty string because this router has no extra device details.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without any network call. The real authentication happens in Login
        /// through DoLogin.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Fetches the root page and pulls out the per-session key that the login form hashes with.
        /// It returns "" when the page is not OK or the key is not found, and DoLogin treats that
        /// as a failed login.
        /// </summary>
        private string GetAuthKey()
        {
            var request = new RestRequest("/", Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Purpose", "prefetch");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/main.cgi?page=login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(switchPageResult.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The marker line only introduces the assignment. The value is expected on
                        // the following line, so the reader consumes one more line here.
                        if (line.Contains("form.__hash.value ="))
                        {
                            string hash = reader.ReadLine();
                            try
                            {
                                // Takes the text between the first two double quotes. For a line
                                // like `  "k1";` the split gives ["  ", "k1", ";"], so "k1" is
                                // returned. A line with no quote, or a null line at the end of the
                                // page, throws. The catch swallows this and scanning goes on.
                                return hash.Split('"')[1];
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
            }
            // Reached when the status is not OK or no usable marker line was found.
            return "";
        }
        /// <summary>
        /// Computes HMAC-SHA1 of signatureString keyed by secret, with both strings ASCII-encoded.
        /// The 20-byte digest becomes 40 lowercase hex characters, because the dashes that
        /// BitConverter puts between bytes are removed.
        /// </summary>
        public static string HMACSHA1Enc(string secret, string signatureString)
        {
            var encoding = new System.Text.ASCIIEncoding();
            var keyByte = encoding.GetBytes(secret);
            var hmacsha1 = new System.Security.Cryptography.HMACSHA1(keyByte);
            hmacsha1.Initialize();
            var messageBytes = encoding.GetBytes(signatureString);
            return BitConverter.ToString(hmacsha1.ComputeHash(messageBytes)).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Login sequence: get the session key, hash the credentials with it, post the login form,
        /// then open the advanced area. It returns false at the first failing step, so no partial
        /// success is reported.
        /// </summary>
        private bool DoLogin()
        {
            string hash = GetAuthKey();
            if (string.IsNullOrEmpty(hash))
            {
                return false;
            }

            // The HMAC message is the admin username followed directly by the password, with no
            // separator. The key is the per-page value from GetAuthKey, so the resulting hash is
            // only good for this session.
            var md5Hash = HMACSHA1Enc(hash, AppData.RouterDetails.AdminUsername + AppData.RouterDetails.AdminPassword);

            var request = new RestRequest("/", Method.POST) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // The username is sent in clear, and the password only as part of the keyed hash. The
            // form token is left empty because no token has been read yet at this point.
            request.AddParameter("__formtok", "");
            request.AddParameter("__user", AppData.RouterDetails.AdminUsername);
            request.AddParameter("__auth", "login");
            request.AddParameter("__hash", md5Hash);
            var loginResult = Client.Execute(request);
            // A non-OK status fails the login before the body is examined.
            if (loginResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }
            // The router answers a rejected login with status 200 and the login page again. A body
            // that still contains the page's HMAC script is therefore read as a rejected login,
            // not a success.
            if (loginResult.Content.Contains("CryptoJS.HmacSHA1"))
            {
                return false;
            }
            // Opens the advanced section once after login. The response is ignored, so the only
            // effect is the request itself and any cookies it sets in the shared container.
            DoMainPage();
            return true;
        }

        /// <summary>
        /// Turns DoLogin's bool into a LoginResult. Every failure, including network errors and a
        /// missing session key, is reported as a credential mismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult()
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }
            return new LoginResult()
            {
                LoginResultStatus = LoginResultStatus.LoginFailMismatch
            };
        }

        /// <summary>
        /// Does nothing. The session is simply left to the cookie container.
        /// </summary>
        public void Logout()
        {
        }


        /// <summary>
        /// GET of "/advanced/" whose response is discarded. DoLogin calls it right after a
        /// successful login.
        /// </summary>
        private void DoMainPage()
        {
            var request = new RestRequest("/advanced/", Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            var switchPageResult = Client.Execute(request);
        }


        /// <summary>
        /// Delegates to the shared static helper imported under the alias, so this router formats
        /// names the same way as that class.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return ControllerArrisTg8xxCommon.GetRouterFormattedDeviceName(deviceName);
        }

        /// <summary>
        /// Reads the advanced LAN client list and posts reservations only when some device's
        /// reservation type lacks "STATIC" (case-insensitive). An empty list makes All return true,
        /// so nothing is posted. The read also sets the form values that ReserveDeviceIpAddress
        /// needs, which is why the read comes first.
        /// </summary>
        private void EnsureAllDevicesReservedStaticIpAddresses()
        {
            var knownDevices = DoAdvancedConnectedDevices();
            bool allSet = knownDevices.All(m => m.ReservationType.ToUpper().Contains("STATIC"));
            if (!allSet)
            {

                ReserveDeviceIpAddress(knownDevices);
            }
        }

        /// <summary>
        /// Posts the advanced LAN clients form with one pair of fields per device, built from the
        /// row data that DoAdvancedConnectedDevices parsed. Every listed device is sent, not only
        /// the ones still missing a static reservation.
        /// </summary>
        private void ReserveDeviceIpAddress(List<DeviceDetails> devices)
        {
            var request = new RestRequest("/advanced/lan_clients/", Method.POST) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advanced/lan_clients/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // These must come from the most recent GET of the same page. Otherwise the router
            // receives stale form values.
            request.AddParameter("__form", this.advancedLanEditCommand);
            request.AddParameter("__formtok", this.advancedLanEditKey);
            foreach (var device in devices)
            {
                // The field name is the one read from the row's first cell. The value is the 0 or
                // 1 derived from that cell's markup, so an existing device's state is written back
                // as it was read.
                request.AddParameter(device.IndexFirewallRule, device.Vm2Index);
                // The second field name comes from the sixth cell's input and is set to "1" for
                // each device. Rows where it could not be read carry the name "unknown".
                request.AddParameter(device.VmStorageSegment, "1");
            }
            // The form's empty new-client fields are sent too, so no new client entry is created
            // by this post.
            request.AddParameter("lan_group.1.new_client.hostname", "");
            request.AddParameter("lan_group.1.new_client.ip", "");
            request.AddParameter("lan_group.1.new_client.mac", "");
            var switchPageResult = Client.Execute(request);
            // A non-OK status is taken to mean the session expired. It logs in once and repeats
            // the same request object. The second result is not checked, so a failure after retry
            // is silent.
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }

        }

        /// <summary>
        /// Returns only the rows whose status cell reads active. The list is captured before the
        /// reservation step runs, so that step's extra requests do not change what is returned.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            List<DeviceDetails> resultDevices = DoConnectedDevices().FindAll(m => m.Connected);
            EnsureAllDevicesReservedStaticIpAddresses();
            return resultDevices;

        }

        /// <summary>
        /// Reads the advanced LAN clients page. It returns one DeviceDetails per row with a valid
        /// MAC and stores the page's form values for the reservation post. If the page has no
        /// table, the outer catch returns an empty list and the form values keep their old
        /// contents.
        /// </summary>
        private List<DeviceDetails> DoAdvancedConnectedDevices()
        {
            List<DeviceDetails> resultDevices = new List<DeviceDetails>();
            var request = new RestRequest("/advanced/lan_clients/", Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/status/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }
            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    HtmlDocument htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(switchPageResult.Content);
                    // Uses the first table on the page. If there is none, FirstOrDefault gives
                    // null and the next call throws into the outer catch.
                    var tableNodes = htmlDoc.DocumentNode.Descendants("table").Select(input => input).FirstOrDefault().Descendants("tr").Select(input => input);

                    // The token and command are the first inputs named "__formtok" and "__form". A
                    // missing input leaves the field null, since FirstOrDefault runs on an empty
                    // sequence.
                    var fToken = from input in htmlDoc.DocumentNode.Descendants("INPUT")
                                 where input.GetAttributeValue("name", "") == "__formtok"
                                 select input.Attributes["value"].Value;
                    advancedLanEditKey = fToken.FirstOrDefault();
                    var form = from input in htmlDoc.DocumentNode.Descendants("INPUT")
                               where input.GetAttributeValue("name", "") == "__form"
                               select input.Attributes["value"].Value;
                    advancedLanEditCommand = form.FirstOrDefault();

                    // Header rows and rows with fewer than four data cells throw an index error.
                    // The per-row catch skips them, so one bad row never stops the rest.
                    foreach (var tableNode in tableNodes)
                    {
                        try
                        {
                            var devices = tableNode.Descendants("td").ToArray();
                            DeviceDetails knownDevice = new DeviceDetails();
                            // Cell 1 is the IP, cell 2 the MAC and cell 0 the name. The MAC and
                            // name have the left-to-right mark entity removed, and all three lose
                            // newlines and outer spaces.
                            knownDevice.DeviceIpAddress = devices[1].InnerText.Replace("\n", "").Trim();
                            knownDevice.MacAddress = devices[2].InnerText.Replace("&lrm;", "").Replace("\n", "").Trim();
                            knownDevice.DeviceName = devices[0].InnerText.Replace("&lrm;", "").Replace("\n", "").Trim();
                            // Splitting the first cell's markup on '=' gives attribute fragments
                            // by position. For a hypothetical `<x a="0" b="1" c="r1">` the pieces
                            // are `<x a`, `"0" b`, `"1" c` and `"r1">`. Index 2 contains "\"1\"",
                            // so Vm2Index is 1, and index 3 stripped of '>' and quotes gives "r1".
                            string[] ruleInfo = devices[0].InnerHtml.Split('=');
                            knownDevice.IndexFirewallRule = ruleInfo[3].Replace(">", "").Replace("\"", "");
                            knownDevice.Vm2Index = ruleInfo[2].Contains("\"1\"") ? 1 : 0;
                            // Kept raw. EnsureAllDevicesReservedStaticIpAddresses only checks
                            // whether it contains "STATIC" after upper-casing.
                            knownDevice.ReservationType = devices[3].InnerText;
                            try
                            {
                                // The sixth cell's markup split on double quotes. Index 5 is the
                                // third quoted value, used as a form field name. A row without it
                                // gets "unknown" instead of being dropped.
                                var inp = devices[5].InnerHtml;
                                knownDevice.VmStorageSegment = inp.Split('"')[5];
                            }
                            catch (Exception ex)
                            {
                                knownDevice.VmStorageSegment = "unknown";
                            }
                            // Rows whose MAC cell fails the shared MAC check are left out, which
                            // also removes filler rows that happen to have enough cells.
                            if (Common.IsMacAddress(knownDevice.MacAddress))
                            {
                                resultDevices.Add(knownDevice);
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return resultDevices;
        }

        /// <summary>
        /// Reads the status LAN clients page into DeviceDetails, one per row with a valid MAC.
        /// Connected and wire type come from the status and type cells, and Vm2Index is a running
        /// count. It captures no form values, so it cannot prepare a reservation post.
        /// </summary>
        private List<DeviceDetails> DoConnectedDevices()
        {
            List<DeviceDetails> resultDevices = new List<DeviceDetails>();
            var request = new RestRequest("/status/lan_clients/", Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/status/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }
            // Starts at 1 and rises only for accepted rows. With rows A (valid), B (bad MAC) and C
            // (valid), A gets 1 and C gets 2, so the numbers stay gap-free.
            int deviceCount = 1;
            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    HtmlDocument htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(switchPageResult.Content);
                    var tableNodes = htmlDoc.DocumentNode.Descendants("table").Select(input => input).FirstOrDefault().Descendants("tr").Select(input => input);
                    foreach (var tableNode in tableNodes)
                    {
                        try
                        {
                            var devices = tableNode.Descendants("td").ToArray();
                            DeviceDetails knownDevice = new DeviceDetails();
                            // On this page the columns are ordered differently from the advanced
                            // page: status 0, name 1, MAC 2, IP 3, reservation 4 and connection
                            // type 5. Values are not trimmed here.
                            knownDevice.DeviceName = devices[1].InnerText;
                            knownDevice.DeviceIpAddress = devices[3].InnerText;
                            knownDevice.MacAddress = devices[2].InnerText.Replace("&lrm;", "");
                            // Connected is a substring test on the upper-cased status text.
                            knownDevice.Connected = devices[0].InnerText.ToUpper().Contains("ACTIVE");
                            try
                            {
                                // A row with only five cells throws here. That is caught and the
                                // wire type is set to Unknown, so the device is still kept.
                                knownDevice.WireType = devices[5].InnerText.ToUpper().Contains("ETH") ? WireType.Wired : WireType.Wireless;
                            }
                            catch (Exception ex)
                            {
                                knownDevice.WireType = WireType.Unknown;
                            }
                            knownDevice.ReservationType = devices[4].InnerText;
                            if (Common.IsMacAddress(knownDevice.MacAddress))
                            {
                                knownDevice.Vm2Index = deviceCount;
                                resultDevices.Add(knownDevice);
                                deviceCount++;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return resultDevices;
        }

        public void SyncLaunch() { }

        /// <summary>
        /// Both sync entry points run the same two steps: pick up new devices, then read the
        /// router's rule list. The list read also refreshes the schedule-page form values. Its
        /// return value is thrown away.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncDevices()
        {
            ScanForNewDevices();
            Restrictions();

        }

        /// <summary>
        /// Only the status page summary is refreshed, through RouterVersionInfo writing into
        /// AppData.RouterDetails.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            return DoScanForNewDevices();
        }

        /// <summary>
        /// Passes every parsed device, connected or not, to AppData, which returns the devices it
        /// reports. The reservation pass runs afterwards, so its extra page reads do not affect the
        /// returned list.
        /// </summary>
        private List<DeviceDetails> DoScanForNewDevices()
        {
            var devices = DoConnectedDevices();
            var autoDetected = AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
            EnsureAllDevicesReservedStaticIpAddresses();
            return autoDetected;
        }


        /// <summary>
        /// The wireless MAC filter members are no-ops that report Deny mode and an empty list.
        /// Blocking on this router goes through the schedule page instead.
        /// </summary>
        public bool WifiMacFilteringInitialize()
        {
            return true;
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Deny;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Deny;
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
        /// Reads the LAN schedule page and builds the rule list used by every block and schedule
        /// change. Four-cell rows add a device, and twelve-cell rows attach a rule to a device
        /// already in the list, so device rows must come before their rules. It also stores the
        /// page's form values for the next schedule post.
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {

            List<DeviceDetails> resultDevices = new List<DeviceDetails>();
            var request = new RestRequest("/advanced/lan_sched/", Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advanced/lan_clients/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }
            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    HtmlDocument htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(switchPageResult.Content);
                    // The rules sit in the first table nested inside the page's first table. If
                    // either level is missing, a null is dereferenced and the outer catch returns
                    // an empty list.
                    var tableNodes = htmlDoc.DocumentNode.Descendants("table").Select(input => input).FirstOrDefault().Descendants("table").Select(input => input).FirstOrDefault().Descendants("tr").Select(input => input);

                    var fToken = from input in htmlDoc.DocumentNode.Descendants("INPUT")
                                 where input.GetAttributeValue("name", "") == "__formtok"
                                 select input.Attributes["value"].Value;
                    macFilterEditKey = fToken.FirstOrDefault();
                    var form = from input in htmlDoc.DocumentNode.Descendants("INPUT")
                               where input.GetAttributeValue("name", "") == "__form"
                               select input.Attributes["value"].Value;
                    macFilterEditCommand = form.FirstOrDefault();

                    foreach (var tableNode in tableNodes)
                    {
                        try
                        {
                            var fields = tableNode.Descendants("td").ToArray();
                            if (fields.Length == 0)
                            {
                                continue;
                            }
                            // A four-cell row is a device entry. Its IP is matched against
                            // AppData.AllKnownDevices to get the MAC, so a device the app does not
                            // know by that IP makes Find return null. The row is then dropped
                            // through the catch.
                            if (fields.Length == 4)
                            {
                                try
                                {
                                    DeviceDetails blockedDevice = new DeviceDetails();
                                    Regex regexIp = new Regex(@"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b");
                                    var ips = regexIp.Matches(fields[2].InnerText);
                                    blockedDevice.DeviceIpAddress = ips[0].ToString();
                                    // Cell 3 split on double quotes. Index 5, the third quoted
                                    // value, is kept as the field name that later lookups search
                                    // with "sched.enable.".
                                    string[] scheduleNames = fields[3].InnerHtml.Split('"');
                                    blockedDevice.VmStorageSegment = scheduleNames[5];
                                    blockedDevice.MacAddress = AppData.AllKnownDevices.Find(m => m.DeviceIpAddress == blockedDevice.DeviceIpAddress).MacAddress;
                                    if (Common.IsMacAddress(blockedDevice.MacAddress))
                                    {
                                        resultDevices.Add(blockedDevice);
                                    }
                                    continue;
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            // A twelve-cell row is one schedule rule. Cell 0 holds the rule input,
                            // cells 1 and 2 the start and end time, cells 3 to 9 the day
                            // checkboxes from Monday to Sunday, and cell 11 the enable checkbox.
                            // Cell 10 is not read.
                            if (fields.Length == 12)
                            {
                                Schedule newStandardSchedule = new Schedule();

                                var e1 = fields[0].InnerHtml;
                                HtmlDocument htmlDocE1 = new HtmlDocument();
                                htmlDocE1.LoadHtml(e1);
                                // The first input in cell 0 supplies both identifiers: its name
                                // becomes Name (the form field) and its value becomes
                                // NameInternal, which is later split on ':'.
                                var fRuleValues = from input in htmlDocE1.DocumentNode.Descendants("INPUT") select input.Attributes["value"].Value;
                                var fRuleNames = from input in htmlDocE1.DocumentNode.Descendants("INPUT") select input.Attributes["name"].Value;
                                var ruleNameInternal = fRuleValues.FirstOrDefault();
                                var ruleName = fRuleNames.FirstOrDefault();

                                newStandardSchedule.Name = ruleName;
                                newStandardSchedule.NameInternal = ruleNameInternal;

                                var e2 = fields[1].InnerHtml;
                                HtmlDocument htmlDocE2 = new HtmlDocument();
                                htmlDocE2.LoadHtml(e2);
                                var fTimeStart = from input in htmlDocE2.DocumentNode.Descendants("INPUT") select input.Attributes["value"].Value;
                                try
                                {
                                    // Each time cell has an hour input and a minute input, taken
                                    // as the first and last input values. If a cell has only one
                                    // input, the same value is used for both.
                                    string scheduleStartHour = fTimeStart.FirstOrDefault();
                                    string scheduleStartMinutes = fTimeStart.LastOrDefault();

                                    var e3 = fields[2].InnerHtml;
                                    HtmlDocument htmlDocE3 = new HtmlDocument();
                                    htmlDocE3.LoadHtml(e3);
                                    var fTimeEnd = from input in htmlDocE3.DocumentNode.Descendants("INPUT") select input.Attributes["value"].Value;
                                    string scheduleEndHour = fTimeEnd.FirstOrDefault();
                                    string scheduleEndMinutes = fTimeEnd.LastOrDefault();

                                    // A day counts as on when its cell markup contains "checked"
                                    // anywhere.
                                    bool day1 = fields[3].InnerHtml.Contains("checked");
                                    bool day2 = fields[4].InnerHtml.Contains("checked");
                                    bool day3 = fields[5].InnerHtml.Contains("checked");
                                    bool day4 = fields[6].InnerHtml.Contains("checked");
                                    bool day5 = fields[7].InnerHtml.Contains("checked");
                                    bool day6 = fields[8].InnerHtml.Contains("checked");
                                    bool day7 = fields[9].InnerHtml.Contains("checked");
                                    bool enabled = fields[11].InnerHtml.Contains("checked");
                                    // All seven days from 00:00 to 23:59 is how a permanent block
                                    // is stored. Such a rule marks its device as blocked and skips
                                    // the schedule fields, so its StartTime, EndTime and Days stay
                                    // at their defaults.
                                    if (day1 && day2 && day3 && day4 && day5 && day6 && day7 && (scheduleStartHour == "00") && (scheduleStartMinutes == "00") && (scheduleEndHour == "23") && (scheduleEndMinutes == "59"))
                                    {
                                        try
                                        {
                                            // The device is found from the first two ':' parts of
                                            // NameInternal. For a hypothetical "4:2:x" the lookup
                                            // is "sched.enable.4.2", searched for inside each
                                            // device's VmStorageSegment.
                                            string[] s1 = ruleNameInternal.Split(':');
                                            string scheduleNameLookup = "sched.enable." + s1[0] + "." + s1[1];
                                            var i = resultDevices.FindIndex(m => m.VmStorageSegment.Contains(scheduleNameLookup));
                                            resultDevices[i].Blocked = true;
                                            resultDevices[i].RestrictMode = RestrictMode.Block;
                                            resultDevices[i].IndexFirewallRule = ruleName;
                                            resultDevices[i].ScheduleAssigned = newStandardSchedule;
                                            continue;
                                        }
                                        catch (Exception ex)
                                        {
                                            // No matching device (FindIndex gives -1) or too few
                                            // ':' parts throws here, and the rule is skipped
                                            // without changing any device.
                                            continue;
                                        }
                                    }
                                    {
                                        // Every parsed schedule gets Id 1. Methods that pick
                                        // devices by ScheduleAssigned.Id match all parsed
                                        // schedules with the same Id.
                                        newStandardSchedule.ScheduleType = ScheduleType.Router;
                                        newStandardSchedule.Id = 1;
                                        newStandardSchedule.Name = ruleName;
                                        newStandardSchedule.NameInternal = ruleNameInternal;
                                        // A non-numeric or empty hour or minute makes int.Parse
                                        // throw, which sends the row to the catch below, where it
                                        // is treated as a secondary rule.
                                        newStandardSchedule.StartTime = new TimeSpan(int.Parse(scheduleStartHour), int.Parse(scheduleStartMinutes), 0);
                                        newStandardSchedule.EndTime = new TimeSpan(int.Parse(scheduleEndHour), int.Parse(scheduleEndMinutes), 0);
                                        newStandardSchedule.Enabled = enabled;
                                        // day1 to day7 map to Monday through Sunday. The POST
                                        // methods send them back as ".day.1" to ".day.7" in the
                                        // same order.
                                        if (day1) { newStandardSchedule.Days |= DaysOfWeek.Monday; }
                                        if (day2) { newStandardSchedule.Days |= DaysOfWeek.Tuesday; }
                                        if (day3) { newStandardSchedule.Days |= DaysOfWeek.Wednesday; }
                                        if (day4) { newStandardSchedule.Days |= DaysOfWeek.Thursday; }
                                        if (day5) { newStandardSchedule.Days |= DaysOfWeek.Friday; }
                                        if (day6) { newStandardSchedule.Days |= DaysOfWeek.Saturday; }
                                        if (day7) { newStandardSchedule.Days |= DaysOfWeek.Sunday; }

                                        string[] scheduleNames = ruleNameInternal.Split(':');
                                        string scheduleNameLookup = "sched.enable." + scheduleNames[0] + "." + scheduleNames[1];
                                        // Same lookup as the block case. Here a missing device
                                        // throws inside this try, so the catch below runs for it
                                        // too.
                                        var i = resultDevices.FindIndex(m => m.VmStorageSegment.Contains(scheduleNameLookup));
                                        resultDevices[i].Blocked = false;
                                        resultDevices[i].RestrictMode = RestrictMode.Schedule;
                                        resultDevices[i].IndexFirewallRule = ruleName;
                                        resultDevices[i].ScheduleAssigned = newStandardSchedule;
                                    }
                                    continue;
                                }
                                catch (Exception ex)
                                {
                                    {
                                        // Reached for rules whose times do not parse, as well as
                                        // for schedule rules with no matching device. If this
                                        // lookup also finds nothing, indexing with -1 throws to
                                        // the per-row catch and the rule is ignored.
                                        string[] scheduleNames = ruleNameInternal.Split(':');
                                        string scheduleNameLookup = "sched.enable." + scheduleNames[0] + "." + scheduleNames[1];
                                        var i = resultDevices.FindIndex(m => m.VmStorageSegment.Contains(scheduleNameLookup));
                                        // The first rule seen for a device becomes its main rule,
                                        // with no RestrictMode set.
                                        if (string.IsNullOrEmpty(resultDevices[i].IndexFirewallRule))
                                        {
                                            resultDevices[i].IndexFirewallRule = ruleName;
                                            resultDevices[i].ScheduleAssigned = newStandardSchedule;
                                        }
                                        else
                                        {
                                            // A later rule for a device that already has one is
                                            // stored as Custom1 (field name) and Custom2 (value)
                                            // on the device whose main rule's NameInternal starts
                                            // with the same two parts. The POST methods send it
                                            // back with empty hours, which matches the empty-time
                                            // shape that led here.
                                            string lookup = scheduleNames[0] + ":" + scheduleNames[1] + ":";
                                            var addTempResultDevicesIndex = resultDevices.FindIndex(m => m.ScheduleAssigned.NameInternal.Contains(lookup));
                                            if (addTempResultDevicesIndex >= 0)
                                            {
                                                resultDevices[addTempResultDevicesIndex].ScheduleAssigned.Custom1 = ruleName;
                                                resultDevices[addTempResultDevicesIndex].ScheduleAssigned.Custom2 = ruleNameInternal;
                                            }
                                        }
                                    }
                                    continue;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return resultDevices;
        }
        /// <summary>
        /// Sets the given device to a permanent block by reposting the full schedule form. The
        /// target's rule becomes every day from 00:00 to 23:59 and enabled, and every other listed
        /// rule is written back as it was read. The target must already have a rule on the router,
        /// because its fields come from the list entry.
        /// </summary>
        private void MacFilteringAddDevice(DeviceDetails device)
        {
            // A fresh read both supplies current rule names and updates the form values sent
            // below.
            var filterList = MacFilteringFilterList();
            try
            {
                var existingRule = filterList.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                if (existingRule == null)
                {
                    throw new Exception("Can't Find Device from our list");
                }
            }
            catch (Exception ex)
            {
            }

            var request = new RestRequest("/advanced/lan_sched/", Method.POST) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advanced/lan_sched/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("__form", macFilterEditCommand);
            request.AddParameter("__formtok", macFilterEditKey);
            // Each rule in the fresh list is written into the one request. Field names come from
            // the parsed rows, and a null name becomes an empty field name.
            foreach (DeviceDetails existingDevice in filterList)
            {
                // MACs are compared case-insensitively. If several entries share the MAC, each is
                // written as blocked.
                if (existingDevice.MacAddress.ToUpper() == device.MacAddress.ToUpper())
                {
                    request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                    // The block shape is the same one the parser checks for: start 00:00, end
                    // 23:59 and all seven day boxes set, so a later read reports this device as
                    // Block.
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "00");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "23");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "59");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                    // The device's secondary rule is resent with empty hours and "00" minutes.
                    // When Custom1 is null, the field names are "" and ".hour_start" and so on.
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                }
                else
                {
                    // Other devices keep their current state. Blocked ones get the full-week shape
                    // again, scheduled ones their own times and days, and unrestricted ones empty
                    // hours. A device with any other mode adds no fields.
                    if (existingDevice.RestrictMode == RestrictMode.Block)
                    {
                        request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "00");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "23");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "59");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                    }
                    else if (existingDevice.RestrictMode == RestrictMode.Schedule)
                    {
                        request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                        // TimeSpan parts are formatted as two digits. A 7:05 start sends "07" and
                        // "05", matching the zero-padded values the parser compares against.
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", existingDevice.ScheduleAssigned.StartTime.Hours.ToString("00"));
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", existingDevice.ScheduleAssigned.StartTime.Minutes.ToString("00"));
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", existingDevice.ScheduleAssigned.EndTime.Hours.ToString("00"));
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", existingDevice.ScheduleAssigned.EndTime.Minutes.ToString("00"));
                        // Only checked days are sent. An unchecked day is left out, so the router
                        // does not see it as set.
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1"); }
                        request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                    }
                    else if (existingDevice.RestrictMode == RestrictMode.Unrestrict)
                    {
                        // Unrestricted rules are written back with empty hours and no day or
                        // enable fields. The parser sends such a row to its catch path.
                        request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "00");
                    }
                }

            }
            // A post that fails with a non-OK status is retried once after logging in. The form
            // values in the request are not reread, so the retry reuses the values from the
            // earlier page read.
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }

        }

        /// <summary>
        /// Like MacFilteringAddDevice, but the target's rule gets the times and days from the
        /// caller's device.ScheduleAssigned. The field names still come from the router's list
        /// entry for that MAC, so the caller must set ScheduleAssigned before calling.
        /// </summary>
        private void DoScheduleDevice(DeviceDetails device)
        {
            DeviceDetails resultDevice = new DeviceDetails();
            var filterList = MacFilteringFilterList();
            try
            {
                // Found with the same MAC test the loop uses, so whenever the loop reaches the
                // matching branch this holds that same first matching entry.
                resultDevice = filterList.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                if (resultDevice == null)
                {
                    throw new Exception("Can't Find Device from our list");
                }
            }
            catch (Exception ex)
            {
            }

            var request = new RestRequest("/advanced/lan_sched/", Method.POST) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advanced/lan_sched/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("__form", macFilterEditCommand);
            request.AddParameter("__formtok", macFilterEditKey);
            foreach (DeviceDetails existingDevice in filterList)
            {
                if (existingDevice.MacAddress.ToUpper() == device.MacAddress.ToUpper())
                {
                    request.AddParameter(resultDevice.VmStorageSegment ?? "", "1");
                    request.AddParameter(resultDevice.IndexFirewallRule ?? "", resultDevice.ScheduleAssigned.NameInternal);
                    // Times and days come from the requested schedule, not from what the router
                    // currently has for this device.
                    request.AddParameter(resultDevice.IndexFirewallRule + ".hour_start", device.ScheduleAssigned.StartTime.Hours.ToString("00"));
                    request.AddParameter(resultDevice.IndexFirewallRule + ".min_start", device.ScheduleAssigned.StartTime.Minutes.ToString("00"));
                    request.AddParameter(resultDevice.IndexFirewallRule + ".hour_end", device.ScheduleAssigned.EndTime.Hours.ToString("00"));
                    request.AddParameter(resultDevice.IndexFirewallRule + ".min_end", device.ScheduleAssigned.EndTime.Minutes.ToString("00"));
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.1", "1"); }
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.2", "1"); }
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.3", "1"); }
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.4", "1"); }
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.5", "1"); }
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.6", "1"); }
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday)) { request.AddParameter(resultDevice.IndexFirewallRule + ".day.7", "1"); }
                    request.AddParameter(resultDevice.IndexFirewallRule + ".enable", "1");
                    // The secondary rule stored on the router's entry is cleared with empty hours,
                    // the same as in the other POST methods.
                    request.AddParameter(resultDevice.ScheduleAssigned.Custom1 ?? "", resultDevice.ScheduleAssigned.Custom2);
                    request.AddParameter(resultDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                    request.AddParameter(resultDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                    request.AddParameter(resultDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                    request.AddParameter(resultDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                }
                else
                {
                    if (existingDevice.RestrictMode == RestrictMode.Block)
                    {
                        request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "00");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "23");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "59");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                    }
                    else if (existingDevice.RestrictMode == RestrictMode.Schedule)
                    {
                        request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", existingDevice.ScheduleAssigned.StartTime.Hours.ToString("00"));
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", existingDevice.ScheduleAssigned.StartTime.Minutes.ToString("00"));
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", existingDevice.ScheduleAssigned.EndTime.Hours.ToString("00"));
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", existingDevice.ScheduleAssigned.EndTime.Minutes.ToString("00"));
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1"); }
                        if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1"); }
                        request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                        request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                    }
                    else if (existingDevice.RestrictMode == RestrictMode.Unrestrict)
                    {
                        request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                        request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "");
                        request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "00");
                    }
                }

            }
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }

        }

        /// <summary>
        /// Reposts the full schedule form with a ".delete" flag on the target device's rule,
        /// keeping every other rule as read. If the target is found and already unrestricted, it
        /// returns without posting. If it is not found, the form is still posted with no delete
        /// flag.
        /// </summary>
        private void MacFilteringRemoveDevice(DeviceDetails device)
        {
            DeviceDetails resultDevice = new DeviceDetails();
            var filterList = MacFilteringFilterList();
            try
            {
                // Takes the first entry with the MAC. No match gives null, and reading
                // RestrictMode then throws into the catch, which lets the post go ahead.
                resultDevice = filterList.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper()).FirstOrDefault();
                if (resultDevice.RestrictMode == RestrictMode.Unrestrict)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
            }

            var request = new RestRequest("/advanced/lan_sched/", Method.POST) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/advanced/lan_sched/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("__form", macFilterEditCommand);
            request.AddParameter("__formtok", macFilterEditKey);
            foreach (DeviceDetails existingDevice in filterList)
            {
                if (existingDevice.RestrictMode == RestrictMode.Block)
                {
                    request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "00");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "23");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "59");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1");
                    // The delete flag is added only in the Block and Schedule branches. An
                    // unrestricted entry has no enabled rule left to delete.
                    if (existingDevice.MacAddress.ToUpper() == device.MacAddress.ToUpper())
                    {
                        request.AddParameter(existingDevice.IndexFirewallRule + ".delete", "1");
                    }
                    request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                }
                else if (existingDevice.RestrictMode == RestrictMode.Schedule)
                {
                    request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", existingDevice.ScheduleAssigned.StartTime.Hours.ToString("00"));
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", existingDevice.ScheduleAssigned.StartTime.Minutes.ToString("00"));
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", existingDevice.ScheduleAssigned.EndTime.Hours.ToString("00"));
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", existingDevice.ScheduleAssigned.EndTime.Minutes.ToString("00"));
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.1", "1"); }
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.2", "1"); }
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.3", "1"); }
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.4", "1"); }
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.5", "1"); }
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.6", "1"); }
                    if (existingDevice.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday)) { request.AddParameter(existingDevice.IndexFirewallRule + ".day.7", "1"); }
                    if (existingDevice.MacAddress.ToUpper() == device.MacAddress.ToUpper())
                    {
                        request.AddParameter(existingDevice.IndexFirewallRule + ".delete", "1");
                    }
                    request.AddParameter(existingDevice.IndexFirewallRule + ".enable", "1");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 ?? "", existingDevice.ScheduleAssigned.Custom2);
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_start", "");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_start", "00");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".hour_end", "");
                    request.AddParameter(existingDevice.ScheduleAssigned.Custom1 + ".min_end", "00");
                }
                else if (existingDevice.RestrictMode == RestrictMode.Unrestrict)
                {
                    // Unrestricted entries, including the target if it got this far, are sent with
                    // empty hours and no delete flag.
                    request.AddParameter(existingDevice.VmStorageSegment ?? "", "1");
                    request.AddParameter(existingDevice.IndexFirewallRule ?? "", existingDevice.ScheduleAssigned.NameInternal);
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_start", "");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_start", "00");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".hour_end", "");
                    request.AddParameter(existingDevice.IndexFirewallRule + ".min_end", "00");
                }

            }
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }

        }
        /// <summary>
        /// Both status members return Online as a constant without contacting the router. The real
        /// state is only written by RouterVersionInfo into RouterDetails.
        /// </summary>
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
        /// Reads the summary table with id "smmr-tbl" on the root page and copies the labelled
        /// values into AppData.RouterDetails: model, firmware revision, online state, local time
        /// and uptime. If that table is missing, the outer catch leaves all fields unchanged.
        /// </summary>
        public void RouterVersionInfo()
        {
            var request = new RestRequest("/", Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/status/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }

            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    HtmlDocument htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(switchPageResult.Content);
                    var tableSoftwareVersion = htmlDoc.DocumentNode.Descendants("table").Where(input => input.Id == "smmr-tbl").FirstOrDefault().Descendants("tr").Select(input => input);
                    foreach (var tableRow in tableSoftwareVersion)
                    {
                        try
                        {
                            var macLabel = tableRow.Descendants("td").ToArray();
                            // Only two-cell rows are label/value pairs. Other rows are skipped.
                            if (macLabel.Length != 2)
                            {
                                continue;
                            }
                            if (macLabel[0].InnerText.Contains("Product name:"))
                            {
                                this.AppData.RouterDetails.Model = macLabel[1].InnerText;
                            }
                            if (macLabel[0].InnerText.Contains("Software revision:"))
                            {
                                this.AppData.RouterDetails.FwVersion = macLabel[1].InnerText;
                            }
                            if (macLabel[0].InnerText.Contains("ISP:"))
                            {
                                // Any value containing "ONLINE" (case-insensitive) counts as
                                // online, and every other value as offline.
                                if (macLabel[1].InnerText.ToUpper().Contains("ONLINE"))
                                {
                                    this.AppData.RouterDetails.RouterStatus = RouterStatus.Online;
                                }
                                else
                                {
                                    this.AppData.RouterDetails.RouterStatus = RouterStatus.Offline;
                                }
                            }
                            if (macLabel[0].InnerText.Contains("Local time:"))
                            {
                                this.AppData.RouterDetails.Date = macLabel[1].InnerText;
                            }
                            if (macLabel[0].InnerText.Contains("System uptime:"))
                            {
                                // Only uptime is cleaned of newlines and trimmed. The other values
                                // are stored as raw inner text.
                                this.AppData.RouterDetails.UpTime = macLabel[1].InnerText.Replace("\n", "").Trim();
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return DoGetWirelessNetworks();
        }

        private List<WirelessNetwork> DoGetWirelessNetworks()
        {
            return DoGetWirelessNetworksPrimary();
        }

        /// <summary>
        /// Builds two fixed primary network entries labelled 2.4 and 5 GHz. Each is filled from the
        /// security page (passphrase) and the configuration page (SSID) for its ssid query value,
        /// "20" and "21". Guest networks add nothing.
        /// </summary>
        private List<WirelessNetwork> DoGetWirelessNetworksPrimary()
        {
            List<WirelessNetwork> resultNetworks = new List<WirelessNetwork>();
            WirelessNetwork primaryWirelessNetwork2Ghz = new WirelessNetwork()
            {
                Name = "Primary 2.4 Ghz",
                Security = "",
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true
            };
            // Each call makes its own page request and may log in again, so building both entries
            // costs at least four requests.
            primaryWirelessNetwork2Ghz.Passphrase = GetWirelessPassword("20");
            GetWirelessNetworkDetails(primaryWirelessNetwork2Ghz, "20");
            resultNetworks.Add(primaryWirelessNetwork2Ghz);

            WirelessNetwork primaryWirelessNetwork5Ghz = new WirelessNetwork()
            {
                Name = "Primary 5 Ghz",
                Security = "",
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true
            };
            primaryWirelessNetwork5Ghz.Passphrase = GetWirelessPassword("21");
            GetWirelessNetworkDetails(primaryWirelessNetwork5Ghz, "21");
            resultNetworks.Add(primaryWirelessNetwork5Ghz);

            resultNetworks.AddRange(GetWirelessGuestNetworks());
            return resultNetworks;
        }

        /// <summary>
        /// Always empty, so IsGuestWifiEnabled is always false.
        /// </summary>
        private List<WirelessNetwork> GetWirelessGuestNetworks()
        {
            List<WirelessNetwork> resultNetworks = new List<WirelessNetwork>();
            return resultNetworks;
        }

        /// <summary>
        /// Sets Ssid to the value of the first input named "name" on the configuration page. If
        /// there is no such input, Ssid becomes null. On a failed request it is left unchanged.
        /// </summary>
        private void GetWirelessNetworkDetails(WirelessNetwork wirelessNetwork, string nodeId)
        {
            var request = new RestRequest("/wireless/configuration/?ssid=" + nodeId, Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wireless/security/?ssid=" + nodeId);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }
            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    HtmlDocument htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(switchPageResult.Content);
                    var fPassword = from input in htmlDoc.DocumentNode.Descendants("INPUT")
                                    where input.GetAttributeValue("name", "") == "name"
                                    select input.Attributes["value"].Value;
                    wirelessNetwork.Ssid = fPassword.FirstOrDefault();
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Returns the value of the first input named "rsn_psk.passphrase". A page without that
        /// input gives null, and a failed request or parse error gives "".
        /// </summary>
        private string GetWirelessPassword(string node)
        {
            var request = new RestRequest("/wireless/security/?ssid=" + node, Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wireless/security/?ssid=" + node);
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var switchPageResult = Client.Execute(request);
            if (switchPageResult.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Login();
                switchPageResult = Client.Execute(request);
            }
            if (switchPageResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    HtmlDocument htmlDoc = new HtmlDocument();
                    htmlDoc.LoadHtml(switchPageResult.Content);
                    var fPassword = from input in htmlDoc.DocumentNode.Descendants("INPUT")
                                    where input.GetAttributeValue("name", "") == "rsn_psk.passphrase"
                                    select input.Attributes["value"].Value;
                    return fPassword.FirstOrDefault();
                }
                catch (Exception ex)
                {
                }
            }
            return "";
        }

        /// <summary>
        /// The router's schedule list is the current restriction state, and reading it also
        /// refreshes the form values for later posts.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringFilterList();
        }

        /// <summary>
        /// Only records the flag in AppData. No request is sent, and IsBlockAllEnabled still
        /// returns false.
        /// </summary>
        public void BlockAll(bool blockAll)
        {
            this.AppData.BlockAllStatus = blockAll;
        }

        /// <summary>
        /// Blocking removes any existing rule and then writes the full-week block. Each step reads
        /// the rule list again, so the add sees the state left by the removal. Unblocking is just
        /// the removal.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if (block)
            {
                MacFilteringRemoveDevice(device);
                MacFilteringAddDevice(device);
            }
            else
            {
                MacFilteringRemoveDevice(device);
            }
        }

        /// <summary>
        /// Resolves the group's assigned devices through AppData and blocks or unblocks each one in
        /// turn. Each device costs at least two list reads and two posts.
        /// </summary>
        public void BlockGroup(DeviceGroups blockGroup, bool block)
        {
            foreach (var device in AppData.GetAllKnownDevices(blockGroup.AssignedDevices))
            {
                BlockDevice(device, block);
            }
        }

        /// <summary>
        /// Every mode removes the device's current rule first, so a change of mode never leaves two
        /// rules for one device. Block and Schedule then post a new rule built from a fresh read.
        /// </summary>
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    MacFilteringRemoveDevice(blockDevice);
                    MacFilteringAddDevice(blockDevice);
                    break;
                // DoScheduleDevice takes times and days from blockDevice.ScheduleAssigned, so that
                // must be set before this call.
                case RestrictMode.Schedule:
                    MacFilteringRemoveDevice(blockDevice);
                    DoScheduleDevice(blockDevice);
                    break;
                case RestrictMode.Unrestrict:
                    MacFilteringRemoveDevice(blockDevice);
                    break;
            }
        }

        /// <summary>
        /// Applies the same mode to each device in list order, one device at a time.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            foreach (var device in blockDevice)
            {
                Restrict(device, restrictMode);
            }
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }

        /// <summary>
        /// Unrestricts every device AppData knows about. Devices with no rule on the router still
        /// cost a list read, and a post unless they are found and already unrestricted.
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            foreach (var device in AppData.AllKnownDevices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }
        }


        public void FactoryReset() { }

        public void DisableApp(bool disableApp) { }

        /// <summary>
        /// Fixed help text shown to the user.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter your Router Modem SETTINGS password and press Return \nThe Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. If you have changed the Settings password use your new password.\nNOTE: This is NOT the WiFi Password!";
        }

        /// <summary>
        /// The remaining members through InternetBitrateSnapshot return fixed values (false, true
        /// or empty) and send no request to the router.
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
        /// Creating a schedule needs no router call here. A schedule only reaches the router when
        /// it is assigned to a device through Restrict with Schedule mode.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        private bool DoScheduleCreate(Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Returns the schedules held in AppData, not anything read from the router.
        /// </summary>
        public List<Schedule> SchedulesGet()
        {
            return AppData.Schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Unrestricts every known device whose assigned schedule has this Id, then reports success
        /// whatever the posts returned. Parsed schedules all carry Id 1, so a schedule with Id 1
        /// matches every device holding one.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            List<DeviceDetails> devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            foreach (DeviceDetails device in devices)
            {
                Restrict(device, RestrictMode.Unrestrict);
            }

            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Gives each device on this schedule the new object, then removes and reapplies its rule
        /// so the router gets the new times. The assignment comes first because DoScheduleDevice
        /// reads the device's ScheduleAssigned.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            List<DeviceDetails> devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            foreach (DeviceDetails device in devices)
            {
                // Removal works only from the MAC, so replacing the schedule before the unrestrict
                // step does not change what is deleted.
                device.ScheduleAssigned = schedule;
                Restrict(device, RestrictMode.Unrestrict);
                Restrict(device, RestrictMode.Schedule);
            }
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// Filters the router list to devices whose rule parsed as a timed schedule. Block rules
        /// and rules that went through the parser's catch path are excluded.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            return MacFilteringFilterList().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// Moves each device onto the given schedule. Removal first clears any old rule, and the
        /// schedule is assigned before Restrict(Schedule) so the new times are the ones posted.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                Restrict(device, RestrictMode.Unrestrict);
                device.ScheduleAssigned = schedule;
                Restrict(device, RestrictMode.Schedule);
            }
            return true;
        }

        /// <summary>
        /// Always clears the device's rule first. When enabling, the schedule is then assigned and
        /// posted, and when disabling, the device is left unrestricted.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            Restrict(device, RestrictMode.Unrestrict);
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                Restrict(device, RestrictMode.Schedule);
            }
            return true;
        }

        /// <summary>
        /// Enabling reapplies each matching device's current ScheduleAssigned by removing and
        /// reposting it. Disabling only removes the rules. Devices are picked by schedule Id from
        /// AppData.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = this.AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                foreach (var device in devices)
                {
                    Restrict(device, RestrictMode.Unrestrict);
                    Restrict(device, RestrictMode.Schedule);
                }
            }
            else
            {
                foreach (var device in devices)
                {
                    Restrict(device, RestrictMode.Unrestrict);
                }
            }
            return true;
        }

        /// <summary>
        /// Depends on GetWirelessGuestNetworks, which is always empty, so this returns false.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetWirelessGuestNetworks().Any(m => m.Enabled);
        }

        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }

        /// <summary>
        /// Device removal is not supported and reports false without a request.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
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
