/*
 * Drives a router's web admin pages over HTTP through one RestSharp client, whose cookie container
 * carries the login session from call to call. Login runs three requests in order: it fetches a
 * token, posts the credentials as a cookie along with that token, then loads the index page.
 * Device lists, version data, wireless settings and the MAC filter list are read by scanning the
 * returned page text line by line for JavaScript array declarations and splitting them at fixed
 * field positions. Blocking goes through the MAC filter list. Reading that list stores a page
 * token in MacFilterToken, which the enable, add and remove posts send back, so the list is read
 * before each of those posts. Many interface members do nothing and return empty lists, false or
 * fixed values.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using static WiFiController.Models.RouterModels.UrlServiceName;

namespace WifiController
{
    public class Router039 : IControllerInterface
    {
        public AppData AppData { get; set; }
        /// <summary>
        /// Token returned by GetRandCount.asp during DoLogin, with its leading marker characters
        /// trimmed; it is posted as x.X_HW_Token with the credentials.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// One client is shared by every request, so cookies set during login are sent with all
        /// later page reads and posts.
        /// </summary>
        public RestClient Client { get; set; }
        public Csrf CurrentCsrf { get; set; }

        public Router039(AppData appData)
        {
            AppData = appData;

            // Init reads RouterDetails.IpAddress, so AppData must be assigned before this call.
            Init();
        }

        void Init()
        {
            // Reports that this router blocks through a MAC filter and can block devices one at a
            // time, which BlockDevice provides.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.WifiMacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            // The base URL is plain http built from the stored IP address; every request path
            // below is relative to it.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // A fresh cookie container keeps the session cookies set by the login responses, so
            // later requests are sent with them.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            // Stays empty until a MAC filter page or the response to an enable post has been
            // scanned for the hidden token input.
            MacFilterToken = "";
        }

        public string DeviceSpecificInfo()
        {
            // No device-specific information is reported for this router.
            return "";
        }

        public InitialLoginResult InitialLogin()
        {
            // The fixed default credentials are written into RouterDetails first, because DoLogin
            // reads the username and password from there.
            AppData.RouterDetails.AdminUsername = "root";
            AppData.RouterDetails.AdminPassword = "admin";

            if (Login().LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            // On failure the default credentials stay stored; the returned result tells the caller
            // to ask the user for a username and password.
            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.RequireUsernamePassword;
        }

        public LoginResult Login()
        {
            // Any failure in DoLogin, including a non-OK status from any of its three requests, is
            // reported as LoginFailMismatch.
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }

            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        private bool DoLogin()
        {
            // Step one of three: a POST made as an XMLHttpRequest from the root page returns the
            // token that the login post must carry.
            RestRequest req = new RestRequest("/asp/GetRandCount.asp", Method.POST, DataFormat.Xml);
            req.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            req.AddHeader("X-Requested-With", "XMLHttpRequest");
            IRestResponse responseToken = Client.Execute(req);
            if (responseToken.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            // Removes a byte order mark and zero-width spaces from both ends of the body;
            // otherwise they would be posted as part of the token.
            Token = responseToken.Content.Trim('\uFEFF', '\u200B');


            // The password is sent as Base64 of its UTF-8 bytes, for example "admin" becomes
            // "YWRtaW4=".
            string passwordBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminPassword));
            req = new RestRequest("/login.cgi", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddHeader("Upgrade-Insecure-Requests", "1");
            // For user root and password admin this builds
            // "UserName:root:PassWord:YWRtaW4=:Language:english:id=-1".
            string usernamePassword = "UserName:" + AppData.RouterDetails.AdminUsername + ":PassWord:" + passwordBase64 + ":Language:english:id=-1";
            // The credentials travel as a cookie parameter named Cookie, not as a form field; only
            // the token goes in the form body.
            req.AddParameter("Cookie", usernamePassword, ParameterType.Cookie);
            req.AddParameter("x.X_HW_Token", Token);
            IRestResponse response = Client.Execute(req);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }


            // A 200 status alone does not mean success: the login is treated as accepted only when
            // the response script names index.asp as its page.
            if (!response.Content.Contains("var pageName = 'index.asp"))
            {
                return false;
            }

            // Step three loads index.asp with the established cookies; only its status code is
            // checked.
            req = new RestRequest("/index.asp", Method.POST, DataFormat.Xml);
            req.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            req.AddHeader("X-Requested-With", "XMLHttpRequest");
            response = Client.Execute(req);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }


            return true;
        }

        public void Logout()
        {
            // Both posts discard their status codes, so Logout never reports whether the router
            // ended the session.
            RestRequest req = new RestRequest("/html/logout.html", Method.POST, DataFormat.Xml);
            var response = Client.Execute(req).StatusCode;

            req = new RestRequest("/", Method.POST, DataFormat.Xml);
            response = Client.Execute(req).StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            // Delegates to DeviceNameFormat, which changes spaces to hyphens and strips the listed
            // punctuation.
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        public void SyncSetupWizardComplete()
        {
            // Scanning first merges the current DHCP clients into AppData. Restrictions then reads
            // the MAC filter list, which also stores MacFilterToken and turns the filter on when
            // it is off.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // Only version information is refreshed when syncing with the router.
            RouterVersionInfo();
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Reports no wireless MAC filter mode; blocking is done through BlockDevice and the
            // security MAC filter page instead.
            return WirelessMacFilteringMode.NotSupported;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.NotSupported;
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

        private string DeviceNameFormat(string deviceName)
        {
            // Null input throws here. Characters that are not listed, such as hyphens and
            // underscores, are kept.
            deviceName = deviceName.Replace(" ", "-");
            // Aggregate applies one Replace per listed string, in list order, starting from the
            // hyphenated name; for example "Tom's PC (2)" becomes "Tom's-PC-(2)" and then
            // "Toms-PC-2".
            return new List<string>() {"'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            // The current clients come only from the router's DHCP table page.
            List<DeviceDetails> currentDevices = ConnectedDevices();

            //Fill in the MAC from All known devices if not matching with stored MACs
            return AppData.AllKnownDevicesAddAnyNewDevices(currentDevices, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return connectedEthernetDevices();
        }

        private List<DeviceDetails> connectedEthernetDevices()
        {
            // A non-OK status yields an empty list, the same result as a page with no DHCP
            // declaration line.
            var request = new RestRequest("/html/status/GetLanUserDhcpInfo.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            List<DeviceDetails> allDevices = new List<DeviceDetails>();

            using (StringReader reader = new StringReader(response.Content))
            {
                string strLine;
                while ((strLine = reader.ReadLine()) != null)
                {
                    // Only the first line holding the declaration is parsed; the method returns
                    // straight after it.
                    if (strLine.Contains("var UserDhcpinfo ="))
                    {
                        // Strips the array prefix and the closing "),null);", then splits between
                        // records, so a line with two DHCPInfo entries gives two comma-separated
                        // field strings.
                        var t = strLine.Replace("var UserDhcpinfo = new Array(new DHCPInfo(", "").Replace("),null);", "").Split(new string[] { "),new DHCPInfo(" }, StringSplitOptions.None);
                        foreach (var dev in t)
                        {
                            var dhcpInfo = dev.Split(',');
                            // Records with fewer than four fields are skipped. From a record such
                            // as "x","pc","ip","mac", index 1 gives the name, index 2 the IP
                            // address and index 3 the MAC, each with quotes removed.
                            if (dhcpInfo != null && dhcpInfo.Count() >= 4)
                            {
                                var sMac = dhcpInfo[3].Replace("\"", "");
                                var deviceDetail = new DeviceDetails() { DeviceIpAddress = dhcpInfo[2].Replace("\"", ""), MacAddress = sMac, DeviceName = dhcpInfo[1].Replace("\"", "") };
                                allDevices.Add(deviceDetail);
                            }
                        }

                        return allDevices;
                    }
                }
            }

            return allDevices;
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
            // Always reports Online without contacting the router.
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {
            // Same as RouterStatusUpdate: GetOnlineStatus returns Online without a request.
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            getRouterInfo();
        }

        private void getRouterInfo()
        {
            // The status code of this request is not checked; whatever body came back is scanned.
            var request = new RestRequest("/html/status/deviceinfo.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);
            var code = response.StatusCode;
            using (StringReader reader = new StringReader(response.Content))
            {
                string strLine;
                while ((strLine = reader.ReadLine()) != null)
                {
                    if (strLine.Contains("var deviceInfos = "))
                    {
                        // The whole line is split on commas after the prefix and suffix are
                        // removed, so field positions 2, 3 and 4 are taken from the first record.
                        var t = strLine.Replace("var deviceInfos = new Array(new stDeviceInfo(", "").Replace("),null);", "").Split(',');
                        // A matching line with fewer than five fields is skipped and scanning goes
                        // on. When no line matches, the stored model and versions stay unchanged.
                        if (t != null && t.Count() >= 5)
                        {
                            AppData.RouterDetails.Model = t[4].Replace("\"", "");
                            AppData.RouterDetails.HwVersion = t[2].Replace("\"", "");
                            AppData.RouterDetails.FwVersion = t[3].Replace("\"", "");
                            return;
                        }
                    }
                }
            }
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> networks = new List<WirelessNetwork>();
            // Only the one network built from the basic WLAN page is returned.
            networks.AddRange(GetWirelessBasic());

            return networks;
        }

        private List<WirelessNetwork> GetWirelessBasic()
        {
            var request = new RestRequest("/html/network/WlanBasic.asp", Method.GET, DataFormat.Xml);
            var response = Client.Execute(request);
            var code = response.StatusCode;
            string ssid = "";
            string password = "";
            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strLine;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        if (strLine.Contains("var WlanArr = new Array"))
                        {
                            // Splitting the whole line on commas means index 3 is the fourth field
                            // of the first stWlan record, which is taken as the SSID.
                            var t = strLine.Replace("var WlanArr = new Array(new stWlan(", "").Replace("),null);", "").Split(',');
                            if (t != null && t.Count() >= 4)
                            {
                                ssid = t[3].Replace("\"", "");
                            }
                        }
                        if (strLine.Contains("var wpaPskKey = new Array("))
                        {
                            // Split on double quotes gives the text between the second pair of
                            // quotes at index 3, for example new Array("a","b") yields "b". A line
                            // with too few quotes throws and ends in the catch below.
                            password = strLine.Split('"')[3];
                        }
                    }

                    // Only Ssid and Passphrase come from the page; the other fields are fixed.
                    // When neither line is found, both stay empty strings.
                    var wlan = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "Primary 2.4Ghz",
                        Passphrase = password,
                        Security = "Enabled",
                        SsidBroadcast = true,
                        Ssid = ssid,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };

                    return new List<WirelessNetwork>() { wlan };
                }
            }
            catch (Exception ex)
            {
                // Any exception while parsing yields an empty list rather than a partial network.
                return new List<WirelessNetwork>();
            }
        }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Page token scraped from the hidden onttoken input; each enable, add or remove post sends
        /// the latest value, and each page read that holds the input overwrites it.
        /// </summary>
        private string MacFilterToken { get; set; }

        private void EnableBlackList()
        {
            // Posts MacFilterRight=1 with the current MacFilterToken to switch the MAC filter on.
            var request = new RestRequest("/html/security/set.cgi?x=InternetGatewayDevice.X_HW_Security&RequestFile=html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddParameter("x.MacFilterRight", 1);
            request.AddParameter("x.X_HW_Token", MacFilterToken);
            var response = Client.Execute(request);
            var code = response.StatusCode;

            try
            {
                // The response page carries a new token input. Scanning it replaces MacFilterToken
                // so the next post in the session uses the current value.
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strLine;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        if (strLine.Contains("name=\"onttoken\" id=\"hwonttoken\""))
                        {
                            // Index 7 is the text inside the fourth quoted value on the line; for
                            // <input type="hidden" name="onttoken" id="hwonttoken" value="T"> it
                            // is T.
                            MacFilterToken = strLine.Split('"')[7];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On a parse failure MacFilterToken keeps whatever value it had before.
                return;
            }
        }

        private List<DeviceDetails> MacFilteringList()
        {
            // A non-OK status returns an empty list before any token is read or the filter is
            // enabled.
            var request = new RestRequest("/html/security/macfilter.asp", Method.GET, DataFormat.Xml);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            List<DeviceDetails> blockedDevices = new List<DeviceDetails>();

            try
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string strLine;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        if (strLine.Contains("name=\"onttoken\" id=\"hwonttoken\""))
                        {
                            // The token stored here is the one MacFilterAddDevice and
                            // MacFilterRemoveDevice post, which is why BlockDevice reads this list
                            // first.
                            MacFilterToken = strLine.Split('"')[7];
                        }
                        if (strLine.Contains("var MacFilter = new Array(new stMacFilter("))
                        {
                            // Records are split the same way as the DHCP table. In each record,
                            // field 0 is a dotted entry identifier and field 1 is the MAC address.
                            var t = strLine.Replace("var MacFilter = new Array(new stMacFilter(", "").Replace("),null);", "").Split(new string[] { "),new stMacFilter(" }, StringSplitOptions.None);
                            foreach (var dev in t)
                            {
                                var d = dev.Split(',');
                                if (d != null && d.Count() >= 2)
                                {
                                    // VmStorageSegment keeps the entry identifier that the delete
                                    // post uses. Vm2Index is the fourth dot-separated part of that
                                    // identifier read as an integer, so "a.b.c.3" gives 3. Fewer
                                    // parts or a non-number throws.
                                    DeviceDetails macFltr = new DeviceDetails()
                                    {
                                        MacAddress = d[1].Replace("\"", ""),
                                        VmStorageSegment = d[0].Replace("\"", ""),
                                        Blocked = true,
                                        RestrictMode = RestrictMode.Block,
                                        Vm2Index = int.Parse(d[0].Split('.')[3].Replace("\"", ""))
                                    };
                                    blockedDevices.Add(macFltr);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            //Ensure Blacklist is enabled
            if (response.Content.Contains("var enableFilter = '0'"))
            {
                // Runs after the scan whether or not parsing failed, so EnableBlackList posts
                // whatever token the scan managed to store.
                EnableBlackList();
            }

            return blockedDevices;
        }

        private void MacFilterAddDevice(DeviceDetails addDevice, List<DeviceDetails> currentBlockedDevices)
        {
            //Get next available slot index
            int priorityCurrent = 1;
            // Finds the lowest Vm2Index from 1 that no listed entry uses, stopping at 100; with
            // entries at 1, 2 and 4 it stops at 3.
            while (priorityCurrent < 100)
            {
                if (currentBlockedDevices.Any(m => m.Vm2Index == priorityCurrent))
                {
                    priorityCurrent++;
                    continue;
                }

                break;
            }



            // The add post carries only the MAC address and the token; the status code is not
            // checked.
            var request = new RestRequest("/html/security/add.cgi?x=InternetGatewayDevice.X_HW_Security.MacFilter&RequestFile=html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Cache-Control", "max-age=0");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddParameter("x.SourceMACAddress", addDevice.MacAddress);
            request.AddParameter("x.X_HW_Token", MacFilterToken);
            var response = Client.Execute(request);
            var code = response.StatusCode;
        }

        private void MacFilterRemoveDevice(DeviceDetails removeDevice, List<DeviceDetails> currentBlockedDevices)
        {
            var request = new RestRequest("/html/security/del.cgi?RequestFile=html/security/macfilter.asp", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The stored entry identifier is sent as a form field name with an empty value,
            // together with the token, to delete that entry.
            request.AddParameter(removeDevice.VmStorageSegment, "");
            request.AddParameter("x.X_HW_Token", MacFilterToken);
            var response = Client.Execute(request);
            var code = response.StatusCode;
        }

        public List<DeviceDetails> Restrictions()
        {
            // Reading restrictions has side effects: it refreshes MacFilterToken and turns the MAC
            // filter on if the page shows it off.
            return MacFilteringList();
        }

        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // The list is read again on every call, so the entries and the token match the
            // router's current page.
            List<DeviceDetails> blockedDevices = MacFilteringList();
            //If Adding to the blacklist
            if (block)
            {
                // List.Contains compares using the Equals of DeviceDetails; when it finds a match,
                // no add request is sent.
                if (blockedDevices.Contains(blockDevice))
                {
                    //Already blocked
                    return;
                }

                MacFilterAddDevice(blockDevice, blockedDevices);
                return;
            }

            //If Removing from the blacklist
            if (!blockedDevices.Contains(blockDevice))
            {
                //Already unblocked
                return;
            }
            try
            {
                // The caller's device may lack the router's entry identifier, so it is copied from
                // the listed entry whose MAC matches without regard to case. With no match,
                // FirstOrDefault gives null, the dereference throws, the catch absorbs it and
                // nothing is removed.
                blockDevice.VmStorageSegment = blockedDevices.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).VmStorageSegment;
                MacFilterRemoveDevice(blockDevice, blockedDevices);
            }
            catch (Exception ex)
            {
            }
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
            // Fixed help text shown to the user for a factory reset; no request is made.
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        public string RouterCredentialsInstructions()
        {
            // Fixed prompt text for entering the admin credentials; newline characters split it
            // into separate lines.
            return "Enter the Router Admin Username and Password then press Return\nThe username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new password.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        public bool Reboot()
        {
            // The result of rebootRouter is ignored, so Reboot returns true whatever happens.
            rebootRouter();
            return true;
        }

        private bool rebootRouter()
        {
            {
                //Get the token
                var request = new RestRequest("/html/management/reset.asp", Method.GET, DataFormat.Xml);
                // The reset page is fetched only to scrape its own token, which goes into a local
                // variable and leaves MacFilterToken unchanged.
                IRestResponse response = Client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return false;
                }

                string token = "";
                try
                {
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string strLine;
                        while ((strLine = reader.ReadLine()) != null)
                        {
                            if (strLine.Contains("name=\"onttoken\" id=\"hwonttoken\""))
                            {
                                token = strLine.Split('"')[7];
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                // Without a token no reset post is sent, and the method returns false.
                if (string.IsNullOrEmpty(token))
                {
                    return false;
                }

                //Now call the reset
                request = new RestRequest("/html/management/set.cgi?x=InternetGatewayDevice.X_HW_DEBUG.SMP.DM.ResetBoard&RequestFile=html/management/reset.asp", Method.POST, DataFormat.Xml);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Cache-Control", "max-age=0");
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                // The token scraped from the same reset page is posted with the reset request;
                // only a 200 response gives true.
                request.AddParameter("x.X_HW_Token", token);
                response = Client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return false;
                }

            }

            return true;
        }

        public List<DeviceDetails> GetAddressReservation()
        {
            // Address reservation, DHCP, firewall and schedule members make no request and return
            // an empty list or false.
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

        #region Not Implemented
        /// <summary>
        /// Both members in this region do nothing; Restrict ignores its arguments and DeviceRemove
        /// returns false.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Block-all, guest WiFi, event log, service blacklist, prioritization and bitrate members
        /// make no request and return false or empty collections.
        /// </summary>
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
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
