/*
 * Controls a router through its web admin pages over plain HTTP. It reads data by fetching an ASP
 * page, finding the one line that holds a known JavaScript array literal, stripping its wrapper
 * and splitting the constructor arguments on commas. It changes settings by posting form fields to
 * the router's CGI endpoints. A single RestClient with one cookie container is built at
 * construction and reused by every request, so the session set up by Login carries into every
 * later read and write. Blocking works through the firewall's MAC blacklist: the sync methods put
 * the firewall into the Custom level with MAC mode on, and BlockDevice adds or deletes blacklist
 * entries. Many interface members return fixed values and never contact the router.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using RestSharp;

using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.Interfaces;
namespace WifiController
{
    /// <summary>
    /// Implements IControllerInterface for one router family and keeps results in the shared
    /// AppData.RouterDetails, which other code reads.
    /// </summary>
    public class Router035 : IControllerInterface
    {
        /// <summary>
        /// Shared application state; Init, InitialLogin and getRouterInfo write into its
        /// RouterDetails.
        /// </summary>
        public AppData AppData { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Created once in Init and used by every request, so a request sent before construction
        /// finishes would find it null.
        /// </summary>
        public RestClient Client { get; set; }
        public Csrf CurrentCsrf { get; set; }

        /// <summary>
        /// Init must run here: every other method relies on Client and on the blocking settings it
        /// records.
        /// </summary>
        public Router035(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // Records in RouterDetails that this router blocks through MAC filtering and can block
            // single devices, so callers take the per-device BlockDevice path.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.WifiMacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            // The base URL is built from IpAddress only once, so a later change to
            // RouterDetails.IpAddress does not move the client, although the Referer headers read
            // the new value.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            // Without a cookie container, RestSharp would not keep the session cookies that the
            // login returns, and later page reads would not be authenticated.
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Tries the default pair admin/admin by writing it into RouterDetails before calling
        /// Login, then records whether the defaults worked. On failure the stored credentials still
        /// hold those defaults, so the caller must store the user's own pair before calling Login
        /// again.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin";
            var setupLoginResult = Login();
            if (setupLoginResult.LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            
            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.RequireUsernamePassword;
        }

        /// <summary>
        /// Turns the true/false result of DoLogin into a LoginResult; any failure, including a
        /// network error or a non-200 reply, is reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (this.DoLogin())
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

        /// <summary>
        /// Two-step login. First a POST to the root page; then a POST of the form to login.cgi.
        /// Both share the client's cookies, and each step fails the login if it does not return
        /// HTTP 200.
        /// </summary>
        private bool DoLogin()
        {
            var request = new RestRequest("/", Method.POST);
            request.AddHeader("Referer", "http://"+ AppData.RouterDetails.IpAddress+"/");
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
            // A non-200 reply from the root page stops the login before any credentials are sent.
            if (responseCode != HttpStatusCode.OK)
            {
                return false;
            }
            // The router expects the password in Base64 of its UTF-8 bytes; for example "admin" is
            // sent as "YWRtaW4=". The username is sent as plain text.
            string encodedPassword = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminPassword));
            var requestLogin = new RestRequest("/index/login.cgi", Method.POST);
            requestLogin.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // These fixed cookies are attached only to this request, in addition to any the
            // container already holds.
            requestLogin.AddParameter("username", "user",ParameterType.Cookie);
            requestLogin.AddParameter("FirstMenu", "Admin_0", ParameterType.Cookie);
            requestLogin.AddParameter("SecondMenu", "Admin_0_0", ParameterType.Cookie);
            requestLogin.AddParameter("ThirdMenu", "Admin_0_0_0", ParameterType.Cookie);
            requestLogin.AddParameter("Language", "en", ParameterType.Cookie);
            requestLogin.AddParameter("Username", AppData.RouterDetails.AdminUsername);
            requestLogin.AddParameter("Password", encodedPassword);
            var responseLogin = Client.Execute(requestLogin);
            var responseLoginCode = responseLogin.StatusCode;
            // Success depends only on the 200 status; the response body is never inspected.
            if (responseLoginCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Posts to the logout endpoint. The status code is read but has no effect, and nothing is
        /// returned or cleared locally.
        /// </summary>
        public void Logout()
        {
            var request = new RestRequest("/index/logout.cgi", Method.POST);
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }
        
        /// <summary>
        /// On launch, only checks that the firewall is set up for MAC blocking.
        /// </summary>
        public void SyncLaunch()
        {
            this.CheckSetFirewallSettingsForMacFilteinrg();
        }
        
        /// <summary>
        /// Runs after setup: it merges the attached devices into the known list, reads the
        /// blacklist (the result is discarded), then makes sure the firewall can enforce MAC
        /// blocks.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            this.ScanForNewDevices();
            this.Restrictions();
            this.CheckSetFirewallSettingsForMacFilteinrg();
        }
        
        /// <summary>
        /// Refreshes the model and firmware fields before the firewall check, so RouterDetails is
        /// up to date even if that check returns early.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
            this.CheckSetFirewallSettingsForMacFilteinrg();
        }
        
        /// <summary>
        /// Always reports Disabled, because blocking on this router uses the firewall blacklist,
        /// not a wireless MAC filter.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }
        
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        /// <summary>
        /// Does nothing, so any mode a caller sets is not applied.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {

        }

        /// <summary>
        /// Does nothing; adding a device to a block list goes through BlockDevice.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {

        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// Replaces spaces with hyphens first, then deletes each listed character in turn. For
        /// example, "Tom's iPad (2)" becomes "Tom's-iPad-(2)" and then "Toms-iPad-2". Characters
        /// that are not in the list, such as hyphens and underscores, are kept. A null name throws
        /// on the first Replace.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var charList = new List<string> { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            return charList.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Reads every device the router lists, inactive ones included, and passes them to
        /// AppData.AllKnownDevicesAddAnyNewDevices. It returns the list that method gives back, not
        /// the raw scan.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = this.connectedEthernetDevices();
            var devices = AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
            return devices;
        }

        /// <summary>
        /// Same scan as ScanForNewDevices, but keeps only entries whose status field is "active",
        /// and does not touch the known-device list.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var devices =  connectedEthernetDevices().Where(m => m.Connected).ToList();
            return devices;
        }
        /// <summary>
        /// Fetches the attached-device page and parses the single LanSrcInfo line. It returns an
        /// empty list on a non-200 reply or when no such line exists, and it returns as soon as the
        /// first matching line is parsed.
        /// </summary>
        private List<DeviceDetails> connectedEthernetDevices()
        {
            var request = new RestRequest("/html/application/attachdevice.asp", Method.GET);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/application/attachdevice.asp");
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;

            if (responseCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            var list = new List<DeviceDetails>();
            using (StringReader reader = new StringReader(response.Content))
            {
                string resultString;
                while ((resultString = reader.ReadLine()) != null)
                {
                    // The wrapper text is removed from both ends, and the rest is split into one
                    // string per stHostFromDb call.
                    if (resultString.Contains("var LanSrcInfo = new Array"))
                    {
                        //stHostFromDb("1","192.168.8.130","inactive","AA:BB:CC:DD:EE:FF","iPhone-1",0);
                        var devices = resultString.Replace("var LanSrcInfo = new Array(new stHostFromDb(", "").Replace("),null);", "").Split(new string[] { "),new stHostFromDb(" }, StringSplitOptions.None);
                        foreach (var device in devices)
                        {
                            // Fields are split on bare commas, so for the sample entry the fields
                            // are: 0 the "1" index, 1 the IP, 2 the status, 3 the MAC, 4 the name,
                            // and a trailing 0 that is ignored.
                            var hostFromDb = device.Split(',');
                            // Entries with fewer than five fields are skipped instead of failing
                            // the scan.
                            if (hostFromDb != null && hostFromDb.Count() >= 5)
                            {
                                // Quotes are removed from each field, so "inactive" compares as
                                // inactive and gives Connected = false for the sample entry.
                                var macAddress = hostFromDb[3].Replace("\"", "");
                                var dev = new DeviceDetails
                                {
                                    Connected = hostFromDb[2].Replace("\"", "") == "active",
                                    VmStorageSegment = hostFromDb[0].Replace("\"", ""),//this is a number used for hmore detteailed querying
                                    DeviceIpAddress = hostFromDb[1].Replace("\"", ""),
                                    MacAddress = macAddress,
                                    DeviceName = hostFromDb[4].Replace("\"", ""),
                                };
                                list.Add(dev);
                            }
                        }
                        return list;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Does nothing; blacklist removal is handled by BlockDevice.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Always empty, for the same reason WifiMacFilteringMode reports Disabled.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }


        /// <summary>
        /// Always Unknown, without contacting the router; RouterOnlineStatus below gives the same
        /// answer.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Unknown;
        }

        public RouterStatus RouterOnlineStatus()
        {
            RouterStatus status = GetOnlineStatus();
            return status;
        }

        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Unknown;
        }

        public void RouterVersionInfo()
        {
            getRouterInfo();
        }

        /// <summary>
        /// Reads the device-info page and copies the model, hardware version and firmware version
        /// from fields 1, 3 and 4 of the stDeviceInfo call, with quotes removed. The status code is
        /// not checked. Every matching line is processed, so the last one wins, and a line with
        /// fewer than five fields leaves the stored values unchanged.
        /// </summary>
        private void getRouterInfo()
        {
            var request = new RestRequest("/html/status/deviceinfo.asp", Method.GET);
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
            using (StringReader reader = new StringReader(response.Content))
            {
                string resultString;
                while ((resultString = reader.ReadLine()) != null)
                {
                    if (resultString.Contains("temp = new Array(new stDeviceInfo("))
                    {
                        var info = resultString.Replace("temp = new Array(new stDeviceInfo(", "").Replace("),null);", "").Split(',');
                        if (info != null && info.Count() >= 5)
                        {
                            AppData.RouterDetails.Model = info[1].Replace("\"", "");
                            AppData.RouterDetails.HwVersion = info[3].Replace("\"", "");
                            AppData.RouterDetails.FwVersion = info[4].Replace("\"", "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the entries from the WLAN info page are returned.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var netwrokList = new List<WirelessNetwork>();
            netwrokList.AddRange(this.GetWirelessBasic());
            return netwrokList;
        }
        /// <summary>
        /// Fetches the WPA passwords first, then the WLAN info page. It returns an empty list if
        /// that page is not HTTP 200, without using the passwords already read.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic()
        {
            var passwordList = this.getSsidPassword(); //24 Ghz only supported - WlanId 01, WlanId - 02

            var request = new RestRequest("/html/status/wlaninfo.asp", Method.GET);
            var response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            var wirelessNetworks = new List<WirelessNetwork>();
            using (StringReader reader = new StringReader(response.Content))
            {
                string resultString;
                while ((resultString = reader.ReadLine()) != null)
                {
                    if (resultString.Contains("Wlan = new Array(new stWlan("))
                    {
                        // Each stWlan call becomes one entry. In each entry, field 1 equal to "1"
                        // means enabled and field 2 is the SSID.
                        var wirelessBasics = resultString.Replace("Wlan = new Array(new stWlan(", "").Replace("),null);", "").Split(new string[] { "),new stWlan(" }, StringSplitOptions.None);
                        if (wirelessBasics != null)
                        {
                            // Network i takes the password at position i, so this relies on both
                            // pages listing the WLANs in the same order.
                            for (int i = 0; i < wirelessBasics.Count(); i++)
                            {
                                var wifiInfo = wirelessBasics[i].Split(',');
                                // The name, the Primary type and SsidBroadcast = true are fixed
                                // values and are not read from the page.
                                var network1 = new WirelessNetwork()
                                {
                                    Name = "Primary 2.4Ghz",
                                    Ssid = wifiInfo[2].Replace("\"", ""),
                                    Enabled = wifiInfo[1].Replace("\"", "") == "1",
                                    WirelessNetworkType = WirelessNetworkType.Primary,
                                    SsidBroadcast = true,
                                    Passphrase = passwordList[i].pasword

                                };
                                wirelessNetworks.Add(network1);
                            } 
                        }
                    }
                }
            }
            return wirelessNetworks;
        }

        private void GetWirelessPasswords()
        {
        }

        /// <summary>
        /// Builds a list of passwords from the wpaPskKey array on the advanced WLAN page. Each
        /// inner pair gives one entry: its id is the 1-based position in the array, and its
        /// password is the pair's second value with quotes removed. A non-200 reply or a missing
        /// line gives an empty list.
        /// </summary>
        private List<HWlanPasswrds> getSsidPassword()
        {
            var request = new RestRequest("/html/ntwkall/wlanadvance.asp", Method.GET);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HWlanPasswrds>();
            }
            var list = new List<HWlanPasswrds>();
            using (StringReader reader = new StringReader(response.Content))
            {

                string resultString;
                while ((resultString = reader.ReadLine()) != null)
                {
                    // var wpaPskKey = [["1","3"],["2","1"]];
                    if (resultString.Contains("var wpaPskKey = [["))
                    {
                        // The outer brackets are stripped and the text is split on "],[" into one
                        // string per inner pair.
                        var wpaPskKeys = resultString.Replace("var wpaPskKey = [[", "").Replace("],null];", "").Split(new string[] { "],[" }, StringSplitOptions.None);
                        if (wpaPskKeys != null)
                        {
                            for (var j = 0; j <= wpaPskKeys.Count() - 1; j++)
                            {
                                var wpaPskKey = wpaPskKeys[j].Split(',');
                                var wlanPwd = new HWlanPasswrds
                                {
                                    id = j + 1,
                                    pasword = wpaPskKey[1].Replace("\"", "")
                                };
                                list.Add(wlanPwd);
                            }   
                        }    
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Collects every firewall level from the FWLevel line and the current level's name from
        /// the CurrLevel line, then picks the first level with that name. If that level is not
        /// "Custom" or its MAC mode is not 1, it calls SetFw. A non-200 reply makes it return
        /// without changes.
        /// </summary>
        private void CheckSetFirewallSettingsForMacFilteinrg()
        {
            var request = new RestRequest("/html/security/firewall.asp", Method.GET);
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
            if (responseCode != HttpStatusCode.OK)
            {
                return;
            }
            var currentFirewallMode = new firewallMode();
            var modeList = new List<firewallMode>();
            var currentLevel = "";
            using (StringReader reader = new StringReader(response.Content))
            {
                string resultString;
                while ((resultString = reader.ReadLine()) != null)
                {
                    //var FWLevel  = new Array(new stFWInfo("1","Custom",3,'1',4,6,3,0,0,1)...,null);
                    if (resultString.Contains("var FWLevel  = new Array(new "))
                    {
                        var info = resultString.Replace("var FWLevel  = new Array(new stFWInfo(", "").Replace("),null);", "").Split(new string[] { "),new stFWInfo(" }, StringSplitOptions.None);
                        if (info == null) continue;
                        foreach (var liStr in info)
                        {
                            var dataArray = liStr.Split(',');
                            // A single entry with fewer than nine fields ends the whole method, so
                            // no change is made even if other entries are valid.
                            if (dataArray.Count() < 9)
                            {
                                return;
                            }

                            // Only double quotes are removed before int.Parse. A field that is
                            // still not an integer throws FormatException, and nothing here
                            // catches it.
                            var level = new firewallMode
                            {
                                CurrentLevel = dataArray[1].Replace("\"", ""),
                                Item1 = int.Parse(dataArray[2].Replace("\"", "")),
                                MACMode = int.Parse(dataArray[3].Replace("\"", "")),//0 disabled, 1 =enabled
                                IPMode = int.Parse(dataArray[4].Replace("\"", "")),//0 disabled, 1 =enabled
                                URLMode = int.Parse(dataArray[5].Replace("\"", "")),//0 disabled, 1 =enabled
                                Item5 = int.Parse(dataArray[6].Replace("\"", "")),//0 disabled, 1 =enabled
                                Item6 = int.Parse(dataArray[7].Replace("\"", "")),
                                Item7 = int.Parse(dataArray[8].Replace("\"", ""))
                            };
                            modeList.Add(level);
                        }
                    }

                    //var CurrLevel = new Array(new stCuLevel("Custom"),null);
                    if (resultString.Contains("var CurrLevel = new Array("))
                    {

                        // Only the first argument of stCuLevel is used as the level name.
                        var currLevelArray = resultString.Replace("var CurrLevel = new Array(new stCuLevel(", "").Replace("),null);", "").Split(',');
                        if (currLevelArray != null && currLevelArray.Count() >= 1)
                        {
                            currentLevel = currLevelArray[0].Replace("\"", "");
                        }
                    }
                }
            }
            // Chooses the first collected level whose name equals the current level; if several
            // share the name, the later ones are ignored.
            currentFirewallMode = modeList.FindAll(m => m.CurrentLevel == currentLevel).FirstOrDefault();

             // For example, if the current level is "Custom" with MACMode 1, nothing is posted;
             // any other level name, or MACMode 0, leads to SetFw.
             if (currentFirewallMode.CurrentLevel != "Custom" || currentFirewallMode.MACMode != 1)
                this.SetFw(currentFirewallMode);
        }

        /// <summary>
        /// Switches the firewall to the Custom level with MAC filtering on. It keeps the IP and URL
        /// modes of the level passed in and sets the APP, DoS, ACL and SPI modes to 1. The x and y
        /// in the query string name the two config objects that the x.* and y.* form fields are
        /// written to. The response is not checked.
        /// </summary>
        private void SetFw(firewallMode currentFirewallMode)
        {
            var request = new RestRequest("/html/security/setcfg.cgi?x=InternetGatewayDevice.X_FireWall&y=InternetGatewayDevice.X_FireWall.FilterMode.5&RequestFile=/html/security/firewall.asp", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("x.CurrentLevel", "Custom");
            request.AddParameter("y.MACMode", 1);
            request.AddParameter("y.IPMode", currentFirewallMode.IPMode);
            request.AddParameter("y.URLMode", currentFirewallMode.URLMode);
            request.AddParameter("y.APPMode", 1);
            request.AddParameter("y.DoSMode", 1);
            request.AddParameter("y.ACLMode", 1);
            request.AddParameter("y.SPIMode", 1);
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
        }

        /// <summary>
        /// Reads the MAC blacklist from the BlackListInfo line. Every entry is marked blocked with
        /// RestrictMode.Block. It returns an empty list on a non-200 reply or when the line is
        /// missing.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            var request = new RestRequest("/html/security/macfilter.asp", Method.GET);
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
            if (responseCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }
            var deviceDetailsList = new List<DeviceDetails>();
            using (StringReader reader = new StringReader(response.Content))
            {
                string resultString;
                while ((resultString = reader.ReadLine()) != null)
                {
                    // var BlackListInfo = new Array(new MACInfo("block_time_id0.MAC4","AA:BB:CC:DD:EE:01"),new MACInfo("block_time_id0.MAC3","AA:BB:CC:DD:EE:02"),null);
                    if (resultString.Contains("var BlackListInfo = new Array("))
                    {
                        // Using the sample line, the first entry gives the MAC "AA:BB:CC:DD:EE:01"
                        // and the key "block_time_id0.MAC4".
                        var blackListInfos = resultString.Replace("var BlackListInfo = new Array(new MACInfo(", "").Replace("),null);", "").Split(new string[] { "),new MACInfo(" }, StringSplitOptions.None);
                        foreach (var listInfo in blackListInfos)
                        {
                            var listInfos = listInfo.Split(',');
                            if (listInfos != null && listInfos.Count() >= 2)
                            {
                                // Vm2Index comes from the trailing digits of the key, so
                                // "block_time_id0.MAC4" gives 4. A key with no trailing digits
                                // gives an empty match, and int.Parse throws.
                                var deviceDetails = new DeviceDetails
                                {
                                    MacAddress = listInfos[1].Replace("\"", ""),
                                    Vm2Index = int.Parse(Regex.Match(listInfos[0].Replace("\"", ""), @"\d+$").Value),
                                    VmStorageSegment = listInfos[0].Replace("\"", ""),
                                    Blocked = true,
                                    RestrictMode = RestrictMode.Block
                                };
                                deviceDetailsList.Add(deviceDetails);
                            }
                        }
                        return deviceDetailsList;
                    }
                }
            }
            return deviceDetailsList;
        }

        /// <summary>
        /// Adds one MAC to the blacklist by posting it as SourceMACAddress; the reply status is not
        /// checked.
        /// </summary>
        private void MacFilterAddDevice(DeviceDetails addDevice, List<DeviceDetails> currentBlockedDevices)
        {
            var request = new RestRequest("/html/security/addcfg.cgi?x=InternetGatewayDevice.X_FireWall.MacBlackFilter&RequestFile=/html/security/macfilter.asp", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("x.SourceMACAddress", addDevice.MacAddress);
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;
        }
        /// <summary>
        /// The router deletes the entry whose key is posted as a field name with an empty value, so
        /// removeDevice.VmStorageSegment must already hold a key such as "block_time_id0.MAC4"
        /// taken from the blacklist.
        /// </summary>
        private void MacFilterRemoveDevice(DeviceDetails removeDevice, List<DeviceDetails> currentBlockedDevices)
        {
            var request = new RestRequest("/html/security/del.cgi?RequestFile=/html/security/macfilter.asp", Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter(removeDevice.VmStorageSegment, "");
            var response = Client.Execute(request);
            var responseCode = response.StatusCode;

        }

        /// <summary>
        /// Reports the device restrictions as exactly the entries in the firewall MAC blacklist.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            return this.MacFilteringList();
        }

        /// <summary>
        /// Does nothing; only single-device blocking is handled, through BlockDevice.
        /// </summary>
        public void BlockAll(bool block)
        {

        }

        /// <summary>
        /// Reads the current blacklist on every call, so the router, not local state, decides what
        /// is already blocked. The presence check uses List.Contains, so it depends on how
        /// DeviceDetails defines equality.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var currentBlockedDevices = this.MacFilteringList();
            if (block)
            {
                if (currentBlockedDevices.Contains(blockDevice))
                {
                    return;
                }
                else
                {
                    MacFilterAddDevice(blockDevice, currentBlockedDevices);
                }
            }
            else
            {
                if (!currentBlockedDevices.Contains(blockDevice))
                {
                    return;
                }
                else
                {
                    // When unblocking, the index and key are copied from the blacklist entry whose
                    // MAC matches ignoring case, because the delete request is addressed by that
                    // key. Any exception from the lookup or the request is swallowed, and the
                    // device may stay blocked without any error.
                    try
                    {
                        blockDevice.Vm2Index = currentBlockedDevices.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).Vm2Index;
                        blockDevice.VmStorageSegment = currentBlockedDevices.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).VmStorageSegment;
                        this.MacFilterRemoveDevice(blockDevice, currentBlockedDevices);
                    }
                    catch (Exception)
                    {                        
                        
                    }
                }
            }
        }

        /// <summary>
        /// Group blocking, factory reset and disabling the app have no effect on this router.
        /// </summary>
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
        /// Static help text for the user; no request is made.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: " +
                "If you change the password and have forgotten it, " +
                "you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router." +
                "Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Username and Password then press Return\n" +
                "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'.\n" +
                "NOTE: This is NOT the WiFi Password!\n" +
                "If you have changed the Router username password use your new password.\n" +
                "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        /// <summary>
        /// Rebooting is not offered here; false is returned without contacting the router.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// Address reservation, DHCP control and firewall range rules all return an empty list or
        /// false, and send no request.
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
        /// Every schedule operation returns false or an empty list, so schedules are never created,
        /// read or applied on this router.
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
        /// Both Restrict overloads and RestrictionsRemoveAll do nothing; restrictions change only
        /// through BlockDevice.
        /// </summary>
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
        /// <summary>
        /// The event log, guest Wi-Fi, service blacklists, prioritization and bitrate members all
        /// return fixed empty or false values and make no requests.
        /// </summary>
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
