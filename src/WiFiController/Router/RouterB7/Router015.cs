/*
 * Drives a router's web admin pages over HTTP to log in, list connected devices, keep DHCP address
 * reservations, and block or unblock devices through numbered firewall access rules. All requests
 * share one RestClient with a cookie container and send urnSession as the urn cookie, so Login
 * must succeed before other calls; the token is read from /js/global.js and then replaced from the
 * login reply. Reads fetch script pages and scrape addCfg lines, taking the first double-quoted
 * text as the entry name, the second comma field as the key and the first single-quoted text as
 * the value. Writes POST SETn=key=value pairs to /apply.cgi together with a pi token scraped from
 * the matching HTML form page. Blocking state lives in AccessControlCfg and Pi, which
 * getBlockedDevices or FirewallAddInfo refill before the add and remove paths use them. Interface
 * members this router lacks return fixed values, do nothing, or throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterB7
{
    /// <summary>
    /// One instance holds one admin session: the constructor builds the HTTP client, and later
    /// requests depend on fields (urnSession, Pi, AccessControlCfg, the free-slot values) that
    /// earlier calls fill in, so the order of calls matters.
    /// </summary>
    public class Router015 : IControllerInterface
    {
        #region Variables        

        /// <summary>
        /// Session token sent as the urn cookie on every request. The starting value is only used
        /// until GetUrnInitialValue replaces it during login, after which the login reply replaces
        /// it again.
        /// </summary>
        private string urnSession { get; set; } = "6917";
        public AppData AppData { get; set; }
        public string Token { get; set; }
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        private int RuleCount { get; set; }

        /// <summary>
        /// Set by getBlockedDevices from the acc_enable entry; true only when that entry's quoted
        /// value is exactly "1".
        /// </summary>
        private bool AccessControlEnabled { get; set; }
        private List<int> AccessControlSlots { get; set; }
        /// <summary>
        /// Rule slot number the router reports as free, read from availEntryIdx by FirewallAddInfo.
        /// Reset to 0 before each read, and addMacFiltering refuses anything outside 1 to 10.
        /// </summary>
        private int FirewallFreeSlot { get; set; }
        /// <summary>
        /// pi token from /firewall_a.htm, stored by getBlockedDevices and sent by
        /// EnableBlockingFilter and removeMacFiltereering; an empty string when that page could not
        /// be read.
        /// </summary>
        private string Pi { get; set; }
        /// <summary>
        /// Scraped firewall rule entries, rebuilt from scratch by getBlockedDevices and
        /// FirewallAddInfo. Each item keeps the entry name in id (e.g. desc3), the key to post back
        /// in item, and the still URL-encoded value in value; the add and remove paths look keys up
        /// here, so it must be refilled before they run.
        /// </summary>
        private List<Ee_CfgItems> AccessControlCfg { get; set; }
        /// <summary>
        /// Key of the first empty DHCP reservation entry, found by DhcpAddressReservations. It is
        /// cleared at the start of each successful scan, so a full table leaves it empty and
        /// DhcpAddAddressReservation gives up.
        /// </summary>
        string addressReservationFreeSlotId { get; set; } = "";
        #endregion

        #region Router Specific Code        

        /// <summary>
        /// Stores the shared AppData and prepares the client; no request is sent until Login.
        /// </summary>
        public Router015(AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Writes this router's capabilities into the shared RouterDetails and creates the client.
        /// The CookieContainer keeps cookies the router sets between calls, and
        /// RouterDetails.IpAddress must already be set because it is fixed into the client's base
        /// URL here.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.FirewallRules;
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.CookieContainer = new CookieContainer();
            Client.UserAgent = Common.ClientHeader;
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; the real login happens in Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Maps loginRouter's boolean onto LoginResult, so every failure, including a missing
        /// token, is reported as LoginFailMismatch. Exceptions thrown by GetUrnInitialValue are not
        /// caught and pass through to the caller.
        /// </summary>
        public LoginResult Login()
        {
            if (loginRouter())
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.Success };
            }
            else
            {
                return new LoginResult() { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
            }
        }

        /// <summary>
        /// Login sequence: fetch /index.htm, read the initial token from /js/global.js, then post
        /// the admin user and hashed password to /login.cgi with that token as the urn cookie.
        /// Success needs an OK reply without the text passwordError and a new token in the reply,
        /// which replaces urnSession for all later requests.
        /// </summary>
        private bool loginRouter()
        {
            RestRequest request = new RestRequest("/index.htm", Method.GET, DataFormat.Xml);
            // The reply is not inspected; any cookies it sets stay in the client's container for
            // the following requests.
            IRestResponse response = Client.Execute(request);
            HttpStatusCode statusCode = response.StatusCode;
            // Throws if /js/global.js fails or has no token; this call is outside the try below,
            // so that exception escapes Login.
            GetUrnInitialValue();
            // The router receives the result of MD5Std.GetMd5Hash, so AdminPassword must hold the
            // plain password, not a hash.
            string passwordEncrypted = MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword);
            RestRequest request2 = new RestRequest("/login.cgi", Method.POST, DataFormat.Xml);
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The same four cookies go with every request in this class: login and status pages
            // use 0, 0 and status%2Ehtm, the advanced pages use 2, 1 and system%5Fadv%2Ehtm.
            request2.AddParameter("menu_sel", 0, ParameterType.Cookie);
            request2.AddParameter("menu_adv", 0, ParameterType.Cookie);
            request2.AddParameter("defpg", "status%2Ehtm", ParameterType.Cookie);
            request2.AddParameter("urn", urnSession, ParameterType.Cookie);
            var loginPost = new EeLoginPost();
            loginPost.GO = "status.htm";
            loginPost.usr = AppData.RouterDetails.AdminUsername;    
            loginPost.pws = passwordEncrypted;
            // On a POST these unnamed-type parameters are sent as the form body GO, usr and pws.
            request2.AddParameter("GO", "status.htm");
            request2.AddParameter("usr", AppData.RouterDetails.AdminUsername);
            request2.AddParameter("pws", passwordEncrypted);            
            IRestResponse response2 = Client.Execute(request2);
            if (response2.StatusCode != HttpStatusCode.OK) return false;
            // A wrong password can come back as an OK page containing passwordError, so the status
            // code alone does not decide success.
            if (response2.Content.Contains("passwordError")) return false;
            try
            {
                // The reply must carry a fresh new_urn line; an empty result is thrown and turned
                // into false by the catch, and urnSession is then left empty.
                urnSession = FindUrn(response2.Content);
                if (string.IsNullOrEmpty(urnSession)) throw new Exception("Unable to get Intial URN 3");
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Posts to /logout.cgi with the current token; the status is read but not acted on, and
        /// urnSession keeps its value.
        /// </summary>
        public void Logout()
        {
            RestRequest request = new RestRequest("/logout.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("menu_sel", 0, ParameterType.Cookie);
            request.AddParameter("menu_adv", 0, ParameterType.Cookie);
            request.AddParameter("defpg", "status%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            HttpStatusCode statusCode = response.StatusCode;
        }

        /// <summary>
        /// Reads the token the login post needs. It throws instead of returning false, so a non-OK
        /// reply or a missing token reaches callers as an exception.
        /// </summary>
        private void GetUrnInitialValue()
        {
            RestRequest requestPage = new RestRequest("/js/global.js", Method.GET, DataFormat.Xml);
            IRestResponse responsePage = Client.Execute(requestPage);
            if (responsePage.StatusCode != HttpStatusCode.OK) throw new Exception("Unable to get Intial URN 1");
            urnSession = FindUrn(responsePage.Content);
            if (string.IsNullOrEmpty(urnSession)) throw new Exception("Unable to get Intial URN 2");
        }

        /// <summary>
        /// Returns the text between the first pair of single quotes on the first line containing
        /// var new_urn =. For var new_urn = 'ab12'; the split gives ["var new_urn = ", "ab12", ";"]
        /// and returns ab12. No such line returns empty; a matching line without a quote throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string FindUrn(string content)
        {
            using (StringReader stringReader = new StringReader(content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("var new_urn ="))
                    {
                        return line.Split('\'')[1];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Applies DeviceNameFormat; see that method for which characters are removed.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Startup sync: reserve addresses for all known devices, then make sure the main firewall
        /// is on. EnsureFirewallEnabled throws if its page cannot be read or enabling fails.
        /// </summary>
        public void SyncLaunch()
        {
            EnsureAllDevicesInDhcpReservation();
            EnsureFirewallEnabled();
        }

        /// <summary>
        /// Order matters: the scan adds new devices to AppData first, Restrictions then marks
        /// blocked devices among them, and reservations run again before the firewall check.
        /// ScanForNewDevices already reserves, so the second pass finds existing entries and posts
        /// nothing for them.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
            EnsureAllDevicesInDhcpReservation();
            EnsureFirewallEnabled();
        }

        /// <summary>
        /// Only refreshes the firmware and hardware version strings in RouterDetails.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        /// <summary>
        /// Merges the live device list into AppData through AllKnownDevicesAddAnyNewDevices and
        /// returns that call's result, then reserves addresses for every known device, not only the
        /// new ones.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var devices = ConnectedDevices();
            var ret = AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
            EnsureAllDevicesInDhcpReservation();
            return ret;
        }

        /// <summary>
        /// Devices with a blank IP are skipped. Each DhcpAddAddressReservation call re-reads the pi
        /// token and the whole reservation table, so this costs at least two requests per device,
        /// and its false results are ignored.
        /// </summary>
        private void EnsureAllDevicesInDhcpReservation()
        {
            foreach (var device in AppData.AllKnownDevices)
            {
                if (!string.IsNullOrWhiteSpace(device.DeviceIpAddress))
                    DhcpAddAddressReservation(device);
            }
        }

        /// <summary>
        /// Reads /cgi/cgi_lan_rev.js and returns one DeviceDetails per filled reservation, setting
        /// addressReservationFreeSlotId to the key of the first empty entry as a side effect. A
        /// non-OK reply or login form returns an empty list before the free slot is cleared, so it
        /// keeps its previous value.
        /// </summary>
        private List<DeviceDetails> DhcpAddressReservations()
        {
            var ret = new List<DeviceDetails>();
            RestRequest request = new RestRequest("/cgi/cgi_lan_rev.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return ret;
            // A password field in the reply means the router served a login form instead of data.
            if (response.Content.Contains("<input type=\"password\"")) return ret;
            bool addressReservationFreeSlotFound = false;
            addressReservationFreeSlotId = "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // For a line like addCfg("lan_dhcp_reserved_client_2",K2,'...') the quoted
                    // part is URL-decoded; an empty result marks a free entry whose key, K2, is
                    // the raw line's second comma field, trimmed. Only the first free entry is
                    // kept.
                    if (line.Contains("addCfg(\"lan_dhcp_reserved_client_"))
                    {
                        var cfgContent = WebUtility.UrlDecode(line.Split('\'')[1]);
                        if (string.IsNullOrWhiteSpace(cfgContent))
                        {
                            if (!addressReservationFreeSlotFound)
                            {
                                addressReservationFreeSlotFound = true;
                                addressReservationFreeSlotId = line.Split(',')[1].Trim();
                            }
                        }
                        else
                        {
                            var cfgParts = cfgContent.Split(',');
                            var dhcpAddReservationItem = new DeviceDetails() { MacAddress = cfgParts[1], DeviceIpAddress = cfgParts[0], DeviceName = cfgParts[2] };
                            ret.Add(dhcpAddReservationItem);
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the add-rule script, records the next free rule slot in FirewallFreeSlot and
        /// rebuilds AccessControlCfg from the rule entries for addMacFiltering to take keys from.
        /// On a non-OK reply or login form it returns early and both fields keep their previous
        /// values.
        /// </summary>
        private void FirewallAddInfo()
        {
            RestRequest request = new RestRequest("/cgi/cgi_firewall_a_add.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return;
            if (response.Content.Contains("<input type=\"password\"")) return;
            // Reset here so a reply without availEntryIdx leaves slot 0, which addMacFiltering
            // rejects.
            AccessControlCfg = new List<Ee_CfgItems>();
            FirewallFreeSlot = 0;
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {

                    if (line.Contains("addCfg(\"availEntryIdx\""))
                    {
                        var decodedValue = WebUtility.UrlDecode(line.Split('\'')[1]);
                        // int.Parse throws FormatException if the decoded value is not a whole
                        // number.
                        FirewallFreeSlot = int.Parse(decodedValue);
                    }

                    // Each matching entry gives id from the first double-quoted text, item from
                    // the second comma field and value from the first single-quoted text:
                    // addCfg("desc3",K7,'aa%3Abb') yields id desc3, item K7 and value aa%3Abb. The
                    // value is stored still URL-encoded.
                    if (line.Contains("addCfg(\"desc"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"ip4"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"ip5"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"portRange"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"schedule"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }

                }
            }


        }

        /// <summary>
        /// Returns the pi token from /firewall_main.htm, taken from the pi meta line: splitting
        /// &lt;meta name="pi" content="x9"&gt; on double quotes puts x9 at index 3. Empty on a
        /// non-OK reply, a login form or no such line.
        /// </summary>
        private string GetFirewallMainPi()
        {
            RestRequest request = new RestRequest("/firewall_main.htm", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return "";
            if (response.Content.Contains("<input type=\"password\"")) return "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("meta name=\"pi\""))
                    {
                        return line.Split('"')[3];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Turns the main firewall on by posting one setting with the pi token read from
        /// /firewall_main.htm. Returns false on a non-OK reply, on passwordError, or when the reply
        /// contains G_err=0; true otherwise.
        /// </summary>
        private bool EnableFirewallMain(string index, string pi)
        {
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/firewall_a.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "firewall_main.htm");
            // With key K12 this sends SET0 as K12=1.
            request.AddParameter("SET0", index + "=" + (1).ToString());
            request.AddParameter("pi", pi);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            if (response.Content.Contains("passwordError")) return false;
            if (response.Content.Contains("G_err=0")) return false;
            return true;
        }

        /// <summary>
        /// Reads /cgi/cgi_firewall_main.js and, when the firewall_enable value is not "1", enables
        /// it through EnableFirewallMain. The pi token is fetched first because that post needs it.
        /// Throws on a non-OK reply, a login form or a failed enable; otherwise returns true.
        /// </summary>
        private bool EnsureFirewallEnabled()
        {
            string pi = GetFirewallMainPi();
            RestRequest request = new RestRequest("/cgi/cgi_firewall_main.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) throw new Exception("GetFirewallSettings failed with error code" + response.StatusCode);
            if (response.Content.Contains("<input type=\"password\"")) throw new Exception("GetFirewallSettings login required");
            bool firewallMainEnabled = false;
            string settingKey = "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // Stops at the first firewall_enable entry; its raw second comma field,
                    // untrimmed, becomes the key to post. Without such an entry the flag stays
                    // false and the key stays empty.
                    if (line.Contains("addCfg(\"firewall_enable\""))
                    {
                        firewallMainEnabled = line.Split('\'')[1] == "1";
                        settingKey = line.Split(',')[1];
                        break;
                    }
                }
            }
            if (!firewallMainEnabled)
            {
                if (!EnableFirewallMain(settingKey, pi)) throw new Exception("Unable to enable firewall");
            }
            return true;
        }

        /// <summary>
        /// Makes sure the firewall is on, stores the /firewall_a.htm pi in Pi, and rebuilds
        /// AccessControlCfg from /cgi/cgi_firewall_a.js with acc_enable first, then the rule
        /// entries. Every known device whose IP matches a non-empty ip4 entry is marked Blocked in
        /// AppData; only those whose schedule entry is "0" are returned. Access control is switched
        /// on afterwards if it was off, and that result is ignored. Throws on a non-OK reply or a
        /// login form.
        /// </summary>
        private List<DeviceDetails> getBlockedDevices()
        {
            EnsureFirewallEnabled();
            Pi = GetFirewallPi();
            RestRequest request = new RestRequest("/cgi/cgi_firewall_a.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) throw new Exception("GetFirewallSettings failed with error code" + response.StatusCode);
            if (response.Content.Contains("<input type=\"password\"")) throw new Exception("GetFirewallSettings login required");
            AccessControlCfg = new List<Ee_CfgItems>();
            var accessControlKey = "";
            var accessControlValue = "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // accessControlKey receives the quoted value and accessControlValue the second
                    // comma field; the latter is the key EnableBlockingFilter later posts, and the
                    // stored item uses the same field.
                    if (line.Contains("addCfg(\"acc_enable\""))
                    {
                        AccessControlEnabled = line.Split('\'')[1] == "1";
                        accessControlKey = line.Split('\'')[1];
                        accessControlValue = line.Split(',')[1];
                        AccessControlCfg.Add(new Ee_CfgItems { id = "acc_enable", item = line.Split(',')[1], value = accessControlKey });
                    }
                    if (line.Contains("var MAX_RULE_NUM"))
                    {
                        try
                        {
                            int.Parse(line.Split('=')[1].Replace(";", "").Trim());
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }

                }
            }
            // A second pass over the same text, so the acc_enable item is already first in
            // AccessControlCfg before any rule entries; entries are parsed as in FirewallAddInfo.
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("addCfg(\"desc"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"mac"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"ip4"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"ip5"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"service"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"protocol"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"portRange"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                    if (line.Contains("addCfg(\"schedule"))
                    {
                        AccessControlCfg.Add(new Ee_CfgItems { id = line.Split('"')[1], item = line.Split(',')[1], value = line.Split('\'')[1] });
                    }
                }
            }

            List<DeviceDetails> deviceDetailsList = new List<DeviceDetails>();
            // Rules whose ip4 value is empty are skipped, and only schedule entries valued exactly
            // "0" are kept for the link test below.
            IEnumerable<Ee_CfgItems> secRuleIP4Items = AccessControlCfg.FindAll(m => m.id.StartsWith("ip4")).Where(n => n.value != "");
            IEnumerable<Ee_CfgItems> scheduleItems = AccessControlCfg.FindAll(m => m.id.StartsWith("schedule")).Where(n => n.value == "0");
            foreach (var ip4Rule in secRuleIP4Items)
            {
                string addressDecoded = WebUtility.UrlDecode(ip4Rule.value).Replace("%2E", ".");
                var metchingDevice = AppData.AllKnownDevices.Find(m => m.DeviceIpAddress == addressDecoded);
                if (metchingDevice != null)
                {
                    // Marked before the schedule check, so a device with any matching ip4 rule is
                    // flagged Blocked in AppData even when it is left out of the returned list.
                    metchingDevice.Blocked = true;
                    metchingDevice.RestrictMode = RestrictMode.Block;
                    // The rule number is the id suffix: ip43 gives 3, so the linked entry is
                    // schedule3, and ip410 gives 10 and schedule10.
                    var idValue = ip4Rule.id.Replace("ip4", "");
                    var linkedSchedule = scheduleItems.Any(m => m.id == "schedule" + idValue);
                    if (linkedSchedule)
                    {
                        deviceDetailsList.Add(metchingDevice);
                    }
                }
            }

            // Runs after parsing so accessControlValue holds the acc_enable key, and after Pi was
            // set at the start of this method.
            if (!AccessControlEnabled)
            {
                EnableBlockingFilter(accessControlValue);
            }

            return deviceDetailsList;
        }


        /// <summary>
        /// Switches access control on by posting SET0 as key=1 with the Pi field, so Pi must
        /// already hold the /firewall_a.htm token. Failure tests are the same as
        /// EnableFirewallMain's.
        /// </summary>
        private bool EnableBlockingFilter(string setKey)
        {
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/firewall_a.htm");
            request.AddHeader("Accept-Encoding", "gzip, deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "firewall_a.htm");
            request.AddParameter("SET0", setKey + "=" + (1).ToString());
            request.AddParameter("pi", Pi);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            if (response.Content.Contains("passwordError")) return false;
            if (response.Content.Contains("G_err=0")) return false;
            return true;

        }

        /// <summary>
        /// Same scraping as GetFirewallMainPi, for /firewall_a.htm.
        /// </summary>
        private string GetFirewallPi()
        {
            RestRequest request = new RestRequest("/firewall_a.htm", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return "";
            if (response.Content.Contains("<input type=\"password\"")) return "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("meta name=\"pi\""))
                    {
                        return line.Split('"')[3];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same scraping for any page path; callers pass the form page whose post follows, because
        /// each post sends that page's pi.
        /// </summary>
        private string GetPiFromPage(string route)
        {
            RestRequest request = new RestRequest(route, Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return "";
            if (response.Content.Contains("<input type=\"password\"")) return "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("meta name=\"pi\""))
                    {
                        return line.Split('"')[3];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Adds one reservation unless the MAC is already reserved. It needs a pi from the
        /// reservation form, then re-reads the table, which both finds existing MACs, compared
        /// case-insensitively, and sets addressReservationFreeSlotId. Returns true if already
        /// present or if the router answers with top.G_err=1; false with no pi, no free entry or
        /// any other reply.
        /// </summary>
        private bool DhcpAddAddressReservation(DeviceDetails addReservation)
        {
            var pi = GetPiFromPage("/lan_addRev.htm?vlan=1");
            if (string.IsNullOrWhiteSpace(pi)) return false;
            var deviceDetails = DhcpAddressReservations();
            // A null MacAddress on either side throws NullReferenceException here.
            bool containsItem = deviceDetails.Any(m => m.MacAddress.ToUpper() == addReservation.MacAddress.ToUpper());
            if (containsItem)
                return true;
            if (string.IsNullOrEmpty(addressReservationFreeSlotId)) return false;
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/lan_addRev.htm?vlan=1");
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            var setValue = addressReservationFreeSlotId + "=" + addReservation.DeviceIpAddress.Replace(".", "%2E")
                + "%2C" + addReservation.MacAddress.Replace(":", "%3A") + "%2C" + addReservation.MacAddress.Replace(":", "%3A");
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "lan.htm");
            request.AddParameter("SET0", setValue);
            request.AddParameter("pi", pi);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            if (response.Content.Contains("passwordError")) return false;
            // Unlike the firewall-enable posts, success here requires top.G_err=1 in the reply.
            if (!response.Content.Contains("top.G_err=1")) return false;
            return true;
        }

        /// <summary>
        /// Returns the devices the router lists as connected; an empty list on a non-OK reply or
        /// login form.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var connectedDevices = getConnectedDevices();
            return connectedDevices;
        }

        /// <summary>
        /// Finds the line that opens the deviceDB array in /cgi/cgi_status.js, appends up to 100
        /// following lines until one containing ];, strips the var deviceDB = prefix and every
        /// semicolon, and parses the rest as a JSON array of EeDevice. mac, ip and hostname are
        /// URL-decoded; a port containing eth marks the device wired, anything else wireless.
        /// </summary>
        private List<DeviceDetails> getConnectedDevices()
        {
            List<DeviceDetails> deviceDetailsList = new List<DeviceDetails>();
            RestRequest request = new RestRequest("/cgi/cgi_status.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 0, ParameterType.Cookie);
            request.AddParameter("menu_adv", 0, ParameterType.Cookie);
            request.AddParameter("defpg", "status%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return deviceDetailsList;
            if (response.Content.Contains("<input type=\"password\"")) return deviceDetailsList;

            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("var deviceDB = "))
                    {
                        string value = line;
                        // An array spanning more than 100 further lines is cut off before its
                        // closing line, and the JSON parse then fails.
                        for (int i = 0; i < 100; i++)
                        {
                            line = stringReader.ReadLine();
                            if (line == null) break;
                            if (line.Contains("];"))
                            {
                                value += line;
                                break;
                            }
                            value += line;
                        }
                        // Removing every semicolon also strips semicolons inside values such as
                        // host names.
                        List<EeDevice> deviceList = JsonConvert.DeserializeObject<List<EeDevice>>(value.Replace("var deviceDB = ", "").Replace(";", ""));
                        foreach (var deviceItem in deviceList)
                        {
                            // Null array elements are skipped; a non-null entry with a null port
                            // throws at port.Contains.
                            if (deviceItem != null)
                            {
                                var deviceDetails = new DeviceDetails()
                                {
                                    MacAddress = WebUtility.UrlDecode(deviceItem.mac),
                                    DeviceIpAddress = WebUtility.UrlDecode(deviceItem.ip),
                                    DeviceName = WebUtility.UrlDecode(deviceItem.hostname),
                                    WireType = deviceItem.port.Contains("eth") ? WireType.Wired : WireType.Wireless
                                };
                                deviceDetailsList.Add(deviceDetails);
                            }
                        }
                        // Only the first deviceDB block in the page is used.
                        return deviceDetailsList;

                    }
                }
            }
            return deviceDetailsList;
        }

        /// <summary>
        /// Deny is the only mode reported; the setter below does nothing.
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
        /// Blocking adds a firewall access rule through addMacFiltering, not a Wi-Fi MAC filter
        /// entry.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            addMacFiltering(addDevice);
        }

        /// <summary>
        /// The list overload does nothing.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        /// <summary>
        /// Shifts rules using AccessControlCfg and Pi as last filled; getBlockedDevices must run
        /// first, as BlockDevice does.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            removeMacFiltereering(removeDevice);
        }

        #region WifiMacFilterItem
        /// <summary>
        /// Writes the device into the router's next free rule slot: desc gets the MAC, ip4 and ip5
        /// both the device IP, service a fixed number and schedule 0, which is the value
        /// getBlockedDevices needs to report the device as blocked. Keys come from
        /// AccessControlCfg, so FirewallAddInfo runs after the pi is read and before the post.
        /// </summary>
        private void addMacFiltering(DeviceDetails addDevice)
        {
            string pi = GetPiFromPage("/firewall_a_add.htm?entry=");
            if (string.IsNullOrWhiteSpace(pi)) throw new Exception("No Pi!");
            FirewallAddInfo();
            // Slots outside 1 to 10 are rejected, including 0 when availEntryIdx was missing.
            if (FirewallFreeSlot < 1 || FirewallFreeSlot > 10) throw new Exception("Unable to block device");
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/firewall_a_add.htm?entry=");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "firewall_a.htm");
            // Each SETn is key=value; First throws InvalidOperationException when the slot lacks
            // an entry, e.g. slot 4 needs desc4, ip44, ip54, service4 and schedule4 in
            // AccessControlCfg.
            request.AddParameter("SET0", AccessControlCfg.First(m => m.id == "desc" + FirewallFreeSlot).item + "=" + addDevice.MacAddress.Replace(":", "%3A"));
            request.AddParameter("SET1", AccessControlCfg.First(m => m.id == "ip4" + FirewallFreeSlot).item + "=" + addDevice.DeviceIpAddress.Replace(".", "%2E"));
            request.AddParameter("SET2", AccessControlCfg.First(m => m.id == "ip5" + FirewallFreeSlot).item + "=" + addDevice.DeviceIpAddress.Replace(".", "%2E"));
            request.AddParameter("SET3", AccessControlCfg.First(m => m.id == "service" + FirewallFreeSlot).item + "=" + (49152).ToString());
            request.AddParameter("SET4", AccessControlCfg.First(m => m.id == "schedule" + FirewallFreeSlot).item + "=" + (0).ToString());
            request.AddParameter("pi", pi);
            IRestResponse response = Client.Execute(request);
            // A non-OK reply or passwordError returns quietly; any other reply without top.G_err=1
            // throws.
            if (response.StatusCode != HttpStatusCode.OK) return;
            if (response.Content.Contains("passwordError")) return;
            if (!response.Content.Contains("top.G_err=1")) throw new Exception("Unable to block device");
        }

        /// <summary>
        /// Finds the rule whose desc value is the device MAC in encoded form: aa:bb:cc:dd:ee:ff
        /// becomes AA%3ABB%3ACC%3ADD%3AEE%3AFF and is compared with the upper-cased value. Returns
        /// the number after desc of the first match, e.g. desc4 gives 4, or 0 when nothing matches.
        /// </summary>
        private int GetIndexOfDevice(DeviceDetails removeDevice)
        {
            var matchdesc = AccessControlCfg.FindAll(m => m.id.StartsWith("desc")).Where(n => n.value.ToUpper() == removeDevice.MacAddress.ToUpper().Replace(":", "%3A")).ToList();
            if (matchdesc == null | matchdesc.Count == 0) return 0;
            var returnValue = matchdesc.FirstOrDefault().id.Replace("desc", "");
            int outValue;
            if (int.TryParse(returnValue, out outValue))
            {
                return outValue;
            }
            return 0;
        }
        /// <summary>
        /// Counts rules with a non-empty desc. This equals the highest used slot only while used
        /// rules are packed from slot 1, which the shifting in removeMacFiltereering keeps.
        /// </summary>
        private int GetIndexOfLastAvailableSlot()
        {
            return AccessControlCfg.FindAll(m => m.id.StartsWith("desc")).Where(n => n.value != "").ToList().Count;
        }
        /// <summary>
        /// Deletes a rule by moving every later rule down one slot and clearing the last used one,
        /// all in one post. The per-field arrays follow the router's entry order, so index i - 1
        /// holds slot i and indexDesc must be at least 1. With rules in slots 1 to 4 and the device
        /// in slot 2: SET0 to SET4 copy slot 3 into slot 2, SET5 to SET9 copy slot 4 into slot 3,
        /// and SET10 to SET14 clear slot 4.
        /// </summary>
        private void removeMacFiltereering(DeviceDetails removeDevice)
        {
            RestRequest request = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/firewall_a_add.htm?entry=");
            request.AddHeader("Accept-Encoding", "gzip,deflate");
            request.AddHeader("Accept-Language", "en-GB,en-US;q=0.8,en;q=0.6");
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            request.AddParameter("CMD", "");
            request.AddParameter("GO", "firewall_a.htm");
            int setIndex = 0;
            int indexDesc = GetIndexOfDevice(removeDevice);
            int indexLastItem = GetIndexOfLastAvailableSlot();
            var descCfg = AccessControlCfg.FindAll(m => m.id.StartsWith("desc")).ToArray();
            var ip4Cfg = AccessControlCfg.FindAll(m => m.id.StartsWith("ip4")).ToArray();
            var ip5Cfg = AccessControlCfg.FindAll(m => m.id.StartsWith("ip5")).ToArray();
            var serviceCfg = AccessControlCfg.FindAll(m => m.id.StartsWith("service")).ToArray();
            var scheduleCfg = AccessControlCfg.FindAll(m => m.id.StartsWith("schedule")).ToArray();
            for (int i = indexDesc; i <= indexLastItem; i++)
            {
                if (i == indexLastItem)
                {
                    request.AddParameter("SET" + setIndex.ToString(), descCfg[i - 1].item + "=");
                    setIndex++;
                    request.AddParameter("SET" + setIndex.ToString(), ip4Cfg[i - 1].item + "=");
                    setIndex++;
                    request.AddParameter("SET" + setIndex.ToString(), ip5Cfg[i - 1].item + "=");
                    setIndex++;
                    request.AddParameter("SET" + setIndex.ToString(), serviceCfg[i - 1].item + "=");
                    setIndex++;
                    request.AddParameter("SET" + setIndex.ToString(), scheduleCfg[i - 1].item + "=");
                    setIndex++;
                    continue;
                }
                // Colons and dots are percent-encoded, matching the form addMacFiltering posts.
                request.AddParameter("SET" + setIndex.ToString(), descCfg[i - 1].item + "=" + descCfg[i].value.Replace(":", "%3A")); setIndex++;
                request.AddParameter("SET" + setIndex.ToString(), ip4Cfg[i - 1].item + "=" + ip4Cfg[i].value.Replace(".", "%2E"));
                setIndex++;
                request.AddParameter("SET" + setIndex.ToString(), ip5Cfg[i - 1].item + "=" + ip5Cfg[i].value.Replace(".", "%2E"));
                setIndex++;
                request.AddParameter("SET" + setIndex.ToString(), serviceCfg[i - 1].item + "=" + serviceCfg[i].value);
                setIndex++;
                request.AddParameter("SET" + setIndex.ToString(), scheduleCfg[i - 1].item + "=" + scheduleCfg[i].value);
                setIndex++;
            }

            // Pi must be the /firewall_a.htm token set by getBlockedDevices.
            request.AddParameter("pi", Pi);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return;
            if (response.Content.Contains("passwordError")) return;
            if (!response.Content.Contains("top.G_err=1")) throw new Exception("Unable to unblock device");
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        /// <summary>
        /// Reads the rules fresh through getBlockedDevices, which may also switch access control
        /// on.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Spaces become hyphens, then every listed character is removed: Kid's Tablet #2 becomes
        /// Kid's-Tablet-#2 and then Kids-Tablet-2. Hyphens and underscores are kept. A null name
        /// throws NullReferenceException.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            List<string> charsToFilter = new List<string>()
            {
                "'", "\"", "~","!","@","#","$","%","^","&","*","(",")","=","+","[","]","{","|",";",":","'",",",".","<",">","/","?"
            };
            return charsToFilter.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        /// <summary>
        /// Both status methods report Online without contacting the router.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return GetOnlineStatus();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        private RouterStatus getDeviceInfo()
        {
            return RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            getAbout();
        }

        /// <summary>
        /// Scans /cgi/cgi_system_info.js for lines naming runtime_code_version and hardware_version
        /// and stores each line's first single-quoted value, URL-decoded, in RouterDetails; a later
        /// matching line overwrites an earlier one. A non-OK reply changes nothing, and a login
        /// form is not checked for.
        /// </summary>
        private void getAbout()
        {
            RestRequest request = new RestRequest("/cgi/cgi_system_info.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return;
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line = null;                
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("runtime_code_version"))
                    {
                        var urlencodedString = line.Split('\'');
                        AppData.RouterDetails.FwVersion = WebUtility.UrlDecode(urlencodedString[1]);                        
                    }
                    if (line.Contains("hardware_version"))
                    {
                        var urlencodedString = line.Split('\'');
                        AppData.RouterDetails.HwVersion = WebUtility.UrlDecode(urlencodedString[1]);
                    }
                }
                
            }
        }

        /// <summary>
        /// Fills every element with new T(), so FindWirelessNetworks can set properties by index
        /// without null checks.
        /// </summary>
        private T[] InitializeArray<T>(int length) where T : new()
        {
            var array = new T[length];
            for (int i = 0; i < length; ++i)
            {
                array[i] = new T();
            }

            return array;
        }

        /// <summary>
        /// Builds eight network slots from /cgi/cgi_status.js, keyed by the number at the end of
        /// each ssid_ entry name. A number outside 1 to 8 throws IndexOutOfRangeException, and
        /// slots never mentioned stay as constructed.
        /// </summary>
        private List<WirelessNetwork> FindWirelessNetworks()
        {
            RestRequest request = new RestRequest("/cgi/cgi_status.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 0, ParameterType.Cookie);
            request.AddParameter("menu_adv", 0, ParameterType.Cookie);
            request.AddParameter("defpg", "status%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return new List<WirelessNetwork>();
            if (response.Content.Contains("<input type=\"password\"")) return new List<WirelessNetwork>();     
            var wifiList = InitializeArray<WirelessNetwork>(8);
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line = null;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // ssid_ssid is tested first and excludes Enable because ssid_ssidEnable also
                    // contains ssid_ssid; the else-if chain handles one branch per line.
                    if (line.Contains("ssid_ssid") && (!line.Contains("Enable")))
                    {
                        var nameArray = line.Split('\'');
                        // For addCfg("ssid_ssid5",K,'Home%20Net'), the text before the first
                        // single quote splits on double quotes to ssid_ssid5, leaving 5, so slot
                        // index 4 gets the SSID Home Net.
                        var index = int.Parse(nameArray[0].Split('"')[1].Replace("ssid_ssid", ""));
                        wifiList[index - 1].Ssid = WebUtility.UrlDecode(nameArray[1]);
                    }
                    else if (line.Contains("ssid_ssidEnable"))
                    {
                        var nameArray = line.Split('\'');
                        var index = int.Parse(nameArray[0].Split('"')[1].Replace("ssid_ssidEnable", ""));
                        wifiList[index - 1].Enabled = nameArray[1] == "1";
                    }
                    else if (line.Contains("ssid_broadcast"))
                    {
                        var nameArray = line.Split('\'');
                        var index = int.Parse(nameArray[0].Split('"')[1].Replace("ssid_broadcast", ""));
                        wifiList[index - 1].SsidBroadcast = nameArray[1] == "1";
                    }
                    else if (line.Contains("ssid_wpaPassword"))
                    {
                        var nameArray = line.Split('\'');
                        var index = int.Parse(nameArray[0].Split('"')[1].Replace("ssid_wpaPassword", ""));
                        wifiList[index - 1].Passphrase = WebUtility.UrlDecode(nameArray[1]);
                        // Only a passphrase line sets the type and band name: numbers 1 to 4 are
                        // named 2.4Ghz and 5 to 8 are named 5Ghz.
                        wifiList[index - 1].WirelessNetworkType = WirelessNetworkType.Primary;
                        if (index <= 4)
                        {
                            wifiList[index - 1].Name = "2.4Ghz";
                        }
                        else
                        {
                            wifiList[index - 1].Name = "5Ghz";
                        }
                    }
                }
            }
            return wifiList.ToList();
        }

       
        /// <summary>
        /// Drops slots whose Ssid is the empty string and returns the rest in slot order.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var foundWifiList = new List<WirelessNetwork>();
            var ret = FindWirelessNetworks().Where(m => m.Ssid != "");
            foundWifiList.AddRange(ret);
            return foundWifiList;
        }

        #endregion
        /// <summary>
        /// Get all restriction / blocked devices from the router
        /// </summary>
        /// <returns>List of device that are blocked / restricted</returns>
        public List<DeviceDetails> Restrictions()
        {
            // Same work as WifiMacFilteringFilterList, so it also marks blocked devices in AppData
            // and may enable access control.
            var blockedDevices = getBlockedDevices();

            return blockedDevices;
        }

        /// <summary>
        /// BlockAll, BlockGroup and FactoryReset do nothing on this router.
        /// </summary>
        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reads current rules first so AccessControlCfg and Pi are fresh for the add or remove,
        /// and so nothing is posted when the device is already in the wanted state.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var blockedDevices = getBlockedDevices();
            if (block)
            {
                // Contains uses DeviceDetails equality; the list holds instances from
                // AppData.AllKnownDevices, and only those whose rule has schedule 0.
                if (blockedDevices.Contains(blockDevice)) return;
                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                if (!blockedDevices.Contains(blockDevice)) return;
                // Copies Vm2Index from the blocked entry with the same MAC before removal.
                blockDevice.Vm2Index = blockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).Vm2Index;
                WifiMacFilteringRemoveDevice(blockDevice);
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
            // currently no disable button on this router, we recommend a factory reset
        }

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button."
                + " Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on."
               + " Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults"
               + " will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to"
               + " your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }
        /// <summary>
        /// Lines are separated by \n, with a trailing newline.
        /// </summary>
        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings password and press Return\n" +
                   "The 'Admin' settings password is found on a label on the base of the Router\n" +
                   "NOTE: This is NOT the Wifi Password!\n";
        }

        /// <summary>
        /// Blocks the calling thread for at least 90 seconds while the router restarts.
        /// </summary>
        public bool Reboot()
        {
            return DoReboot();
        }

        /// <summary>
        /// Reboot takes three requests: the pi token from /system_r.htm, the sys_reboot key from
        /// /cgi/cgi_system_r.js, then a post of SET0 as key=REBOOT. The post's reply is ignored;
        /// success is judged only by logging in again after a fixed 90 second wait, which also
        /// renews urnSession.
        /// </summary>
        private bool DoReboot()
        {
            RestRequest request = new RestRequest("/system_r.htm", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 0, ParameterType.Cookie);
            request.AddParameter("menu_adv", 0, ParameterType.Cookie);
            request.AddParameter("defpg", "status%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            string pi = "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // Matches any line containing "pi" in double quotes, not only the meta line,
                    // and takes the fourth quote-split part as the other pi readers do.
                    if (line.Contains("\"pi\""))
                    {
                        pi = line.Split('"')[3];
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(pi)) return false;
            request = new RestRequest("/cgi/cgi_system_r.js", Method.GET, DataFormat.Xml);
            request.AddParameter("menu_sel", 0, ParameterType.Cookie);
            request.AddParameter("menu_adv", 0, ParameterType.Cookie);
            request.AddParameter("defpg", "status%2Ehtm", ParameterType.Cookie);
            request.AddParameter("urn", urnSession, ParameterType.Cookie);
            response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK) return false;
            string sysReboot = "";
            using (StringReader stringReader = new StringReader(response.Content))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Contains("\"sys_reboot\""))
                    {
                        // The raw second comma field is used as the key, untrimmed.
                        sysReboot = line.Split(',')[1];
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(sysReboot)) return false;

            RestRequest request2 = new RestRequest("/apply.cgi", Method.POST, DataFormat.Xml);
            request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request2.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/system_r.htm");
            request2.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request2.AddHeader("Origin", "http://" + AppData.RouterDetails.IpAddress);
            request2.AddHeader("Upgrade-Insecure-Requests", "1");
            request2.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            request2.AddParameter("menu_sel", 2, ParameterType.Cookie);
            request2.AddParameter("menu_adv", 1, ParameterType.Cookie);
            request2.AddParameter("defpg", "system%5Fadv%2Ehtm", ParameterType.Cookie);
            request2.AddParameter("urn", urnSession, ParameterType.Cookie);
            request2.AddParameter("CMD", "");
            request2.AddParameter("GO", "index.htm");
            request2.AddParameter("SET0", sysReboot + "=REBOOT");
            request2.AddParameter("pi", pi);
            var response2 = Client.Execute(request2);

            // Synchronous wait of 90000 ms; Login then returns failure if the router is not
            // answering yet, and GetUrnInitialValue can throw out of this method.
            Task.Delay(90000).GetAwaiter().GetResult();
            return Login().LoginResultStatus == LoginResultStatus.Success;
        }
        #endregion
        #region Address Reservations
        /// <summary>
        /// Returns a new empty list without a request; reservations are read internally by
        /// DhcpAddressReservations instead.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            var deviceDetailsList = new List<DeviceDetails>();

            return deviceDetailsList;
        }

        /// <summary>
        /// These reservation members return false and change nothing on the router.
        /// </summary>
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
        #endregion
        #region Firewall Features
        /// <summary>
        /// Firewall range members return false without a request.
        /// </summary>
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            return false;
        }

        public bool FirewallRulesClearBlockedRange()
        {
            return false;
        }
        #endregion
        #region Schedules
        /// <summary>
        /// Each schedule member returns false or an empty list without contacting the router.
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
        #endregion
        #region Known Services
        /// <summary>
        /// Every member from here to the end of the class, except DeviceRemove, throws
        /// NotSupportedException, so callers must catch it or avoid these calls.
        /// </summary>
        public List<UrlService> GetKnownServiceBlacklist()
        {
            throw new System.NotSupportedException();
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            throw new System.NotSupportedException();
        }

        public List<string> GetServiceBlacklist()
        {
            throw new System.NotSupportedException();
        }

        public bool SetServiceBlacklist(List<string> blackList)
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region Event Log	
        public List<List<string>> GetEventLog()
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region Guest Wifi	
        public bool IsGuestWifiEnabled()
        {
            throw new System.NotSupportedException();
        }

        public bool SetGuestWiFi(bool enable)
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region Scheduling Logic	
        public bool SchedulesApply()
        {
            throw new System.NotSupportedException();
        }

        public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region Prioritizeation	
        public bool PritoritizationEnable(bool enable)
        {
            throw new System.NotSupportedException();
        }

        public bool IsPrioritization()
        {
            throw new System.NotSupportedException();
        }

        public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
        {
            throw new System.NotSupportedException();
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            throw new System.NotSupportedException();
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region Prioritization	
        public bool IsBlockAllEnabled()
        {
            throw new System.NotSupportedException();
        }

        public void RestrictionsRemoveAll()
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region InternetBitrate	
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            throw new System.NotSupportedException();
        }
        #endregion	
        #region Device management
        /// <summary>
        /// Returns false without removing anything.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
        #endregion	
    }

   
}
