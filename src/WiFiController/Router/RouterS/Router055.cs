/*
 * Drives one router's web admin pages over plain HTTP to implement IControllerInterface. It reads
 * settings by scraping HTML inputs and JavaScript variables line by line, and it changes settings
 * by posting the router's own form fields back. Init sets the capability flags and builds the
 * single RestClient. Every request sends Token, which DoLogin or Login(route) rebuilds from the
 * stored credentials, and most reads retry through Login(route) after a 401 or after the page says
 * another administrator is logged in. Write paths need a session key scraped from a page read just
 * before them, so each read must happen before its matching POST. Blocking is done with one
 * outbound firewall rule over the range that AddressReservationAddRange fills with reserved
 * addresses.
 */
using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterS
{
    /// <summary>
    /// Keeps per-router state between calls: the auth token, the REST client, scraped session keys
    /// and the IPv6 values later posted back to the router. None of this state is locked, so one
    /// instance should be driven by one caller at a time.
    /// </summary>
    public class Router055 : IControllerInterface
    {
        /// <summary>
        /// Shared application state; Init writes this router's capability flags into
        /// AppData.RouterDetails, and the credentials and router IP used by every request come from
        /// there.
        /// </summary>
        public AppData AppData { get; set; }
        /// <summary>
        /// Last-octet value given to the first device in AddressReservationAddRange; each later
        /// device takes the next number.
        /// </summary>
        private int AddressReservationStartRange { get; } = 150;
        /// <summary>
        /// Upper last-octet bound of the same reservation range, 199, which the firewall rule text
        /// checked in FirewallRestriction also ends at.
        /// </summary>
        private int AddressReservationEndRange { get; } = 199;
        /// <summary>
        /// Set by AddressReservationList from the LAN page's lansideIPV6 input ("1" means true) and
        /// read by both reboot paths to decide whether LAN-side IPv6 is switched off first.
        /// </summary>
        private bool IsV6Enabled = false;
        /// <summary>
        /// Gates the IPv6 step in RebootDevice and RebootDevice2; with it true they refresh the
        /// reservation page and then check IsV6Enabled.
        /// </summary>
        private bool DisableIpV6 = true;

        /// <summary>
        /// "Basic " followed by base64 of "user:password"; rebuilt on every login and sent as the
        /// Authorization header on almost every request.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Built once in Init with the router IP as base URL, so a later change to
        /// RouterDetails.IpAddress does not reach it.
        /// </summary>
        public RestClient Client { get; set; }
        /// <summary>
        /// Prefix of every page path and form target, e.g. productCode + "_logout.html"; changing
        /// it retargets every request at once.
        /// </summary>
        private string productCode { get; set; } = "Now_TV";
        /// <summary>
        /// Extension used by some form endpoints, combined as productCode + "_lanaddmac." +
        /// productSuffixCode.
        /// </summary>
        private string productSuffixCode { get; set; } = "ntv";

        private List<DeviceDetails> TrustedWifiStations { get; set; }

        private List<DeviceDetails> AvailableWifiStations { get; set; }
        
        /// <summary>
        /// RouterVersionInfo appends one entry per device listed on the status page (name, MAC,
        /// wired or wireless); entries are added and the list is not cleared between calls.
        /// </summary>
        private List<DeviceDetails> DevicesWiredType { get; set; }

        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
        /// <summary>
        /// Session key echoed in several POSTs. AddressReservationList, SchedulesGet and
        /// GetServiceBlacklist overwrite it, so it always holds the key from whichever of those
        /// pages was read last; each POST path reads its own page first for that reason.
        /// </summary>
        private string sessionKey { get; set; }
        /// <summary>
        /// ULA prefix read from the LAN page input i_ipv6UlaPrefix and posted back unchanged by
        /// IPV6onLANsideDisable; null when that input is not found.
        /// </summary>
        private string _ulaPrefix { get; set; }

        /// <summary>
        /// Init runs here, so AppData.RouterDetails.IpAddress must already be set, because the
        /// client's base URL is built from it once.
        /// </summary>
        public Router055(AppData appData)
        {
            AppData = appData;
            Init();
        }
        /// <summary>
        /// Declares what this router supports: blocking through firewall rules rather than per
        /// device, one daily router-side schedule at hour granularity, up to 1024 blacklist URLs
        /// and reboot.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.FirewallRules;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = false;
            AppData.RouterDetails.IsRouterRestrictionAvailable = true;
            AppData.RouterDetails.IsBlockAppsAvailable = true;
            AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
            AppData.RouterDetails.IsRebootAvailable = true;

            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;

            AppData.RouterDetails.MaxSchedules = 1;
            AppData.RouterDetails.MaxBlacklistUrls = 1024;

            // Plain http with the stored IP as host; every RestRequest below uses a path relative
            // to this base.
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
            TrustedWifiStations = new List<DeviceDetails>();
            AvailableWifiStations = new List<DeviceDetails>();
            DevicesWiredType = new List<DeviceDetails>();
        }


        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Makes no request; it only fixes the admin user name, so the password must already be in
        /// RouterDetails before Login is called.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Any DoLogin failure, whether a wrong password, a bad status or another admin session, is
        /// reported as LoginFailMismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLogin())
            {
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
            }
            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }

        private bool DoLogin()
        {
            // HTTP Basic credentials: UTF-8 bytes of "username:password" encoded as base64 and
            // prefixed with "Basic ".
            var plainTextByte = UTF8Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword);
            var credentialsBase64 = Convert.ToBase64String(plainTextByte);
            Token = "Basic " + credentialsBase64;

            // The wireless settings page is fetched only as a credential check; DataFormat.Xml
            // affects the request, and the reply is handled as HTML text.
            var request = new RestRequest("/" + productCode + "_wireless_settings.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            var responce = Client.Execute(request);
            // One retry on any non-OK status, which covers a first 401 challenge; a second non-OK
            // means login failed.
            if (responce.StatusCode != HttpStatusCode.OK)
            {
                responce = Client.Execute(request);
            }

            if (responce.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // The router answers 200 with this text while another admin session is open, so a good
            // status alone does not prove access.
            if (responce.Content.Contains("Another administrator is logged in "))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds Token from the current credentials and fetches route with it. The response is
        /// returned unchecked so callers can use it in place of the page they first requested.
        /// </summary>
        public IRestResponse Login(string route)
        {
            var plainTextByte = UTF8Encoding.UTF8.GetBytes(AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword);
            var credentialsBase64 = Convert.ToBase64String(plainTextByte);
            Token = "Basic " + credentialsBase64;

            var request = new RestRequest(route, Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            return Client.Execute(request);
        }

        /// <summary>
        /// The logout response is not checked; Token stays set, so later requests still send the
        /// same credentials.
        /// </summary>
        public void Logout()
        {
            RestRequest request = new RestRequest("/" + productCode + "_logout.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Host", AppData.RouterDetails.IpAddress);
            request.AddHeader("Upgrade-Insecure-Requests", "1");
            var response = Client.Execute(request);
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// BlockAllStatus is true only when the firewall page shows the reservation-range rule; see
        /// IsOutboundRulesBlockAllApplied.
        /// </summary>
        public void SyncLaunch()
        {
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
        }

        public void SyncSetupWizardComplete()
        {
            // Scans first so the device list is current before the block state is read.
            ScanForNewDevices();
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
        }

        public void SyncRouter()
        {
            // Refreshes model, firmware and the wired/wireless list before reading the block
            // state.
            RouterVersionInfo();
            AppData.BlockAllStatus = IsOutboundRulesBlockAllApplied();
        }

        /// <summary>
        /// Feeds both the live attached-device list and the reservation list into AppData's known
        /// devices and returns both results joined. ConnectedDevices throws after three failed
        /// attempts, and that exception is not caught here.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = ConnectedDevices();
            var lists = AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
            lists.AddRange(AppData.AllKnownDevicesAddAnyNewDevices(AddressReservationList(), true));
            return lists;
        }

        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Unknown;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Unknown;
        }

        /// <summary>
        /// Spaces become hyphens, then every listed punctuation character is removed; e.g. "Tom's
        /// iPad (2)" becomes "Tom's-iPad-(2)" and then "Toms-iPad-2". Hyphens, underscores and
        /// letters are kept, and a null name throws.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");

            var forbiddenChars = new List<string>()
            {
                "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?"
            };
            // Applies the removals one character at a time, each Replace working on the output of
            // the previous one.
            deviceName = forbiddenChars.Aggregate(deviceName, (current, charsToRemove) =>
                current.Replace(charsToRemove, ""));
            return deviceName;
        }


        /// <summary>
        /// Makes up to three attempts to read the attached-devices page and parse its attach_dev
        /// JavaScript string into connected devices.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var deviceList = new List<DeviceDetails>();
            for (int i = 0; i < 3; i++)
            {
                var request = new RestRequest("/" + productCode + "_attached_devices.html", Method.GET, DataFormat.Xml);
                request.AddHeader("Authorization", Token);
                var response = Client.Execute(request);
                // On 401 the request is repeated with a fresh Token, and that response replaces
                // the first one for the checks below.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    response = Login("/" + productCode + "_attached_devices.html");
                }
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Only the first line holding the attach_dev assignment is parsed; the
                            // break below ends the scan after it.
                            if (line.Contains("attach_dev = "))
                            {
                                // Takes the text between the first pair of single quotes, i.e. the
                                // JavaScript string literal's contents.
                                var afterSplit = line.Split('\'')[1];
                                // Removes literal backslash-n pairs first, then any remaining
                                // backslash escapes, so only the <lf> and <br> separators are
                                // left.
                                afterSplit = afterSplit.Replace("\\n", "");
                                afterSplit = afterSplit.Replace("\\", "");
                                // Records are separated by <lf> and fields by <br>: 0 is MAC, 1
                                // name, 2 IPv4 and 4 IPv6, with field 3 skipped. A record with
                                // fewer than five fields, such as an empty one after the last
                                // <lf>, is ignored.
                                var lines = afterSplit.Split(new string[] { "<lf>" }, StringSplitOptions.None);
                                foreach (var item in lines)
                                {
                                    var deviceBits = item.Split(new string[] { "<br>" }, StringSplitOptions.None);
                                    if (deviceBits.Length < 5)
                                    {
                                        continue;
                                    }
                                    var deviceDetail = new DeviceDetails
                                    {
                                        MacAddress = deviceBits[0].Trim(),
                                        DeviceName = deviceBits[1].Trim(),
                                        DeviceIpAddress = deviceBits[2].Trim(),
                                        DeviceIpV6Address = deviceBits[4].Trim(),
                                        Connected = true
                                    };
                                    deviceList.Add(deviceDetail);
                                }
                                break;
                            }
                        }
                    }

                    // Any OK response returns here, even if the page has no attach_dev line, which
                    // yields an empty list.
                    return deviceList;
                }

                // If the status is still 401 after the re-login above, the session is logged out
                // and logged in again before the next attempt; other failing statuses simply loop.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Logout();
                    response = Login("/" + productCode + "_attached_devices.html");
                }
            }

            // Reached only after three attempts without an OK response.
            throw new Exception("ConnectedDevices failed to connect and get device list");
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
        /// Reports Online without contacting the router, so both public status methods return the
        /// same value.
        /// </summary>
        private RouterStatus GetOnlineStatus()
        {
            return RouterStatus.Online;
        }

        /// <summary>
        /// Reads model, firmware and per-device connection type from the status page, with up to
        /// three attempts. The first request sends no Authorization header, so the router's 401 or
        /// the other-administrator page is what triggers Login(route) with the Token.
        /// </summary>
        public void RouterVersionInfo()
        {
            for (int i = 0; i < 3; i++)
            {
                var request = new RestRequest("/" + productCode + "_router_status.html", Method.GET, DataFormat.Xml);
                var response = Client.Execute(request);
                if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                {
                    response = Login("/" + productCode + "_router_status.html");
                }
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    response = Login("/" + productCode + "_router_status.html");
                }
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Labels sit in a span and their value is on the following line, so
                            // the reader advances one line to pick up the value.
                            if (line.Contains(">Model</span>"))
                            {
                                AppData.RouterDetails.Model = reader.ReadLine().Trim();
                            }
                            else if (line.Contains(">Firmware Version</span>"))
                            {
                                AppData.RouterDetails.FwVersion = reader.ReadLine().Trim();
                            }
                            else if (line.Contains(">Modem Status</span>"))
                            {
                                // Skips the modem status value line so it is not tested as a
                                // label.
                                reader.ReadLine(); // Online
                            }
                            else if (line.Contains("var sky_WirelessAllSSIDs"))
                            {
                                var afterSplit = line.Split('\'')[1];
                            }
                            else if (line.Contains("attach_dev="))
                            {
                                var afterSplit = line.Split('\'')[1];
                                afterSplit = afterSplit.Replace("\\n", "");
                                afterSplit = afterSplit.Replace("\\", "");
                                var lines = afterSplit.Split(new string[] { "<lf>" }, StringSplitOptions.None);
                                foreach (var item in lines)
                                {
                                    var deviceBits = item.Split(new string[] { "," }, StringSplitOptions.None);
                                    if (deviceBits.Length < 3)
                                    {
                                        continue;
                                    }
                                    var wiretype = WireType.Wireless;
                                    // Only the exact text "Cabled" counts as wired; any other
                                    // value, including an empty one, is treated as wireless.
                                    if (deviceBits[2] == "Cabled")
                                    {
                                        wiretype = WireType.Wired;
                                    }
                                    else
                                    {
                                        wiretype = WireType.Wireless;
                                    }
                                    var deviceDetail = new DeviceDetails
                                    {
                                        DeviceName = deviceBits[0].Trim(),
                                        MacAddress = deviceBits[1].Trim(),
                                        WireType = wiretype,
                                    };
                                    DevicesWiredType.Add(deviceDetail);
                                }
                            }
                        }
                    }

                    // Stops after the first OK response; if all three attempts fail, RouterDetails
                    // and DevicesWiredType are left as they were and nothing is thrown.
                    break;
                }
            }
        }

        /// <summary>
        /// Returns one primary network whose SSID, passphrase and broadcast flag come from the
        /// wireless settings page. If no attempt succeeds, the defaults are returned with those
        /// fields unset.
        /// </summary>
        private WirelessNetwork GetWirelessNetworkPrimary()
        {
            var wirelessNetwork = new WirelessNetwork
            {
                WirelessNetworkType = WirelessNetworkType.Primary,
                Enabled = true,
                Name = "Primary 2.4GHz",
            };

            for (int i = 0; i < 3; i++)
            {
                var request = new RestRequest("/" + productCode + "_wireless_settings.html", Method.GET, DataFormat.Xml);
                request.AddHeader("Authorization", Token);
                var response = Client.Execute(request);
                // A reply showing another administrator is not parsed; the code logs in again and
                // the loop fetches the page afresh on its next attempt.
                if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
                {
                    response = Login("/" + productCode + "_wireless_settings.html");
                }
                else if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StringReader reader = new StringReader(response.Content))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Each value is the first single-quoted string on its line, e.g. "var
                            // wpaPskKey = 'abc';" gives "abc".
                            if (line.Contains("var wpaPskKey = "))
                            {
                                var afterSplit = line.Split('\'');
                                wirelessNetwork.Passphrase = afterSplit[1];
                            }
                            else if (line.Contains("var sky_ssid"))
                            {
                                var afterSplit = line.Split('\'');
                                wirelessNetwork.Ssid = afterSplit[1];
                            }
                            else if (line.Contains("sky_wlHide"))
                            {
                                var afterSplit = line.Split('\'');
                                // A hide flag of "1" means the SSID is hidden, so broadcast is
                                // false; any other value means broadcast is on.
                                wirelessNetwork.SsidBroadcast = afterSplit[1] != "1";
                            }
                        }
                    }

                    return wirelessNetwork;
                }
                else
                {
                    // For any other status the code logs in again and loops, so three failures
                    // return the defaults built above.
                    response = Login("/" + productCode + "_wireless_settings.html");
                }
            }

            return wirelessNetwork;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return new List<WirelessNetwork>
            {
                GetWirelessNetworkPrimary()
            };
        }

        /// <summary>
        /// Reads the firewall mode once, stores it in RouterDetails.RouterRestriction and stamps it
        /// on every reserved device. Blocked is true only for Block; with a scheduled rule the mode
        /// is Schedule and Blocked stays false.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var devices = new List<DeviceDetails>();
            AppData.RouterDetails.RouterRestriction = FirewallRestriction();
            var addressReservationDevices = GetAddressReservation();
            for (int i = 0; i < addressReservationDevices.Count; i++)
            {
                addressReservationDevices[i].Blocked = AppData.RouterDetails.RouterRestriction == RestrictMode.Block;
                addressReservationDevices[i].RestrictMode = AppData.RouterDetails.RouterRestriction;
            }

            return addressReservationDevices;
        }

        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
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

        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. " +
                "Hold button down and powered on, keep holding the pin in for 60 seconds while " +
                "device is powered on. Wait until the lights all flash on the router a few times " +
                "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords" +
                " also  to the settings on the router label. Alternatively speak to your Operator or " +
                "Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the NowTv Admin Settings password and press Return\n" +
                "You have changed the default password from 'nowtv'. If you've forgotten it, see Reset Router to Factory Defaults.\n" +
                "NOTE: This is NOT the Wifi Password!\n";
        }
        /// <summary>
        /// RebootDevice returns true once its requests have been sent, whatever RebootDevice2
        /// returns or throws.
        /// </summary>
        public bool Reboot()
        {
            return RebootDevice();
        }

        /// <summary>
        /// Besides returning the reservations, this refreshes sessionKey, IsV6Enabled and
        /// _ulaPrefix as side effects of AddressReservationList.
        /// </summary>
        public List<DeviceDetails> GetAddressReservation()
        {
            return AddressReservationList();
        }

        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        private void DisableDhcpV6()
        {
        }

        /// <summary>
        /// Posts the LAN IPv6 form with router advertisement, DHCPv6 server, MLD querier and
        /// LAN-side IPv6 switched off. It echoes _ulaPrefix and sessionKey, both taken from the
        /// last AddressReservationList call, so that must run first; the reboot paths do this
        /// through GetAddressReservation. Returns true only for HTTP 200.
        /// </summary>
        private bool IPV6onLANsideDisable()
        {
            var request = new RestRequest("/" + productCode + "_lan_ipv6_setup." + productSuffixCode, Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            // The Referer names the LAN setup page from which this form is normally submitted.
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/" + productCode + "_lan_ip_setup.html");
            request.AddParameter("action", "savapply");
            request.AddParameter("this_file", productCode + "_lan_ip_setup.html");
            request.AddParameter("next_file", productCode + "_lan_ip_setup.html");
            request.AddParameter("enblRadvd", "0");
            request.AddParameter("enblDhcp6s", "0");
            request.AddParameter("enblMldQuerier", "0");
            request.AddParameter("lanIntfAddr6", "");
            request.AddParameter("enblRadvdUla", "1");
            request.AddParameter("ipv6UlaRandom", "1");
            request.AddParameter("ipv6UlaPrefix", _ulaPrefix);
            request.AddParameter("ipv6UlaPlt", "-1");
            request.AddParameter("ipv6UlaVlt", "-1");
            request.AddParameter("lansideIPV6", "0");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo", "reboot");
            var response = Client.Execute(request);
            return response.StatusCode == System.Net.HttpStatusCode.OK;
        }

        /// <summary>
        /// Removes entries from the highest position down to 1; e.g. three reservations send
        /// indices 3, 2 and 1. Counting down keeps each pending index below the ones already
        /// removed. An empty list sends nothing and returns true, and one failure does not stop the
        /// rest but makes the result false.
        /// </summary>
        public bool AddressReservationRemoveAll()
        {
            var reservations = AddressReservationList();
            var success = true;
            for (int i = reservations.Count; i > 0; i--)
            {
                if (!AddressReservationRemoveIndex(i))
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Overwrites each device's DeviceIpAddress in list order, starting at
        /// AddressReservationStartRange; e.g. three devices get last octets 150, 151 and 152. The
        /// caller's objects are changed even when an add fails, and the result is false if any add
        /// failed.
        /// </summary>
        public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
        {
            var success = true;
            var ipRangeIndex = AddressReservationStartRange;
            foreach (var item in deviceDetails)
            {
                // The first three octets are fixed, and only the last octet comes from
                // ipRangeIndex.
                item.DeviceIpAddress = "192.168.0." + ipRangeIndex;
                if (!AddressReservationAdd(item))
                {
                    success = false;
                }
                ipRangeIndex++;
            }
            return success;
        }

        /// <summary>
        /// With DisableIpV6 set, the reservation page is read to refresh IsV6Enabled, sessionKey
        /// and _ulaPrefix, and LAN-side IPv6 is switched off when it is on. The reboot info page is
        /// then requested, with its reply not checked, before RebootDevice2 does the actual reboot.
        /// </summary>
        private bool RebootDevice()
        {
            if (DisableIpV6)
            {
                var addressReservationLists = GetAddressReservation();
                if (IsV6Enabled)
                {
                    IPV6onLANsideDisable();
                }
            }

            var request2 = new RestRequest("/" + productCode + "_rebootinfo.html", Method.GET, DataFormat.Xml);
            request2.AddHeader("Authorization", Token);
            var response2 = Client.Execute(request2);

            // Any exception from the reboot sequence, such as the router dropping the connection,
            // is swallowed here so Reboot still returns true.
            try
            {
                RebootDevice2();
            }
            catch (Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Repeats the IPv6 step, loads the reboot page, pulls the reboot session key out of its
        /// script and sends the reboot command with it. Returns false if another admin is logged
        /// in, the status is not OK or no key is found.
        /// </summary>
        private bool RebootDevice2()
        {
            if (DisableIpV6)
            {
                var addressReservationLists = GetAddressReservation();
                if (IsV6Enabled)
                {
                    IPV6onLANsideDisable();
                }
            }

            var request2 = new RestRequest("/" + productCode + "_rebootCPE.html", Method.GET, DataFormat.Xml);
            request2.AddHeader("Authorization", Token);
            var response2 = Client.Execute(request2);

            if (response2.Content.Contains("Another administrator is logged in"))
            {
                return false;
            }
            if (response2.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            // This is a javascript SessionKey for when we call the rebootCPE.cgi 
            var sessionId = "";
            using (StringReader reader = new StringReader(response2.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(".cgi?todo=reboot&sessionKey"))
                    {
                        var options = line.Split('=');
                        if (options.Count() != 3)
                        {
                            return false;
                        }
                        sessionId = options[2].Replace("\",", "").Trim();
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                return false;
            }

            if (!RebootDeviceSendCommand(sessionId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Triggers the reboot with a GET carrying the scraped key in the query string and a
        /// Referer of the reboot page. True only for HTTP 200 without the other-administrator text.
        /// </summary>
        private bool RebootDeviceSendCommand(string sessionKey)
        {
            var request3 = new RestRequest("/" + productCode + "_rebootCPE.cgi?todo=reboot&sessionKey=" + sessionKey, Method.GET, DataFormat.Xml);
            request3.AddHeader("Authorization", Token);
            request3.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/" + productCode + "_rebootCPE.html");
            var response3 = Client.Execute(request3);
            if (response3.Content.Contains("Another administrator is logged in"))
            {
                return false;
            }
            if (response3.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Classifies the firewall page: Unrestrict when it cannot be read or lacks the
        /// reservation-range rule text (ports 1:65535). Schedule when that text is present and the
        /// page also says "BLOCK by schedule" anywhere, and Block otherwise.
        /// </summary>
        private RestrictMode FirewallRestriction()
        {
            var request = new RestRequest("/" + productCode + "_firewall_rules.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = Login("/" + productCode + "_firewall_rules.html");
            }
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
            {
                return RestrictMode.Unrestrict;
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return RestrictMode.Unrestrict;
            }
            if (response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)") == false)
            {
                return RestrictMode.Unrestrict;
            }

            if (response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)"))
            {
                if (response.Content.Contains("BLOCK by schedule"))
                {
                    return RestrictMode.Schedule;
                }
                else
                {
                    return RestrictMode.Block;
                }
            }

            return RestrictMode.Unrestrict;
        }


        /// <summary>
        /// True only when the firewall page was read with 200 and contains the reservation-range
        /// rule text, whether or not that rule is scheduled.
        /// </summary>
        private bool IsOutboundRulesBlockAllApplied()
        {
            var request = new RestRequest("/" + productCode + "_firewall_rules.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = Login("/" + productCode + "_firewall_rules.html");
            }
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
            {
                return false;
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }
            if (response.Content.Contains("192.168.0.150 -192.168.0.199 (1:65535)") == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the outbound-rules page and returns the value of its sessionID script variable,
        /// e.g. "var sessionID = '987';" gives "987". Returns "" if the page cannot be read or has
        /// no such line; callers then post that empty key.
        /// </summary>
        private string FirmwareOutboundRulesPage()
        {
            var request = new RestRequest("/" + productCode + "_firewall_rules-out.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = Login("/" + productCode + "_firewall_rules-out.html");
            }
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
            {
                return "";
            }
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return "";
            }

            using (StringReader reader = new StringReader(response.Content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("var sessionID"))
                    {
                        return line.Replace("var sessionID = '", "").Replace("';", "").Trim();
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Submits the firewall form's delete action for outbound rule index 0, with a fresh
        /// session key from the outbound-rules page. It does not check which rule sits at that
        /// index. True means HTTP 200 only; the response body is not checked.
        /// </summary>
        public bool FirewallRulesClearBlockedRange()
        {
            var sessionKey = FirmwareOutboundRulesPage();
            var request = new RestRequest("/" + productCode + "_firewall_rules.cmd", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/" + productCode + "_firewall_rules.html");
            request.AddParameter("enable_ipv6_firewall", "on");
            request.AddParameter("out_sel", "Any(All)");
            request.AddParameter("ip_version", 4);
            request.AddParameter("out_enable_1", "i\"Any(All)\"");
            request.AddParameter("outboundRuleCnt", 1);
            request.AddParameter("enable_ipsec_firewall", "on");
            request.AddParameter("inboundRuleCnt", 0);
            request.AddParameter("h_ip_version", 4);
            request.AddParameter("fwall_action", "remove");
            request.AddParameter("h_in_sel", "");
            request.AddParameter("h_out_sel", "Any(All)");
            request.AddParameter("in_enable", "");
            request.AddParameter("out_enable", 1);
            request.AddParameter("in_fwrule_seq", "");
            request.AddParameter("out_fwrule_seq", "");
            request.AddParameter("in_fwrule_ipversion_seq", "");
            request.AddParameter("out_fwrule_ipversion_seq", "");
            request.AddParameter("new_position", "");
            request.AddParameter("ipv6firewallenable", 1);
            request.AddParameter("ipsecfirewallenable", 1);
            request.AddParameter("selected_index_edit_delete", 0);
            request.AddParameter("todo", "delete");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("this_file", productCode + "_firewall_rules.html");
            request.AddParameter("next_file", productCode + "_firewall_rules.html");
            var response = Client.Execute(request);
            return response.StatusCode == System.Net.HttpStatusCode.OK;
        }


        // NOW TV: 4) Router Web Interface: http://{routerIP}/firewall_rules-out.html
        public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
        {
            var autoRunRule = false;
            if (ipStartAddress.Contains("schedule"))
            {
                autoRunRule = true;
                ipStartAddress = ipStartAddress.Replace("schedule", "");
            }
            // The session key comes from the outbound-rules page, which is also the Referer below,
            // so that page must be readable first.
            var sessionKey = FirmwareOutboundRulesPage();
            var lanStart = ipStartAddress.Split('.');
            var lanEnd = ipAddressEndRange.Split('.');

            var request = new RestRequest("/" + productCode + "_firewall_rules.cmd", Method.POST, DataFormat.Xml);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/" + productCode + "_firewall_rules-out.html");
            request.AddParameter("service_list", "Any(All)");
            request.AddParameter("fw_action", autoRunRule ? 0x1 : 0);
            request.AddParameter("fw_laniptype", "rangeip");
            // The rule range is sent twice: as separate octets here and as whole strings in
            // c4_lan_start_ip and c4_lan_finish_ip below.
            request.AddParameter("lan_start_ip1", lanStart[0]);
            request.AddParameter("lan_start_ip2", lanStart[1]);
            request.AddParameter("lan_start_ip3", lanStart[2]);
            request.AddParameter("lan_start_ip4", lanStart[3]);
            request.AddParameter("lan_finish_ip1", lanEnd[0]);
            request.AddParameter("lan_finish_ip2", lanEnd[1]);
            request.AddParameter("lan_finish_ip3", lanEnd[2]);
            request.AddParameter("lan_finish_ip4", lanEnd[3]);
            request.AddParameter("fw_waniptype", "anyip");
            request.AddParameter("fw_logging", 0);
            request.AddParameter("fwall_action", "add");
            request.AddParameter("h_fw_action", autoRunRule ? 0x1 : 0);
            request.AddParameter("h_fw_laniptype", "rangeip");
            request.AddParameter("h_fw_waniptype", "anyip");
            request.AddParameter("h_fw_logging", 0);
            request.AddParameter("fw_direction", 0);
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("h_service_list", "Any(All)");
            request.AddParameter("c4_lan_start_ip", ipStartAddress);
            request.AddParameter("c4_lan_finish_ip", ipAddressEndRange);
            request.AddParameter("c4_wan_start_ip", "0.0.0.0");
            request.AddParameter("c4_wan_finish_ip", "0.0.0.0");
            request.AddParameter("h_ruleSelect", "");
            request.AddParameter("fw_ip_version", 4);
            request.AddParameter("edit", 0);
            request.AddParameter("todo", "save");
            request.AddParameter("this_file", productCode + "_firewall_rules-out.html");
            request.AddParameter("next_file", productCode + "_firewall_rules.html");

            var response = Client.Execute(request);
            return response.StatusCode == System.Net.HttpStatusCode.OK;

        }

        /// <summary>
        /// Reads the LAN setup page and returns its DHCP reservations. It also records IsV6Enabled,
        /// _ulaPrefix and the sessionKey field, which the IPv6 and reboot paths rely on.
        /// </summary>
        private List<DeviceDetails> AddressReservationList()
        {
            // We just open the Network setting DHCP page, which is used for this list
            var reservationCheck = new RestRequest("/" + productCode + "_lan_ip_setup.html", Method.GET, DataFormat.Xml);
            reservationCheck.AddHeader("Authorization", Token);
            reservationCheck.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/sky_lanaddmac." + productSuffixCode);
            var responseReservationCheck = Client.Execute(reservationCheck);

            if (responseReservationCheck.StatusCode == HttpStatusCode.Unauthorized)
            {
                responseReservationCheck = Login("/" + productCode + "_lan_ip_setup.html");
            }

            // With another admin logged in, an empty list is returned and none of the IPv6 or
            // session fields is updated.
            if (responseReservationCheck.Content.Contains("Another administrator is logged in to the Sky Hub."))
            {
                return new List<DeviceDetails>();
            }

            var htmlSnippet = new HtmlDocument();
            htmlSnippet.LoadHtml(responseReservationCheck.Content);
            // The HTML is parsed before the status check, so even an error page updates
            // IsV6Enabled (false if the input is absent) and _ulaPrefix (null). An input that has
            // the name but no value attribute would throw here.
            var iPv6Enabled = htmlSnippet.DocumentNode.Descendants("input")
                                        .Where(input => input.GetAttributeValue("name", "") == "lansideIPV6")
                                        .Select(input => input.Attributes["value"].Value).FirstOrDefault();
            IsV6Enabled = iPv6Enabled == "1";

            var ulaPrefix = htmlSnippet.DocumentNode.Descendants("input")
                                       .Where(input => input.GetAttributeValue("name", "") == "i_ipv6UlaPrefix")
                                       .Select(input => input.Attributes["value"].Value);

            _ulaPrefix = ulaPrefix.FirstOrDefault();
            if (responseReservationCheck.StatusCode == HttpStatusCode.OK)
            {
                var addressReservationLists = new List<DeviceDetails>();
                using (StringReader reader = new StringReader(responseReservationCheck.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The session key is the first quoted value on the sessionId line; the
                        // loop stops after the reservation list, so a sessionId line placed later
                        // in the page would not be read.
                        if (line.Contains("var sessionId ="))
                        {
                            sessionKey = line.Split('\'')[1];
                        }
                        if (line.Contains("var staticIPList"))
                        {
                            // Same unescaping as the attached-devices list, but the field order is
                            // MAC, IP address, then name.
                            var afterSplit = line.Split('\'')[1];
                            afterSplit = afterSplit.Replace("\\n", "");
                            afterSplit = afterSplit.Replace("\\", "");
                            var lines = afterSplit.Split(new string[] { "<lf>" }, StringSplitOptions.None);
                            foreach (var item in lines)
                            {
                                // Parsing stops at the first empty record, which is normally the
                                // one after the final <lf>. Each record must have at least three
                                // <br> fields or the indexing below throws.
                                if (string.IsNullOrEmpty(item))
                                {
                                    break;
                                }

                                var deviceBits = item.Split(new string[] { "<br>" }, StringSplitOptions.None);
                                var deviceDetail = new DeviceDetails()
                                {
                                    MacAddress = deviceBits[0].Trim(),
                                    DeviceIpAddress = deviceBits[1].Trim(),
                                    DeviceName = deviceBits[2].Trim(),
                                };
                                addressReservationLists.Add(deviceDetail);
                            }
                            break;
                        }
                    }
                }
                return addressReservationLists;
            }
            else
            {
                return new List<DeviceDetails>();
            }
        }
        /// <summary>
        /// Loads the add-MAC page and returns its hidden sessionKey input through the out
        /// parameter. True for any readable 200 page, even one with no sessionKey input, in which
        /// case the key is null.
        /// </summary>
        private bool AddressReservationPage(out string sessionKey)
        {
            sessionKey = "";
            var request6 = new RestRequest("/" + productCode + "_lan_ip_setup_addmac.html", Method.GET, DataFormat.Xml);
            request6.AddHeader("Authorization", Token);
            var response6 = Client.Execute(request6);
            if (response6.StatusCode == HttpStatusCode.Unauthorized)
            {
                response6 = Login("/" + productCode + "_lan_ip_setup_addmac.html");
            }

            if (response6.Content.Contains("Another administrator is logged in to the Sky Hub."))
            {
                return false;
            }
            if (response6.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            var htmlSnippet = new HtmlDocument();
            htmlSnippet.LoadHtml(response6.Content);
            var sessionKeyLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                        .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                                        .Select(input => input.Attributes["value"].Value);

            sessionKey = sessionKeyLinkCollection.FirstOrDefault();
            return true;
        }

        /// <summary>
        /// Re-reads the reservation list, then fetches a session key from the add-MAC page, which
        /// must succeed before the add form is posted. The form's own response is not checked; the
        /// result is whether the add-MAC page can be loaded again afterwards.
        /// </summary>
        private bool AddressReservationAdd(DeviceDetails addReservation)
        {
            // refresh
            var freshreservations = AddressReservationList();
            if (!AddressReservationPage(out var sessionKey))
            {
                return false;
            }

            var request7 = new RestRequest("/" + productCode + "_lanaddmac." + productSuffixCode, Method.POST, DataFormat.Xml);
            request7.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request7.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/" + productCode + "_lan_ip_setup_addmac.html");
            request7.AddHeader("Authorization", Token);
            // DeviceIpAddress must be a dotted four-part address, because each octet is posted as
            // its own field.
            var staticIP = addReservation.DeviceIpAddress.Split('.');
            request7.AddParameter("new_lan_ip_addr1", staticIP[0]);
            request7.AddParameter("new_lan_ip_addr2", staticIP[1]);
            request7.AddParameter("new_lan_ip_addr3", staticIP[2]);
            request7.AddParameter("new_lan_ip_addr4", staticIP[3]);

            request7.AddParameter("new_lan_ip_num", "new_mac_num");
            // The MAC is reformatted by Common.MacAddressFormat before sending.
            request7.AddParameter("new_lan_mac", Common.MacAddressFormat(addReservation.MacAddress));
            request7.AddParameter("new_lan_devname", addReservation.DeviceName);
            request7.AddParameter("mac", "addnewmac");
            request7.AddParameter("static_ip", addReservation.DeviceIpAddress);
            request7.AddParameter("action", "add");
            request7.AddParameter("todo", "save");
            request7.AddParameter("this_file", productCode + "_lan_ip_setup_addmac.html");
            request7.AddParameter("next_file", productCode + "_lan_ip_setup.html");
            request7.AddParameter("sessionKey", sessionKey);
            var response7 = Client.Execute(request7);
            var code7 = response7.StatusCode;
            return AddressReservationPage(out sessionKey);
        }

        /// <summary>
        /// Removes the reservation at a router-side position, 1-based as
        /// AddressReservationRemoveAll uses it, with a session key fetched just before. Only a
        /// "Session expired" body counts as failure; the status code is not checked.
        /// </summary>
        public bool AddressReservationRemoveIndex(int index)
        {
            // refresh
            if (!AddressReservationPage(out var sessionKey))
            {
                return false;
            }

            var notice = new RestRequest("/" + productCode + "_lanaddmac." + productSuffixCode, Method.POST, DataFormat.Xml);
            notice.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            notice.AddHeader("Authorization", Token);
            notice.AddParameter("sessionKey", sessionKey);
            notice.AddParameter("index", index);
            notice.AddParameter("mac", "");
            notice.AddParameter("action", "remove");
            notice.AddParameter("todo", "");
            notice.AddParameter("this_file", productCode + "_lan_ip_setup.html");
            notice.AddParameter("next_file", productCode + "_lan_ip_setup.html");
            var noticeResponse = Client.Execute(notice);
            var code9 = noticeResponse.StatusCode;

            if (noticeResponse.Content.Contains("Session expired"))
            {
                return false;
            }
            return true;
        }

        public bool ScheduleCreate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }

        /// <summary>
        /// SchedulesGet runs first only to refresh the sessionKey field that this POST echoes.
        /// Success needs HTTP 200 and no "Session expired" in the body.
        /// </summary>
        private bool DoScheduleCreate(Schedule schedule)
        {
            SchedulesGet();

            var creation = new RestRequest("/" + productCode + "_schedule.cmd", Method.POST, DataFormat.Xml);
            creation.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            creation.AddHeader("Authorization", Token);
            // Each checked day sends its checkbox field only when set, but every day's hidden h_
            // field is sent below as enable or disable.
            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                creation.AddParameter("checkboxNameSun", "checkboxNameSun");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                creation.AddParameter("checkboxNameMon", "checkboxNameMon");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                creation.AddParameter("checkboxNameTue", "checkboxNameTue");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                creation.AddParameter("checkboxNameWed", "checkboxNameWed");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                creation.AddParameter("checkboxNameThu", "checkboxNameThu");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                creation.AddParameter("checkboxNameFri", "checkboxNameFri");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                creation.AddParameter("checkboxNameSat", "checkboxNameSat");
            }
            // Times are sent as TimeSpan hours and minutes; e.g. Monday and Friday from 21:30 to
            // 07:00 sends StartHour 21, StartMinute 30, EndHour 7 and EndMinute 0, with
            // h_checkboxNameMon and h_checkboxNameFri enable and the other five days disable.
            creation.AddParameter("cfSchedule_StartHour", schedule.StartTime.Hours);
            creation.AddParameter("cfSchedule_StartMinute", schedule.StartTime.Minutes);
            creation.AddParameter("cfSchedule_EndHour", schedule.EndTime.Hours);
            creation.AddParameter("cfSchedule_EndMinute", schedule.EndTime.Minutes);
            creation.AddParameter("h_checkboxNameAll", "disable");
            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                creation.AddParameter("h_checkboxNameSun", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameSun", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                creation.AddParameter("h_checkboxNameMon", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameMon", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                creation.AddParameter("h_checkboxNameTue", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameTue", "disable");
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                creation.AddParameter("h_checkboxNameWed", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameWed", "disable");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                creation.AddParameter("h_checkboxNameThu", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameThu", "disable");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                creation.AddParameter("h_checkboxNameFri", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameFri", "disable");
            }
            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                creation.AddParameter("h_checkboxNameSat", "enable");
            }
            else
            {
                creation.AddParameter("h_checkboxNameSat", "disable");
            }
            creation.AddParameter("h_checkboxNamehours", "disable");

            creation.AddParameter("sessionKey", sessionKey);
            creation.AddParameter("todo", "save");
            creation.AddParameter("this_file", productCode + "_schedule.html");
            creation.AddParameter("next_file", productCode + "_schedule.html");
            creation.AddParameter("TimeZoneName", "");
            var response = Client.Execute(creation);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("Session expired"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the router's single schedule from the schedule page's hidden inputs and returns it
        /// as a one-item list with Id 0. It refreshes the sessionKey field first. Any missing or
        /// non-numeric time input makes int.Parse throw, and that is caught and turned into an
        /// empty list.
        /// </summary>
        public List<Schedule> SchedulesGet()
        {
            var request = new RestRequest("/" + productCode + "_schedule.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/" + productCode + "_schedule.cmd");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = Login("/" + productCode + "_schedule.html");
            }
            if (response.Content.Contains("Another administrator is logged in"))
            {
                return new List<Schedule>();
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var schedulesList = new List<Schedule>();
                    var htmlSnippet = new HtmlDocument();
                    htmlSnippet.LoadHtml(response.Content);
                    var sessionKeyLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                                                .Select(input => input.Attributes["value"].Value);

                    // Stored before the time fields are parsed, so the key is refreshed even when
                    // parsing later fails.
                    sessionKey = sessionKeyLinkCollection.FirstOrDefault();

                    var startHourLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_StartHour")
                                                .Select(input => input.Attributes["value"].Value);

                    var startHour = startHourLinkCollection.FirstOrDefault();

                    var startMinuteLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_StartMinute")
                                                .Select(input => input.Attributes["value"].Value);

                    var startMinute = startMinuteLinkCollection.FirstOrDefault();

                    var endHourLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_EndHour")
                                                .Select(input => input.Attributes["value"].Value);

                    var endHour = endHourLinkCollection.FirstOrDefault();

                    var endMinuteLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "cfSchedule_EndMinute")
                                                .Select(input => input.Attributes["value"].Value);

                    var endMinute = endMinuteLinkCollection.FirstOrDefault();



                    // Days start empty and gain a flag for each hidden day field whose value is
                    // exactly "enable"; a missing field leaves that day off.
                    DaysOfWeek days = DaysOfWeek.None;

                    var checkboxNameAll = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameAll")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();

                    var checkboxNameSun = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameSun")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameSun == "enable")
                    {
                        days |= DaysOfWeek.Sunday;
                    }

                    var checkboxNameMon = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameMon")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameMon == "enable")
                    {
                        days |= DaysOfWeek.Monday;
                    }

                    var checkboxNameTue = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameTue")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameTue == "enable")
                    {
                        days |= DaysOfWeek.Tuesday;
                    }

                    var checkboxNameWed = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameWed")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameWed == "enable")
                    {
                        days |= DaysOfWeek.Wednesday;
                    }

                    var checkboxNameThu = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameThu")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameThu == "enable")
                    {
                        days |= DaysOfWeek.Thursday;
                    }

                    var checkboxNameFri = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameFri")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameFri == "enable")
                    {
                        days |= DaysOfWeek.Friday;
                    }

                    var checkboxNameSat = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "h_checkboxNameSat")
                                                .Select(input => input.Attributes["value"].Value).FirstOrDefault();
                    if (checkboxNameSat == "enable")
                    {
                        days |= DaysOfWeek.Saturday;
                    }
                    var scheduleDetails = new Schedule()
                    {
                        Id = 0,
                        Name = "Weekly Schedule",
                        Enabled = true,
                        ScheduleType = ScheduleType.Router,
                        StartTime = new TimeSpan(int.Parse(startHour), int.Parse(startMinute), 0),
                        EndTime = new TimeSpan(int.Parse(endHour), int.Parse(endMinute), 0),
                        Days = days,
                    };
                    schedulesList.Add(scheduleDetails);
                    return schedulesList;
                }
                catch (Exception e) {
                    return new List<Schedule>();
                }
            }
            else
            {
                return new List<Schedule>();
            }
        }

        /// <summary>
        /// Returns true without sending anything to the router.
        /// </summary>
        public bool ScheduleDelete(Schedule schedule)
        {
            return true;
        }

        /// <summary>
        /// Updating posts the same save form as creating; Init caps MaxSchedules at 1.
        /// </summary>
        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleCreate(schedule);
        }
        /// <summary>
        /// The same Schedule instance, or null when none could be read, is assigned to every
        /// reserved device. AddressReservationList runs last, so the sessionKey field ends up
        /// holding the LAN page's key.
        /// </summary>
        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            var schedule = SchedulesGet().FirstOrDefault();
            var addressReservationList = AddressReservationList();
            for (int i = 0; i < addressReservationList.Count; i++)
            {
                addressReservationList[i].ScheduleAssigned = schedule;
            }
            return addressReservationList;
        }

        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            // Does not support schedule per device, only per app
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

        public List<string> GetServiceBlacklist()
        {
            var request = new RestRequest("/" + productCode + "_block_sites.html", Method.GET, DataFormat.Xml);
            request.AddHeader("Authorization", Token);
            request.AddHeader("Referer", $"http://{AppData.RouterDetails.IpAddress}/" + productCode + "_block_sites.html");
            var response = Client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = Login("/" + productCode + "_block_sites.html");
            }
            if (response.Content.Contains("Another administrator is logged in to the Sky Hub."))
            {
                return new List<string>();
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var blacklist = new List<string>();
                    var htmlSnippet = new HtmlDocument();
                    htmlSnippet.LoadHtml(response.Content);
                    var sessionKeyLinkCollection = htmlSnippet.DocumentNode.Descendants("input")
                                                .Where(input => input.GetAttributeValue("name", "") == "sessionKey")
                                                .Select(input => input.Attributes["value"].Value);

                    sessionKey = sessionKeyLinkCollection.FirstOrDefault();
                    var siteSettings = htmlSnippet.DocumentNode.Descendants("textarea")
                                                .Where(input => input.GetAttributeValue("name", "") == "url_setting")
                                                .Select(input => input.InnerText).FirstOrDefault();

                    var results = siteSettings.Split(new string[] { "<br>" }, StringSplitOptions.None);
                    foreach (var item in results)
                    {
                        if (item.Length > 1)
                        {
                            if (!item.Contains("0.0.0.0"))
                            {
                                blacklist.Add(item);
                            }
                        }
                    }
                    return blacklist;
                }
                catch (Exception e) {
                    return new List<string>();
                }
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Reads the blacklist page only to refresh sessionKey, then posts the clear_list action.
        /// Success needs HTTP 200 and no "Session expired" in the body.
        /// </summary>
        private bool ClearBlacklist()
        {
            GetServiceBlacklist();
            var request = new RestRequest("/" + productCode + "_blocksite." + productSuffixCode, Method.POST, DataFormat.Xml);

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddParameter("skeyword", "1");
            request.AddParameter("cfKeyWord_Domain", "");
            request.AddParameter("h_skeyword", "");
            request.AddParameter("h_KeyWordList", "");
            request.AddParameter("h_KeyWordListRemove", "");
            request.AddParameter("h_ruleSelect", "0");
            request.AddParameter("h_trustipenable", "disable");
            request.AddParameter("c4_Trusted_IPAddress", "");
            request.AddParameter("todo", "clear_list");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo_urlAddaction", "");
            request.AddParameter("todo_urlRemoveaction", "");
            request.AddParameter("url_setting", "");
            request.AddParameter("this_file", productCode + "_block_sites.html");
            request.AddParameter("next_file", productCode + "_block_sites.html");
            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("Session expired"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the list, then reads the page again so the save uses a freshly scraped key rather
        /// than the one sent with the clear. The result of the clear is not checked.
        /// </summary>
        public bool SetServiceBlacklist(List<string> blackList)
        {
            ClearBlacklist();
            GetServiceBlacklist();

            var request = new RestRequest("/" + productCode + "_blocksite." + productSuffixCode, Method.POST, DataFormat.Xml);

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", Token);
            request.AddParameter("skeyword", "1");
            request.AddParameter("cfKeyWord_Domain", "");
            request.AddParameter("ruleSelect", "");
            request.AddParameter("h_skeyword", "1");
            // Entries are joined with '^', e.g. ["a.com", "b.net"] becomes "a.com^b.net"; an empty
            // list sends "".
            request.AddParameter("h_KeyWordList", string.Join("^", blackList));
            request.AddParameter("h_KeyWordListRemove", "");
            request.AddParameter("h_ruleSelect", "");
            request.AddParameter("h_trustipenable", "disable");
            request.AddParameter("c4_Trusted_IPAddress", "0.0.0.0");
            request.AddParameter("todo", "save");
            request.AddParameter("sessionKey", sessionKey);
            request.AddParameter("todo_urlAddaction", "set_url");
            request.AddParameter("todo_urlRemoveaction", "");
            // Sends the same three leading fields that GetServiceBlacklist filters out when
            // reading.
            request.AddParameter("url_setting", "1<br>0<br>0.0.0.0<br>");
            request.AddParameter("this_file", productCode + "_block_sites.html");
            request.AddParameter("next_file", productCode + "_block_sites.html");
            var response = Client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("Session expired"))
            {
                return false;
            }

            return true;
        }

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
            // Reservation ONLY not available on this firmware
        }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// From here to the end of the class, each member returns a fixed empty, false or void
        /// result and sends no request to the router.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode macFilterMode)
        {
        }
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }
        public void WifiMacFilteringRemoveDevice(DeviceDetails addDevice)
        {
        }
        public void WifiMacFilteringRemoveAllDevices()
        {
        }
        /// <summary>
        /// Returns false without reading the firewall; the block state reaches the app through
        /// AppData.BlockAllStatus, set by the sync methods.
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
