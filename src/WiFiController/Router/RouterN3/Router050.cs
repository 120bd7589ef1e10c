/*
 * Drives a router's web administration pages over HTTP with Basic authentication to list attached
 * devices, read firmware and wireless settings, and block or unblock devices through the router's
 * access-control page. A login call builds the Authorization value kept in Token, and later
 * requests reuse it along with the cookies held by the shared RestClient. Responses are parsed as
 * JSON, as HTML through HtmlAgilityPack, or line by line as script text. Reading the
 * access-control page stores a form action path and a timestamp in fields that the enable, block
 * and unblock posts then need, so a page read must come before those posts. Many interface members
 * are fixed stubs that return false, empty lists or nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterN3
{
    public class Router050 : IControllerInterface
    {
        public RestClient Client { get; set; }
        /// <summary>
        /// Basic authentication header value, built from the admin username and password by DoLogin
        /// or Login(route). It is null until one of them runs and is then added to the requests
        /// that follow.
        /// </summary>
        private string Token { get; set; }
        private string Sid { get; set; }
        /// <summary>
        /// Form action path read from the response of MacFilteringRemoveDevice or
        /// MacFilteringAddDevice. It starts null, and MacFilteringAddDevice returns without sending
        /// anything while it is null or empty, so only a prior remove or add call can enable
        /// adding.
        /// </summary>
        private string SessionId { get; set; }
        /// <summary>
        /// Text between the first pair of single quotes on the access-control page's ts line.
        /// MacFilteringFilterList captures it and BlockDeviceManual appends it to the add-blocked
        /// URL; it is null if no list has been read yet.
        /// </summary>
        private string TimeStampTs { get; set; }
        /// <summary>
        /// Form action path on the router that access-control changes are posted to.
        /// IsAccessControlEnabled and MacFilteringFilterList refresh it from the access-control
        /// page, and BlockDeviceManual replaces it with the action from the add-blocked response.
        /// SetAccessControl, MacFilteringBlockDevice and BlockDeviceManual each post to whatever
        /// value is current.
        /// </summary>
        private string AccessControlPostCmd { get; set; }

        public AppData AppData { get; set; }

        public Router050(AppData appData)
        {
            AppData = appData;
            // Init must run before anything else, because every request goes through the Client it
            // creates and it writes the blocking capabilities into the shared router details.
            Init();
        }

        private void Init()
        {
            // Marks this router as blocking by MAC filtering, with per-device blocking available.
            // These values are written into the shared AppData router details and are not sent to
            // the router.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // A fresh cookie container lets cookies set by any response be sent back on later
            // requests from the same client for the life of this object.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }


        public string DeviceSpecificInfo()
        {
            return "";
        }

        public InitialLoginResult InitialLogin()
        {
            // No request is made: the admin username is fixed to "admin" and success is reported,
            // so only the password stored in AppData decides whether the later Login works.
            AppData.RouterDetails.AdminUsername = "admin";
            return InitialLoginResult.Success;
        }

        public LoginResult Login()
        {
            // DoLogin's boolean is mapped onto a result. Every failure, including a network error,
            // is reported as a credential mismatch because DoLogin does not tell them apart.
            if (DoLogin())
            {
                return new LoginResult()
                {
                    LoginResultStatus = LoginResultStatus.Success
                };
            }
            else
            {
                return new LoginResult()
                {
                    LoginResultStatus = LoginResultStatus.LoginFailMismatch
                };
            }
        }

        private bool DoLogin()
        {
            try
            {
                // This first GET of the root page carries no credentials. Any cookies it returns
                // are kept in the client's container for the authenticated request below.
                var request = new RestRequest("/", Method.GET) {RequestFormat = DataFormat.Json};
                var response = Client.Execute(request);

                // Username and password are joined with a colon and Base64-encoded from UTF-8. For
                // example, "admin" and "pw" give "admin:pw", which encodes to "YWRtaW46cHc=", so
                // Token becomes "Basic YWRtaW46cHc=".
                var tokenData = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
                var encoded = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(tokenData));

                Token = "Basic " + encoded;

                // Login
                request = new RestRequest("/", Method.GET) {RequestFormat = DataFormat.Json};
                request.AddHeader("Authorization", Token);
                var response2 = Client.Execute(request);

                // Only HTTP 200 for the authenticated root page counts as a successful login. Any
                // other status, such as 401 for wrong credentials, returns false while Token keeps
                // the value just built.
                if (response2.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }
                

                return true;
            }
            catch (Exception ex)
            {
                // Any exception thrown while logging in is turned into a plain false, so Login
                // never throws from here.
                return false;
            }
        }

        /// <summary>
        /// Rebuilds Token the same way DoLogin does and sends it with a GET to the given route. The
        /// raw response is returned with no status check, so the caller decides what counts as
        /// success.
        /// </summary>
        public IRestResponse Login(string route)
        {
            var tokenData = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            var encoded = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(tokenData));

            Token = "Basic " + encoded;

            var request = new RestRequest(route, Method.GET) { RequestFormat = DataFormat.Json };
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);

            return response;
        }

        public void Logout()
        {
            // Requests the router's logout page with the current Token; the response is not
            // examined and nothing is returned.
            var request = new RestRequest("/LGO_logout.htm", Method.GET) {RequestFormat = DataFormat.Json};
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return Common.GetRouterFormattedDeviceName(deviceName);
        }


        public List<DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        public NetgearConnectedDevices GetConnectedDevices()
        {
            // The ts query value is the current count of seconds since the epoch from Common, so
            // the request URL changes from one second to the next.
            var requestx = new RestRequest("/QOS_device_info.htm?ts=" + Common.SecondsSinceEpoch(), Method.GET) {RequestFormat = DataFormat.Json};
            requestx.AddHeader("Authorization", Token);
            var responsex = Client.Execute(requestx);

            NetgearConnectedDevices netgearconnectedDevices = new NetgearConnectedDevices();
            // If the status is not 200, or the body is not valid JSON for the model, the freshly
            // constructed empty object is returned and the failure is swallowed.
            if (responsex.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    netgearconnectedDevices = JsonConvert.DeserializeObject<NetgearConnectedDevices>(responsex.Content);
                }
                catch (Exception ex)
                {
                }
            }

            return netgearconnectedDevices;
        }



        private List<DeviceDetails> getConnectedDevices()
        {
            // populateAllDevices marks every device it builds as Connected, so the filter below
            // keeps all of them.
            var allDevices = populateAllDevices(GetConnectedDevices());
            return allDevices.Where(m => m.Connected).ToList();
        }


        private List<DeviceDetails> populateAllDevices(NetgearConnectedDevices devices)
        {
            var retList = new List<DeviceDetails>();
            // Entries with a null or empty MAC are skipped. Each remaining entry becomes one
            // DeviceDetails, with its IP and MAC copied unchanged.
            foreach (var device in devices.device)
            {
                if (!string.IsNullOrEmpty(device.mac))
                {
                    var deviceDetails = new DeviceDetails();
                    deviceDetails.DeviceIpAddress = device.ip;
                    deviceDetails.MacAddress = device.mac;
                    // The router's placeholder name "n/a" becomes "UNKNOWN"; any other name is
                    // trimmed, so " Laptop " becomes "Laptop".
                    deviceDetails.DeviceName = device.name == "n/a" ? "UNKNOWN" : device.name.Trim();
                    deviceDetails.Connected = true;
                    // Only the exact value "wired" yields Wired. Any other connection type is
                    // classed as Wireless, including a different case such as "Wired" or a missing
                    // value.
                    deviceDetails.WireType = device.contype == "wired" ? WireType.Wired : WireType.Wireless;

                    retList.Add(deviceDetails);
                }
            }

            return retList;
        }

        public void SyncLaunch()
        {
            // The enabled check runs first because it also reads the access-control form action
            // into AccessControlPostCmd, which SetAccessControl posts to. Access control is
            // switched on only when the page does not already report it enabled, and Restrictions
            // then reads the block list.
            if (!(IsAccessControlEnabled()))
            {
                SetAccessControl();
            }
            Restrictions();
        }

        public void SyncSetupWizardComplete()
        {
            if (!(IsAccessControlEnabled()))
            {
                SetAccessControl();
            }
            
            // New devices are registered in AppData before Restrictions re-reads the block list.
            // Together with the enabled check, this method fetches the access-control page three
            // times in all.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncDevices()
        {
            // Scans for devices and then reads the block list, without checking or enabling access
            // control first. The list reads still refresh AccessControlPostCmd and TimeStampTs.
            ScanForNewDevices();
            Restrictions();
        }

        public void SyncRouter()
        {
            // Version details are read first, then access control is enabled if the access-control
            // page does not report it on. The device list is not touched.
            RouterVersionInfo();
            if (!(IsAccessControlEnabled()))
            {
                SetAccessControl();
            }
        }


        public List<DeviceDetails> ScanForNewDevices()
        {
            var devices = ConnectedDevices();
            // Currently connected devices and the devices on the router's access-control list are
            // both handed to AppData with true as the second argument. Whatever each call returns
            // is joined into one list, with connected devices first.
            var addredDevices = AppData.AllKnownDevicesAddAnyNewDevices(devices, true);

            var blockedDevices = MacFilteringFilterList();
            addredDevices.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(blockedDevices, true));

            return addredDevices;
        }


        public bool WifiMacFilteringInitialize()
        {
            return true;
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Wireless MAC filtering is not driven on this router. The members here report
            // Disabled, return true or an empty list, or do nothing; blocking goes through the
            // access-control page via BlockDevice instead.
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



        private string GetAccessControlPostCommand(string contents)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(contents);
            // Picks forms whose target attribute is exactly "formframe" and takes their action
            // attribute. The first match in document order wins.
            var resp = doc.DocumentNode.Descendants("form")
                .Where(input => input.GetAttributeValue("target", "") == "formframe")
                .Select(input => input.Attributes["action"].Value);
            // The shared field is overwritten even when no form matches, which leaves it null, so
            // a page without the form clears any action found earlier.
            AccessControlPostCmd = resp.FirstOrDefault();
            return AccessControlPostCmd;
        }

        private string GetAccessControlPostCommandAdd(string contents)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(contents);
            var resp = doc.DocumentNode.Descendants("form")
                .Where(input => input.GetAttributeValue("method", "") == "POST").Select(input => input.Attributes["action"].Value);
            AccessControlPostCmd = resp.FirstOrDefault();
            return AccessControlPostCmd;
        }

        private bool IsAccessControlEnabled()
        {
            try
            {
                // One authenticated GET of the access-control page serves two purposes: it
                // refreshes the post target and it shows whether device blocking is enabled.
                var request = new RestRequest("/AccessControl_show.htm", Method.GET) { RequestFormat = DataFormat.Json };
                request.AddHeader("Authorization", Token);
                var response = Client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    GetAccessControlPostCommand(response.Content);
                    // Blocking counts as enabled only when the page source contains exactly var
                    // enable_block_device="1", with those quotes and no extra spaces. Any other
                    // spelling, a non-200 status or an exception gives false.
                    if (response.Content.Contains("var enable_block_device=\"1\""))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        private bool SetAccessControl()
        {
            // Posts to the action captured by the last access-control page read, so
            // IsAccessControlEnabled or MacFilteringFilterList must have run first. SyncLaunch,
            // SyncSetupWizardComplete and SyncRouter keep that order.
            var request = new RestRequest(AccessControlPostCmd, Method.POST) {RequestFormat = DataFormat.Json};
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Authorization", Token);
            // The form turns blocking on with new devices allowed, no deletions or changes (both
            // counts "0"), and access_all set to allow_all. AddParameter on a POST sends these as
            // form fields.
            request.AddParameter("submit_flag", "apply_acc_control");
            request.AddParameter("hid_able_block_device", "1");
            request.AddParameter("hid_new_device_status", "Allow");
            request.AddParameter("hid_allow_no_connect_sta", "");
            request.AddParameter("hid_block_no_connect_sta", "");
            request.AddParameter("hidden_del_list", "");
            request.AddParameter("hidden_del_num", "0");
            request.AddParameter("hidden_change_list", "");
            request.AddParameter("hidden_change_num", "0");
            request.AddParameter("select_edit", "");
            request.AddParameter("enable_acl", "1");
            request.AddParameter("access_all", "allow_all");
            var response = Client.Execute(request);

            // Success is judged only by HTTP 200; the body is not inspected.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }


        public List<DeviceDetails> MacFilteringFilterList()
        {
            var retList = new List<DeviceDetails>();

            try
            {
                var request = new RestRequest("/AccessControl_show.htm", Method.GET) { RequestFormat = DataFormat.Json };

                // The extra headers reproduce a browser page load: a Host header, a Referer of
                // access_control.htm on the router, and encoding and language preferences,
                // alongside the Basic token.
                request.AddHeader("Host", AppData.RouterDetails.IpAddress);
                request.AddHeader("Authorization", Token);
                request.AddHeader("Upgrade-Insecure-Requests", "1");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/access_control.htm");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                var response = Client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Refreshing the post target here means any caller that reads the block list,
                    // such as BlockDevice, leaves AccessControlPostCmd ready for its follow-up
                    // post.
                    GetAccessControlPostCommand(response.Content);


                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string st;
                        while ((st = reader.ReadLine()) != null)
                        {
                            if (st.Contains("var ts='"))
                            {
                                // The line is split on single quotes and the second piece is kept.
                                // For a line var ts='4821'; the pieces are "var ts=", "4821" and
                                // ";", so TimeStampTs becomes "4821". A later ts line overwrites
                                // an earlier one.
                                TimeStampTs = st.Split('\'')[1];
                            }

                            if (st.Contains("access_control_device"))
                            {
                                var blocked = false;

                                // The name and count declarations also contain
                                // access_control_device but are not device entries, so they are
                                // skipped. The continue also skips the blocked_no_connect test for
                                // that line.
                                if (st.Contains("var access_control_device_name") ||
                                    st.Contains("var access_control_device_num"))
                                {
                                    continue;
                                }

                                try
                                {
                                    // A device counts as blocked when the whole line, compared in
                                    // upper case, contains BLOCKED anywhere.
                                    if (st.ToUpper().Contains("BLOCKED"))
                                    {
                                        blocked = true;
                                    }

                                    // The line is split on '='; the value then has its quotes and
                                    // semicolons removed and is split on '*', and the third field
                                    // is taken as the MAC. The index is what remains of the
                                    // variable name, so for var
                                    // access_control_device3="a*b*MAC*c"; the index is 3 and the
                                    // MAC is "MAC". A line too short to parse throws and is
                                    // skipped by the catch below.
                                    var input = st.Split('=');
                                    var pars = input[1].Replace("\"", "").Replace(";", "").Split('*');
                                    var item = input[0].Replace("var access_control_device", "");

                                    // Entries from this list are tagged "online", which later
                                    // makes BlockDevice use MacFilteringBlockDevice rather than
                                    // BlockDeviceManual. The name is not read from the line.
                                    var device = new DeviceDetails()
                                    {
                                        DeviceName = "UNKNOWN",
                                        MacAddress = pars[2],
                                        Vm2Index = int.Parse(item),
                                        VmStorageSegment = "online",
                                        Blocked = blocked,
                                        RestrictMode = blocked ? RestrictMode.Block : RestrictMode.Unrestrict
                                    };

                                    retList.Add(device);
                                }
                                catch (Exception ex)
                                {
                                }
                            }

                            // Blocked entries for devices that are not connected appear as
                            // blocked_no_connect variables. The count declaration is excluded, and
                            // every other match is recorded as blocked and "offline".
                            if (st.Contains("var blocked_no_connect") && !(st.Contains("var blocked_no_connect_num")))
                            {
                                try
                                {
                                    var input = st.Split('=');
                                    // Here the cleaned value is split on spaces and the second
                                    // field is the MAC. For var blocked_no_connect2="x MAC"; the
                                    // index is 2 and the MAC is "MAC". A value with fewer than two
                                    // fields throws, and that line is dropped.
                                    var pars = input[1].Replace("\"", "").Replace(";", "").Split(' ');
                                    var item = input[0].Replace("var blocked_no_connect", "");

                                    var device = new DeviceDetails()
                                    {
                                        DeviceName = "UNKNOWN",
                                        MacAddress = pars[1],
                                        VmStorageSegment = "offline",
                                        Vm2Index = int.Parse(item),
                                        Blocked = true,
                                        RestrictMode = RestrictMode.Block
                                    };

                                    retList.Add(device);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // Whatever was parsed before an error is returned. A failed request or a non-200
            // status yields an empty list rather than an exception.
            return retList;
        }


        // change to block device individually:
        private void MacFilteringBlockDevice(DeviceDetails blockDevice, bool block)
        {
            // BlockDevice uses this for devices in the "online" list. It posts to the current
            // AccessControlPostCmd, so the access-control page must have been read first, and it
            // does not check the response.
            var request = new RestRequest(this.AccessControlPostCmd, Method.POST) {RequestFormat = DataFormat.Json};

            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/AccessControl_show.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // Allow to block...

            if (block)
            {
                // The submit_flag alone chooses between blocking and allowing; the rest of the
                // form is the same in both directions.
                request.AddParameter("submit_flag", "acc_control_block");
            }
            else
            {
                request.AddParameter("submit_flag", "acc_control_allow");
            }
            request.AddParameter("hid_able_block_device", "1");
            request.AddParameter("hid_new_device_status", "Allow");
            request.AddParameter("hid_allow_no_connect_sta", "show");
            request.AddParameter("hid_block_no_connect_sta", "show");
            request.AddParameter("hidden_del_list", "");
            request.AddParameter("hidden_del_num", "0");
            // A single change is sent: the MAC followed by "#", with a change count of 1, for
            // example "AA:BB:CC:DD:EE:FF#".
            request.AddParameter("hidden_change_list", blockDevice.MacAddress + "#");
            request.AddParameter("hidden_change_num", "1");
            request.AddParameter("select_edit", "");
            request.AddParameter("enable_acl", "1");
            request.AddParameter("access_all", "allow_all");
            // The checkbox name uses the parsed index plus one, so a device read from
            // access_control_device3 is sent as checkbox_index4, with its MAC as the value.
            request.AddParameter("checkbox_index" + (blockDevice.Vm2Index + 1), blockDevice.MacAddress);

            var response = Client.Execute(request);
        }


        private void BlockDeviceManual(DeviceDetails blockDevice, bool block)
        {
            // Handles devices that are not in the "online" list, including ones BlockDevice could
            // not find (Vm2Index -1). pageLinked stays empty when unblocking, and that choice sets
            // the Referer below.
            string pageLinked = "";
            RestRequest request;

            if (block)
            {
                // Blocking takes two posts. This first one targets the add-blocked page, with
                // TimeStampTs from the last MacFilteringFilterList run appended after a space, and
                // its response supplies the form action for the second post.
                pageLinked = "/apply.cgi?/add_blocked.htm timestamp=" + TimeStampTs;

                var ppostCmd = new RestRequest(pageLinked, Method.POST) { RequestFormat = DataFormat.Json };
                ppostCmd.AddHeader("Host", AppData.RouterDetails.IpAddress);
                ppostCmd.AddHeader("Authorization", Token);
                ppostCmd.AddHeader("Upgrade-Insecure-Requests", "1");
                ppostCmd.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                ppostCmd.AddHeader("Accept",
                    "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                ppostCmd.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/AccessControl_show.htm");
                ppostCmd.AddHeader("Accept-Encoding", "gzip, deflate");
                ppostCmd.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                ppostCmd.AddParameter("submit_flag", "apply_acc_control");
                ppostCmd.AddParameter("hid_able_block_device", "1");
                ppostCmd.AddParameter("hid_new_device_status", "Allow");
                ppostCmd.AddParameter("hid_allow_no_connect_sta", "show");
                ppostCmd.AddParameter("hid_block_no_connect_sta", "show");
                ppostCmd.AddParameter("hidden_del_list", "");
                ppostCmd.AddParameter("hidden_del_num", "0");
                ppostCmd.AddParameter("hidden_change_list", "");
                ppostCmd.AddParameter("hidden_change_num", "0");
                ppostCmd.AddParameter("select_edit", "");
                ppostCmd.AddParameter("enable_acl", "1");
                ppostCmd.AddParameter("access_all", "allow_all");


                var respons = Client.Execute(ppostCmd);
                var statusCod = respons.StatusCode;
                if (statusCod == HttpStatusCode.OK)
                {
                    // On HTTP 200, the first POST form in the response replaces
                    // AccessControlPostCmd. On any other status, the action from the last
                    // access-control read is kept and used below.
                    GetAccessControlPostCommandAdd(respons.Content);
                }

            }


            request = new RestRequest(AccessControlPostCmd, Method.POST) { RequestFormat = DataFormat.Json };
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept",
                "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            // The Referer names the page the form came from: the add-blocked URL when blocking,
            // otherwise the access-control page.
            if (string.IsNullOrEmpty(pageLinked))
            {
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/AccessControl_show.htm");
            }
            else
            {
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + pageLinked);
            }
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            if (block)
            {
                // Blocking adds an access-control entry of type block, with the MAC also used as
                // the device name.
                request.AddParameter("submit_flag", "add_acc");
                request.AddParameter("hidden_acc_add_type", "block");
                request.AddParameter("mac_addr", blockDevice.MacAddress);
                request.AddParameter("dev_name", blockDevice.MacAddress);
            }
            else
            {
                // Unblocking deletes the entry: the MAC followed by "#" goes in the delete list,
                // with a count of 1.
                request.AddParameter("submit_flag", "delete_acc");
                request.AddParameter("hid_able_block_device", "1");
                request.AddParameter("hid_new_device_status", "Allow");
                request.AddParameter("hid_allow_no_connect_sta", "show");
                request.AddParameter("hid_block_no_connect_sta", "show");
                request.AddParameter("hidden_del_list", blockDevice.MacAddress + "#");
                request.AddParameter("hidden_del_num", "1");
                request.AddParameter("hidden_change_list", "");
                request.AddParameter("hidden_change_num", "0");
                request.AddParameter("select_edit", "");
                request.AddParameter("enable_acl", "1");
                request.AddParameter("access_all", "allow_all");
                // As in MacFilteringBlockDevice, the checkbox number is Vm2Index plus one, but the
                // name uses checkbox_index_black; an index of 2 gives checkbox_index_black3.
                request.AddParameter("checkbox_index_black" + (blockDevice.Vm2Index + 1),
                    blockDevice.MacAddress);
            }

            var response = Client.Execute(request);
        }

        public void MacFilteringAddDevice(DeviceDetails addDevice)
        {
            // SessionId starts null and is set only from the responses of this method and
            // MacFilteringRemoveDevice. Nothing is posted until one of those has found the
            // accesscontrol form.
            if (string.IsNullOrEmpty(SessionId))
            {
                return;
            }

            var request = new RestRequest("/" + SessionId, Method.POST) {RequestFormat = DataFormat.Json};

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Authorization", Token);
            request.AddParameter("mac_addr", addDevice.MacAddress);
            request.AddParameter("dev_name", addDevice.DeviceName);
            // WebUtility.UrlDecode turns "%01" into the control character U+0001, and "%011" into
            // U+0001 followed by "1". So for MAC M and name N, the field is M, U+0001, N, U+0001,
            // "1".
            request.AddParameter("add_mac_name_ac", addDevice.MacAddress + WebUtility.UrlDecode("%01") + addDevice.DeviceName + WebUtility.UrlDecode("%011"));
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", "add_ac_dev.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("SID", "");

            var response = Client.Execute(request);

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var resp = doc.DocumentNode.Descendants("form")
                .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                .Select(input => input.Attributes["action"].Value);

            // The action of the form named accesscontrol in the response becomes the next
            // SessionId. If no such form is present, SessionId becomes null, which stops further
            // adds.
            SessionId = resp.FirstOrDefault();
        }

        public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            var request = new RestRequest("/", Method.POST) {RequestFormat = DataFormat.Json};

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Authorization", Token);
            request.AddParameter("acswitch", "acswitch");
            request.AddParameter("acmode", "AllowNew");
            // The interpolation inserts the literal 1 between the MAC and the name, so MAC "AA:BB"
            // and name "tv" give "AA:BB1tv".
            request.AddParameter("device_block", $"{removeDevice.MacAddress}{1}{removeDevice.DeviceName}");
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", "AccessControl.htm");
            request.AddParameter("next_file", "AccessControl.htm");
            request.AddParameter("cur_dev_flag", 0);
            request.AddParameter("edit_dev_info", "");
            request.AddParameter("edit_devmac", "");
            request.AddParameter("allow_or_block", "");
            request.AddParameter("h_acswitch", "enable");
            request.AddParameter("h_acmode", "AllowNew");
            request.AddParameter("block_devmac", "");
            request.AddParameter("allow_devmac", "");
            request.AddParameter("del_allowmac", "");
            // The MAC to delete is sent with a trailing semicolon, for example
            // "AA:BB:CC:DD:EE:FF;". The post goes to the root path rather than to SessionId or
            // AccessControlPostCmd.
            request.AddParameter("del_blockmac", removeDevice.MacAddress + ";");
            request.AddParameter("Text", "");
            request.AddParameter("SID", "");



            var response = Client.Execute(request);

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(response.Content);
            var resp = doc.DocumentNode.Descendants("form")
                .Where(input => input.GetAttributeValue("name", "") == "accesscontrol")
                .Select(input => input.Attributes["action"].Value);

            // As in MacFilteringAddDevice, the accesscontrol form's action is stored as SessionId,
            // which is what lets a later add go ahead.
            SessionId = resp.FirstOrDefault();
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
        /// No request is made: both status members report the router as Online whatever its actual
        /// state.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            try
            {
                var request = new RestRequest("/RST_status.htm", Method.GET) { RequestFormat = DataFormat.Json };
                request.AddHeader("Authorization", Token);
                var response = Client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    // Tables are searched in document order, and the first whose text contains
                    // "Hardware Version" is used. An enclosing table whose text includes that
                    // label would match before the inner one.
                    var resp = doc.DocumentNode.Descendants("table")
                        .Where(m => m.InnerText.Contains("Hardware Version")).ToArray();

                    var firstResp = resp.FirstOrDefault();
                    if (firstResp != null)
                    {
                        // Each row of that table is checked separately for the hardware and
                        // firmware labels, and a later matching row overwrites values from an
                        // earlier one.
                        var respt = firstResp.Descendants("TR");
                        foreach (var row in respt)
                        {
                            if (row.InnerText.Contains("Hardware Version"))
                            {
                                // The version is the row's text with newlines, tabs, the label and
                                // &nbsp; entities removed, then trimmed. A row reading "Hardware
                                // Version\n\tV1&nbsp;" yields "V1".
                                var hwVer = row.InnerText.Replace("\n", "").Replace("\t", "")
                                    .Replace("Hardware Version", "").Replace("&nbsp;", "").Trim();

                                AppData.RouterDetails.HwVersion = hwVer;
                                // Model is the hardware version with a fixed brand prefix. Any
                                // failure leaves earlier version details unchanged, because the
                                // catch below swallows it.
                                AppData.RouterDetails.Model = "Netgear " + hwVer;
                            }

                            if (row.InnerText.Contains("Firmware Version"))
                            {
                                var fwVer = row.InnerText.Replace("\n", "").Replace("\t", "")
                                    .Replace("Firmware Version", "")
                                    .Replace("&nbsp;", "").Trim();

                                AppData.RouterDetails.FwVersion = fwVer;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            // Primary networks come first and guest networks are appended. A page that fails
            // contributes nothing, so the list holds zero, two or four entries.
            var networks = GetWirelessNetworksPrimary();
            networks.AddRange(GetWirelessNetworksGuest());
            return networks;
        }

        private List<WirelessNetwork> GetWirelessNetworksPrimary()
        {
            var networks = new List<WirelessNetwork>();

            try
            {
                
                var request = new RestRequest("/WLG_wireless.htm", Method.GET) { RequestFormat = DataFormat.Json };
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);

                    // For 2.4GHz, the passphrase input must match on both name and id, and empty
                    // values are skipped, so the first non-empty one is used. If there is none,
                    // the passphrase is null.
                    var val1 = doc.DocumentNode.Descendants("input")
                        .Where(input0 => input0.GetAttributeValue("name", "") == "passphrase")
                        .Where(input0 => input0.GetAttributeValue("id", "") == "passphrase")
                        .Select(input0 => input0.Attributes["value"].Value).Where(m => m.Length > 0);
                    var pass1 = val1.FirstOrDefault();

                    var val2 = doc.DocumentNode.Descendants("input")
                        .Where(input5 => input5.GetAttributeValue("name", "") == "ssid")
                        .Select(input5 => input5.Attributes["value"].Value);
                    var ssid1 = val2.FirstOrDefault();
                    // HTML entities in the SSID are decoded, so "Home&amp;Office" becomes
                    // "Home&Office". A missing input leaves null, which HtmlDecode returns as
                    // null.
                    ssid1 = WebUtility.HtmlDecode(ssid1);

                    var val3 = doc.DocumentNode.Descendants("input")
                        .Where(input6 => input6.GetAttributeValue("name", "") == "ssid_an")
                        .Select(input6 => input6.Attributes["value"].Value);
                    var ssid2 = val3.FirstOrDefault();
                    ssid2 = WebUtility.HtmlDecode(ssid2);

                    var val4 = doc.DocumentNode.Descendants("input")
                        .Where(input10 => input10.GetAttributeValue("name", "") == "passphrase_an")
                        .Select(input10 => input10.Attributes["value"].Value).Where(m => m.Length > 0);
                    var pass2 = val4.FirstOrDefault();

                    // Both primary networks are reported as enabled without reading any enable
                    // flag from the page.
                    var primary1 = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "Primary 2.4GHz",
                        Passphrase = pass1,
                        Ssid = ssid1,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };
                    networks.Add(primary1);

                    var primary2 = new WirelessNetwork()
                    {
                        Enabled = true,
                        Name = "Primary 5GHz",
                        Passphrase = pass2,
                        Ssid = ssid2,
                        WirelessNetworkType = WirelessNetworkType.Primary
                    };
                    networks.Add(primary2);

                    return networks;
                }
            }
            catch (Exception ex)
            {
            }

            // Reached on a non-200 status or after an exception, and returns an empty list.
            return networks;
        }

        private List<WirelessNetwork> GetWirelessNetworksGuest()
        {
            var networks = new List<WirelessNetwork>();

            try
            {
                var request = new RestRequest("/WLG_wireless_guest1.htm", Method.GET) { RequestFormat = DataFormat.Json };
                request.AddHeader("Authorization", Token);

                var response = Client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);

                    

                    // Each guest band's enabled state comes from a script value in the page source
                    // that must read exactly ="1", with double quotes.
                    var enableGuest1 = response.Content.Contains("get_endis_guestNet=\"1\"");
                    var enableGuest2 = response.Content.Contains("get_endis_guestNet_an=\"1\"");



                    // The hidden inputs h_ssid_bc and h_ssid_bc_an hold the broadcast setting.
                    // Only the exact value "enable" counts as broadcasting, so a missing input
                    // means the network is not broadcast.
                    var broadcast1Val = doc.DocumentNode.Descendants("input")
                        .Where(input3 => input3.GetAttributeValue("name", "") == "h_ssid_bc")
                        .Select(input3 => input3.Attributes["value"].Value);
                    var broadcast1 = broadcast1Val.FirstOrDefault();

                    var broadcast2Val = doc.DocumentNode.Descendants("input")
                        .Where(input4 => input4.GetAttributeValue("name", "") == "h_ssid_bc_an")
                        .Select(input4 => input4.Attributes["value"].Value);
                    var broadcast2 = broadcast2Val.FirstOrDefault();




                    // Guest SSIDs are taken as the raw attribute value, with no HTML entity
                    // decoding.
                    var ssid1Val = doc.DocumentNode.Descendants("input")
                        .Where(input5 => input5.GetAttributeValue("name", "") == "ssid")
                        .Select(input5 => input5.Attributes["value"].Value);
                    var ssid1 = ssid1Val.FirstOrDefault();

                    var ssid2Val = doc.DocumentNode.Descendants("input")
                        .Where(input6 => input6.GetAttributeValue("name", "") == "ssid_an")
                        .Select(input6 => input6.Attributes["value"].Value);
                    var ssid2 = ssid2Val.FirstOrDefault();






                    // Security types are copied as text from hidden inputs, with no mapping to any
                    // enum.
                    var security1Val = doc.DocumentNode.Descendants("input")
                        .Where(input7 => input7.GetAttributeValue("name", "") == "h_security_type")
                        .Select(input7 => input7.Attributes["value"].Value);
                    var security1 = security1Val.FirstOrDefault();

                    var security2Val = doc.DocumentNode.Descendants("input")
                        .Where(input8 => input8.GetAttributeValue("name", "") == "h_security_type_an")
                        .Select(input8 => input8.Attributes["value"].Value);
                    var security2 = security2Val.FirstOrDefault();




                    // Guest passphrases match on name only and skip empty values. The first
                    // non-empty one is used, or null if there is none.
                    var pass1Val = doc.DocumentNode.Descendants("input")
                        .Where(input9 => input9.GetAttributeValue("name", "") == "passphrase")
                        .Select(input9 => input9.Attributes["value"].Value).Where(m => m.Length > 0);
                    var pass1 = pass1Val.FirstOrDefault();

                    var pass2Val = doc.DocumentNode.Descendants("input")
                        .Where(input10 => input10.GetAttributeValue("name", "") == "passphrase_an")
                        .Select(input10 => input10.Attributes["value"].Value).Where(m => m.Length > 0);
                    var pass2 = pass2Val.FirstOrDefault();




                    var guest1 = new WirelessNetwork()
                    {
                        Enabled = enableGuest1,
                        Name = "Guest 2.4GHz",
                        Passphrase = pass1,
                        Security = security1,
                        Ssid = ssid1,
                        SsidBroadcast = broadcast1 == "enable",
                        WirelessNetworkType = WirelessNetworkType.Guest
                    };
                    networks.Add(guest1);

                    var guest2 = new WirelessNetwork()
                    {
                        Enabled = enableGuest2,
                        Name = "Guest 5GHz",
                        Passphrase = pass2,
                        Security = security2,
                        Ssid = ssid2,
                        SsidBroadcast = broadcast2 == "enable",
                        WirelessNetworkType = WirelessNetworkType.Guest
                    };
                    networks.Add(guest2);

                    return networks;
                }
            }
            catch (Exception ex)
            {
            }

            return networks;
        }

        
        public List<DeviceDetails> Restrictions()
        {
            // The block list is re-read from the router, and only entries marked Blocked are kept.
            // These are the online entries whose line contained BLOCKED, plus every
            // blocked_no_connect entry.
            var retList = MacFilteringFilterList().FindAll(m => m.Blocked);
            return retList;
        }

        public void BlockAll(bool blockAll)
        {
            // Only the flag in AppData changes. No request is sent to the router, and
            // IsBlockAllEnabled below still returns false.
            AppData.BlockAllStatus = blockAll;
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {

            // Reading the list first also refreshes AccessControlPostCmd and TimeStampTs, which
            // the block and unblock posts below depend on.
            var devices = MacFilteringFilterList();
            try
            {
                // The list entry with the same MAC supplies the segment, index and blocked state.
                // The MAC comparison is exact and case-sensitive.
                blockDevice.VmStorageSegment = devices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).VmStorageSegment;
                blockDevice.Vm2Index = devices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).Vm2Index;
                blockDevice.Blocked = devices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).Blocked;
            }
            catch (Exception ex)
            {
                // When no entry matches, FirstOrDefault yields null and the property read throws.
                // The device is then treated as an unlisted, unblocked, offline device with index
                // -1, which routes it to BlockDeviceManual.
                blockDevice.VmStorageSegment = "offline";
                blockDevice.Vm2Index = -1;
                blockDevice.Blocked = false;
            }

            if (block)
            {
                // Blocking is skipped when devices.Contains finds the device and it is already
                // blocked. Otherwise, online entries use the checkbox post and all others the
                // two-step manual add.
                if (devices.Contains(blockDevice) && blockDevice.Blocked)
                {
                    return;
                }
                if (blockDevice.VmStorageSegment == "online")
                {
                    MacFilteringBlockDevice(blockDevice, block);
                }
                else
                {
                    BlockDeviceManual(blockDevice, block);
                }
            }
            else if (devices.Contains(blockDevice) && blockDevice.Blocked)
            {
                // Unblocking happens only for a device that devices.Contains finds and that is
                // blocked. The same online/offline split then picks which post is used.
                if (blockDevice.VmStorageSegment == "online")
                {
                    MacFilteringBlockDevice(blockDevice, block);
                }
                else
                {
                    BlockDeviceManual(blockDevice, block);
                }
            }
        }

        /// <summary>
        /// From here to the end, apart from the two instruction-text methods, members send no
        /// request and return false, an empty list or nothing.
        /// </summary>
        public void BlockGroup(DeviceGroups blockGroup, bool block)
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
            // Fixed help text describing a factory reset by holding the rear reset pin for 60
            // seconds; the router is not contacted.
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to Virgin Media and reset your Settings password from  their technical support helpline";
        }

        public string RouterCredentialsInstructions()
        {
            // Fixed prompt text telling the user where to find the settings password, as distinct
            // from the WiFi password.
            return "Enter your Router Modem SETTINGS password and press Return \nThe Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. If you have changed the Settings password use your new password.\nNOTE: This is NOT the WiFi Password!";
        }

        public bool Reboot()
        {
            // No reboot is attempted, and false is reported.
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
