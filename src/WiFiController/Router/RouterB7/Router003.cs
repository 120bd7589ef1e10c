/*
 * Drives a home router's web admin pages over HTTP to read its model and firmware, list the
 * devices it knows, read both Wi-Fi networks, and block or unblock single devices through the
 * router's access-control rules. Every request goes through one RestClient whose cookie container
 * carries the session set up by Login, and several readers call Login again and retry once when a
 * request comes back 401. Router data arrives as JavaScript or HTML, which the class scans line by
 * line for known variable names or addCfg(...) calls. Blocking depends on field state:
 * MacFilteringList must read the rules page first to fill Pi, AccessControlCfg, AccessControlSlots
 * and AccessControlEnabled, which every apply.cgi POST builder then reads. Many interface members
 * return fixed values without contacting the router.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using HtmlAgilityPack;
using WiFiController.Cryptography;
using Newtonsoft.Json;

namespace WiFiController.Router.RouterB7
{
    public class Router003:IControllerInterface
    {
        /// <summary>
        /// Shared application state; RouterDetails supplies the IP address and admin password and
        /// receives the blocking mode, model and firmware version that this class writes back.
        /// </summary>
        public AppData AppData { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Single HTTP client for all router traffic. The session lives in its cookie container, so
        /// a request sent through any other client would not be logged in.
        /// </summary>
        public RestClient Client { get; set; }
        private string CsrfToken { get; set; }
        /// <summary>
        /// Last device list parsed from known_device_list. GetDevices and
        /// homeScreenConnectedDevices both overwrite it, and GetDevices returns this same list
        /// instance to its caller.
        /// </summary>
        private List<BtHomeHub5_DeviceDetails> CurrentGetDevices { get; set; }
        private List<DeviceDetails> BlockableDevices { get; set; }
        private int RuleCount { get; set; }
        /// <summary>
        /// True only when the rules page's acc_enable or acEnable value is "1". MacFilteringList
        /// reads it to decide whether to switch access control on; it keeps its previous value when
        /// neither line appears.
        /// </summary>
        private bool AccessControlEnabled { get; set; }
        /// <summary>
        /// Free rule slot numbers parsed from the rules page. BlockDeviceBtAdd takes the first one,
        /// and a first value of 0 is treated as no slot left.
        /// </summary>
        private List<int> AccessControlSlots { get; set; }
        /// <summary>
        /// Value of the pi meta tag on the access-control HTML page. It is refreshed on every
        /// rules-page read and sent as the "pi" form field with every apply.cgi POST.
        /// </summary>
        private string Pi { get; set; }
        /// <summary>
        /// Access-control settings parsed from addCfg lines. Each entry pairs an id such as "mac3",
        /// the item token (the text between the line's first and second comma) that names the form
        /// field to write, and the value between single quotes, still URL-encoded. POST builders
        /// look entries up by id with First, which throws when the id is absent.
        /// </summary>
        private List<BtHomeHub5_CfgItems> AccessControlCfg { get; set; }

        /// <summary>
        /// Init writes into AppData.RouterDetails, so both appData and its RouterDetails must be
        /// non-null here.
        /// </summary>
        public Router003(AppData appData)
        {
            AppData = appData;
            Init();
        }


        private void Init()
        {
            // Declares that this router blocks by MAC filter and can block devices one at a time;
            // callers can read these flags before any request is made.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The base address is plain http plus the configured IP, so every relative path below
            // resolves against the router itself.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // A fresh container starts with no cookies, so nothing is authorised until Login has
            // run.
            Client.CookieContainer = new System.Net.CookieContainer();
            Client.UserAgent = Common.ClientHeader;
            CurrentGetDevices = new List<BtHomeHub5_DeviceDetails>();
            BlockableDevices = new List<DeviceDetails>();
            // AccessControlSlots starts empty, so BlockDeviceBtAdd throws from First until a
            // rules-page read has filled it.
            AccessControlSlots = new List<int>();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Sends nothing and always reports success; the real credential check happens in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Posts the login form with the fixed user "admin" and the admin password hashed by
        /// MD5Std, so the plain password is never put in the form.
        /// </summary>
        private bool LoginPost()
        {
            var request = new RestRequest("/login.cgi", Method.POST, DataFormat.Xml);
            var encryptedPass = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "application/json,text/javascript,*/*");
            request.AddParameter("GO", "settings.htm");
            request.AddParameter("usr", "admin");
            request.AddParameter("pws", encryptedPass);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            // A 200 status alone does not count as success; the response body must also contain
            // the settings page title that a successful login leads to.
            if (!response.Content.Contains("BT Home Hub Manager - Basic Settings"))
            {
                return false;
            }
            return true;
        }

        private void refreshLogin()
        {
            Logout();
            Login();
        }

        /// <summary>
        /// Every failure of LoginPost, whether a non-200 status or an unexpected page, is reported
        /// as LoginFailMismatch, so callers cannot tell a network error from a wrong password.
        /// </summary>
        public LoginResult Login()
        {
            if (LoginPost())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        public void Logout()
        {
        }

        /// <summary>
        /// Fills Model and FwVersion from the home page. A non-200 response leaves both unchanged.
        /// </summary>
        private void GetStatusPage()
        {
            var request = new RestRequest("/index.htm?pg=home.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(response.Content);
                    // Takes the last DIV whose text contains "Software version" and keeps the text
                    // before its first '|'. When no DIV matches, LastOrDefault yields null and
                    // Split throws, which lands in the catch below.
                    var textHolder = doc.DocumentNode.Descendants("DIV").Where(input => input.InnerText.Contains("Software version") == true).Select(input => input.InnerText).LastOrDefault().Split('|');
                    AppData.RouterDetails.Model = textHolder[0]?.Replace("&nbsp;", "").Trim();
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string currentLine;
                        while ((currentLine = reader.ReadLine()) != null)
                        {
                            // The firmware value is the text between the line's first pair of
                            // double quotes, URL-decoded; for a line like var
                            // runtime_code_version="a%20b"; it becomes "a b". When several lines
                            // match, the last one wins.
                            if (currentLine.Contains("var runtime_code_version"))
                            {
                                var versions = currentLine.Split('"');
                                AppData.RouterDetails.FwVersion = WebUtility.UrlDecode(versions[1]);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Only FwVersion is marked on failure; a Model already set in this call or an
                    // earlier one is kept.
                    AppData.RouterDetails.FwVersion = "Error Retrieving";
                }
            }
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Merges the router's device list into AppData, then reads the rules page, which can also
        /// turn access control on; both return values are discarded.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }

        /// <summary>
        /// Refreshes only the model and firmware fields; devices and rules are not read here.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Both mode queries return Allow whatever the router holds, and the setter and add-device
        /// overloads below send nothing.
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



        /// <summary>
        /// Replaces spaces with hyphens first, then deletes each listed punctuation character in
        /// turn. For "Tom's Phone (2)" this gives "Tom's-Phone-(2)" and then "Toms-Phone-2"; '-'
        /// and '_' are not in the list and pass through. A null name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            return (new List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }).Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Reads every known device, including disconnected ones, and lets AppData add any it has
        /// not seen before; the returned list is whatever AppData reports.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var allDevices = getAllDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(allDevices, true);
        }

        /// <summary>
        /// This gets all devies both connected and previouly connected devices.
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> getAllDevices()
        {
            // Builds on GetDevices, so a 401 here triggers one re-login and retry; on any failure
            // the result is an empty list rather than an exception.
            var devices = populateAllDevices(this.GetDevices());
            return devices;
        }

        /// <summary>
        /// This returns the devices listed on the home screen.
        /// </summary>
        /// <returns></returns>
        public List<DeviceDetails> ConnectedDevices()
        {
            // Reads the home-page script instead of the devices page and applies no Connected
            // filter, so entries come back whatever their activity flag.
            return homeScreenConnectedDevices();
        }

        /// <summary>
        /// This gets all connected devices
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> getConnectedDevices()
        {
            var devices = populateAllDevices(this.GetDevices()).Where(m => m.Connected == true).ToList();

            return devices;
        }

        /// <summary>
        /// Turns the router's records into DeviceDetails with name, MAC and IP URL-decoded.
        /// Connected is true only for an activity of exactly "1". A port containing "eth" such as
        /// "eth1" marks the device as wired, and any other port, including an empty one, as
        /// wireless; a null port throws.
        /// </summary>
        private List<DeviceDetails> populateAllDevices(List<BtHomeHub5_DeviceDetails> btDevices)
        {
            var holder = new List<DeviceDetails>();

            foreach (var btDevice in btDevices)
            {
                var tmpDevice = new DeviceDetails();
                tmpDevice.DeviceName = WebUtility.UrlDecode(btDevice.name);
                tmpDevice.MacAddress = WebUtility.UrlDecode(btDevice.mac);
                tmpDevice.DeviceIpAddress = WebUtility.UrlDecode(btDevice.ip);
                tmpDevice.Connected = btDevice.activity == "1";
                tmpDevice.WireType = (btDevice.port).Contains("eth") ? WireType.Wired : WireType.Wireless;
                holder.Add(tmpDevice);
            }

            return holder;
        }

        /// <summary>
        /// Unlike GetDevices, this reader does not log in again on 401; any non-200 status gives an
        /// empty list.
        /// </summary>
        private List<DeviceDetails> homeScreenConnectedDevices()
        {
            RestRequest request = new RestRequest("/cgi/cgi_home.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK )
            {
                return new List<DeviceDetails>();
            }
            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("var known_device_list"))
                    {
                        // The array can span several lines, so lines are appended until one
                        // contains "null];" or the text ends, which stops a null line from being
                        // appended.
                        var completeLine = currentLine;

                        //before we deserialise we should first concatenate multiple lines
                        while (!currentLine.Contains("null];"))
                        {
                            currentLine = reader.ReadLine();

                            //stop Null Pointer
                            if (currentLine == null)
                            {
                                break;
                            }
                            completeLine += currentLine;
                        }
                        // Removes the prefix, every ';' and every ",null", so var
                        // known_device_list=[{..},{..},null]; becomes [{..},{..}]. The removal is
                        // global, so those sequences inside a field value are removed too.
                        var startStripped = completeLine.Replace("var known_device_list=", "");
                        var endStripped = startStripped.Replace(";", "").Replace(",null", "");
                        endStripped = endStripped.Trim();


                        try
                        {
                            // A parse failure is ignored and scanning continues with the remaining
                            // lines; if no later line parses, the method falls through to an empty
                            // list.
                            this.CurrentGetDevices = JsonConvert.DeserializeObject<List<BtHomeHub5_DeviceDetails>>(endStripped);
                            return populateAllDevices(this.CurrentGetDevices);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return new List<DeviceDetails>();
        }

        private void GoodStuffInHere()
        {
        }

        /// <summary>
        /// Returns all devices connected to the network
        /// </summary>
        /// <returns></returns> 
        private List<BtHomeHub5_DeviceDetails> GetDevices()
        {
            var request = new RestRequest("/cgi/cgi_ad_HN_Devices.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<BtHomeHub5_DeviceDetails>();
            }

            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("var known_device_list"))
                    {
                        var completeLine = currentLine;

                        //before we deserialise we should first concatenate multiple lines
                        while (!currentLine.Contains("null];"))
                        {
                            currentLine = reader.ReadLine();

                            //stop Null Pointer
                            if (currentLine == null)
                            {
                                break;
                            }
                            completeLine += currentLine;
                        }
                        var startStripped = completeLine.Replace("var known_device_list=", "");
                        var endStripped = startStripped.Replace(";", "").Replace(",null", "");
                        endStripped = endStripped.Trim();


                        // Same extraction as homeScreenConnectedDevices. Here a parse failure
                        // replaces CurrentGetDevices with an empty list and returns it instead of
                        // scanning further.
                        try
                        {
                            this.CurrentGetDevices = JsonConvert.DeserializeObject<List<BtHomeHub5_DeviceDetails>>(endStripped);
                            return (this.CurrentGetDevices);
                        }
                        catch (Exception)
                        {
                            this.CurrentGetDevices = new List<BtHomeHub5_DeviceDetails>();
                            return (this.CurrentGetDevices);
                        }
                    }
                }
            }
            return new List<BtHomeHub5_DeviceDetails>();
        }

        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Sends nothing and always returns an empty list.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Both status members run the same check, so they always agree.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        /// <summary>
        /// Retries once after a 401 with a new login. Offline means a non-200 status or a WAN list
        /// whose first entry starts with 'disconnected'; any other content, including a page
        /// without that variable, counts as Online.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            RestRequest request = new RestRequest("/cgi/cgi_home.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return RouterStatus.Offline;
            }
            if (response.Content.Contains("var wan_link_status_list=[['disconnected"))
            {
                return RouterStatus.Offline;
            }
            return RouterStatus.Online;
        }

        /// <summary>
        /// This method retrieves the current firmware version of the router.
        /// </summary>
        public void RouterVersionInfo()
        {
            GetStatusPage();
        }

        /// <summary>
        /// Always returns two entries, the 2.4 GHz network first and the 5 GHz one second; an entry
        /// that failed to load is a default WirelessNetwork with no name.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork>()
            {
                GetWireless2p4Ghz(),
                GetWireless5Ghz()
            };
        }

        /// <summary>
        /// Name, type and SsidBroadcast are fixed values, not read from the router; only Enabled,
        /// SSID and passphrase come from the script.
        /// </summary>
        private WirelessNetwork GetWireless2p4Ghz()
        {
            RestRequest request = new RestRequest("/cgi/cgi_wireless_2G.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }
            var holder = new WirelessNetwork();
            holder.Name = "Primary 2.4Ghz";
            holder.WirelessNetworkType = WirelessNetworkType.Primary;
            holder.SsidBroadcast = true;
            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("addCfg(\"Wireless_enable\""))
                    {
                        try
                        {
                            // Values sit between the line's first pair of single quotes; Enabled
                            // is true only for "1", and a line without quotes throws and is
                            // skipped.
                            var tmpValue = currentLine.Split('\'')[1];
                            holder.Enabled = tmpValue == "1";
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (currentLine.Contains("addCfg(\"name1\""))
                    {
                        try
                        {
                            // The SSID is URL-decoded, then base64-decoded, then read as UTF-8, so
                            // a stored 'YWJj' becomes "abc". A decode failure leaves Ssid unset.
                            byte[] tmpHold = Convert.FromBase64String(WebUtility.UrlDecode(currentLine.Split('\'')[1]));
                            holder.Ssid = Encoding.UTF8.GetString(tmpHold, 0, tmpHold.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (currentLine.Contains("addCfg(\"pskey\""))
                    {
                        try
                        {
                            byte[] tmpHold = Convert.FromBase64String(WebUtility.UrlDecode(currentLine.Split('\'')[1]));
                            holder.Passphrase = Encoding.UTF8.GetString(tmpHold, 0, tmpHold.Length);
                            // Scanning stops at the first pskey line whether or not it decodes, so
                            // name1 or Wireless_enable lines after it are never read.
                            break;
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                }
            }
            return holder;
        }


        /// <summary>
        /// Reads the same fields from the 5 GHz script. There is no re-login on 401, so an expired
        /// session gives a default WirelessNetwork.
        /// </summary>
        private WirelessNetwork GetWireless5Ghz()
        {
            RestRequest request = new RestRequest("/cgi/cgi_wireless_5G.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new WirelessNetwork();
            }
            var holder = new WirelessNetwork();
            holder.Name = "Primary 5Ghz";
            holder.WirelessNetworkType = WirelessNetworkType.Primary;
            holder.SsidBroadcast = true;
            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("addCfg(\"name1\""))
                    {
                        try
                        {
                            byte[] tmpHold = Convert.FromBase64String(WebUtility.UrlDecode(currentLine.Split('\'')[1]));
                            holder.Ssid = Encoding.UTF8.GetString(tmpHold, 0, tmpHold.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (currentLine.Contains("addCfg(\"Wireless_enable\""))
                    {
                        try
                        {
                            var tmpValue = currentLine.Split('\'')[1];
                            holder.Enabled = tmpValue == "1";
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (currentLine.Contains("addCfg(\"pskey\""))
                    {
                        try
                        {
                            byte[] tmpHold = Convert.FromBase64String(WebUtility.UrlDecode(currentLine.Split('\'')[1]));
                            holder.Passphrase = Encoding.UTF8.GetString(tmpHold, 0, tmpHold.Length);
                            // The loop ends only after a pskey line that decodes; one that fails
                            // to decode lets scanning carry on to later lines.
                            break;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return holder;
        }

        /// <summary>
        /// Gets the router mac filter list
        /// </summary>
        /// <returns></returns>
        private List<DeviceDetails> MacFilteringList()
        {
            var list = getMacFilteringList_RulesPage();

            if (!AccessControlEnabled)
            {
                AccessControlEnable(true);
                list = getMacFilteringList_RulesPage();
            }
            return list;
        }

        private List<DeviceDetails> getMacFilteringList_RulesPage()
        {
            // GetPi runs first; it also re-logs in on 401, which leaves the session valid for the
            // script request below, since that request has no retry of its own.
            Pi = GetPi();

            RestRequest request = new RestRequest("/cgi/cgi_btAccessControl.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // On failure AccessControlCfg, slots and the enabled flag keep their values from
                // the previous read.
                return new List<DeviceDetails>();
            }
            // The settings list is rebuilt from scratch on each successful read, so entries for
            // deleted rules do not linger.
            AccessControlCfg = new List<BtHomeHub5_CfgItems>();
            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("var MAX_ACS_RULES"))
                    {
                        try
                        {
                            _ = int.Parse(currentLine.Split('=')[1].Replace(";", "").Trim());
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (currentLine.Contains("var availableIndexList"))
                    {
                        try
                        {
                            // The slot list is the URL-decoded text between the first pair of
                            // double quotes, split on commas; "3%2C4%2C7" becomes [3, 4, 7]. When
                            // both the List and plain variables appear, the later line wins, and a
                            // parse failure keeps the previous slots.
                            var hold = WebUtility.UrlDecode(currentLine.Split('"')[1]);
                            AccessControlSlots = hold.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (currentLine.Contains("var availableIndex ="))
                    {
                        try
                        {
                            var hold = WebUtility.UrlDecode(currentLine.Split('"')[1]);
                            AccessControlSlots = hold.Split(',').Select(int.Parse).ToList();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // These enable-flag lines are not wrapped in try, so a line without single
                    // quotes throws out of the whole method.
                    if (currentLine.Contains("addCfg(\"acc_enable\""))
                    {
                        AccessControlEnabled = currentLine.Split('\'')[1] == "1";
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "acc_enable", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"acEnable\""))
                    {
                        AccessControlEnabled = currentLine.Split('\'')[1] == "1";
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "acEnable", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"blockAll\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "blockAll", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"blockAllService\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "blockAllService", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"blockAllStart\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "blockAllStart", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"blockAllEnd\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "blockAllEnd", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"blockAllPermanent\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "blockAllPermanent", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"deleteAccessControl\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "deleteAccessControl", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"deleteSchedule\""))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = "deleteSchedule", item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                }
            }
            // A second pass picks up the per-rule settings by id prefix. The id is the text inside
            // the first pair of double quotes, so addCfg("mac3",X,'...') gives id "mac3", item "X"
            // and the quoted value.
            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("addCfg(\"description"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"statIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"endIp"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"ports"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"scheduleId"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"deleteACList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"name"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"comment"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"startTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"endTime"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"permanent"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                    if (currentLine.Contains("addCfg(\"deleteSList"))
                    {
                        AccessControlCfg.Add(new BtHomeHub5_CfgItems() { id = currentLine.Split('"')[1], item = currentLine.Split(',')[1], value = currentLine.Split('\'')[1] });
                    }
                }
            }
            var devices = new List<DeviceDetails>();

            // A MAC counts as blocked only when its value is non-empty and the entry with the same
            // number under "permanent" holds "1". With mac3 and permanent3 = '1' the device is
            // listed; with permanent4 = '0', mac4 is skipped.
            var macFilterHolder = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "");
            var permanentFilterHolder = AccessControlCfg.FindAll(m => m.id.StartsWith("permanent")).Where(n => n.value == "1");
            foreach (var device in macFilterHolder)
            {
                var idValue = device.id.Replace("mac", "");
                if (permanentFilterHolder.Any(m => m.id == ("permanent" + idValue)))
                {
                    // Only MacAddress (URL-decoded), Blocked and RestrictMode are set; name and IP
                    // stay empty.
                    devices.Add(new DeviceDetails() { MacAddress = WebUtility.UrlDecode(device.value), Blocked = true, RestrictMode = RestrictMode.Block });
                }
            }
            return devices;
        }

        /// <summary>
        /// Returns the pi meta value, or an empty string when the page fails or has no such tag.
        /// </summary>
        private string GetPi()
        {
            var request = new RestRequest("/btAccessControl.htm", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                Login();
                response = Client.Execute(request);
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StringReader reader = new StringReader(response.Content))
                {
                    string currentLine;
                    while ((currentLine = reader.ReadLine()) != null)
                    {
                        if (currentLine.Contains("name=\"pi\" content="))
                        {
                            // Splitting on '"' puts the content value at index 3: <meta name="pi"
                            // content="abc"> yields the pieces "<meta name=", "pi", " content=",
                            // "abc" and ">", so the result is "abc".
                            return currentLine.Split('"')[3];
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// The POST resends the whole current rule set together with the new flag, so the rules
        /// page must have been read first.
        /// </summary>
        private void AccessControlEnable(bool enable)
        {
            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");
            var state = enable ? "1" : "0";

            request.AddParameter("CMD", "");
            request.AddParameter("GO", "btAccessControl.htm");
            // Uses the acc_enable field when present; when it is missing, First throws and the
            // acEnable field is used instead.
            try
            {
                request.AddParameter("SET0", AccessControlCfg.First(m => m.id == "acc_enable").item + "=" + state);
            }
            catch (Exception)
            {
                request.AddParameter("SET0", AccessControlCfg.First(m => m.id == "acEnable").item + "=" + state);
            }
            request.AddParameter("SET1", AccessControlCfg.First(m => m.id == "blockAllStart").item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == "blockAllStart").value));
            request.AddParameter("SET2", AccessControlCfg.First(m => m.id == "blockAllEnd").item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == "blockAllEnd").value));
            // Numbering continues from SET3 in group order: every non-empty description, then mac,
            // statIp, endIp, startTime and endTime. With two complete rules, the descriptions are
            // SET3 and SET4, the macs SET5 and SET6, and so on, so the indexes depend on how many
            // rules hold values.
            var startAt = 3;
            var descriptionValue = AccessControlCfg.FindAll(m => m.id.StartsWith("description")).Where(n => n.value != "");
            foreach (var value in descriptionValue)
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            var macFilterHolder = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "");
            foreach (var value in macFilterHolder)
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("statIp")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("endIp")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("startTime")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("endTime")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            request.AddParameter("pi", Pi);

            var response = Client.Execute(request);
            var result = response.StatusCode;
        }

        /// <summary>
        /// Writes a new permanent block rule into the first free slot. Every First lookup below
        /// needs that slot's entries in AccessControlCfg, so the rules page must have been read in
        /// this session.
        /// </summary>
        private void BlockDeviceBtAdd(DeviceDetails device)
        {
            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");
            // First throws when the slot list is empty; a first value of 0 is reported with the
            // exception below.
            var slotId = AccessControlSlots.First();
            // no available slots....
            if (slotId == 0)
            {
                throw new Exception("Ran out of Access Control Rules. Max limit reached (16). Look at clearing some rules out!!");
            }
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "btAccessControl.htm");
            request.AddParameter("SET0", (AccessControlCfg.First(m => m.id == ("blockAllStart")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllStart")).value)));
            request.AddParameter("SET1", (AccessControlCfg.First(m => m.id == ("blockAllEnd")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllEnd")).value)));
            // The device name and MAC are sent as given, not URL-decoded; the stored rule entries
            // are used only to find the form field names.
            request.AddParameter("SET2", (AccessControlCfg.First(m => m.id == ("description" + slotId)).item + "=" + device.DeviceName));
            request.AddParameter("SET3", (AccessControlCfg.First(m => m.id == ("mac" + slotId)).item + "=" + device.MacAddress));
            request.AddParameter("SET4", (AccessControlCfg.First(m => m.id == ("statIp" + slotId)).item + "=" + "192.168.0." + slotId));
            request.AddParameter("SET5", (AccessControlCfg.First(m => m.id == ("endIp" + slotId)).item + "=" + "192.168.0." + slotId));
            request.AddParameter("SET6", (AccessControlCfg.First(m => m.id == ("service" + slotId)).item + "=" + "65536"));
            request.AddParameter("SET7", (AccessControlCfg.First(m => m.id == ("scheduleId" + slotId)).item + "=" + slotId));
            // Name and comment are tagged with the slot, so slot 5 gives "btACL5" for both.
            request.AddParameter("SET8", (AccessControlCfg.First(m => m.id == ("name" + slotId)).item + "=" + "btACL" + slotId));
            request.AddParameter("SET9", (AccessControlCfg.First(m => m.id == ("comment" + slotId)).item + "=" + "btACL" + slotId));
            var startTimeValue = AccessControlCfg.First(m => m.id == ("startTime" + slotId)).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("startTime" + slotId)).value);
            // An item token never contains a comma, so a comma here can only come from the stored
            // value. When the slot has no stored time, this default is appended; BlockDevice later
            // finds that same default to decide that a rule should be deleted on unblock rather
            // than toggled.
            if (!startTimeValue.Contains(","))
            {
                startTimeValue += "0200,0,0,0,0,0,0,0";
            }
            request.AddParameter("SET10", startTimeValue);
            var EndTimeValue = AccessControlCfg.First(m => m.id == ("endTime" + slotId)).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("endTime" + slotId)).value);
            if (!EndTimeValue.Contains(","))
            {
                EndTimeValue += "0230,0,0,0,0,0,0,0";
            }
            request.AddParameter("SET11", EndTimeValue);
            request.AddParameter("SET12", AccessControlCfg.First(m => m.id == ("permanent" + slotId)).item + "=" + "1");
            request.AddParameter("pi", Pi);

            var response = Client.Execute(request);
            var result = response.StatusCode;
        }

        /// <summary>
        /// Tries the form with deleteACList and deleteSList first. Any exception from it, such as
        /// those ids being absent from AccessControlCfg, switches to the deleteAccessControl and
        /// deleteSchedule form. Both forms send the slot number in both delete fields.
        /// </summary>
        private void UnblockDeviceByDelete(DeviceDetails deleteDevice, int slotNumber)
        {
            try
            {
                UnblockDeviceByDeleteHub5(deleteDevice, slotNumber);
            }
            catch (Exception)
            {
                UnblockDeviceByDeleteHub4(deleteDevice, slotNumber);
            }

        }

        private void UnblockDeviceByDeleteHub5(DeviceDetails deleteDevice, int slotNumber)
        {
            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");

            request.AddParameter("CMD", "");
            request.AddParameter("GO", "btAccessControl.htm");
            request.AddParameter("SET0", (AccessControlCfg.First(m => m.id == ("blockAllStart")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllStart")).value)));
            request.AddParameter("SET1", (AccessControlCfg.First(m => m.id == ("blockAllEnd")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllEnd")).value)));
            request.AddParameter("SET2", (AccessControlCfg.First(m => m.id == ("deleteACList")).item + "=" + slotNumber));
            request.AddParameter("SET3", (AccessControlCfg.First(m => m.id == ("deleteSList")).item + "=" + slotNumber));
            request.AddParameter("pi", Pi);
            var response = Client.Execute(request);
            var result = response.StatusCode;
        }

        private void UnblockDeviceByDeleteHub4(DeviceDetails deleteDevice, int slotNumber)
        {
            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");

            request.AddParameter("CMD", "");
            request.AddParameter("GO", "btAccessControl.htm");
            request.AddParameter("SET0", (AccessControlCfg.First(m => m.id == ("blockAllStart")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllStart")).value)));
            request.AddParameter("SET1", (AccessControlCfg.First(m => m.id == ("blockAllEnd")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllEnd")).value)));
            request.AddParameter("SET2", (AccessControlCfg.First(m => m.id == ("deleteAccessControl")).item + "=" + slotNumber));
            request.AddParameter("SET3", (AccessControlCfg.First(m => m.id == ("deleteSchedule")).item + "=" + slotNumber));
            request.AddParameter("pi", Pi);
            var response = Client.Execute(request);
            var result = response.StatusCode;
        }

        /// <summary>
        /// Resends the whole rule set like AccessControlEnable, but the numbering starts at SET2
        /// because no enable field is sent. The permanent flag for the given slot goes in the last
        /// SET, as "1" to block or "0" to release; with one full rule this is SET2 through SET7
        /// followed by SET8.
        /// </summary>
        private void BlockingTogglePerm(DeviceDetails toggleDevice, bool block, int indexOfItem)
        {
            var request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/btAccessControl.htm");

            request.AddParameter("CMD", "");
            request.AddParameter("GO", "btAccessControl.htm");
            request.AddParameter("SET0", (AccessControlCfg.First(m => m.id == ("blockAllStart")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllStart")).value)));
            request.AddParameter("SET1", (AccessControlCfg.First(m => m.id == ("blockAllEnd")).item + "=" + WebUtility.UrlDecode(AccessControlCfg.First(m => m.id == ("blockAllEnd")).value)));
            var startAt = 2;
            var descriptionValue = AccessControlCfg.FindAll(m => m.id.StartsWith("description")).Where(n => n.value != "");
            foreach (var value in descriptionValue)
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            var macFilterHolder = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value != "");
            foreach (var value in macFilterHolder)
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("statIp")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("endIp")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("startTime")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            foreach (var value in AccessControlCfg.FindAll(m => m.id.StartsWith("endTime")).Where(n => n.value != ""))
            {
                request.AddParameter("SET" + startAt, (value.item + "=" + WebUtility.UrlDecode(value.value)));
                startAt++;
            }
            // First throws when there is no permanent entry for this slot, and that exception
            // reaches the caller.
            var toggleToPerm = AccessControlCfg.First(m => m.id == ("permanent" + indexOfItem));
            if (toggleToPerm == null)
            {
                throw new Exception("Can't Find item to toggle!");
            }
            var blockCode = block ? "1" : "0";

            request.AddParameter("SET" + startAt, (toggleToPerm.item + "=" + blockCode));
            request.AddParameter("pi", Pi);
            var response = Client.Execute(request);
            var result = response.StatusCode;
        }

        private List<DeviceDetails> getMacFilteringList_Homepage()
        {
            var request = new RestRequest("/cgi/cgi_home.js", Method.GET, DataFormat.Xml);
            request.AddHeader("Accept", "*/*");
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            using (StringReader reader = new StringReader(response.Content))
            {
                string currentLine;
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Contains("var BT_ACC_EN="))
                    {
                        AccessControlEnabled = currentLine.Split('"')[1] == "1";
                    }
                    if (currentLine.Contains("var BT_ACC_LIST="))
                    {
                        var completeLine = currentLine;

                        //before we deserialise we should first concatinate muliple lines
                        while (!currentLine.Contains("null];"))
                        {
                            currentLine = reader.ReadLine();

                            //stop Null Pointer
                            if (currentLine == null)
                            {
                                break;
                            }
                            completeLine += currentLine;
                        }
                        var startAt = completeLine.Replace("var BT_ACC_LIST=", "");
                        var endAt = startAt.Replace(";", "").Replace(",null", "");
                        var listOfAccess = JsonConvert.DeserializeObject<List<object>>(endAt.Trim());
                        foreach (var access in listOfAccess)
                        {
                            var test = access.ToString().Split('"');
                            if (test[7] == "allblock")
                            {
                                var tmpDevice = new DeviceDetails();
                                tmpDevice.Vm2Index = int.Parse(test[1]);
                                tmpDevice.DeviceName = test[3];
                                tmpDevice.DeviceIpAddress = test[5];
                                tmpDevice.MacAddress = test[11];
                            }
                        }
                    }
                }
            }
            return new List<DeviceDetails>();
        }

        /// <summary>
        /// Returns the permanently blocked devices, and may switch access control on as a side
        /// effect of MacFilteringList.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            // Reading the restrictions first also refreshes AccessControlCfg, the free slots and
            // Pi, which every POST below depends on.
            var currentRestricions = MacFilteringList();

            // Block Device ... add it to list if not already in list?
            if (block)
            {
                // check if it's already there
                if (currentRestricions.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
                {
                    return;
                }
                // if row already exists update the block row status to no expiry
                if (AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Any(n => n.value == WebUtility.UrlEncode(blockDevice.MacAddress)))
                {
                    var holder = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value == WebUtility.UrlEncode(blockDevice.MacAddress));
                    if (holder == null)
                    {
                        throw new Exception("issue finding device to unblock");
                    }
                    var idValue = holder.First().id.Replace("mac", "");
                    BlockingTogglePerm(blockDevice, block, int.Parse(idValue));
                    return;
                }
                // Exceptions from the blocking path, such as having no free slot, reach the
                // caller.
                BlockDeviceBtAdd(blockDevice);
                return;
            }

            // Unblock Device
            // check if it's even there
            if (!currentRestricions.Any(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()))
            {
                return;
            }

            // get row and set block row status to expired
            try
            {
                var holder = AccessControlCfg.FindAll(m => m.id.StartsWith("mac")).Where(n => n.value == WebUtility.UrlEncode(blockDevice.MacAddress));
                if (holder == null)
                {
                    throw new Exception("issue finding device to unblock");
                }
                var idValue = holder.First().id.Replace("mac", "");
                // Find returns null when the slot has no startTime entry, so reading value throws;
                // that lands in the catch below.
                var startTimeValue = AccessControlCfg.Find(m => m.id == ("startTime" + idValue)).value;
                if (startTimeValue == null)
                {
                    throw new Exception("issue finding device startTimeValue to unblock");
                }
                // A start time holding the default that BlockDeviceBtAdd writes marks a rule this
                // class created, which is deleted outright. Any other rule keeps its schedule and
                // only has its permanent flag cleared.
                if (WebUtility.UrlDecode(startTimeValue).Contains("0200,0,0,0,0,0,0,0"))
                {
                    UnblockDeviceByDelete(blockDevice, int.Parse(idValue));
                }
                else
                {
                    BlockingTogglePerm(blockDevice, block, int.Parse(idValue));
                }
            }
            catch (Exception)
            {
            }
        }

        private void MacFilterBlockDevice(DeviceDetails device)
        {
            BlockDeviceBtAdd(device);
        }

        private void MacFilterUnBlockDevice(DeviceDetails device)
        {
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

        /// <summary>
        /// Fixed instruction text shown to the user; nothing is read from the router.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.";
        }

        public string RouterCredentialsInstructions()
        {
            // Fixed text whose '\n' characters separate the lines shown to the user.
            return "Enter the Router 'Admin' Password then press Return\nThe password is found on the label at the back of the Router just under 'Admin Password for Hub Manager'  and is a eight alphanumeric password.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router password use your new credentials.\nIf you have changed and forgotten the Router password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Sends nothing and always reports that no reboot took place.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// This member and the reservation, firewall and schedule members below send no request;
        /// each returns false or an empty list.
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

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// Always reports block-all as off, whatever the router's blockAll settings hold.
        /// </summary>
        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
        }
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
        }
        public void RestrictionsRemoveAll()
        {
        }
        /// <summary>
        /// Always returns an empty log without contacting the router.
        /// </summary>
        public List<List<string>> GetEventLog()
        {
            return new List<List<string>>();
        }
        /// <summary>
        /// Guest Wi-Fi is always reported as off, and the setter below changes nothing and returns
        /// false.
        /// </summary>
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
        /// Always returns an empty list, so callers get no bitrate samples from this router.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
