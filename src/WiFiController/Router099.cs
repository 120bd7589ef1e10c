using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using Common = WiFiController.Models.Helpers.Common;
using RouterDetection = WiFiController.Models.RouterDetection;
using RouterModels = WiFiController.Models.RouterModels;

namespace WifiController
{
    public class Router099 : IControllerInterface
    {
        public AppData AppData { get; set; }

        public string Token { get; set; }
        public string PostSession { get; set; }

        public int MacFilterFirstEmptySlot { get; set; }
        public RestClient Client { get; set; }
        private RouterModels.WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        private string SessionKey { get; set; }

        public Router099(AppData appData)
        {
            AppData = appData;

            Init();
        }

        #region Init
        private void Init()
        {
            AppData.RouterDetails.Operator = "";
            AppData.RouterDetails.BlockingMode = RouterModels.RouterBlockingMode.MacFilter;
            AppData.RouterDetails.Model = "";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = false;
            AppData.RouterDetails.IsBlockAppsAvailable = false;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            AppData.RouterDetails.SchedulerType = RouterModels.ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = RouterModels.ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = RouterModels.ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = RouterModels.SchedulerMode.Daily;
            AppData.RouterDetails.MaxSchedules = 16;

            Client = new RestClient($@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}");
            Client.UserAgent = Common.ClientHeader;
            Client.CookieContainer = new CookieContainer();
        }
        #endregion //Init

        #region GetDeviceSpecificInfo

        public string DeviceSpecificInfo()
        {
            return "";
        }
        #endregion GetDeviceSpecificInfo

        #region InitialLogin
        /// <summary>
        /// This is something which the Device must identify itself before you
        /// can preform any other operation on it. Some Device require a string
        /// which it assigns to establish a session, other will just return AccessGranted
        /// for every InitialLogin call made by the App.
        /// </summary>
        /// <returns>InitialLoginResult.AccessGranted or InitialLoginResult.AccessDenied</returns>
        public RouterModels.InitialLoginResult InitialLogin()
        {
            return RouterModels.InitialLoginResult.Success;
        }
        #endregion InitialLogin

        #region Login
        /// <summary>
        /// This method will be the first thing you will need to call
        /// from the App. Ensure your Login function handles session timeouts
        /// so all other function can assume you are already logged in
        /// </summary>
        /// <returns>LoginResult</returns>
        public RouterModels.LoginResult Login()
        {
            if (loginRouter()) { return new RouterModels.LoginResult() { LoginResultStatus = RouterModels.LoginResultStatus.Success }; } else
            { return new RouterModels.LoginResult() { LoginResultStatus = RouterModels.LoginResultStatus.LoginFailMismatch }; }
        }

        private bool loginRouter()
        {
            var request = new RestRequest("/", Method.GET);
            Client.Execute(request);

            var authy = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            authy = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(authy));
            request = new RestRequest($@"/cgi-bin/index.asp?{authy}", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/login.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("Loginuser", "admin");
            request.AddParameter("LoginPassword", "");
            request.AddParameter("Prestige_Login", "Login");
            var restResponse = Client.Execute(request);


            if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
            { return false; }

            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                var checkRequest = new RestRequest("/", Method.GET);
                var response = Client.Execute(checkRequest);

                if (response.Content.Contains($@"<input id=""currentlogUser"" value=""{AppData.RouterDetails.AdminUsername}"""))
                { return true; }
                else
                {
                    restResponse = Client.Execute(request);
                }
            }

            if (restResponse.StatusCode != HttpStatusCode.OK)
            { return false; }

            if (restResponse.Content.ToLower().Contains("login"))
            { return false; }

            return true;
        }

        #endregion Login

        #region Logout
        /// <summary>
        /// This method will be called when the App exits. It is good
        /// practice to logout at the end of your session.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/cgi-bin/passLogout.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/main.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var restResponse = Client.Execute(request);
            var statusCode = restResponse.StatusCode;

            var cookies = Client.CookieContainer.GetCookies(new Uri($@"http://{AppData.RouterDetails.IpAddress}/"));
            var sessionToken = cookies[0].Value;


            request = new RestRequest($@"/cgi-bin/Logout.asp?access=0&LoginPassword=&sid={sessionToken}", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/main.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            restResponse = Client.Execute(request);
            statusCode = restResponse.StatusCode;
        }
        #endregion Logout

        #region IsSessionTimeout
        /// <summary>
        /// A method used to determine within your device's function if a session timeout
        /// condition exists in your webserver response or API Response. If a timeout exists,
        /// call Login() to handle situation and your original request can be resent
        /// </summary>
        /// <param name="response"></param>
        /// <returns>true if session has expired</returns>
        private bool IsSessionTimeout(IRestResponse response)
        {
            if (response.StatusCode == HttpStatusCode.OK)
            { return false; }

            return true;
        }
        #endregion IsSessionTimeout



        #region GetRouterFormattedDeviceName

        /// <summary>
        /// In certain cases such as (NetgearHttp148) the device will change incoming device names from 
        /// as sent from the iPhone and replace (My iPhone 6) with (My-iPhone-6). Your device
        /// specific class should override this method to check for this unusual condition and return the
        /// device name as it will be seen on your Routers Wireless connected device list
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        #endregion GetRouterFormattedDeviceName


        #region Sync Methods

