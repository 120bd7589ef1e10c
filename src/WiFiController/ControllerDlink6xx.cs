/*
 * Drives a router's web admin pages over HTTP through one RestSharp client that keeps cookies, so
 * the form login in DoLogin carries over to every later request. Readings come from scraping HTML
 * or script text: the DHCP client table gives connected devices, a 25-slot MAC filter page gives
 * blocked devices, a status page gives WAN state, firmware and model, and a wireless page gives
 * the primary SSID and passphrase. Blocking rewrites the whole slot list in two staging posts,
 * slots 1–20 and then 21–25, followed by a post to the filter page. The add and remove paths index
 * the slot snapshot in MyBlockedDevices, so the filter list must be read first, as BlockDevice
 * does. Many interface members are stubs that return false or empty lists, or throw.
 */
using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    public class ControllerDlink6xx : IControllerInterface
    {
        /// <summary>
        /// Shared with the rest of the app: RouterDetails supplies the IP address and credentials,
        /// and this class writes operator, blocking mode, firmware and model back into it.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Sent as the Authorization header only by GetOnlineStatus.
        /// </summary>
        public string Token { get; set; }
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        /// <summary>
        /// Built once in Init against the router IP; every request in this class goes through it
        /// and its cookie container.
        /// </summary>
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Slot-ordered snapshot of the router's MAC filter. After a successful blockedDeviceList
        /// read it holds exactly 25 entries, with index i-1 for slot i, and free slots have an
        /// empty or missing MAC. It starts empty, so the add and remove paths depend on an earlier
        /// read.
        /// </summary>
        private List<DeviceDetails> MyBlockedDevices { get; set; }


        /// <summary>
        /// Runs Init immediately, so Client exists before any login or page request.
        /// </summary>
        public ControllerDlink6xx(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Writes fixed defaults into the shared RouterDetails: this controller blocks by MAC
        /// filter and allows devices to be blocked one at a time.
        /// </summary>
        private void Init()
        {
            //Assign a default operator
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            //Enable manual device block
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The base address is plain HTTP to the stored IP, and every request below uses a path
            // relative to it.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // A shared cookie container lets cookies returned by login.php go out with later page
            // requests on the same client.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            MyBlockedDevices = new List<DeviceDetails>();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Overwrites any stored credentials with the built-in defaults before trying them. On
        /// success it records that defaults are in use; otherwise the caller is asked for a
        /// username and password.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "";
            if (DoLogin())
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.RequireUsernamePassword;
        }

        /// <summary>
        /// Uses whatever credentials are currently on RouterDetails. Any failure, including a
        /// non-200 status, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }


        /// <summary>
        /// Posts the login form as a URL-encoded body. Success means HTTP 200 and a body that does
        /// not contain the lowercase text "fail" anywhere, so the body decides even when the status
        /// is 200.
        /// </summary>
        private bool DoLogin()
        {
            var req = new RestRequest("/login.php", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("ACTION_POST", "LOGIN");
            req.AddParameter("LOGIN_USER", AppData.RouterDetails.AdminUsername);
            req.AddParameter("LOGIN_PASSWD", AppData.RouterDetails.AdminPassword);
            req.AddParameter("login", "Login In ");

            var response = Client.Execute(req);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("fail"))
            {
                return false;
            }

            return true;
        }

        public void Logout()
        {
            var req = new RestRequest("/logout.php", Method.GET, DataFormat.Xml);
            var status = Client.Execute(req).StatusCode;
        }


        /// <summary>
        /// Delegates to DeviceNameFormat; see there for the character rules.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        public void SyncLaunch() { }
        /// <summary>
        /// Scans first so newly seen devices reach AppData, then Restrictions reloads the MAC
        /// filter snapshot in MyBlockedDevices.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Reads the DHCP client table and returns whatever AppData's merge returns. A failed page
        /// read passes an empty list to the merge.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var devicesList = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(devicesList, true);
        }

        /// <summary>
        /// Deny is reported without querying the router, and the setter below changes nothing.
        /// </summary>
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

        /// <summary>
        /// Modifies the next slot in the list
        /// </summary>
        /// <param name="addDevice"></param>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            #region [ WHITELIST/BLACKLIST ]

            #region [ SET_TEMP_NODES.PHP ]

            // The whole slot list is resent rather than a single change, in two batches: slots
            // 1–20 and then 21–25. Each slot is sent as three fields: d_N_0, d_N_1 holding the
            // MAC, and d_N_2.
            var req = new RestRequest("/set_temp_nodes.php", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("TEMP_NODES", "/runtime/post/session_1");
            req.AddParameter("data", "3");
            // Returns without sending anything unless the snapshot has at least 25 entries, which
            // only a successful blockedDeviceList read provides; the empty list from Init stops
            // here.
            if (MyBlockedDevices.Count < 25)
            {
                return;
            }
            req.AddParameter("start", "1");
            var deviceSlotFilled = false;
            // Only slots 1–20 are searched for a free place, and the flag makes sure the MAC goes
            // into the first free one only. Example: if slots 1 and 2 hold MACs and slot 3 is
            // free, slots 1–2 are resent as they are, d_3_1 gets the new MAC with d_3_2 set to
            // "0", and slots 4–20 are sent empty.
            for (int i = 1; i <= 20; i++)
            {
                req.AddParameter("d_" + i.ToString() + "_0", "");
                //Find and empty device slot or add to existing slot
                if (String.IsNullOrEmpty(MyBlockedDevices[i - 1].MacAddress) && !deviceSlotFilled)
                {
                    req.AddParameter("d_" + (i).ToString() + "_1", addDevice.MacAddress);
                    req.AddParameter("d_" + (i).ToString() + "_2", "0");
                    deviceSlotFilled = true;
                }
                else
                {
                    req.AddParameter("d_" + (i).ToString() + "_1", MyBlockedDevices[i - 1].MacAddress);
                    if (String.IsNullOrEmpty(MyBlockedDevices[i - 1].MacAddress))
                    {
                        req.AddParameter("d_" + (i).ToString() + "_2", "");
                    }
                    else
                    {
                        req.AddParameter("d_" + (i).ToString() + "_2", "0");
                    }
                }

            }
            // "end" closes the range opened by "start" and matches the loop bounds.
            req.AddParameter("end", "20");

            var status = Client.Execute(req).StatusCode;

            // The second staging post covers slots 21–25, which are resent unchanged from the
            // snapshot under the same TEMP_NODES path as the first.
            req = new RestRequest("/set_temp_nodes.php", Method.POST, DataFormat.Xml);

            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("TEMP_NODES", "/runtime/post/session_1");
            req.AddParameter("data", "3");
            req.AddParameter("start", "21");

            for (int i = 21; i <= 25; i++)
            {
                req.AddParameter("d_" + i.ToString() + "_0", "");
                req.AddParameter("d_" + (i).ToString() + "_1", MyBlockedDevices[i - 1].MacAddress);
                if (String.IsNullOrEmpty(MyBlockedDevices[i - 1].MacAddress))
                {
                    req.AddParameter("d_" + (i).ToString() + "_2", "");
                }
                else
                {
                    req.AddParameter("d_" + (i).ToString() + "_2", "0");
                }
            }
            req.AddParameter("end", "25");
            status = Client.Execute(req).StatusCode;
            #endregion

            #region [ ADV_MAC_FILTER.PHP ]

            // Sent after both staging posts, with fixed settings and schedule_N set to "0" for all
            // 25 slots.
            req = new RestRequest("/adv_mac_filter.php", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("ACTION_POST", "SOMETHING");
            req.AddParameter("cfg_en", "1");
            req.AddParameter("cfg_act", "0");
            req.AddParameter("mode", "2");
            //All mac address slots
            for (int i = 1; i <= 25; i++)
            {
                req.AddParameter("schedule_" + i.ToString(), "0");
            }
            status = Client.Execute(req).StatusCode;

            #endregion
            #endregion
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            //Not used
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {

            #region [ SET_TEMP_NODES.PHP ]

            // Mirrors the add path but matches slots by MAC, ignoring case, across all 25 slots.
            // Every matching slot is sent with an empty MAC and flag, and every other slot is
            // resent as read. Example: removing a MAC held in slot 4 clears d_4_1 and d_4_2, while
            // slots 1–3 and 5–25 keep their values. There is no count check here, so the snapshot
            // must already hold 25 entries or the indexing throws.
            var req = new RestRequest("/set_temp_nodes.php", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("TEMP_NODES", "/runtime/post/session_1");
            req.AddParameter("data", "3");
            req.AddParameter("start", "1");
            for (int i = 1; i <= 20; i++)
            {
                req.AddParameter("d_" + i.ToString() + "_0", "");
                if (string.Equals(MyBlockedDevices[i - 1].MacAddress, removeDevice.MacAddress, StringComparison.OrdinalIgnoreCase))
                {
                    req.AddParameter("d_" + i.ToString() + "_1", "");
                    req.AddParameter("d_" + i.ToString() + "_2", "");
                }
                else
                {
                    req.AddParameter("d_" + i.ToString() + "_1", MyBlockedDevices[i - 1].MacAddress);
                    if (String.IsNullOrEmpty(MyBlockedDevices[i - 1].MacAddress))
                    {
                        req.AddParameter("d_" + i.ToString() + "_2", "");
                    }
                    else
                    {
                        req.AddParameter("d_" + i.ToString() + "_2", "0");
                    }
                }

            }
            req.AddParameter("end", "20");

            var status = Client.Execute(req).StatusCode;


            req = new RestRequest("/set_temp_nodes.php", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("TEMP_NODES", "/runtime/post/session_1");
            req.AddParameter("data", "3");
            req.AddParameter("start", "21");
            for (int i = 21; i <= 25; i++)
            {
                // In the second batch the match is computed once and used for both the MAC field
                // and the flag.
                var removeSlot = string.Equals(MyBlockedDevices[i - 1].MacAddress, removeDevice.MacAddress, StringComparison.OrdinalIgnoreCase);
                req.AddParameter("d_" + i.ToString() + "_0", "");
                req.AddParameter("d_" + i.ToString() + "_1", removeSlot ? "" : MyBlockedDevices[i - 1].MacAddress);
                if (removeSlot || String.IsNullOrEmpty(MyBlockedDevices[i - 1].MacAddress))
                {
                    req.AddParameter("d_" + i.ToString() + "_2", "");
                }
                else
                {
                    req.AddParameter("d_" + i.ToString() + "_2", "0");
                }
            }
            req.AddParameter("end", "25");
            status = Client.Execute(req).StatusCode;
            #endregion
            #region [ ADV_MAC_FILTER.PHP ]
            // The same commit post as in the add path, sent after both staging posts.
            req = new RestRequest("/adv_mac_filter.php", Method.POST, DataFormat.Xml);
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("ACTION_POST", "SOMETHING");
            req.AddParameter("cfg_en", "1");
            req.AddParameter("cfg_act", "0");
            req.AddParameter("mode", "2");
            for (int i = 1; i <= 25; i++)
            {
                req.AddParameter("schedule_" + i.ToString(), "0");
            }
            status = Client.Execute(req).StatusCode;

            #endregion
        }

        public void WifiMacFilteringRemoveAllDevices()
        {

        }

        /// <summary>
        /// Reloads the snapshot from the router and drops slots whose MAC is exactly empty.
        /// MyBlockedDevices itself keeps all 25 slots for the add and remove paths.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            //Remove all entries with a blank mac address
            return blockedDeviceList().Where(m => m.MacAddress != "").ToList();
        }

        /// <summary>
        /// On HTTP 200 it replaces MyBlockedDevices with 25 new entries read from the text inputs
        /// with ids mac_1 to mac_25, each marked blocked. A slot whose input is absent gets a null
        /// MAC. Any other status returns a fresh empty list and leaves the previous snapshot in
        /// place.
        /// </summary>
        private List<DeviceDetails> blockedDeviceList()
        {
            var req = new RestRequest("/adv_mac_filter.php", Method.GET, DataFormat.Xml);
            var response = Client.Execute(req);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                MyBlockedDevices = new List<DeviceDetails>();

                var xurl = new HtmlDocument();
                xurl.LoadHtml(response.Content);
                for (int i = 1; i <= 25; i++)
                {
                    var mac = xurl.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("type", "") == "text").Where(input => input.GetAttributeValue("id", "") == "mac_" + i.ToString()).Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    var dd = new DeviceDetails()
                    {
                        MacAddress = mac,
                        Blocked = true,
                        RestrictMode = RestrictMode.Block
                    };
                    MyBlockedDevices.Add(dd);
                }
                return MyBlockedDevices;
            }

            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Aggregate applies each removal to the result of the previous one. Example: "Kid's Tablet
        /// (2)" becomes "Kid's-Tablet-(2)" after the space step, then "Kids-Tablet-2" once the
        /// quote and parentheses are removed. Hyphens and underscores are not in the list, so they
        /// survive.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var invalidCharsForDLink = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            return invalidCharsForDLink.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Only rows with exactly four cells become devices, read as name, IP address and MAC from
        /// the first three cells; rows with any other cell count are skipped. A non-200 reply gives
        /// an empty list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {

            List<DeviceDetails> connectedDevices = new List<DeviceDetails>();

            var req = new RestRequest("/bsc_lan.php", Method.GET, DataFormat.Xml);
            var response = Client.Execute(req);

            if (response.StatusCode == HttpStatusCode.OK)
            {

                var xurl = new HtmlDocument();
                xurl.LoadHtml(response.Content);
                // An outer div's InnerHtml also contains the heading text, so ancestors match too.
                // In document order they come before the div nearest the text, so LastOrDefault
                // picks that innermost div, and its first table is used.
                var doc = xurl.DocumentNode.Descendants("div").Where(div => div.InnerHtml.Contains("DHCP Client List")).LastOrDefault().Descendants("table");
                var mytr = doc.FirstOrDefault().Descendants("TR").Select(tr => new { tr, tds = tr.Descendants("TD").ToArray() }).Select(c => c.tds);
                foreach (var row in mytr)
                {
                    if (row.Length == 4)
                    {
                        var dr = new DeviceDetails
                        {
                            DeviceName = row[0].InnerText,
                            DeviceIpAddress = row[1].InnerText,
                            MacAddress = row[2].InnerText,
                        };
                        connectedDevices.Add(dr);
                    }
                }
                return connectedDevices;
            }
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Reports Available without sending a request; RouterOnlineStatus performs the real check.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Available;
        }

        /// <summary>
        /// Loads the status page through getRouterInfo, which also refreshes firmware and model as
        /// a side effect.
        /// </summary>
        public RouterStatus RouterOnlineStatus()
        {
            return getRouterInfo();
        }


        /// <summary>
        /// Scans the reply line by line for the script line declaring wan_uptime and reads the text
        /// between its first pair of single quotes. Example: a line with wan_uptime = '0' gives
        /// Offline, and any other value gives Available. A missing line or a non-200 reply gives
        /// Unknown.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            var req = new RestRequest("/cgi-bin/get/STATUS/st_deviceinfo.asp", Method.GET, DataFormat.Xml);
            req.AddHeader("Authorization", Token);
            var response = Client.Execute(req);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("var wan_uptime"))
                        {
                            if (line.Split('\'')[1] == "0")
                            {
                                return RouterStatus.Offline;
                            }
                            else
                            {
                                return RouterStatus.Available;
                            }
                        }
                    }
                    return RouterStatus.Unknown;
                }
            }
            else
            {
                return RouterStatus.Unknown;
            }
        }

        /// <summary>
        /// Discards the returned status and keeps only the RouterDetails updates.
        /// </summary>
        public void RouterVersionInfo()
        {
            getRouterInfo();
        }

        private RouterStatus getRouterInfo()
        {
            var routerRetVal = RouterStatus.Offline;
            var req = new RestRequest("/st_device.php", Method.GET, DataFormat.Xml);
            var response = Client.Execute(req);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var xurl = new HtmlDocument();
                xurl.LoadHtml(response.Content);

                if (response.Content.Contains("<div id=\"wanipaddr\">&nbsp;0.0.0.0</div>"))
                {
                    routerRetVal = RouterStatus.Offline;
                }
                else
                {
                    routerRetVal = RouterStatus.Available;
                }
                // Takes the first td whose text contains the label, then strips the label, the
                // &nbsp; entities and the colons. Example: "Firmware Version&nbsp;:&nbsp;1.00"
                // becomes "1.00".
                var fwVersion = xurl.DocumentNode.Descendants("td").Where(input => input.InnerText.Contains("Firmware Version")).Select(input => input.InnerText).FirstOrDefault().Replace("Firmware Version", "").Replace("&nbsp;", "").Replace(":", "");
                AppData.RouterDetails.FwVersion = fwVersion;
                // The model is the text of the first link whose href contains the support address;
                // it is null if no such link exists.
                var model = xurl.DocumentNode.Descendants("a").Where(input => input.GetAttributeValue("href", "").Contains("http://support.dlink.com.tw")).Select(input => input.InnerText).FirstOrDefault();
                AppData.RouterDetails.Model = model;


            }
            return routerRetVal;
        }



        /// <summary>
        /// Starts from a default enabled, broadcasting primary network, so a failed request still
        /// returns an object, only without SSID or passphrase. Each marker line is split on double
        /// quotes, and index 1 is the first quoted value.
        /// </summary>
        private WirelessNetwork GetWirelessNetworkPrimary()
        {

            #region [ Create default Primary 2.4GHz ]
            var wifiLan = new WirelessNetwork()
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true,
                Name = "Primary 2.4GHz",
                SsidBroadcast = true,
            };
            #endregion

            #region[ BSC_WWLAN.PHP ]
            var req = new RestRequest("/bsc_wlan.php", Method.GET, DataFormat.Xml);
            var response = Client.Execute(req);
            if (response.StatusCode == HttpStatusCode.OK)
            {

                using (StringReader reader = new StringReader(response.Content))
                {

                    string Primary_WPAPSK = "";
                    string Primary_64bitpasping = "";
                    string Primary_SecurityMode = "";
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {

                        // The SSID is taken from every matching line even when its value is empty.
                        // The other three values change only on a non-empty value, so a later
                        // blank line cannot wipe an earlier one.
                        if (line.Contains("f.ssid.value = "))
                        {
                            var ssid = line.Split('"');
                            wifiLan.Ssid = ssid[1];
                        }

                        if (line.Contains("f_wep.wepkey_128.value"))
                        {
                            var wepPwd = line.Split('"');
                            if (!String.IsNullOrEmpty(wepPwd[1]))
                            {
                                Primary_64bitpasping = wepPwd[1];
                            }
                        }
                        // The marker contains literal tab characters before "=", so a line with
                        // spaces in that position does not match.
                        if (line.Contains("f_wpa.wpapsk1.value\t\t="))
                        {
                            var wpaPsk = line.Split('"');
                            if (!String.IsNullOrEmpty(wpaPsk[1]))
                            {
                                Primary_WPAPSK = wpaPsk[1];
                            }
                        }
                        if (line.Contains("select_index(f.security_type"))
                        {
                            var securityMode = line.Split('"');
                            if (!String.IsNullOrEmpty(securityMode[1]))
                            {
                                Primary_SecurityMode = securityMode[1];
                            }
                        }

                    }
                    //Security mode 4 = WPA2 Personal
                    if (Primary_SecurityMode == "4")
                    {
                        wifiLan.Passphrase = Primary_WPAPSK;
                    }
                    else
                    {
                        // Any other mode, including no mode found, falls back to the wepkey_128
                        // value, which may itself be unset.
                        wifiLan.Passphrase = Primary_64bitpasping;
                    }

                }



                return wifiLan;
            }
            #endregion

            return wifiLan;
        }


        /// <summary>
        /// Returns a object list of the Primary configuration
        /// </summary>
        /// <returns></returns>
        public List<WirelessNetwork> GetWirelessNetworks()
        {

            // Only the primary network is reported; no other band or network is read.
            List<WirelessNetwork> wifilanList = new List<WirelessNetwork>
            {
                GetWirelessNetworkPrimary()
            };

            return wifilanList;
        }

        /// <summary>
        /// Reads the MAC filter contents fresh from the router on every call.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return WifiMacFilteringFilterList();
        }

        /// <summary>
        /// Blocking everything at once is not handled here; the call does nothing.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {

            // Re-reads the filter list first. That one read both answers the membership check and
            // refreshes the 25-slot snapshot that the add and remove paths index. Contains relies
            // on DeviceDetails equality, while the removal itself matches by MAC.
            var blockedDevices = WifiMacFilteringFilterList();
            if (block)
            {
                //Enable block
                if (blockedDevices.Contains(blockDevice))
                {
                    return;
                }

                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                //Disable block
                if (!blockedDevices.Contains(blockDevice))
                {
                    return;
                }
                //We need to find the index number of the original MAC filter to remove it. May not be the index we've assigned as we may have previously set another index number
                blockDevice.Vm2Index = blockedDevices.FirstOrDefault(m => string.Equals(m.MacAddress, blockDevice.MacAddress, StringComparison.OrdinalIgnoreCase)).Vm2Index;
                // WifiMacFilteringRemoveDevice matches slots by MAC address; it does not read the
                // Vm2Index copied above.
                WifiMacFilteringRemoveDevice(blockDevice);
            }
        }

        public void BlockGroup(DeviceGroups blockDevice, bool block)
        {
            //Not used
        }

        public void FactoryReset()
        {
            //Hard reset button atached to  power toggle. Hold for 60 seconds. There is NO factory reset via the software unfortunately.
        }

        public void DisableApp(bool disableApp)
        {
            //Not used
        }

        /// <summary>
        /// Plain text for the UI. FactoryReset has no software path, so this manual procedure is
        /// the only reset offered.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times " +
                   "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }


        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }

        /// <summary>
        /// No reboot request is sent; false tells the caller nothing was done.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// The address reservation, DHCP and firewall members below report failure or an empty list
        /// without contacting the router.
        /// </summary>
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
        /// Scheduling is not handled: each schedule member returns false or an empty list without
        /// sending a request.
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
        /// From here most members throw NotImplementedException, so callers must avoid them for
        /// this controller or handle the exception.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new NotImplementedException();
        }

        public List<string> GetServiceBlacklist()
        {
            throw new NotImplementedException();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new NotImplementedException();
        }

        public List<List<string>> GetEventLog()
        {
            throw new NotImplementedException();
        }

        public bool IsGuestWifiEnabled()
        {
            throw new NotImplementedException();
        }

        public bool SetGuestWiFi(bool enable)
        {
            throw new NotImplementedException();
        }

        public bool SchedulesApply()
        {
            throw new NotImplementedException();
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            throw new NotImplementedException();
        }

        public bool PritoritizationEnable(bool enable)
        {
            throw new NotImplementedException();
        }

        public bool IsPrioritization()
        {
            throw new NotImplementedException();
        }

        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            throw new NotImplementedException();
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This list overload does nothing, while the single-device overload above throws.
        /// </summary>
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            //Not used
        }

        public bool IsBlockAllEnabled()
        {
            throw new NotImplementedException();
        }

        public void RestrictionsRemoveAll()
        {
            throw new NotImplementedException();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports failure without removing anything from the router.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
