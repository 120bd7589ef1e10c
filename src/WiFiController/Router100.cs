/*
 * Drives a router's web admin pages over HTTP to log in, list connected devices, read the device
 * and Wi-Fi details, reboot, read the event log, and block or schedule devices through the
 * router's per-MAC filtering rules. A single RestClient with a cookie container is built in the
 * constructor from AppData.RouterDetails.IpAddress and carries every request. Login must therefore
 * succeed before settings can be read or changed. The reading methods and Reboot call Login once
 * more and repeat their request when the reply body contains "Login". Restriction changes go
 * through three helpers: DoRestrictions parses the filter table, DoUnrestrict looks up a device's
 * row there and posts a change for it, and DoRestrictBlock or DoRestrictSchedule posts a new rule.
 * Schedules are not stored on their own; each one is rebuilt from a schedule row of the filter
 * table and takes its Id from that row's rule index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using static WiFiController.Models.RouterModels.ScheduleHourGranulatiry;

namespace WifiController
{
    /// <summary>
    /// Implements IControllerInterface by scraping HTML pages and posting form data to setup.cgi.
    /// Many interface members return fixed values or do nothing and send no request.
    /// </summary>
    public class Router100 : IControllerInterface
    {
        /// <summary>
        /// Shared application state. RouterDetails supplies the IP address and admin credentials,
        /// and it receives the capability flags, router id, firmware version and model.
        /// AllKnownDevices is searched by schedule Id in the schedule methods.
        /// </summary>
        public AppData AppData { get; set; }
        private int ScheduleFirstProfileName { get; set; } = 1;
        /// <summary>
        /// Used for every request. Replacing it discards the cookies gathered since login, so later
        /// requests would need a fresh Login.
        /// </summary>
        public RestClient Client { get; set; }

        /// <summary>
        /// Init runs immediately, so RouterDetails.IpAddress must already be set. The client's base
        /// address is fixed at construction and does not follow later changes to IpAddress.
        /// </summary>
        public Router100(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Records the capabilities this controller offers: blocking by MAC filter, reboot,
            // event log, per-device blocking, and router-side daily schedules with hour
            // granularity, up to 20 of them.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.MaxSchedules = 20;
            AppData.RouterDetails.ScheduleHourGranulatiry = Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Without a cookie container, cookies the router sets during login would not be sent
            // back on later requests.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        private bool IsFirewallEnabled { get; set; }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Returns Success without contacting the router. Credentials are only checked by Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Maps DoLogin's bool onto a LoginResult. Every failure, including an unreachable router
        /// or an unexpected page, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        /// <summary>
        /// Logs in with three requests that must all pass. It loads login.html (status 200), posts
        /// the credentials to setup.cgi (status 200 and "logout" in the body), then loads
        /// basic_sett.html, whose body must contain "Wireless". Any failed step returns false at
        /// once and later steps are skipped.
        /// </summary>
        private bool DoLogin()
        {
            var request = new RestRequest("/login.html", Method.GET);
            // Every request sets Host from the IP, or empty when it is null, along with
            // browser-style Accept, Referer and encoding headers that name a page on the router.
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/lan_dhcp.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var responseLoginPage = Client.Execute(request);
            if (responseLoginPage.StatusCode != HttpStatusCode.OK)
                return false;
            request = new RestRequest("/setup.cgi", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            // The password is sent as Base64 of its UTF-8 bytes and the same value goes in pws,
            // passwd and cur_passwd. AdminPassword must not be null, because Encoding.GetBytes
            // throws on null and the exception is not caught here.
            var pass = Convert.ToBase64String(Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminPassword));
            request.AddParameter("login_user", AppData.RouterDetails.AdminUsername);
            request.AddParameter("pws", pass);
            request.AddParameter("submit", @"Apply");
            request.AddParameter("is_parent_window", @"1");
            request.AddParameter("todo", @"login");
            request.AddParameter("this_file", @"login.html");
            request.AddParameter("next_file", @"");
            request.AddParameter("language", @"en");
            request.AddParameter("message", @"");
            request.AddParameter("passwd", pass);
            request.AddParameter("cur_passwd", pass);
            var responseLogin = Client.Execute(request);
            if (responseLogin.StatusCode != HttpStatusCode.OK)
                return false;
            // A 200 status alone does not count as success; the reply must also contain the text
            // "logout".
            if (!responseLogin.Content.Contains("logout"))
                return false;
            // The third request checks that the session works by loading the basic settings page.
            // Only the content is tested here, not the status code.
            request = new RestRequest("/basic_sett.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/setup.cgi");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            responseLoginPage = Client.Execute(request);
            if (responseLoginPage.Content.Contains("Wireless"))
                return true;
            return false;
        }

        public void Logout()
        {
            DoLogout();
        }

        /// <summary>
        /// Sends a single GET to logout.html. The status is read but not acted on, so a failed
        /// logout goes unreported and nothing in the client is reset.
        /// </summary>
        private void DoLogout()
        {
            var request = new RestRequest("/logout.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/lan_dhcp.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var logoutResponse = Client.Execute(request);
            var logoutResponseCode = logoutResponse.StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
            DoSyncLaunch();
        }

        private void DoSyncLaunch()
        {
        }

        /// <summary>
        /// Adds any newly seen devices to AppData first and then reads the router's filter table.
        /// The restriction list that results is discarded.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Only refreshes the router id, firmware version and model.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Passes the router's device list, which is empty if the request or parse fails, to
        /// AppData.AllKnownDevicesAddAnyNewDevices and returns whatever that call returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = DoConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
        }

        /// <summary>
        /// Both MAC-filter mode getters return Allow without contacting the router. The MAC-filter
        /// setters below send nothing.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Allow;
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
        /// Turns each space into a hyphen and then deletes every character in the list, one Replace
        /// per entry. Example: "Kid's Tablet #1" becomes "Kid's-Tablet-#1" and then
        /// "Kids-Tablet-1". A null deviceName throws on the first Replace.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            return new List<string>
                {"'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":",
                    "'", ",", ".", "<", ">", "/", "?"}
                .Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// DoConnectedDevices sets Connected to true on every entry, so this filter keeps all of
        /// them.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return DoConnectedDevices().FindAll(m => m.Connected);
        }

        private List<DeviceDetails> DoConnectedDevices()
        {
            var devices = new List<DeviceDetails>();
            var request = new RestRequest("/setup.cgi?todo=nbtscan", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/lan_dhcp.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
            // A body containing "Login" is taken as an expired session. Login is called and its
            // result ignored, and the same request runs once more. If login failed, the retry's
            // status check and parse decide the result.
            if (response.Content.Contains("Login"))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return devices;
            try
            {
                // If the JSON has no nodes array, the foreach throws and the catch returns an
                // empty list. Devices already built are dropped.
                var convertedObject = JsonConvert.DeserializeObject<ArrisTR4400_ConnectedDevices>(response.Content);
                foreach (ArrisTR4400_ConnectedDevicesItem arrisTr4400ConnectedDevicesItem in convertedObject.nodes)
                {
                    var device = new DeviceDetails();
                    device.DeviceIpAddress = arrisTr4400ConnectedDevicesItem.ip;
                    device.MacAddress = arrisTr4400ConnectedDevicesItem.mac;
                    device.DeviceName = arrisTr4400ConnectedDevicesItem.name;
                    // Exact, case-sensitive match. Any other type value, including null, is
                    // recorded as Wired.
                    device.WireType = arrisTr4400ConnectedDevicesItem.type == "wireless"
                        ? WireType.Wireless
                        : WireType.Wired;
                    device.Connected = true;
                    devices.Add(device);
                }
            }
            catch (Exception e)
            {
                return new List<DeviceDetails>();
            }

            return devices;
        }

        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Reports Online without sending any request.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Reads the status page and copies the device_sn and fw_ver input values into
        /// RouterDetails, then sets a fixed model string. Each field has its own try block, so a
        /// missing serial does not stop the firmware read. A non-200 reply leaves all three fields
        /// unchanged.
        /// </summary>
        public void RouterVersionInfo()
        {
            var request = new RestRequest("/status.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/wls_chan.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
            if (response.Content.Contains("Login"))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                try
                {
                    // The input must match on both name and id. With no match, FirstOrDefault
                    // gives null and RouterId becomes null. A matching input without a value
                    // attribute throws inside the query, which is caught, and RouterId keeps its
                    // old value.
                    var inputData = doc.DocumentNode.Descendants("input").Where(input =>
                            input.GetAttributeValue("name", "") == "device_sn" && input.GetAttributeValue("id", "") == "device_sn")
                        .Select(input => input.Attributes["value"].Value);
                    AppData.RouterDetails.RouterId = inputData.FirstOrDefault();
                }
                catch (Exception e)
                {
                }

                try
                {
                    var inputData =
                        doc.DocumentNode.Descendants("input").Where(input =>
                            input.GetAttributeValue("name", "") == "fw_ver" && input.GetAttributeValue("id", "") == "fw_ver")
                            .Select(input => input.Attributes["value"].Value);
                    // Newlines are removed from the version text. With no matching input,
                    // FirstOrDefault is null and Replace throws, so FwVersion keeps its old value,
                    // whereas RouterId in the same case is set to null.
                    AppData.RouterDetails.FwVersion = inputData.FirstOrDefault().Replace("\n", "");
                }
                catch (Exception e)
                {
                }

                try
                {
                    // The model is a constant here and is not read from the page.
                    AppData.RouterDetails.Model = "ARRIS TR4400";
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Scrapes basic_sett.html into two primary network entries labelled 2.4Ghz and 5Ghz. Each
        /// is enabled, broadcasting and has an empty Security string. A non-200 reply returns an
        /// empty list.
        /// </summary>
        private List<WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            var request = new RestRequest("/basic_sett.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/setup.cgi");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
            if (response.Content.Contains("Login"))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                try
                {
                    var ssid2Ghz = "";
                    try
                    {
                        // Uses the first input named wl_ssid. If there is no such input the result
                        // is null; if the input has no value attribute the exception is caught and
                        // the empty-string default remains.
                        ssid2Ghz =
                            doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "wl_ssid").Select(input => input.Attributes["value"].Value).FirstOrDefault(); ;
                    }
                    catch (Exception e)
                    {
                    }
                    var passphrase2Ghz = "";
                    try
                    {
                        passphrase2Ghz = doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "wl_pwd")
                            .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    }
                    catch (Exception e)
                    {
                    }
                    // Enabled and SsidBroadcast are set to true rather than read from the page.
                    var bit2Ghz = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "2.4Ghz Primary",
                        Passphrase =  passphrase2Ghz,
                        Security = "",
                        Ssid = ssid2Ghz,
                        SsidBroadcast = true,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };
                    wirelessNetworks.Add(bit2Ghz);

                    var ssid5Ghz = "";
                    try
                    {
                        ssid5Ghz =
                            doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "wl_ssid").Select(input => input.Attributes["value"].Value).FirstOrDefault(); ;
                    }
                    catch (Exception e)
                    {
                    }
                    var passphrase5Ghz = "";
                    try
                    {
                        passphrase5Ghz =
                            doc.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "wl_pwd")
                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    }
                    catch (Exception e)
                    {
                    }
                  
                    // Nothing between the two Add calls can escape the inner try blocks. A 200
                    // reply therefore always yields both entries, 2.4 GHz first.
                    var bit5Ghz = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "5Ghz Primary",
                        Passphrase = passphrase5Ghz,
                        Security = "",
                        Ssid = ssid5Ghz,
                        SsidBroadcast = true,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };
                    wirelessNetworks.Add(bit5Ghz);
                }
                catch (Exception e)
                {
                }
            }

            return wirelessNetworks;
        }

        /// <summary>
        /// Only the primary networks are returned; no other network type is fetched.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var devices = new List<WirelessNetwork>();
            devices.AddRange(GetWirelessNetworkPrimary());
            return devices;
        }
        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }

        /// <summary>
        /// Parses the first table with class tbl_bk on RgFiltering.html into one DeviceDetails per
        /// non-blank row. Each entry carries the MAC, the rule index as VmStorageSegment, and
        /// either a Block mode or a Schedule built from the day and time columns. An exception ends
        /// the scan, but rows already added are still returned. DoUnrestrict and the schedule
        /// getters all rely on this list.
        /// </summary>
        private List<DeviceDetails> DoRestrictions()
        {
            var devices = new List<DeviceDetails>();
            var request = new RestRequest("/RgFiltering.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/fw_main.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var firewallResponse = Client.Execute(request);
            if (firewallResponse.Content.Contains("Login"))
            {
                Login();
                firewallResponse = Client.Execute(request);
            }

            if (firewallResponse.StatusCode == HttpStatusCode.OK)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(firewallResponse.Content);
                try
                {
                    // If no tbl_bk table exists, FirstOrDefault returns null, Descendants throws,
                    // and the result is an empty list.
                    var filterList = doc.DocumentNode.Descendants("table").Where(m => m.HasClass("tbl_bk"))
                        .FirstOrDefault().Descendants("tr")
                        .Select(inputs => inputs).ToList();
                    foreach (var htmlNode in filterList)
                    {
                        // Rows whose text is empty after removing newlines and &nbsp; and trimming
                        // are skipped. Every other row must have at least 12 td cells, or indexing
                        // throws and the scan stops.
                        if (!string.IsNullOrEmpty(htmlNode.InnerText.Replace("\n", "").Replace("&nbsp;", "").Trim()))
                        {
                            var innerIHtmlCollection =
                                htmlNode.Descendants("td").Select(inputs => inputs).ToList();
                            var device = new DeviceDetails();
                            // Cell layout used here: 0 description, 1 MAC, 3 days, 4 start time, 5
                            // end time, 9 allow/block text, 11 HTML that holds the rule index in
                            // parentheses.
                            var description = innerIHtmlCollection[0].InnerText;
                            var allowBlock = innerIHtmlCollection[9].InnerText;
                            device.MacAddress = innerIHtmlCollection[1].InnerText;
                            var mondayToSunday = innerIHtmlCollection[3].InnerText;
                            var startTimeHour = innerIHtmlCollection[4].InnerText;
                            var endTimeHour = innerIHtmlCollection[5].InnerText;
                            var storage = innerIHtmlCollection[11].InnerHtml;
                            // Takes the text between the first '(' and the next ')' in cell 11.
                            // For example, HTML containing "(3)" gives "3". With no '(' in the
                            // cell, [1] throws and the scan stops.
                            device.VmStorageSegment = storage.Split('(')[1].Split(')')[0];
                            // Upper-casing makes "Block" and "block" match too. Any other text,
                            // including allow entries, takes the schedule branch.
                            if (allowBlock.ToUpper() == "BLOCK")
                            {
                                device.Blocked = true;
                                device.RestrictMode = RestrictMode.Block;
                            }
                            else
                            {
                                // The start and end cells are converted by
                                // Common.GetTimeTimespanAmPm and the day text by
                                // Common.GetDaysOfWeek.
                                var localStartTime = Common.GetTimeTimespanAmPm(startTimeHour);
                                var localEndTime = Common.GetTimeTimespanAmPm(endTimeHour);
                                // The rule index becomes the schedule's Id and name. Index "3"
                                // gives Id 3, Name "Schedule3" and NameInternal "Schedule3". A
                                // non-numeric index makes int.Parse throw and ends the scan. Every
                                // schedule read back is marked Enabled.
                                var schedule = new Schedule()
                                {
                                    Days = Common.GetDaysOfWeek(mondayToSunday),
                                    Description = description,
                                    Enabled = true,
                                    EndTime = localEndTime,
                                    StartTime = localStartTime,
                                    Id = int.Parse(device.VmStorageSegment),
                                    Name = $"Schedule{int.Parse(device.VmStorageSegment)}",
                                    NameInternal = $"Schedule{int.Parse(device.VmStorageSegment)}",
                                    ScheduleType = ScheduleType.Router
                                };
                                device.Blocked = false;
                                device.RestrictMode = RestrictMode.Schedule;
                                device.ScheduleAssigned = schedule;
                            }

                            devices.Add(device);
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }

            return devices;
        }

        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Any existing rule for the device is posted away first, so switching a scheduled device
        /// to blocked replaces its rule instead of adding a second one. Unblocking only runs that
        /// first step.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if (block)
            {
                DoUnrestrict(new List<DeviceDetails> { device });
                DoRestrictBlock(new List<DeviceDetails> { device });
            }
            else
            {
                DoUnrestrict(new List<DeviceDetails> { device });
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
        }

        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(new List<DeviceDetails> { device }, restrictMode);
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            DoRestrict(devices, restrictMode);
        }

        /// <summary>
        /// Each branch starts with DoUnrestrict so that the new rule does not sit beside an old
        /// one. Enum values other than the three listed do nothing.
        /// </summary>
        private void DoRestrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Block:
                    DoUnrestrict(devices);
                    DoRestrictBlock(devices);
                    break;
                case RestrictMode.Schedule:
                    DoUnrestrict(devices);
                    DoRestrictSchedule(devices);
                    break;
                case RestrictMode.Unrestrict:
                    DoUnrestrict(devices);
                    break;
            }
        }

        /// <summary>
        /// For each device, reloads the filter table and finds rows whose MAC matches, ignoring
        /// case. It then posts FilteringApply 3 with the first match's rule index; all other rule
        /// fields are blank or defaults. Devices without a row are skipped and send nothing. A MAC
        /// with two rows has only the first one posted per call.
        /// </summary>
        private void DoUnrestrict(List<DeviceDetails> devices)
        {
            foreach (var device in devices)
            {
                // The page is fetched again for every device, because a post can change the rows
                // and indexes seen by the next device. N devices cause N page loads plus up to N
                // posts. device.MacAddress must not be null.
                var devicesOnRestrictPage = DoRestrictions()
                    .FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                if (devicesOnRestrictPage.Count == 0)
                    continue;
                var request = new RestRequest("/setup.cgi", Method.POST);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Accept",
                    "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
                request.AddHeader("Referer",
                    "http://" + AppData.RouterDetails.IpAddress + "/RgFiltering.html");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                request.AddParameter(@"CreateSelect", @"0");
                request.AddParameter(@"Parental_Controls_Description", @"");
                request.AddParameter(@"Parental_Controls_MacAddress", @"");
                request.AddParameter(@"Parental_Controls_UrlKeyword", @"");
                request.AddParameter(@"Parental_Controls_KeywordOnly", @"");
                request.AddParameter(@"Parental_Controls_PortStart", @"");
                request.AddParameter(@"Parental_Controls_PortEnd", @"");
                request.AddParameter(@"Parental_Controls_Protocol", @"1");
                request.AddParameter(@"Parental_Controls_days", @"0");
                request.AddParameter(@"Parental_Controls_HourStar", @"");
                request.AddParameter(@"Parental_Controls_MinuteStart", @"");
                request.AddParameter(@"Parental_Controls_StartAmPm", @"0");
                request.AddParameter(@"Parental_Controls_HourEnd", @"");
                request.AddParameter(@"Parental_Controls_MinuteEnd", @"");
                request.AddParameter(@"Parental_Controls_EndAmPm", @"0");
                request.AddParameter(@"Parental_Controls_stime", @"");
                request.AddParameter(@"Parental_Controls_etime", @"");
                request.AddParameter(@"Parental_Controls_AllowBlock", @"1");
                request.AddParameter(@"Parental_Controls_Enabled", @"0");
                request.AddParameter(@"FilteringApply", @"3");
                request.AddParameter(@"FilteringRuleIndex", devicesOnRestrictPage[0].VmStorageSegment);
                request.AddParameter(@"Parental_Controls_Apply", @"1");
                request.AddParameter(@"todo", @"save");
                request.AddParameter(@"this_file", @"RgFiltering.html");
                request.AddParameter(@"next_file", @"RgFiltering.html");
                // Only the status code is read, and it is not checked, so a failed post goes
                // unnoticed.
                var response = Client.Execute(request).StatusCode;
            }
        }

        /// <summary>
        /// Posts a new rule for each device with FilteringApply 1 and FilteringRuleIndex 0. It
        /// covers every day (days 127, FilteringEveryDay, FilteringAllDay) from 12:00 AM to 11:59
        /// PM (stime 0:0, etime 23:59) with AllowBlock 1. It does not check for an existing rule;
        /// callers run DoUnrestrict first.
        /// </summary>
        private void DoRestrictBlock(List<DeviceDetails> devices)
        {
            foreach (var device in devices)
            {
                var request = new RestRequest("/setup.cgi", Method.POST);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Accept",
                    "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
                request.AddHeader("Referer",
                    "http://" + AppData.RouterDetails.IpAddress + "/RgFiltering.html");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                request.AddParameter(@"CreateSelect", @"4");
                // The description is the MAC with its colons removed: "AA:BB:CC:DD:EE:FF" becomes
                // "AABBCCDDEEFF".
                request.AddParameter(@"Parental_Controls_Description", device.MacAddress.Replace(":", ""));
                request.AddParameter(@"Parental_Controls_MacAddress", device.MacAddress);
                request.AddParameter(@"Parental_Controls_UrlKeyword", @"");
                request.AddParameter(@"Parental_Controls_KeywordOnly", @"");
                request.AddParameter(@"Parental_Controls_PortStart", @"");
                request.AddParameter(@"Parental_Controls_PortEnd", @"");
                request.AddParameter(@"Parental_Controls_Protocol", @"3");
                request.AddParameter(@"FilteringEveryDay", @"");
                request.AddParameter(@"Parental_Controls_days", @"127");
                request.AddParameter(@"FilteringAllDay", @"1");
                request.AddParameter(@"Parental_Controls_HourStar", @"12");
                request.AddParameter(@"Parental_Controls_MinuteStart", @"0");
                request.AddParameter(@"Parental_Controls_StartAmPm", @"0");
                request.AddParameter(@"Parental_Controls_HourEnd", @"11");
                request.AddParameter(@"Parental_Controls_MinuteEnd", @"59");
                request.AddParameter(@"Parental_Controls_EndAmPm", @"1");
                request.AddParameter(@"Parental_Controls_stime", @"0:0");
                request.AddParameter(@"Parental_Controls_etime", @"23:59");
                request.AddParameter(@"Parental_Controls_AllowBlock", @"1");
                request.AddParameter(@"Parental_Controls_Enabled", @"0");
                request.AddParameter(@"FilteringApply", @"1");
                request.AddParameter(@"FilteringRuleIndex", @"0");
                request.AddParameter(@"Parental_Controls_Apply", @"1");
                request.AddParameter(@"todo", @"save");
                request.AddParameter(@"this_file", @"RgFiltering.html");
                request.AddParameter(@"next_file", @"RgFiltering.html");
                var response = Client.Execute(request).StatusCode;
            }
        }

        /// <summary>
        /// Posts one new schedule rule per device from device.ScheduleAssigned, which must not be
        /// null. The fields match the block rule except for the days, times and AllowBlock 0.
        /// </summary>
        private void DoRestrictSchedule(List<DeviceDetails> devices)
        {
            foreach (var device in devices)
            {
                // The day set is turned into a string by Common.GetDaysOfWeek. Its value decides
                // below whether the everyday field or one field per day is sent.
                var mondayToSunday = Common.GetDaysOfWeek(device.ScheduleAssigned.Days).ToString();
                // Each TimeSpan is added to today's date only for formatting. "mm" gives the
                // minute, "hh" the 12-hour hour, and "tt" with the invariant culture AM or PM,
                // mapped to 0 or 1. Example: a start of 13:05 gives hour "01", minute "05" and 1;
                // an end of 07:30 gives "07", "30" and 0.
                var startTimeHour = DateTime.Today.Add(device.ScheduleAssigned.StartTime).ToString("mm");
                var endTimeHour = DateTime.Today.Add(device.ScheduleAssigned.EndTime).ToString("mm");
                var minsStart = DateTime.Today.Add(device.ScheduleAssigned.StartTime).ToString("hh");
                var minStart =
                    DateTime.Today.Add(device.ScheduleAssigned.StartTime).ToString("tt", CultureInfo.InvariantCulture).ToUpper() == ("AM") ? 0 : 1;
                var minsEnd = DateTime.Today.Add(device.ScheduleAssigned.EndTime).ToString("hh");
                var endTime =
                    DateTime.Today.Add(device.ScheduleAssigned.EndTime).ToString("tt", CultureInfo.InvariantCulture).ToUpper() == ("AM") ? 0 : 1;
                var localStartTime = Common.GetTimeString(device.ScheduleAssigned.StartTime);
                var localEndTime = Common.GetTimeString(device.ScheduleAssigned.EndTime);
                var request = new RestRequest("/setup.cgi", Method.POST);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
                request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Accept",
                    "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
                request.AddHeader("Referer",
                    "http://" + AppData.RouterDetails.IpAddress + "/RgFiltering.html");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                request.AddParameter(@"CreateSelect", @"4");
                request.AddParameter(@"Parental_Controls_Description", device.MacAddress.Replace(":", ""));
                request.AddParameter(@"Parental_Controls_MacAddress", device.MacAddress);
                request.AddParameter(@"Parental_Controls_UrlKeyword", @"");
                request.AddParameter(@"Parental_Controls_KeywordOnly", @"");
                request.AddParameter(@"Parental_Controls_PortStart", @"");
                request.AddParameter(@"Parental_Controls_PortEnd", @"");
                request.AddParameter(@"Parental_Controls_Protocol", @"3");
                // When the day string is "127" only FilteringEveryDay is sent. Otherwise one empty
                // FilteringX field is added for each day flagged in Days, and days not set send no
                // field.
                if(mondayToSunday=="127")
                    request.AddParameter(@"FilteringEveryDay", @"");
                else
                {
                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
                    {
                        request.AddParameter(@"FilteringSunday", @"");
                    }

                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
                    {
                        request.AddParameter(@"FilteringMonday", @"");
                    }

                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
                    {
                        request.AddParameter(@"FilteringTuesday", @"");
                    }

                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
                    {
                        request.AddParameter(@"FilteringWednesday", @"");
                    }

                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
                    {
                        request.AddParameter(@"FilteringThursday", @"");
                    }

                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
                    {
                        request.AddParameter(@"FilteringFriday", @"");
                    }

                    if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
                    {
                        request.AddParameter(@"FilteringSaturday", @"");
                    }
                }

                // The hour fields get the "hh" values and the minute fields the "mm" values,
                // whatever the variable names say. A start of 00:00 sends hour "12", minute "00"
                // and AM 0, the same start the block rule uses.
                request.AddParameter(@"Parental_Controls_days", mondayToSunday);
                request.AddParameter(@"Parental_Controls_HourStar", minsStart);
                request.AddParameter(@"Parental_Controls_MinuteStart", startTimeHour);
                request.AddParameter(@"Parental_Controls_StartAmPm", minStart);
                request.AddParameter(@"Parental_Controls_HourEnd", minsEnd);
                request.AddParameter(@"Parental_Controls_MinuteEnd", endTimeHour);
                request.AddParameter(@"Parental_Controls_EndAmPm", endTime);
                request.AddParameter(@"Parental_Controls_stime", localStartTime);
                request.AddParameter(@"Parental_Controls_etime", localEndTime);
                // AllowBlock 0 is what separates a scheduled rule from the blocking rule, which
                // sends 1.
                request.AddParameter(@"Parental_Controls_AllowBlock", @"0");
                request.AddParameter(@"Parental_Controls_Enabled", @"0");
                request.AddParameter(@"FilteringApply", @"1");
                request.AddParameter(@"FilteringRuleIndex", @"0");
                request.AddParameter(@"Parental_Controls_Apply", @"1");
                request.AddParameter(@"todo", @"save");
                request.AddParameter(@"this_file", @"RgFiltering.html");
                request.AddParameter(@"next_file", @"RgFiltering.html");
                var response = Client.Execute(request).StatusCode;
            }
        }

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Both instruction methods return fixed text and send no request.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return
                "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are printed on the sticker on the back of the device.";
        }

        public string RouterCredentialsInstructions()
        {
            return
                "Enter the 'Router Password' and press Return\nThe 'Router Password' is found on the sticker at the back of the Router labelled 'Router Password'.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router password use your new password.\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Posts the restart form from the reset page. It returns true only when the final reply,
        /// after any re-login retry, has status 200.
        /// </summary>
        public bool Reboot()
        {
            var request = new RestRequest("/setup.cgi", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer",
                "http://" + AppData.RouterDetails.IpAddress + "/ut_reset.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter(@"webpage", @"ut_reset.html");
            request.AddParameter(@"page", @"system_reset");
            request.AddParameter(@"logout", @"2");
            request.AddParameter(@"reboot", @"Restart Router");
            request.AddParameter(@"todo", @"reboot");
            request.AddParameter(@"this_file", @"ut_reset.html");
            request.AddParameter(@"next_file", @"ut_reset.html");
            request.AddParameter(@"message", @"");
            var response = Client.Execute(request);
            // If the reply asks for login, Login runs and the reboot post is sent again once.
            if (response.Content.Contains("Login"))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
                return false;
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

        public bool SchedulesApply()
        {
            return false;
        }

        /// <summary>
        /// Reads the schedule rows from the router and matches on DeviceIpAddress, ignoring case.
        /// It returns the first match's Enabled flag, or false when nothing matches. FindAll never
        /// returns null, so the count check is the one that applies.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            var devices = SchedulesPerDeviceGet().FindAll(m => m.DeviceIpAddress.ToUpper() == device.DeviceIpAddress.ToUpper());
            if (devices == null)
                return false;
            if (devices.Count == 0)
                return false;
            return devices.FirstOrDefault().ScheduleAssigned.Enabled;
        }

        /// <summary>
        /// Sends nothing and reports success. Rules are posted per device by the restrict and
        /// schedule methods.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Returns one Schedule per scheduled row on the router. Two devices with the same times
        /// still give two schedules, each with its own Id.
        /// </summary>
        public List<Schedule> SchedulesGet()
        {
            return DoRestrictions().FindAll(m=>m.RestrictMode== RestrictMode.Schedule).Select(n => n.ScheduleAssigned).ToList();
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Finds known devices whose assigned schedule has this Id and posts their rules away. It
        /// always returns true, whether or not any device matched or any post failed. Every known
        /// device must have a non-null ScheduleAssigned.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            DoUnrestrict(devices);
            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Finds devices by schedule Id, clears their current rules, assigns the same schedule
        /// instance to each one, and posts new schedule rules. Clearing first matters: DoUnrestrict
        /// acts on the first row with a device's MAC, which could be a just-posted rule if the
        /// order were swapped. It always returns true.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            DoUnrestrict(devices);
            for (int i = 0; i < devices.Count; i++)
            {
                devices[i].ScheduleAssigned = schedule;
            }
            DoRestrictSchedule(devices);
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulesPerDeviceGet();
        }

        /// <summary>
        /// Reads the router's filter table and keeps only the schedule rows. Blocked devices are
        /// left out.
        /// </summary>
        private List<DeviceDetails> DoSchedulesPerDeviceGet()
        {
            return DoRestrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            return DoSchedulesPerDeviceSet(devices, schedule);
        }

        /// <summary>
        /// Selects devices from AppData.AllKnownDevices by schedule Id, then follows the same
        /// clear, reassign and repost sequence as DoScheduleUpdate. It always returns true.
        /// </summary>
        private bool DoSchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            var devicesWithSchedule = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            DoUnrestrict(devicesWithSchedule);
            for (int i = 0; i < devicesWithSchedule.Count; i++)
            {
                devicesWithSchedule[i].ScheduleAssigned = schedule;
            }
            DoRestrictSchedule(devicesWithSchedule);
            return true;
        }

        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            return DoScheduleDeviceEnable(schedule, device, enable);
        }

        /// <summary>
        /// Builds a new DeviceDetails from device and sets the schedule on that new object, so
        /// device's own ScheduleAssigned is not reassigned here. The current rule is always
        /// cleared; a new schedule rule is posted only when enable is true.
        /// </summary>
        private bool DoScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            var d = new DeviceDetails(device);
            d.ScheduleAssigned = schedule;
            DoUnrestrict(new List<DeviceDetails>() { d });
            if (enable)
                DoRestrictSchedule(new List<DeviceDetails>() { d });
            return true;
        }

        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            return DoScheduleEnable(schedule, enable);
        }

        /// <summary>
        /// Disabling means clearing the rules of every device that carries this schedule Id.
        /// Enabling clears them and reposts them with the given schedule. Re-enabling later depends
        /// on those devices still carrying the Id in AllKnownDevices. It always returns true.
        /// </summary>
        private bool DoScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id)
                .ToList();
            DoUnrestrict(devices);

            if (enable)
            {
                for (int i = 0; i < devices.Count; i++)
                {
                    devices[i].ScheduleAssigned = schedule;
                }
                DoRestrictSchedule(devices);
            }
            return true;
        }

        //SERVICE BLACKLIST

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

        //ROUTER
        public List<List<string>> GetEventLog()
        {
            // Reads the sys_log textarea on ut_log.html and returns one list per line of the log.
            // A non-200 reply, or a page without that textarea, gives an empty list.
            var request = new RestRequest("/ut_log.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/status.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            var response = Client.Execute(request);
            if (response.Content.Contains("Login"))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var devices = new List<List<string>>();
                var doc = new HtmlDocument();
                doc.LoadHtml(response.Content);
                try
                {
                    // With no textarea named sys_log, FirstOrDefault returns null, reading
                    // InnerText throws, and the empty list is returned.
                    var eventLog = doc.DocumentNode.Descendants("textarea")
                        .Where(m => m.GetAttributeValue("name", "") == "sys_log").FirstOrDefault().InnerText;
                    foreach (var s in eventLog.Split('\n'))
                    {
                        // Only the whole line is trimmed, not the individual fields. "a, b ,c"
                        // gives "a", " b " and "c", and an empty or trailing line gives a list
                        // holding a single empty string.
                        var dev = s.Trim().Split(',').ToList();
                        devices.Add(dev);
                    }
                }
                catch (Exception e)
                {
                }

                return devices;
            }
            else
            {
                return new List<List<string>>();
            }
        }

        //Guest Wi-Fi
        public bool IsGuestWifiEnabled()
        {
            return false;
        }

        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }

        //DEVICE PRIORITISATION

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
        /// Returns an empty list and sends no request.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void RestrictionsRemoveAll()
        {
        }
    }
}