        public void SyncLaunch()
        {
            if (!IsParentalControlEnabled())
            { EnableParentalControls(true); }
        }

        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();

            if (!IsParentalControlEnabled())
            { EnableParentalControls(true); }
        }

        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        #endregion Sync Methods


        #region Connected Devices

        #region ScanForNewDevices
        /// <summary>
        /// The App calls this method periodically to look for new devices that
        /// you may have added to the Router. Do not include device
        /// that are already known (they alreadt exist in the appData.AllKnownDevices)
        /// but rather add any NewDevices that you find to the appData.NewDevices
        /// </summary>
        /// <example>
        /// AppData.AllKnownDevicesAddAnyNewDevices(devices, findDeviceOperatingSystem);
        /// </example>
        /// <returns>List<DeviceDetails> List of new devices</returns>
        public List<RouterModels.DeviceDetails> ScanForNewDevices()
        {
            var devices = getConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }
        #endregion ScanForNewDevices



        #region ConnectedDevices
        /// <summary>
        /// Return a list of the devices currently connected to the router
        /// </summary>
        /// <returns> List_DeviceDetails_ devices
        /// </returns>
        public List<RouterModels.DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices().FindAll(m => m.Connected);
        }
        #endregion ConnectedDevices

        #endregion Connected Devices


        #region RouterVersion

        /// <summary>
        /// Obtain the FwVersion and Router model number
        /// </summary>
        private void getModemStatus()
        {
            var request = new RestRequest("/cgi-bin/pages/statusview.cgi", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/pages/connectionStatus.cgi");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            { Login(); response = Client.Execute(request); }


            try
            {
                var html = new HtmlDocument();
                html.LoadHtml(response.Content);



                try
                {
                    var s = from d in html.DocumentNode.Descendants("span")
                            where d.GetAttributeValue("id", "") == "MLG_FirmwareVersion_ConnectionStatus"
                            select d.ParentNode.NextSibling.InnerText.Replace("\n", "");

                    AppData.RouterDetails.FwVersion = s.First().ToString();
                }
                catch (Exception)
                {
                }

                try
                {
                    var s = from d in html.DocumentNode.Descendants("tr")
                            where d.InnerHtml.Contains("HostName_ConnectionStatus")
                            select d;

                    AppData.RouterDetails.Model = s.LastOrDefault().InnerText.Replace(":", "").Replace("\n", "").Trim();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }


        private List<RouterModels.DeviceDetails> getConnectedDevices()
        {
            var request = new RestRequest("/cgi-bin/pages/connectionStatus.cgi", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/main.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return new List<RouterModels.DeviceDetails>(); }


            var devices = new List<RouterModels.DeviceDetails>();
            var html = new HtmlDocument();
            html.LoadHtml(response.Content);

            try
            {
                var s = from d in html.DocumentNode.Descendants("li")
                        where d.InnerHtml.Contains("MAC=")
                        select d;

                foreach (var rr in s)
                {
                    if (rr.InnerHtml.Contains("i_modom_dline"))
                    {
                        continue; //router
                    }


                    var d = new RouterModels.DeviceDetails();
                    d.Connected = true;

                    var deviceInfoString = rr.InnerHtml.Split('\'')[1].Split('&');
                    d.DeviceName = deviceInfoString[0].Trim();
                    d.DeviceIpAddress = deviceInfoString[1].Replace("IP=", "").Trim();
                    d.MacAddress = deviceInfoString[2].Replace("MAC=", "").Trim();
                    d.WireType = rr.InnerHtml.ToLower().Contains("wifi") ? RouterModels.WireType.Wireless : RouterModels.WireType.Wired;

                    devices.Add(d);
                }

            }
            catch (Exception)
            {
            }


            return devices;
        }

        #endregion RouterVersion

        #region Restrict

        #region IsParentalControlEnabled

        /// <summary>
        /// Detect if the Routers build in parental control module is enabled. If not
        /// block device calls might not work.
        /// </summary>
        /// <returns>True if enabled</returns>
        private bool IsParentalControlEnabled()
        {
            var request = new RestRequest("/cgi-bin/pages/security/parentalcontrol/ParentalControl.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return false; }


            return response.Content.Contains($@"<input name=""RuleIndex_active"" type=""RADIO""   value=""Yes"" checked");
        }

        #endregion IsParentalControlEnabled

        #region EnableParentalControls

        /// <summary>
        /// Launch the Parental Control module in the Router and select Enabled.
        /// </summary>
        /// <returns>void</returns>
        private void EnableParentalControls(bool enable)
        {
            var request = new RestRequest("/cgi-bin/pages/security/parentalcontrol/ParentalControl.html", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("RuleIndex_active", "Yes");
            request.AddParameter("PtCtrl_Save", "1");

            var response = Client.Execute(request).StatusCode;
        }

        #endregion EnableParentalControls

        #region GetRestrictions

        private List<RouterModels.DeviceDetails> getRestrictions()
        {
            var request = new RestRequest("/cgi-bin/pages/security/parentalcontrol/pcplist.cgi", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "text/html, */*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/tabFW.html?tabJson=../pages/security/parentalcontrol/tab.json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return new List<RouterModels.DeviceDetails>(); }

            var devices = new List<RouterModels.DeviceDetails>();
            var html = new HtmlDocument();
            html.LoadHtml(response.Content);



            try
            {
                var s = from d in html.DocumentNode.Descendants("tr")
                        where d.InnerHtml.ToLower().Contains("monday")
                        select d;


                foreach (var rr in s)
                {
                    var device = new RouterModels.DeviceDetails();
                    var schedule = new RouterModels.Schedule();
                    schedule.ScheduleType = RouterModels.ScheduleType.Router;
                    schedule.Enabled = true;

                    var dd = rr.InnerText.Split('\n');

                    string mon, tue, wed, thu, fri, sat, sun, time;

                    device.VmStorageSegment = rr.InnerHtml.Split(new string[] { "editClick(" }, StringSplitOptions.None)[1].Split(')')[0];
                    schedule.NameInternal = dd[3].Trim();
                    schedule.Name = dd[3].Trim();
                    device.MacAddress = dd[4].Trim();
                    mon = dd[5];
                    tue = dd[6];
                    wed = dd[7];
                    thu = dd[8];
                    fri = dd[9];
                    sat = dd[10];
                    sun = dd[11];
                    time = dd[12];

                    if (time == "02:00-02:15")
                    {
                        //standard 2:00,2:15 block schedule
                        device.Blocked = true;
                        device.RestrictMode = RouterModels.RestrictMode.Block;
                        devices.Add(device);
                        continue;
                    }

                    device.Blocked = false;
                    device.RestrictMode = RouterModels.RestrictMode.Schedule;
                    var start = time.Split('-')[0];
                    var end = time.Split('-')[1];

                    schedule.StartTime = new TimeSpan(int.Parse(start.Split(':')[0]), int.Parse(start.Split(':')[1]), 0);
                    schedule.EndTime = new TimeSpan(int.Parse(end.Split(':')[0]), int.Parse(end.Split(':')[1]), 0);

                    if (mon[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Monday; }
                    if (tue[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Tuesday; }
                    if (wed[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Wednesday; }
                    if (thu[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Thursday; }
                    if (fri[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Friday; }
                    if (sat[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Saturday; }
                    if (sun[0] == ' ') { schedule.Days |= RouterModels.DaysOfWeek.Sunday; }

                    device.ScheduleAssigned = schedule;
                    devices.Add(device);
                }

            }
            catch (Exception)
            {
            }

            return devices;
        }
        #endregion GetRestrictions

        #region Restrictions
        /// <summary>
        /// Return a list of the devices which currently have a restriction applied
        /// </summary>
        /// <returns> List_DeviceDetails_ devices
        /// </returns>
        public List<RouterModels.DeviceDetails> Restrictions()
        {
            return getRestrictions();
        }
        #endregion Restrictions

        #region Restrict
        /// <summary>
        /// Apply the received restriction mode to the device
        /// </summary>
        /// <param name="device">the device to block or unblock</param>
        /// <param name="restrictMode">Enum -  Block,Restrict, None</param>
        /// <returns>void</returns>
        public void Restrict(RouterModels.DeviceDetails device, RouterModels.RestrictMode restrictMode)
        {
            DoRestrict(new List<RouterModels.DeviceDetails> { device }, restrictMode);
        }
        #endregion Restrict

        #region Restrict (List<DeviceDetails>)
        /// <summary>
        /// Apply the received restriction mode to the devices
        /// </summary>
        /// <param name="devices">the devices to block or unblock</param>
        /// <param name="restrictMode">Enum -  Block,Restrict, None</param>
        /// <returns>void</returns>
        public void Restrict(List<RouterModels.DeviceDetails> devices, RouterModels.RestrictMode restrictMode)
        {
            DoRestrict(devices, restrictMode);
        }

        private void DoRestrict(List<RouterModels.DeviceDetails> devices, RouterModels.RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RouterModels.RestrictMode.Block:
                    DoUnrestrictkDevice(devices);
                    DoRestrictTheseDevices(devices, true);
                    break;
                case RouterModels.RestrictMode.Schedule:
                    DoUnrestrictkDevice(devices);
                    DoRestrictTheseDevices(devices, false);
                    break;
                case RouterModels.RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(devices);
                    break;
                default:
                    break;
            }


        }

        #endregion Restrict (List<DeviceDetails>)




        private int GetFreeSlotEntry()
        {
            var request = new RestRequest("/cgi-bin/pages/security/parentalcontrol/ParentalControl.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/tabFW.html?tabJson=../pages/security/parentalcontrol/tab.json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return -1; }


            // Find the first empty slot ("N/A") in the PeerName array written by the page script
            try
            {
                using (var reader = new StringReader(response.Content))
                {
                    var index = 0;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {

                        if (line.Contains("var PeerName = new Array("))
                        {
                            line = reader.ReadLine();

                            while (true)
                            {
                                if (line.Contains("N/A"))
                                {
                                    return index;
                                }

                                line = reader.ReadLine();
                                index++;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }


            return -1;
        }


        #region DoRestrictTheseDevices
        /// <summary>
        /// Restrict or Block the received devices
        /// </summary>
        /// <param name="devices">the devices to block or unblock</param>
        /// <param name="block">Enum -  true or false</param>
        /// <returns>void</returns>
        private void DoRestrictTheseDevices(List<RouterModels.DeviceDetails> devices, bool block)
        {
            var FreeSlot = GetFreeSlotEntry();
            if (FreeSlot == -1)
            { return; }

            var schedule = new RouterModels.Schedule();

            if (block)
            {
                schedule.Days = RouterModels.DaysOfWeek.Monday;
                schedule.StartTime = new TimeSpan(2, 0, 0);
                schedule.EndTime = new TimeSpan(2, 15, 0);
            }
            else
            {
                schedule = devices.FirstOrDefault().ScheduleAssigned;
            }

            foreach (var device in devices)
            {
                var request = new RestRequest("/cgi-bin/pages/security/parentalcontrol/ParentalControl.html", Method.POST);
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Origin", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}");
                request.AddHeader("Cache-Control", "max-age=0");
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/main.html");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

                request.AddParameter("applyflag", "1");//Fixed
                request.AddParameter("userselect", "1");//Fixed
                request.AddParameter("PCPenableck", "Enable"); //Parental Control Enable
                request.AddParameter("FWRCfg_Everyday_H", "No");

                request.AddParameter("FWRCfg_Mon_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Monday) ? "Yes" : "No");
                request.AddParameter("FWRCfg_Tue_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Tuesday) ? "Yes" : "No");
                request.AddParameter("FWRCfg_Wed_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Wednesday) ? "Yes" : "No");
                request.AddParameter("FWRCfg_Thu_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Thursday) ? "Yes" : "No");
                request.AddParameter("FWRCfg_Fri_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Friday) ? "Yes" : "No");
                request.AddParameter("FWRCfg_Sat_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Saturday) ? "Yes" : "No");
                request.AddParameter("FWRCfg_Sun_H", schedule.Days.HasFlag(RouterModels.DaysOfWeek.Sunday) ? "Yes" : "No");

                request.AddParameter("PtCtrl_URL_1", "");
                request.AddParameter("PtCtrl_URL_2", "");
                request.AddParameter("PtCtrl_URL_3", "");
                request.AddParameter("PtCtrl_URL_4", "");
                request.AddParameter("PtCtrl_URL_5", "");

                request.AddParameter("serviceAction", "Block"); //Block or restrict
                request.AddParameter("CAEntry", FreeSlot);

                request.AddParameter("pcpname", device.MacAddress.Replace(":", ""));
                request.AddParameter("UserCustom", device.MacAddress);
                request.AddParameter("FWRCfg_Start_hour", schedule.StartTime.Hours.ToString("00"));
                request.AddParameter("FWRCfg_Start_minute", schedule.StartTime.Minutes.ToString("00"));
                request.AddParameter("FWRCfg_End_hour", schedule.EndTime.Hours.ToString("00"));
                request.AddParameter("FWRCfg_End_minute", schedule.EndTime.Minutes.ToString("00"));

                for (var a = 1; a < 13; a++)
                {
                    request.AddParameter($@"check_service_H_{a}", "");
                    request.AddParameter($@"NetService_SEL_{a}", "UserDefined");
                    request.AddParameter($@"ProtocolSEL_{a}", "TCP");
                    request.AddParameter($@"port_set_{a}", "");
                    request.AddParameter($@"SerRule{a}", "hide");
                }


                var response = Client.Execute(request).StatusCode;

                FreeSlot = GetFreeSlotEntry();
                if (FreeSlot == -1)
                { return; }
            }
        }

        #endregion DoRestrictTheseDevices

        #region DoUnrestrictkDevices
        /// <summary>
        /// Remove the exsting block or restrict for the received devices
        /// </summary>
        /// <param name="deviceTounblock">the devices to unblock</param>
        /// <returns>void</returns>
        private void DoUnrestrictkDevice(List<RouterModels.DeviceDetails> devices)
        {
            foreach (var device in devices)
            {
                DoUnrestrictDevice(device);
            }
        }

        private void DoUnrestrictDevice(RouterModels.DeviceDetails device)
        {
            var operatedOnDevices = getRestrictions().FindAll(m => m.MacAddress.ToLower() == device.MacAddress.ToLower());
            if (operatedOnDevices.Count == 0)
            {
                return;
            }

            var request = new RestRequest("/cgi-bin/pages/security/parentalcontrol/ParentalControl.html", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/tabFW.html?tabJson=../pages/security/parentalcontrol/tab.json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("delFlag", "1");//Fixed
            request.AddParameter("delnum", operatedOnDevices[0].VmStorageSegment);//deleted entry number

            var response = Client.Execute(request).StatusCode;
        }
        #endregion DoUnrestrictkDevice

        public void RestrictionsRemoveAll()
        {
            var operatedOnDevices = getRestrictions();
            DoUnrestrictkDevice(operatedOnDevices);
        }
        #endregion Restrict

        #region BlockDevice

        /// <summary>
        /// Block or Unblock devices from Router
        /// </summary>
        /// <param name="device">Device to block or unblock</param>
        /// <param name="block">true = Block - false = Unblock</param>
        /// <returns>void</returns>
        public void BlockDevice(RouterModels.DeviceDetails device, bool block)
        {
            Restrict(device, block ? RouterModels.RestrictMode.Block : RouterModels.RestrictMode.Unrestrict);
        }

        #endregion BlockDevice

        #region BlockGroup
        /// <summary>
        /// Blocks a group that can be setup in the AircardUtility for devices tpe like Tablets or Desktops etc
        /// </summary>
        /// <param name="device"></param>
        /// <param name="block"></param>
        /// <returns></returns>
        public void BlockGroup(RouterModels.DeviceGroups blockDevice, bool block)
        {
        }
        #endregion BlockGroup

        #region FactoryReset
        /// <summary>
        /// Reset the Device back to Factory Defaults
        /// </summary>
        /// <returns>void</returns>
        public void FactoryReset()
        {
        }
        #endregion FactoryReset

        #region DisableApp
        /// <summary>
        /// Disable the App
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public void DisableApp(bool disableApp)
        {
        }
        #endregion DisableApp

        #region RouterFactoryResetInstructions
        /// <summary>
        /// Instruction to put into the label near the button where
        /// the customer can input their Device's Password. 
        /// </summary>
        /// <returns>The instructions which will appear</returns>
        public string RouterFactoryResetInstructions()
        {
            return @"Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }
        #endregion RouterFactoryResetInstructions

        #region RouterCredentialsInstructions
        /// <summary>
        /// Instruction to put into the label near the button where
        /// the customer can input their Device's Password. 
        /// </summary>
        /// <returns>The instructions which will appear</returns>
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings Password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }
        #endregion RouterFactoryResetInstructions

        #region Reboot

        /// <summary>
        /// Reboot the Router
        /// </summary>
        /// <returns>true if succesful, false if unsuccessful</returns>
        public bool Reboot()
        {
            return DoReboot();
        }

        private bool DoReboot()
        {

            var request = new RestRequest("/cgi-bin/pages/maintenance/reboot/reboot.html", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Cache-Control", " max-age=0");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/main.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
            request.AddParameter("restoreFlag", "1");
            request.AddParameter("RestartBtn", "RESTART");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Login();
                Client.Execute(request);
            }

            return true;
        }

        #endregion Reboot

        #region Address Reservation Methods
        /// <summary>
        /// Get a list of DeviceDetails which hold the assigned IP and Host information for specific devices
        /// reserved using Static DHCP on the router
        /// </summary>
        /// <returns>list of DeviceDetails</returns>
        public List<RouterModels.DeviceDetails> GetAddressReservation()
        {
            return new List<RouterModels.DeviceDetails>();
        }

        /// <summary>
        /// By default on routers with build in DHCP servers, the DHCP server is set to run and
        /// assign IP Addresses from a default IP Address range. Scripts uses Address reservation
        /// to control devices using specific IP Ranges, but it is first necessary to turn off the 
        /// routers DHCP Server
        /// </summary>
        /// <param name="enable">Turn the routers DHCP Server on or off</param>
        /// <returns></returns>
        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        /// <summary>
        /// Add a 1 - 1 match between a device and a static IP Address. You can use then reserved IP addres in firewall rules
        /// as a result to control access specifically for these devices
        /// </summary>
        /// <param name="deviceDetails">Received details of the devices to add to the range</param>
        /// <returns>true if succesful, false if unsuccessful</returns>
        public bool AddressReservationAddRange(List<RouterModels.DeviceDetails> deviceDetails)
        {
            return false;
        }

        /// <summary>
        /// Remove the assignment of of device to IP Address for all devices
        /// </summary>
        /// <returns>true if succesful, false if unsuccessful</returns>
        public bool AddressReservationRemoveAll()
        {
            return false;
        }
        #endregion Address Reservation Methods

        #region Firewall Rules
        /// <summary>
        /// Create a range of IP Addresses to block access to
        /// </summary>
        /// <param name="addressToBlock">The start of the IP Range</param>
        /// <param name="ipRangeEnd">The end of the IP Range</param>
        /// <returns>True if successful, false if not</returns>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        /// <summary>
        /// Removes the blocked range ropved in FirewallRulesBlockAllInRange
        /// </summary>
        /// <returns>True if successful, false if not</returns>
        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }
        #endregion Firewall Rules




        #region Schedules

        #region Schedule Create

        /// <summary>
        /// Create a Schedule
        /// </summary>
        /// <param name="schedule">The schedule to create</param>
        /// <returns>True if succesful, false if not</returns>
        public bool ScheduleCreate(RouterModels.Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }


        private bool DoScheduleCreate(RouterModels.Schedule schedule)
        {
            return true;
        }
        #endregion Schedule Create

        #region Schedule Get

        /// <summary>
        /// Retrieve a list of stored schedules on the router
        /// </summary>
        /// <returns>List of routerModels.Schedule</returns>
        public List<RouterModels.Schedule> SchedulesGet()
        {
            return DoScheduleGet();
        }

        private List<RouterModels.Schedule> DoScheduleGet()
        {
            var schedules = new List<RouterModels.Schedule>();
            foreach (var d in SchedulesPerDeviceGet())
            {
                schedules.Add(new RouterModels.Schedule(d.ScheduleAssigned));
            }

            return schedules;

        }
        #endregion Schedule Get

        #region Schedule Delete
        public bool ScheduleDelete(RouterModels.Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        private bool DoScheduleDelete(RouterModels.Schedule schedule)
        {
            var deleteDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            if (deleteDevices.Count == 0)
            {
                return true;
            }
            DoUnrestrictkDevice(deleteDevices);

            return true;
        }

        #endregion Schedule Delete

        #region ScheduleUpdate
        /// <summary>
        /// Update the schedule to to the one received. Update is performed using schedule.Id
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleUpdate(RouterModels.Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        private bool DoScheduleUpdate(RouterModels.Schedule schedule)
        {
            var modifyDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            if (modifyDevices.Count == 0)
            {
                return true;
            }
            DoUnrestrictkDevice(modifyDevices);
            foreach (var device in modifyDevices)
            {
                device.ScheduleAssigned = schedule;
            }
            DoRestrictTheseDevices(modifyDevices, false);


            return true;
        }

        #endregion ScheduleUpdate

        #region SchedulesPerDeviceGet
        /// <summary>
        /// Get a list of schedules and their assigned devices
        /// </summary>
        /// <returns>List of DeviceDetails</returns>
        public List<RouterModels.DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }
        private List<RouterModels.DeviceDetails> DoSchedulePerDeviceGet()
        {
            //report only time block items
            return getRestrictions().FindAll(m => m.RestrictMode == RouterModels.RestrictMode.Schedule);

        }
        #endregion SchedulesPerDeviceGet

        #region SchedulesPerDeviceSet
        /// <summary>
        /// Set the Schedule to the devices received
        /// NOTE: It is assumed all the devices received are not using this schedule currently.
        /// This method does not remove older assignments
        /// </summary>
        /// <param name="device">List of devices to een applied to this Schedule</param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool SchedulesPerDeviceSet(List<RouterModels.DeviceDetails> devices, RouterModels.Schedule schedule)
        {
            for (int i = 0; i < devices.Count; i++)
            {
                devices[i].ScheduleAssigned = schedule;
            }

            DoUnrestrictkDevice(devices);
            DoRestrictTheseDevices(devices, false);
            return true;
        }
        #endregion SchedulesPerDeviceSet


        #region ScheduleDeviceEnable
        /// <summary>
        /// A singular device is enabled or disabled from the schedule
        /// </summary>
        /// <param name="schedule">schedule to apply</param>
        /// <param name="device">devices to enable or disable</param>
        /// <param name="enable">true to enable, false to disable</param>
        /// <returns></returns>
        public bool ScheduleDeviceEnable(RouterModels.Schedule schedule, RouterModels.DeviceDetails device, bool enable)
        {
            //the restriction is removed and a new one applied when enabling
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoUnrestrictkDevice(new List<RouterModels.DeviceDetails> { device });
                DoRestrictTheseDevices(new List<RouterModels.DeviceDetails> { device }, false);
            }
            else
            {
                DoUnrestrictkDevice(new List<RouterModels.DeviceDetails> { device });
            }

            return true;
        }
        #endregion ScheduleDeviceEnable




        #region ScheduleEnable
        /// <summary>
        /// The received schedule is enabled
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public bool ScheduleEnable(RouterModels.Schedule schedule, bool enable)
        {
            var modifyDevices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList();
            if (modifyDevices.Count == 0)
            {
                return true;
            }

            if (enable)
            {
                DoUnrestrictkDevice(modifyDevices);
                DoRestrictTheseDevices(modifyDevices, false);
            }
            else
            {
                DoUnrestrictkDevice(modifyDevices);
            }

            return true;
        }
        #endregion ScheduleEnable

        public bool IsScheduleActive(RouterModels.DeviceDetails device)
        {
            var restrictions = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (restrictions == null)
            {
                return false;
            }

            if (restrictions.Count() == 0)
            {
                return false;
            }

            try
            {
                return restrictions.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region SchedulesApply
        /// <summary>
        /// Apply schedule settings to the router
        /// </summary>
        /// <returns>True if succesful, false if not</returns>
        public bool SchedulesApply()
        {
            return false;
        }
        #endregion

        #endregion Schedule


        #region Service Block List Methods
        /// <summary>
        /// Get a list of UrlService to know URL's as defined by RouterModels.UrlServiceName (such as
        /// you tube, Netflix and blckout sites that you may currently have blocked on the Router
        /// </summary>
        /// <returns>List of UrlService</returns>
        public List<RouterModels.UrlService> GetKnownServiceBlacklist()
        {
            return new List<RouterModels.UrlService>();
        }

        /// <summary>
        /// Add or Remove a site from the router using RouterModels.UrlServiceName
        /// </summary>
        /// <param name="presetBlockString">Which URL to add or remove or from the Router</param>
        /// <param name="block">True to add, false to remove</param>
        /// <returns></returns>
        public bool SetKnownServiceBlacklist(bool addService, RouterModels.UrlServiceName service)
        {
            return false;
        }

        /// <summary>
        /// Get URLs you have manually set to block
        /// </summary>
        /// <returns></returns>
        public List<string> GetServiceBlacklist()
        {
            return new List<string>();
        }

        /// <summary>
        /// Manually block some URLs
        /// </summary>
        /// <param name="List<String>">A List of URLS to add</param>
        /// <returns>true if successful, false if unsuccessful</returns>
        public bool SetServiceBlacklist(List<string> blackList)
        {
            return false;
        }
        #endregion Service Block List Methods

        #region GetEventLog
        /// <summary>
        /// Retrieve the event log from the router
        /// </summary>
        /// <returns>A List (Time, what, whom) of logged events </returns>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }

        #endregion GetEventLog


        #region Guest Network Methods

        public bool IsGuestWifiEnabled()
        {
            var networks = GetWirelessNetworks().FindAll(m => m.WirelessNetworkType == RouterModels.WirelessNetworkType.Guest);

            return networks.Any(m => m.Enabled);
        }

        public bool SetGuestWiFi(bool enable)
        {
            var request = new RestRequest("/cgi-bin/pages/network/wireless/moreAP.html", Method.POST);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "text/html, */*");
            request.AddHeader("Referer", $@"{AppData.RouterDetails.HttpType}://{AppData.RouterDetails.IpAddress}/cgi-bin/main.html");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            request.AddParameter("IsDelSSID", "0");
            request.AddParameter("saveflag", "1");
            request.AddParameter("APOn", enable ? "1" : "0");
            request.AddParameter("CurSSIDIdx", "1");

            var response = Client.Execute(request).StatusCode;

            return true;
        }

        #endregion Guest Network Methods

        #region Miscellaneous

        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            //chars to remove
            string[] characters = { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            return characters.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        #endregion Miscellaneous

        #region RouterOnlineStatus

        /// <summary>
        /// Report the Router status
        /// </summary>
        /// <returns>RouterDetection.RouterStatus.online</returns>
        public RouterDetection.RouterStatus RouterStatusUpdate()
        {
            return RouterDetection.RouterStatus.Online;
        }

        /// <summary>
        /// Return the current status of the Router. Refreshes the firmware
        /// version and model information on the way.
        /// </summary>
        /// <returns>RouterDetection.RouterStatus</returns>
        public RouterDetection.RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }




        private WiFiController.Models.RouterDetection.RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }


        private WiFiController.Models.RouterDetection.RouterStatus getDeviceInfo()
        {
            //wrap so that fw version is available when app is restarted
            getModemStatus();

            return WiFiController.Models.RouterDetection.RouterStatus.Online;
        }

        #endregion RouterOnlineStatus


        #region InternetStatus
        /// <summary>
        /// This method is called at least a minute after a new
        /// internet network becomes available. For example if the
        /// device is connected to a new Access Point, after a minute, or 
        /// after the app is restarted if the app detects an unknown access
        /// point call this method. Use this time to detect information about
        /// the Router like may be how many channels it supports.
        /// </summary>
        public void RouterVersionInfo()
        {
            getModemStatus();
        }
        #endregion InternetStatus

        #region WirelessNetworks


        #region WifiMacFilterPreferedMode

        /// <summary>
        /// Returns the preferred but not configured wifi mac filter mode to allow the list of 
        /// permitted devices to connct to the Wifi Access point.
        /// This is configured based on the Power setting of the App
        /// </summary>
        /// <returns></returns>
        public RouterModels.WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return RouterModels.WirelessMacFilteringMode.Disabled;
        }
        #endregion WifiMacFilterPreferedMode



        #region GetWirelessNetwork


        #region GetWirelessNetworkPrimary

        /// <summary>
        /// Get the Wifi Network Configuration from the router for the Primary Wifi Network
        /// </summary>
        /// <returns></returns>
        private List<RouterModels.WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var wirelessNetworks = new List<RouterModels.WirelessNetwork>();

            var request = new RestRequest("/cgi-bin/pages/network/wireless/general.html?SSID_INDEX=0", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/cgi-bin/tabFW.html?tabJson=../pages/network/wireless/tab.json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return wirelessNetworks; }


            var html = new HtmlDocument();
            html.LoadHtml(response.Content);


            try
            {
                var network = new RouterModels.WirelessNetwork();
                network.SsidBroadcast = true;
                network.WirelessNetworkType = WiFiController.Models.RouterModels.WirelessNetworkType.Primary;
                network.Enabled = true;
                network.Name = "Primary WiFi";

                var s1 = from d in html.DocumentNode.Descendants("input")
                         where d.GetAttributeValue("NAME", "") == "OriginalESSID"
                         select d.Attributes["value"].Value;


                network.Ssid = s1.LastOrDefault().Trim();

                var s2 = from d in html.DocumentNode.Descendants("input")
                         where d.GetAttributeValue("NAME", "") == "OriginalWLANCfgPSK"
                         select d.Attributes["value"].Value;


                network.Passphrase = s2.LastOrDefault().Trim();

                var s3 = from d in html.DocumentNode.Descendants("input")
                         where d.GetAttributeValue("NAME", "") == "OriginalAuthMode"
                         select d.Attributes["value"].Value;


                network.Security = s3.LastOrDefault()?.Trim();

                wirelessNetworks.Add(network);

            }
            catch (Exception)
            {
            }



            return wirelessNetworks;
        }

        #endregion GetWirelessNetworkPrimary




        #region GetWirelessNetworkGuest

        /// <summary>
        /// Returns a list of all the Wifi Guest Networks
        /// </summary>
        /// <returns>List of WirelessNetworkDetails that is populated with the information from the Router related to the Guest WiFi Network(s)</returns>
        private List<RouterModels.WirelessNetwork> GetGuestNEtworks()
        {
            var wirelessNetworks = new List<RouterModels.WirelessNetwork>();

            var request = new RestRequest("/cgi-bin/pages/network/wireless/general.html?SSID_INDEX=1", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/cgi-bin/tabFW.html?tabJson=../pages/network/wireless/tab.json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return wirelessNetworks; }



            var html = new HtmlDocument();
            html.LoadHtml(response.Content);


            try
            {
                var network = new RouterModels.WirelessNetwork();
                network.SsidBroadcast = true;
                network.WirelessNetworkType = WiFiController.Models.RouterModels.WirelessNetworkType.Guest;
                network.Name = "Guest WiFi #1";

                var s1 = from d in html.DocumentNode.Descendants("input")
                         where d.GetAttributeValue("name", "") == "SSID"
                         select d.Attributes["value"].Value;
                network.Ssid = s1.LastOrDefault().Trim();

                var s2 = from d in html.DocumentNode.Descendants("input")
                         where d.GetAttributeValue("name", "") == "PreSharedKey"
                         select d.Attributes["value"].Value;
                network.Passphrase = s2.LastOrDefault().Trim();

                network.Enabled = GetGuestNetworkEnabled();
                wirelessNetworks.Add(network);

            }
            catch (Exception)
            {
            }



            return wirelessNetworks;
        }


        private bool GetGuestNetworkEnabled()
        {
            var request = new RestRequest("/cgi-bin/pages/network/wireless/moreAP.html", Method.GET);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress ?? "");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Accept", "*/*");
            request.AddHeader("Referer", $@"http://{AppData.RouterDetails.IpAddress}/cgi-bin/tabFW.html?tabJson=../pages/network/wireless/tab.json");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            var response = Client.Execute(request);
            if (IsSessionTimeout(response))
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            { return false; }

            if (response.Content.Contains(@"/images/i_active_on.gif"))
            {
                return true;
            }
            return false;
        }

        #endregion GetWirelessNetworkGuest

        public List<RouterModels.WirelessNetwork> GetWirelessNetworks()
        {
            var networks = new List<RouterModels.WirelessNetwork>();

            networks.AddRange(GetWirelessNetworkPrimary());
            networks.AddRange(GetGuestNEtworks());

            return networks;
        }


        #endregion GetWirelessNetwork


        #region WifiMacFilteringMode

        /// <summary>
        /// Get the Mode used in the Router for the Wifi Mac filter
        /// </summary>
        /// <returns>WirelessMacFilteringMode - Disabled, AllowAll, AllowList, BlockList</returns>
        public RouterModels.WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return RouterModels.WirelessMacFilteringMode.Disabled;
        }

        /// <summary>
        /// Set the Mode to be used in the Router for the Wifi Mac filter
        /// </summary>
        /// <returns>WirelessMacFilteringMode - Disabled, AllowAll, AllowList, BlockList</returns>
        public void WifiMacFilteringMode(RouterModels.WirelessMacFilteringMode mode)
        {
        }

        #region WifiMacFilteringAddDevice

        /// <summary>
        /// Adds the received device to the Router's list of allowed wifi mac address
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public void WifiMacFilteringAddDevice(RouterModels.DeviceDetails addDevice)
        {
        }

        public void WifiMacFilteringAddDevice(List<RouterModels.DeviceDetails> addDevices)
        {
        }

        #endregion WifiMacFilteringAddDevice

        #region WifiMacFilteringRemoveDevice

        /// <summary>
        /// Removes the received device to the Router's list of allowed wifi mac address
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public void WifiMacFilteringRemoveDevice(RouterModels.DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }
        #endregion WifiMacFilteringRemoveDevice



        #region WifiMacFilterFilterList

        /// <summary>
        /// Get a list of wifi mac addresses from the Router which are in the wifi mac list
        /// </summary>
        /// <returns>list of device names and wifimac addresses in the wifi mac list</returns>
        public List<RouterModels.DeviceDetails> WifiMacFilteringFilterList()
        {
            return getRestrictions();
        }

        #endregion WifiMacFilterFilterList

        #endregion WifiMacFilterMode

        #endregion WirelessNetworks



        #region BlockDeviceAll
        /// <summary>
        /// Method to block all the devices on the router except those which are connected
        /// to the Wireless Mac Filter Accept List. This is a method of last resort for older
        /// routers which dont support other methods to selectively block devices.
        /// </summary>
        /// <param name="block">true for enable block mode, false for disable block all mode</param>
        /// <returns></returns>
        public void BlockAll(bool block)
        {
        }
        #endregion BlockDeviceAll

        #region BlockDeviceAll Get status
        /// <summary>
        /// Detect the current state of Block All Devices on the Router
        /// </summary>
        /// <returns>A flag indicating if block all mode is enabled for the Routers</returns>
        public bool IsBlockAllEnabled()
        {
            return false;
        }
        #endregion BlockDeviceAll Get status




        #region DeviceRemove
        public bool DeviceRemove(List<RouterModels.DeviceDetails> devices)
        {
            //Not implemented - Some Routers can remove a Device from the Database
            return false;
        }
        #endregion DeviceRemove


        #region PritoritizationEnable
        /// <summary>
        /// Enable Prioritization
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool PritoritizationEnable(bool enable)
        {
            return false;
        }
        #endregion PritoritizationEnable

        #region GetIsPrioritization
        /// <summary>
        /// Get if Prioritization is Enabled
        /// </summary>
        /// <returns></returns>
        public bool IsPrioritization()
        {
            return false;
        }

        /// <summary>
        /// Prioritize a Device (Apply High or Low to a Device)
        /// </summary>
        /// <param name="device"></param>
        /// <param name="prioritization"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public bool PrioritizationDevice(RouterModels.DeviceDetails device, string prioritization, WiFiController.Models.RouterModels.Prioritization priority)
        {
            return false;
        }

        #endregion GetIsPrioritization





        public List<RouterModels.InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<RouterModels.InternetUsDsBpsStats>();
        }


    }//end class
}//end namespace
