/*
 * Drives one family of routers through a JSON request API and implements the app's controller
 * interface: login, Wi-Fi listing, per-device and whole-network blocking, schedules, guest Wi-Fi
 * and DHCP reservations. After DoLogin succeeds, DetectRouterFeatures chooses one of two blocking
 * back ends, and most public methods branch on that choice. One back end uses REJECT rules in the
 * Custom firewall chain, keyed by IP address. The other uses parental-control TimeSlotList,
 * MACAddressList and Rule entries linked by uid. Every request body is a hand-built JSON string
 * carrying the shared request id, session id, cnonce and auth key, and a rejected reply triggers
 * Login() and one resend.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using WifiController.BriviTixSagemcom.Responses;
using static WiFiController.Models.Helpers.Common;
using static WiFiController.Models.RouterModels.RouterDetails;

namespace WifiController.BriviTixSagemcom
{
    /// <summary>
    /// State kept across calls lives in AppData, whose RouterDetails and AllKnownDevices are both
    /// read and written, in Client, and in UseFirewallBlocking. This class only ever sets
    /// UseFirewallBlocking to true, and only in DetectRouterFeatures. Every call that branches on
    /// the flag therefore depends on login having run feature detection first.
    /// </summary>
    public class Router077 : ControllerSegemcomBase, IControllerInterface
    {
        #region -  Initialisation  -

        /// <summary>
        /// AppData must be assigned before Init runs, because Init writes capability flags into
        /// AppData.RouterDetails and builds the REST client from its HttpType and IpAddress.
        /// </summary>
        public Router077(AppData appData)
        {
            AppData = appData;
            Init();
        }
        private void Init()
        {
            // These are the capabilities advertised to the rest of the app: MAC-filter style
            // blocking, per-device blocking, reboot and event log. The operator is left as
            // "Unknown".
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            Client = new RestClient(AppData.RouterDetails.HttpType + "://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
        }
        #endregion

        #region -  IControllerInterface implementation  -

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Reports success without contacting the router; the real session is opened later by
        /// Login.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Any failure of DoLoginNow, whatever its cause, is reported as LoginFailMismatch; no
        /// other failure status is produced here.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLoginNow())
                return new LoginResult { LoginResultStatus = LoginResultStatus.Success };

            return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
        }



        /// <summary>
        /// DoRouterVersionInfo runs before DetectRouterFeatures, which branches on
        /// RouterDetails.Model; RouterVersionInfo repeats the same pair. If DoLogin fails, neither
        /// runs, so UseFirewallBlocking keeps whatever value it already had and the blocking mode
        /// does not change.
        /// </summary>
        private bool DoLoginNow()
        {
            if (!DoLogin())
                return false;

            DoRouterVersionInfo();
            DetectRouterFeatures();
            return true;
        }

        public void Logout()
        {
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Startup sync. In firewall mode it enables rule uid 1 of the Custom chain, sets the
        /// firewall config to CUSTOM and switches IPv6 off, then stops. In parental-control mode it
        /// fixes the scheduler settings, then removes any enabled BLOCK/REJECT rules still present
        /// in the Custom firewall chain.
        /// </summary>
        public void SyncLaunch()
        {
            DoGetWirelessNetworks();
            if (UseFirewallBlocking)
            {
                EnableFirewall();
                SetFirewallCustom();
                EnsureIpV6Disabled();
                return;
            }

            DetermineScheduleType();
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.DifferentTimesPerDay;
            // MaxSchedules caps how many schedules the app offers. GetDeviceRestriction and
            // DoScheduleDevice_Hourly both test SchedulerMode, so DifferentTimesPerDay selects
            // their per-hour day-mask handling.
            AppData.RouterDetails.MaxSchedules = 32;
            RemoveFirewallBlockedForOtherFastModelsPrecaution();
        }

        /// <summary>
        /// Like SyncLaunch, but it first merges newly seen devices and reads the current
        /// restrictions. In parental-control mode it then wipes every TimeSlotList, Rule and
        /// MACAddressList on the router before applying the scheduler settings, so the wizard
        /// finishes with an empty parental-control table.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            DoGetWirelessNetworks();
            ScanForNewDevices();
            // The returned list is discarded. In parental-control mode the call still goes through
            // MacFilteringList, which switches parental control on if it was off.
            Restrictions();
            if (UseFirewallBlocking)
            {
                EnableFirewall();
                SetFirewallCustom();
                EnsureIpV6Disabled();
                return;
            }

            // Deletes time-slot lists first, then rules, then MAC lists; each step re-reads the
            // tree and sends one batch for its kind.
            DeleteParentalControls();

            DetermineScheduleType();
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.DifferentTimesPerDay;
            AppData.RouterDetails.MaxSchedules = 32;
            RemoveFirewallBlockedForOtherFastModelsPrecaution();
        }

        /// <summary>
        /// Runs version and feature detection on every sync before listing Wi-Fi. In firewall mode
        /// that detection also re-checks access control, address reservations and IPv6 each time.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
            DoGetWirelessNetworks();
        }

        /// <summary>
        /// Wifi Mac filtering is the method of always blocking individual devices from gaining acess to the WiFi network.
        /// Originally this was performed via the Wifi MAC Filtering method.
        /// For some routers I have had to move over to an alternative method, which is by adding to a custom firewall rule.
        /// </summary>
        /// <returns></returns>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            // Wi-Fi MAC filtering is not offered here. Blocking goes through the parental-control
            // or firewall paths, and the MAC-filter members below either do nothing or return
            // empty results.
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

        /// <summary>
        /// Spaces become hyphens first, then each listed character is removed. For example, "Kid's
        /// Tablet #1" becomes "Kid's-Tablet-#1" and then "Kids-Tablet-1".
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            List<string> charsToRemove = new List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };
            // Aggregate threads the name through one Replace per list entry, in list order.
            // Characters not in the list, such as '-', '_' or '}', are kept.
            return charsToRemove.Aggregate(deviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
        }


        /// <summary>
        /// Adds a DHCP static reservation in the default pool for every known device whose MAC is
        /// not already reserved, comparing MACs case-insensitively. Firewall blocking matches on
        /// source IP, so pinning each device's address keeps a rule aimed at the same device. Any
        /// exception ends the pass silently; devices handled before it keep their new reservations.
        /// </summary>
        private void EnsureAllIpAddressesReserved()
        {
            try
            {
                // A deferred query over the list that AddressReservations returns. If that read
                // fails, the list is empty, so every known device gets a reservation request.
                var reservedAddresses = AddressReservations().Select(m => m.MacAddress);

                var notReservedDevices = AppData.AllKnownDevices.Where(p => !reservedAddresses.Any(p2 => p2.Equals(p.MacAddress, StringComparison.InvariantCultureIgnoreCase)));
                foreach (var rd in notReservedDevices)
                {
                    // Reserves the device's current DeviceIpAddress for its MAC; the reply to each
                    // request is not checked.
                    AddressReservation(rd, true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Merges the router's device list into AppData.AllKnownDevices and returns only the
        /// newcomers. In firewall mode it then reserves addresses for devices that lack one and
        /// re-disables IPv6, so newly seen devices can be blocked by IP.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {
            var adr = DoConnectedDevices();
            var newDevices = AppData.AllKnownDevicesAddAnyNewDevices(adr, true);

            if (UseFirewallBlocking)
            {
                EnsureAllIpAddressesReserved();
                EnsureIpV6Disabled();
            }
            return newDevices;
        }

        /// <summary>
        /// A model string containing "5364" selects firewall blocking: parental control is switched
        /// on if needed, addresses are reserved, and IPv6 on the LAN bridge is turned off. Any
        /// other model keeps parental-control blocking and gets the fixed router-side scheduler
        /// settings. UseFirewallBlocking is set only in the first branch.
        /// </summary>
        public void DetectRouterFeatures()
        {
            if (AppData.RouterDetails.Model.Contains("5364"))
            {
                UseFirewallBlocking = true;
                EnsureAccessControlIsEnabled();
                EnsureAllIpAddressesReserved();
                EnsureIpV6Disabled();
                return;
            }
            else
            {
                DetermineScheduleType();
                AppData.RouterDetails.SchedulerType = ScheduleType.Router;
                AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
                AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
                AppData.RouterDetails.SchedulerMode = SchedulerMode.DifferentTimesPerDay;
                AppData.RouterDetails.MaxSchedules = 32;
            }
        }

        /// <summary>
        /// IsIpV6Enabled answers true when it cannot read the state, so a failed read still leads
        /// to a disable attempt.
        /// </summary>
        private void EnsureIpV6Disabled()
        {
            if (IsIpV6Enabled())
                DisableIPv6();
        }

        /// <summary>
        /// Keeps only the entries of DoConnectedDevices flagged Connected; ScanForNewDevices uses
        /// the unfiltered list instead.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            return DoConnectedDevices().FindAll(m => m.Connected);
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
        /// Returns Online without contacting the router, as RouterOnlineStatus also does through
        /// GetOnlineStatus.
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
        /// The same version-then-feature pair that DoLoginNow runs, so calling it can switch
        /// UseFirewallBlocking on and trigger that branch's side effects.
        /// </summary>
        public void RouterVersionInfo()
        {
            DoRouterVersionInfo();
            DetectRouterFeatures();
        }

        /// <summary>
        /// Switches Device/Firewall/Config to the value CUSTOM; the block rules this class adds
        /// live in the chain named Custom. Returns true for an accepted reply, and false after a
        /// second rejection or any exception.
        /// </summary>
        private bool SetFirewallCustom()
        {
            try
            {
                // Refreshes the shared request id, cnonce and auth key that the body below embeds.
                // Every request in this class does this right before building its JSON, and the
                // body built here is reused unchanged for the resend after Login.
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                 @",""priority"":false,""actions"":[{""id"":0,""method"":""setValue"",""xpath"":""Device/Firewall/Config"",""parameters"":{""value"":""CUSTOM""}}],""cnonce"":" + _cnonce + @",""auth-key"":""" + _authKey +
                                 @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                // This is the success test used for every request here: the upper-cased error
                // description must contain "OK" or "XMO_REQUEST_NO_ERR" as a substring. Anything
                // else triggers Login() and one resend of the identical body, and a second failure
                // gives up.
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return DoGetWirelessNetworks();
        }

        /// <summary>
        /// Tries three alias layouts for the primary 2.4 GHz and 5 GHz networks in a fixed order,
        /// stopping at the first that yields any network, then appends the guest networks. With
        /// both primaries and one guest the count is 3, so IsGuestNetworkAvailable becomes true;
        /// with only one primary, two guests are needed. The flag is only ever set here, never
        /// cleared.
        /// </summary>
        private List<WirelessNetwork> DoGetWirelessNetworks()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            wirelessNetworks.AddRange(GetWirelessBasic_BriviTixType());
            if (wirelessNetworks.Count == 0)
                wirelessNetworks.AddRange(GetWirelessBasic_Bt6aType());
            if (wirelessNetworks.Count == 0)
                wirelessNetworks.AddRange(GetWirelessBasic_SpeeedPortProType());

            wirelessNetworks.AddRange(GetGuestNetwork());
            if (wirelessNetworks.Count > 2)
                AppData.RouterDetails.IsGuestNetworkAvailable = true;
            return wirelessNetworks;
        }


        /// <summary>
        /// Reads guest Wi-Fi in one request made of eight getValue actions with ids 0 to 7. The
        /// parsing below reads positions 2, 4 and 6 for the 2.4 GHz SSID Enable, name and
        /// passphrase, and 3, 5 and 7 for the same 5 GHz values. Reply actions are read by
        /// position, so reordering the request shifts every index.
        /// </summary>
        private List<WirelessNetwork> GetGuestNetwork()
        {
            var wirelessNetworks = new List<WirelessNetwork>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_2_4']/Enable"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":1,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_5']/Enable"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":2,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias='GUEST_2_4']/Enable"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":3,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias='GUEST_5']/Enable"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":4,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias='GUEST_2_4']/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":5,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias='GUEST_5']/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":6,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_2_4']/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":7,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_5']/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return wirelessNetworks;
                }
                // Each band sits in its own try block. A missing callback, a null from
                // FirstOrDefault or too few actions therefore drops only that band, not the whole
                // result.
                try     // Allow to fails individually
                {
                    var SSIDStatus_2_4 = ra.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();
                    var SSID_2_4 = ra.reply.actions[4].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_2_4 = ra.reply.actions[6].callbacks.FirstOrDefault().parameters.value.ToString();

                    // Enabled is true only when the SSID Enable value, lower-cased, equals "true".
                    // Security, broadcast and network type are fixed values, not read from the
                    // router.
                    var wl24 = new WirelessNetwork
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = SSIDStatus_2_4.ToLower() == "true",
                        Passphrase = Passphrase_2_4,
                        Ssid = SSID_2_4
                    };
                    wirelessNetworks.Add(wl24);
                }
                catch { }

                try     // Allow to fails individually
                {
                    var SSIDStatus_5 = ra.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();
                    var SSID_5 = ra.reply.actions[5].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_5 = ra.reply.actions[7].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl5 = new WirelessNetwork
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = SSIDStatus_5.ToLower() == "true",
                        Passphrase = Passphrase_5,
                        Ssid = SSID_5
                    };
                    wirelessNetworks.Add(wl5);
                }
                catch { }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworks;
        }


        /// <summary>
        /// Third layout tried, using SSID aliases WLAN_2_4 and WLAN_5 with matching access points.
        /// The request ids start at 1, but the reply is read by position, so the SSIDs are
        /// actions[0] and [1] and the passphrases [2] and [3]. Enabled is always reported true
        /// because no Enable value is requested.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic_SpeeedPortProType()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":1,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias=\""WLAN_2_4\""]/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":2,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias=\""WLAN_5\""]/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":3,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias=\""WLAN_2_4\""]/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":4,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias=\""WLAN_5\""]/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return wirelessNetworks;
                }
                try     // Allow to fails individually
                {
                    var SSID_2_4 = ra.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_2_4 = ra.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl24 = new WirelessNetwork
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = Passphrase_2_4,
                        Ssid = SSID_2_4
                    };
                    wirelessNetworks.Add(wl24);
                }
                catch { }

                try     // Allow to fails individually
                {
                    var SSID_5 = ra.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_5 = ra.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl5 = new WirelessNetwork
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = Passphrase_5,
                        Ssid = SSID_5
                    };
                    wirelessNetworks.Add(wl5);
                }
                catch { }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworks;
        }

        /// <summary>
        /// First layout tried: 2.4 GHz from SSID WL_PRIV with its passphrase from access point
        /// PRIV0, and 5 GHz from SSID WL_VIDEO_5G with access point VID1. Reply positions pair up
        /// as 0/1 and 2/3. An empty result, from a rejected request or unparsable values, makes
        /// DoGetWirelessNetworks fall through to the next layout.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic_BriviTixType()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":1,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias=\""WL_PRIV\""]/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":2,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias=\""PRIV0\""]/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":3,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias=\""WL_VIDEO_5G\""]/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":4,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias=\""VID1\""]/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return wirelessNetworks;
                }
                try     // Allow to fails individually
                {
                    var SSID_2_4 = ra.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_2_4 = ra.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl24 = new WirelessNetwork
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = Passphrase_2_4,
                        Ssid = SSID_2_4
                    };
                    wirelessNetworks.Add(wl24);
                }
                catch { }

                try     // Allow to fails individually
                {
                    var SSID_5 = ra.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_5 = ra.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl5 = new WirelessNetwork
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = Passphrase_5,
                        Ssid = SSID_5
                    };
                    wirelessNetworks.Add(wl5);
                }
                catch { }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworks;
        }
        /// <summary>
        /// Second layout tried, using SSIDs WL_PRIV2G and WL_PRIV5G with access points PRIV0 and
        /// PRIV1. The position pairing is the same as in the first layout.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic_Bt6aType()
        {
            List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":1,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias=\""WL_PRIV2G\""]/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":2,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias=\""PRIV0\""]/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":3,""method"":""getValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias=\""WL_PRIV5G\""]/SSID"",""options"":{""capability-flags"":{""interface"":true}}},{""id"":4,""method"":""getValue"",""xpath"":""Device/WiFi/AccessPoints/AccessPoint[Alias=\""PRIV1\""]/Security/KeyPassphrase"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return wirelessNetworks;
                }
                try     // Allow to fails individually
                {
                    var SSID_2_4 = ra.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_2_4 = ra.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl24 = new WirelessNetwork
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = Passphrase_2_4,
                        Ssid = SSID_2_4
                    };
                    wirelessNetworks.Add(wl24);
                }
                catch { }

                try     // Allow to fails individually
                {
                    var SSID_5 = ra.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();
                    var Passphrase_5 = ra.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wl5 = new WirelessNetwork
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = Passphrase_5,
                        Ssid = SSID_5
                    };
                    wirelessNetworks.Add(wl5);
                }
                catch { }
            }
            catch (Exception ex)
            {
            }

            return wirelessNetworks;
        }


        /// <summary>
        /// Runs on the parental-control path. It removes every enabled BLOCK/REJECT rule found in
        /// the Custom firewall chain, then re-enables rule uid 1 of the Medium chain. Nothing
        /// changes when no such rules exist.
        /// </summary>
        private void RemoveFirewallBlockedForOtherFastModelsPrecaution()
        {
            var macFilteringListFirewall = MacFilterList_Firewall();
            if (macFilteringListFirewall.Count == 0)
                return;
            // Each removal re-reads the chain and deletes the first rule mapped to that MAC. If
            // one MAC has two rules, it appears twice in this loop, so both rules go.
            foreach (var device in macFilteringListFirewall)
                DoUnrestrictkDevice_Firewall(device);
            SetFirewallBackToMediumDefault();
        }

        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(device, restrictMode);
        }

        /// <summary>
        /// Block and Schedule first clear the device's current entries, then write the new
        /// restriction. A mode outside the three handled cases returns without touching the router.
        /// </summary>
        private void DoRestrict(DeviceDetails device, RestrictMode restrictMode)
        {
            if (UseFirewallBlocking)
            {
                switch (restrictMode)
                {
                    case RestrictMode.Unrestrict:
                        DoUnrestrictkDevice_Firewall(device);
                        break;
                    case RestrictMode.Block:
                        DoUnrestrictkDevice_Firewall(device);
                        DoBlockDevice_Firewall(device);
                        break;
                    // The firewall rules built here carry no time fields, so this case changes
                    // nothing on the router.
                    case RestrictMode.Schedule:

                        break;
                    default:
                        return;
                }
                return;
            }

            switch (restrictMode)
            {
                case RestrictMode.Unrestrict:
                    DoUnrestrictkDevice(device);
                    break;
                case RestrictMode.Block:
                    DoUnrestrictkDevice(device);
                    DoBlockDevice(device);
                    break;
                case RestrictMode.Schedule:
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice_Hourly(device);
                    break;
                default:
                    return;
            }
        }


        /// <summary>
        /// Applies the same mode to each device in turn. Every call makes its own router round
        /// trips, and the per-device helpers swallow their errors, so one failed device does not
        /// stop the rest.
        /// </summary>
        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            foreach (var device in devices)
                Restrict(device, restrictMode);
        }

        #region -  Enable ParentalControls -

        /// <summary>
        /// Writes Enable=true only when the read reports parental control off. A failed read also
        /// reports false, so it leads to a write attempt as well. Returns false if that write fails
        /// or an exception escapes.
        /// </summary>
        private bool EnsureAccessControlIsEnabled()
        {
            try
            {
                if (!IsAccessControlIsEnabled())
                    return AccessControlEnableSet(true);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the whole ParentalControl subtree; the callback value is JSON text that is
        /// deserialized a second time into the parental-control model. The Enable flag is cached in
        /// AccessControlEnabled and returned, and a rejected read or any exception gives false.
        /// </summary>
        private bool IsAccessControlIsEnabled()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Services/ParentalControl"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                                @",""auth-key"":""" + _authKey + @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                var blackList = JsonConvert.DeserializeObject<Sagemcom_Value_ParentalControl>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());
                
                AccessControlEnabled = blackList.ParentalControl.Enable;
                return AccessControlEnabled;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #endregion
        #region -  Device Restrictions  -

        /// <summary>
        /// Builds the app's view of parental-control restrictions: one DeviceDetails per
        /// MACAddressList except the one aliased BlockAllDevices. Each entry is classified by
        /// GetDeviceRestriction using the rules and time-slot lists from the same reply. Because it
        /// switches parental control on first, every caller also enables it. A bad entry is
        /// skipped, and a failed read returns what was collected so far.
        /// </summary>
        private List<DeviceDetails> MacFilteringList()
        {
            EnsureAccessControlIsEnabled();
            List<DeviceDetails> restrictions = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                                @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Services/ParentalControl"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                                @",""auth-key"":""" + _authKey + @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return restrictions;
                }
                // MAC lists, rules and time-slot lists all come from this single snapshot and are
                // cross-referenced against each other, so each classification reflects one
                // consistent read.
                var blackList = JsonConvert.DeserializeObject<Sagemcom_Value_ParentalControl>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());

                var macAddresslist = blackList.ParentalControl.MACAddressLists;
                var timeSlotInfo = blackList.ParentalControl.TimeSlotLists;
                var rules = blackList.ParentalControl.Rules;
                var restrictionLists = blackList.ParentalControl.RestrictionLists;

                for (int i = 0; i < macAddresslist.Count(); i++)
                {
                    try
                    {
                        if (macAddresslist[i].Alias != "BlockAllDevices")
                        {
                            DeviceDetails device = new DeviceDetails();
                            device = GetDeviceRestriction(macAddresslist[i], rules, timeSlotInfo);
                            restrictions.Add(device);
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return restrictions;
        }

       

        private DeviceDetails GetDeviceRestriction(Sagemcom_Macaddresslist parentalControlDeviceFromRouter, List<Sagemcom_Rule> rules, List<Sagemcom_Timeslotlist> timeslotInfo)
        {
            var result = new DeviceDetails();
            result.MacAddress = parentalControlDeviceFromRouter.MACAddresses;
            result.DeviceIpAddress = parentalControlDeviceFromRouter.IPAddress;
            result.Vm2Index = parentalControlDeviceFromRouter.uid; // the mac adrress reference uid. To scan for this in the rule section
            foreach (var rule in rules)
            {
                if (rule.MACAddresses.Contains(string.Format("@uid='{0}'", result.Vm2Index)))
                {
                    result.RuleId = rule.uid;
                    if (string.IsNullOrEmpty(rule.TimeSlots))
                        result.TimeslotId = -1;
                    else
                    {
                        var txtparts = rule.TimeSlots.Split('\'');
                        if (txtparts.Length > 1)
                        {
                            try
                            {
                                result.TimeslotId = Int32.Parse(txtparts[1]);
                            }
                            catch (Exception e)
                            {
                                result.TimeslotId = -1;
                            }
                        }
                        else
                            result.TimeslotId = -1;
                    }
                    // The first matching rule decides. An enabled rule ends the search and its
                    // time slot sets the mode below; a disabled rule returns Unrestrict at once.
                    if (rule.Enable)    // Block rule active for device
                        break;
                    else
                    {
                        result.RestrictMode = RestrictMode.Unrestrict;
                        result.Blocked = false;
                        return result;
                    }
                }
            }

            // A rule with no usable time slot counts as unrestricted. So does a slot uid that is
            // missing from the reply's lists, checked just below.
            if (result.TimeslotId == -1)
            {
                result.RestrictMode = RestrictMode.Unrestrict;
                result.Blocked = false;
                return result;
            }

            var timeslotDetails = timeslotInfo.Find(m => m.uid == result.TimeslotId);
            if (timeslotDetails == null)
            {
                result.RestrictMode = RestrictMode.Unrestrict;
                result.Blocked = false;
                return result;
            }
            // Always=true is the shape DoBlockDevice creates, so it maps back to Block; any other
            // list becomes a schedule.
            if (timeslotDetails.Always)
            {
                result.RestrictMode = RestrictMode.Block;
                result.Blocked = true;
                return result;
            }

            result.RestrictMode = RestrictMode.Schedule;
            result.Blocked = false;
            result.ScheduleAssigned = new Schedule { Enabled = true };
            // The schedule's Id is the router's TimeSlotList uid. ScheduleDelete, ScheduleUpdate
            // and ScheduleEnable compare this Id against device.ScheduleAssigned.Id.
            result.ScheduleAssigned.Id = result.TimeslotId;

            if (timeslotDetails.TimeSlots.Count() != 0)
            {
                // A single slot becomes a plain days/start/end schedule, built through the shared
                // conversion helpers.
                if (timeslotDetails.TimeSlots.Count() == 1)
                {
                    result.ScheduleAssigned.Days = GetDaysOfWeekFromMonday(timeslotDetails.TimeSlots[0].WeekDays);
                    result.ScheduleAssigned.StartTime = GetTimeSpanFromSecondsOfDay(timeslotDetails.TimeSlots[0].StartTime);
                    result.ScheduleAssigned.EndTime = GetTimeSpanFromSecondsOfDay(timeslotDetails.TimeSlots[0].EndTime);
                }
                else
                {
                    // Per-day mode rebuilds seven day strings, indexed 0 to 6 in the same order
                    // GetCurrentDayValue uses, and then paints each slot's hours into its day.
                    if (AppData.RouterDetails.SchedulerMode == SchedulerMode.DifferentTimesPerDay)
                    {
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000000000001");
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000000000010");
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000000000100");
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000000001000");
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000000010000");
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000000100000");
                        result.ScheduleAssigned.DayInfo.Add("0000000000000000000000001000000");

                        foreach (var ts in timeslotDetails.TimeSlots)
                        {
                            var startTime = ts.StartTime;
                            var endTime = ts.EndTime;
                            var dayValue = ts.WeekDays;
                            int dayIndex = 0;

                            // Hours are whole numbers, because seconds are divided by 3600 and
                            // truncated. For example, a slot from 8:00 to 10:00 (28800 to 36000)
                            // gives hoursStart 8 and lengthOfEdit 2.
                            int hoursStart = startTime / 3600;
                            int lengthOfEdit = (endTime / 3600) - hoursStart;

                            // Maps a WeekDays value back to a day index, the inverse of
                            // GetCurrentDayValue: 1000000 gives 0 and 1 gives 6. Any other value,
                            // such as several days combined, leaves dayIndex at 0.
                            switch (dayValue)
                            {
                                case 1000000:
                                    dayIndex = 0;
                                    break;
                                case 100000:
                                    dayIndex = 1;
                                    break;
                                case 10000:
                                    dayIndex = 2;
                                    break;
                                case 1000:
                                    dayIndex = 3;
                                    break;
                                case 100:
                                    dayIndex = 4;
                                    break;
                                case 10:
                                    dayIndex = 5;
                                    break;
                                case 1:
                                    dayIndex = 6;
                                    break;
                            }

                            string hourEdit = "";
                            for (int j = 0; j < lengthOfEdit; j++)
                            {
                                hourEdit = hourEdit + "1";
                            }

                            // Hours are stored right to left in the first 24 characters, so hour h
                            // sits at index 23 - h. For 8:00 to 10:00, two characters at index 24
                            // - 8 - 2 = 14 become "11", marking hour 9 at index 14 and hour 8 at
                            // index 15; getTimeSlots reverses the string to read it back.
                            result.ScheduleAssigned.DayInfo[dayIndex] = result.ScheduleAssigned.DayInfo[dayIndex].Remove(24 - hoursStart - lengthOfEdit, lengthOfEdit).Insert(24 - hoursStart - lengthOfEdit, hourEdit);
                        }
                    }
                    else
                    {
                        // Outside per-day mode, several slots are read as a midnight split of the
                        // shape DoScheduleDevice_Daily writes: days and start come from the first
                        // slot, and the end comes from the second.
                        result.ScheduleAssigned.Days = GetDaysOfWeekFromMonday(timeslotDetails.TimeSlots[0].WeekDays);
                        result.ScheduleAssigned.StartTime = GetTimeSpanFromSecondsOfDay(timeslotDetails.TimeSlots[0].StartTime);
                        result.ScheduleAssigned.EndTime = GetTimeSpanFromSecondsOfDay(timeslotDetails.TimeSlots[1].EndTime);
                    }
                }
            }

            return result;
        }

        private List<string> GetWeeklyDayInfo(Sagemcom_Timeslotlist timeslotList)
        {
            List<string> weekDayOutput = new List<string>();

            for (int i = 0; i < timeslotList.TimeSlots.Count; i++)
            {
                var startTime = timeslotList.TimeSlots[i].StartTime;
                var endTime = timeslotList.TimeSlots[i].EndTime;
                var dayValue = timeslotList.TimeSlots[i].WeekDays;
            }

            return weekDayOutput;
        }

        /// <summary>
        /// Writes ParentalControl/Enable as a bare JSON boolean, built from the lower-cased bool.
        /// The value is cached in AccessControlEnabled only after the router accepts the write.
        /// </summary>
        private bool AccessControlEnableSet(bool enable)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""setValue"",""xpath"":""Device/Services/ParentalControl/Enable"",""parameters"":{""value"":" + enable.ToString().ToLower() + @"}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                AccessControlEnabled = enable;
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        #region -  Scheduler  -

        /// <summary>
        /// Null or empty input comes back unchanged; otherwise the result is at most maxLength
        /// leading characters, so "abcdef" with 4 gives "abcd".
        /// </summary>
        string TruncateLongString(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// Turns a schedule's DayInfo strings into router time slots. Only the first 24 characters
        /// count, reversed so that position j means hour j. Each run of '1's becomes one slot from
        /// j*3600 to the hour where the run ends, with WeekDays from GetCurrentDayValue of the
        /// DayInfo index. A day whose first 24 characters are all '0' produces nothing.
        /// </summary>
        List<Sagemcom_Timeslot> getTimeSlots(Schedule schedule)
        {
            List<Sagemcom_Timeslot> timeSlot = new List<Sagemcom_Timeslot>();
            for (int i = 0; i < schedule.DayInfo.Count(); i++)
            {
                string scheduleDay;
                if (schedule.DayInfo[i].StartsWith("000000000000000000000000"))            // Starting from midnight on Sunday
                    continue;
                else
                {
                    scheduleDay = schedule.DayInfo[i];
                    scheduleDay = TruncateLongString(scheduleDay, 24);
                    scheduleDay = Common.Reverse(scheduleDay);
                    Sagemcom_Timeslot timeSlotFromOneSequence = new Sagemcom_Timeslot();
                    int dayIndex = GetCurrentDayValue(i);
                    if (dayIndex == -1)
                        throw new Exception("Index issue with dayIndex!");

                    Sagemcom_Timeslot oneSegment = new Sagemcom_Timeslot();

                    char startChar = '0';
                    // Worked example: a reversed day 2 with '1' only at j = 8 and 9. At j=8 the
                    // character flips to '1', giving StartTime 28800 and WeekDays 10000. At j=10
                    // it flips back to '0', so EndTime is 36000, the slot is added and a fresh one
                    // is started.
                    for (int j = 0; j < 24; j++)
                    {
                        if (j == 0)
                            oneSegment = new Sagemcom_Timeslot();
                        char cj = scheduleDay[j];

                        if (cj != startChar)
                        {
                            startChar = cj;
                            if (cj == '1')
                            {
                                oneSegment.StartTime = j * 3600;
                                oneSegment.WeekDays = dayIndex;
                            }
                            else
                            {
                                oneSegment.EndTime = j * 3600;
                                timeSlot.Add(oneSegment);
                                oneSegment = new Sagemcom_Timeslot();
                            }
                        }
                        // A run still open at hour 23 closes at (23+1)*3600 = 86400. For example,
                        // hours 22 and 23 set give one slot from 79200 to 86400.
                        if (j == 23 && cj=='1')
                        {
                            oneSegment.EndTime = (j+1) * 3600;
                            timeSlot.Add(oneSegment);
                        }
                    }
                }
            }
            return timeSlot;
        }

        /// <summary>
        /// Encodes a DayInfo index as the router's WeekDays value, one decimal digit per day: index
        /// 0 gives 1000000 and index 6 gives 1. Anything outside 0 to 6 returns -1, which
        /// getTimeSlots turns into an exception.
        /// </summary>
        int GetCurrentDayValue(int dayIndexStartingAtSunday)
        {
            switch (dayIndexStartingAtSunday)
            {
                case 0: return 1000000;
                case 1: return 100000;
                case 2: return 10000;
                case 3: return 1000;
                case 4: return 100;
                case 5: return 10;
                case 6: return 1;
                default: return -1;
            }
        }

        Schedule getScheduleFromTimeSlots(List<Sagemcom_Timeslot> timeslots)
        {
            Schedule schedulde = new Schedule();
            return schedulde;
        }

        /// <summary>
        /// Writes device.ScheduleAssigned to the router in two requests, and only when
        /// SchedulerMode is DifferentTimesPerDay; other modes write nothing. The first request
        /// creates a TimeSlotList with Always=false, adds each slot under TimeSlotList[last()] (the
        /// list action 0 just made) and creates a MACAddressList for the device. The second adds an
        /// enabled DROP rule linking the two by uid, so it can only be built after the first reply
        /// arrives.
        /// </summary>
        private void DoScheduleDevice_Hourly(DeviceDetails device)
        {
            try
            {
                if (AppData.RouterDetails.SchedulerMode == SchedulerMode.DifferentTimesPerDay)
                {
                    var timeSlots = getTimeSlots(device.ScheduleAssigned);
                    UpdateCNonceAuthKeyAndRequestId();
                    string jsonStr = "";
                    jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists"",""parameters"":{""value"":{""TimeSlotList"":{""Always"":false}}}},";

                    for (int i = 0; i < timeSlots.Count; i++)
                    {
                        // Slot actions take ids 1 to n after the list creation at id 0, and the
                        // MAC list gets id n+1. A schedule with no hours set still creates an
                        // empty list and a MAC entry.
                        jsonStr = jsonStr + @"{ ""id"":" + (i + 1) + @",""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots"",""parameters"":{ ""value"":{ ""TimeSlot"":{ ""WeekDays"":" + timeSlots[i].WeekDays + @",""StartTime"":" + timeSlots[i].StartTime + @",""EndTime"":" + timeSlots[i].EndTime + @"}}}},";
                    }

                    

                    jsonStr = jsonStr + @"{ ""id"":" + (timeSlots.Count + 1) + @",""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists"",""parameters"":{ ""value"":{ ""MACAddressList"":{ ""AllDevices"":false,""MACAddresses"":""" + device.MacAddress + @"""}}}}";
                    jsonStr = jsonStr + @"],""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey + @"""}}";
                    var resp2 = SendCommand(jsonStr);
                    BriviTixResponse ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        Login();
                        resp2 = SendCommand(jsonStr);
                        ra = ReadResponse(resp2);
                        if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                            !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                            return; // Add device failed - abort!
                    }
                    // The new uids come from the callback xpath of the first and last reply
                    // actions, split on apostrophes, so "...TimeSlotList[@uid='7']" gives "7".
                    // This works only while the MAC-list creation stays the last action.
                    string timeSlotVm2Index = ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];
                    string macVm2Index = ra.reply.actions.LastOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];

                    UpdateCNonceAuthKeyAndRequestId();
                    jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/Rules"",""parameters"":{""value"":{""Rule"":{""Enable"":true,""TimeSlots"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + timeSlotVm2Index + @"']"",""MACAddresses"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + macVm2Index + @"']"",""WANAccess"":""DROP""}}}}],""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey + @"""}}";
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        Login();
                        resp2 = SendCommand(jsonStr);
                        ra = ReadResponse(resp2);
                        if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                            !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                            return; // Add device failed - abort!
                    }
                }

                return;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Variant for a single daily window. Start and end come from the schedule's time strings
        /// and are clamped to 86340. When the end is earlier than the start, the window crosses
        /// midnight and is split into two slots. The new TimeSlotList uid is stored on the known
        /// device in VmStorageSegment before the DROP rule is added.
        /// </summary>
        private void DoScheduleDevice_Daily(DeviceDetails device)
        {
            // Only devices present in AllKnownDevices are scheduled; the MAC comparison is
            // case-insensitive through ToUpper.
            var knownDevice = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (knownDevice == null)    // must have been unrestricted
                return;

            try
            {
                var secondsOfDay = 86340; // 23:59 end of day
                var midnightTransition = false;
                var days = ScheduleGetDaysIntFromMonday(device.ScheduleAssigned);
                UpdateCNonceAuthKeyAndRequestId();
                int startSecond = Common.GetSecondsOfDayTimeString(device.ScheduleAssigned.StartTime);
                int endTime = Common.GetSecondsOfDayTimeString(device.ScheduleAssigned.EndTime);
                // Any value above 86340, such as 86399, is pulled back to 86340. A start equal to
                // the end is not treated as crossing midnight and yields one zero-length slot.
                if (startSecond > secondsOfDay)
                    startSecond = secondsOfDay;
                if (endTime > secondsOfDay)
                    endTime = secondsOfDay;
                if (endTime < startSecond)
                    midnightTransition = true;

                string jsonStr = "";
                // Worked example: 22:00 to 06:00 gives start 79200 and end 21600, which is below
                // the start. That produces slot 79200 to 86340 on the chosen days and slot 0 to
                // 21600 on the shifted day set from the helper, with the MAC list as action 3.
                if (midnightTransition)
                {
                    var daysOffset = Common.ScheduleGetDaysIntFromMonday_ShiftedByOne(device.ScheduleAssigned);
                    jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists"",""parameters"":{ ""value"":{ ""TimeSlotList"":{ ""Always"":false} } } },{ ""id"":1,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots"",""parameters"":{ ""value"":{ ""TimeSlot"":{ ""WeekDays"":" + days + @",""StartTime"":" + startSecond + @",""EndTime"":86340} } } }, { ""id"":2,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots"",""parameters"":{ ""value"":{ ""TimeSlot"":{ ""WeekDays"":" + daysOffset + @",""StartTime"":0,""EndTime"":" + endTime + @"} } } },{ ""id"":3,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists"",""parameters"":{ ""value"":{ ""MACAddressList"":{ ""AllDevices"":false,""MACAddresses"":""" + knownDevice.MacAddress + @"""} } } }],""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey + @"""}}";
                }
                else
                {
                    jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists"",""parameters"":{ ""value"":{ ""TimeSlotList"":{ ""Always"":false} } } },{ ""id"":1,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[last()]/TimeSlots"",""parameters"":{ ""value"":{ ""TimeSlot"":{ ""WeekDays"":" + days + @",""StartTime"":" + startSecond + @",""EndTime"":" + endTime + @"} } } }, { ""id"":2,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists"",""parameters"":{ ""value"":{ ""MACAddressList"":{ ""AllDevices"":false,""MACAddresses"":""" + knownDevice.MacAddress + @"""} } } }],""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey + @"""}}";
                }

                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Add device failed - abort!
                }
                // As in the hourly variant, the first and last actions' callback xpaths carry the
                // new TimeSlotList and MACAddressList uids, whichever of the two request shapes
                // was sent.
                string timeSlotVm2Index = ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];
                string macVm2Index = ra.reply.actions.LastOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];

                var index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                if (index < 0)
                    return;
                // The TimeSlotList uid is recorded in VmStorageSegment both through the list index
                // and through the knownDevice reference found earlier.
                AppData.AllKnownDevices[index].VmStorageSegment = timeSlotVm2Index; // Timeslot

                knownDevice.VmStorageSegment = timeSlotVm2Index;     // Timeslot

                UpdateCNonceAuthKeyAndRequestId();
                jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/Rules"",""parameters"":{""value"":{""Rule"":{""Enable"":true,""TimeSlots"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + timeSlotVm2Index + @"']"",""MACAddresses"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + macVm2Index + @"']"",""WANAccess"":""DROP""}}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";
                resp2 = SendCommand(jsonStr);
                ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Add device failed - abort!
                }




            }
            catch (Exception ex)
            {
            }

        }

        private string RestrictionsGetRuleIdForBlockAlways()
        {
            return "";
        }
        private string RestrictionsGetRuleIdForUnrestricted()
        {
            return "";
        }

        private string RestrictionsGetRuleIdForScheduleX()
        {
            return "";
        }


        #endregion

        /// <summary>
        /// Clears the whole parental-control table: time-slot lists, then rules, then MAC lists.
        /// Each step deletes every entry of its kind with no alias filter.
        /// </summary>
        private void DeleteParentalControls()
        {
            DoDeleteTimeslots();
            DoDeleteAllRules();
            DoDeleteAllMacAddresses();
        }

        /// <summary>
        /// Reads the tree, then sends one request with a deleteChild action per Rule uid, ids 0 to
        /// n-1. The delete reply is not checked. The result is false only when the initial read is
        /// rejected twice, and true otherwise, including after an exception.
        /// </summary>
        private bool DoDeleteAllRules()
        {
            EnsureAccessControlIsEnabled();
            List<DeviceDetails> restrictions = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Services/ParentalControl"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                var blackList = JsonConvert.DeserializeObject<Sagemcom_Value_ParentalControl>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());

                var restrictionLists = blackList.ParentalControl.Rules;
                var restrictings = blackList.ParentalControl.TimeSlotLists;
                var rules = blackList.ParentalControl.Rules;
                var restrictionListss = blackList.ParentalControl.RestrictionLists;

                UpdateCNonceAuthKeyAndRequestId();
                var jsonStr2 = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[";
                for (int i = 0; i < restrictionLists.Count(); i++)
                {
                    try
                    {
                        // Items are joined with commas and the last one has none, so three rules
                        // give {id 0},{id 1},{id 2}. With no rules, the actions array is sent
                        // empty.
                        if (i == restrictionLists.Count() - 1)
                            jsonStr2 = jsonStr2 + @"{ ""id"":" + i + @",""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/Rules/Rule[@uid='" + restrictionLists[i].uid + @"']""}";
                        else
                            jsonStr2 = jsonStr2 + @"{ ""id"":" + i + @",""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/Rules/Rule[@uid='" + restrictionLists[i].uid + @"']""},";
                    }
                    catch (Exception e)
                    {

                    }
                }

                jsonStr2 = jsonStr2 + @"],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp3 = SendCommand(jsonStr2);
                BriviTixResponse ra2 = ReadResponse(resp3);
            }
            catch (Exception ex)
            {

            }
            return true;
        }

        /// <summary>
        /// Same batch shape and return rule as DoDeleteAllRules, applied to every TimeSlotList uid.
        /// </summary>
        private bool DoDeleteTimeslots()
        {
            EnsureAccessControlIsEnabled();
            List<DeviceDetails> restrictions = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Services/ParentalControl"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                var blackList = JsonConvert.DeserializeObject<Sagemcom_Value_ParentalControl>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());

                var restrictionLists = blackList.ParentalControl.TimeSlotLists;
                var rules = blackList.ParentalControl.Rules;
                var restrictionListss = blackList.ParentalControl.RestrictionLists;

                UpdateCNonceAuthKeyAndRequestId();
                var jsonStr2 = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[";
                for (int i = 0; i < restrictionLists.Count(); i++)
                {
                    try
                    {
                        if (i == restrictionLists.Count() - 1)
                            jsonStr2 = jsonStr2 + @"{ ""id"":" + i + @",""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + restrictionLists[i].uid + @"']""}";
                        else
                            jsonStr2 = jsonStr2 + @"{ ""id"":" + i + @",""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + restrictionLists[i].uid + @"']""},";
                    }
                    catch (Exception e)
                    {

                    }
                }

                jsonStr2 = jsonStr2 + @"],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp3 = SendCommand(jsonStr2);
                BriviTixResponse ra2 = ReadResponse(resp3);
            }
            catch (Exception ex)
            {

            }
            return true;
        }


        /// <summary>
        /// Same batch shape and return rule as DoDeleteAllRules, applied to every MACAddressList
        /// uid.
        /// </summary>
        private bool DoDeleteAllMacAddresses()
        {
            EnsureAccessControlIsEnabled();
            List<DeviceDetails> restrictions = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Services/ParentalControl"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                var blackList = JsonConvert.DeserializeObject<Sagemcom_Value_ParentalControl>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());

                var macAdresses = blackList.ParentalControl.MACAddressLists;
                var restrictings = blackList.ParentalControl.TimeSlotLists;
                var rules = blackList.ParentalControl.Rules;
                var restrictionLists = blackList.ParentalControl.RestrictionLists;

                UpdateCNonceAuthKeyAndRequestId();
                var jsonStr2 = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[";
                for (int i = 0; i < macAdresses.Count(); i++)
                {
                    try
                    {
                        if (i == macAdresses.Count() - 1)
                            jsonStr2 = jsonStr2 + @"{ ""id"":" + i + @",""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + macAdresses[i].uid + @"']""}";
                        else
                            jsonStr2 = jsonStr2 + @"{ ""id"":" + i + @",""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + macAdresses[i].uid + @"']""},";
                    }
                    catch (Exception e)
                    {
                    }
                }

                jsonStr2 = jsonStr2 + @"],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp3 = SendCommand(jsonStr2);
                BriviTixResponse ra2 = ReadResponse(resp3);
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        /// <summary>
        /// Removes every parental-control entry whose MAC matches, compared case-insensitively. For
        /// each entry, one request deletes its Rule, TimeSlotList and MACAddressList by the uids
        /// GetDeviceRestriction recorded in RuleId, TimeslotId and Vm2Index. Going through
        /// MacFilteringList also switches parental control on. It stops at the first entry the
        /// router rejects twice.
        /// </summary>
        private void DoUnrestrictkDevice(DeviceDetails device)
        {
            var devicesList = MacFilteringList().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devicesList.Count == 0)
                return;
            try
            {
                foreach (var d in devicesList)
                {
                    UpdateCNonceAuthKeyAndRequestId();
                    string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{ ""id"":0,""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/Rules/Rule[@uid='" + d.RuleId.ToString() + @"']""},{ ""id"":1,""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + d.TimeslotId.ToString() + @"']""},{ ""id"":2,""method"":""deleteChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + d.Vm2Index + @"']""}]" +
                        @",""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey + @"""}}";
                    var resp2 = SendCommand(jsonStr);
                    BriviTixResponse ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        Login();
                        resp2 = SendCommand(jsonStr);
                        ra = ReadResponse(resp2);
                        if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                            !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                            return;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }


        private void DoBlockDeviceAddToFirewall(DeviceDetails devices)
        {

        }
        private void DoBlockDeviceRemoveFromFirewall(DeviceDetails device)
        {

        }


        private void FirewallGetCustomRules()
        {

        }

        /// <summary>
        /// Reads the Custom firewall chain and keeps rules that are ENABLED, mention BLOCK in their
        /// description and target REJECT, the shape DoBlockDevice_Firewall creates. Each rule is
        /// tied to a device by looking up its SourceIP among known devices, and a rule with no such
        /// device throws inside its own try and is skipped. IndexRemove holds the rule uid that
        /// DoUnrestrictkDevice_Firewall deletes by.
        /// </summary>
        private List<DeviceDetails> MacFilterList_Firewall()
        {
            List<DeviceDetails> restrictions = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();

                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Firewall/Chains/Chain[Name=\""Custom\""]/Rules"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";

                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return restrictions;
                }

                // The callback value is itself JSON text for the rule list, so it is deserialized
                // a second time.
                var firewallRules =JsonConvert.DeserializeObject<List<BriviTix_Value_FirewallRule>>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());

                // Status and Target must match exactly, case included, while Description only
                // needs to contain BLOCK somewhere.
                var restrictionLists = firewallRules.FindAll(m => m.Status == "ENABLED").FindAll(m => m.Description.Contains("BLOCK")).FindAll(m=>m.Target=="REJECT");
                
                foreach (var device in restrictionLists)
                {
                    try
                    {
                        var target = device.Target;
                        var sourceIP = device.SourceIP;
                        var destIP = device.DestIP;
                        var order = device.Order;
                        var description = device.Description;

                        DeviceDetails deviceDet = new DeviceDetails
                        {
                            Blocked = true,
                            RestrictMode = RestrictMode.Block,
                            DeviceIpAddress = device.SourceIP,
                            MacAddress = AppData.AllKnownDevices.FindAll(m => m.DeviceIpAddress == device.SourceIP).First().MacAddress,
                            Vm2Index = device.Order,
                            VmStorageSegment = device.Description,
                            IndexRemove = device.uid
                        };
                        restrictions.Add(deviceDet);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return restrictions;
        }

        /// <summary>
        /// Sets Enable=true on rule uid 1 of the chain named Custom; failures are swallowed and
        /// nothing is reported.
        /// </summary>
        private void EnableFirewall()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""setValue"",""xpath"":""Device/Firewall/Chains/Chain[Name=\""Custom\""]/Rules/Rule[@uid=\""1\""]/Enable"",""parameters"":{""value"":true}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Enable rule Failed
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Sets Enable=true on rule uid 1 of the chain named Medium. It is called after firewall
        /// block rules have been cleared on the parental-control path.
        /// </summary>
        private void SetFirewallBackToMediumDefault()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""setValue"",""xpath"":""Device/Firewall/Chains/Chain[Name=\""Medium\""]/Rules/Rule[@uid=\""1\""]/Enable"",""parameters"":{""value"":true}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Enable rule Failed
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Turns IPv6Enable off on the IP_BR_LAN interface. The block rules from
        /// DoBlockDevice_Firewall carry IPVersion 4, so this keeps LAN traffic on the version they
        /// match.
        /// </summary>
        private void DisableIPv6()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id + @",""priority"":false,""actions"":[{""id"":0,""method"":""setValue"",""xpath"":""Device/IP/Interfaces/Interface[Alias=\""IP_BR_LAN\""]/IPv6Enable"",""parameters"":{""value"":false}}]," +
                    @"""cnonce"":" + _cnonce + @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Disable IPv6 Failed
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The same IPv6Enable write as DisableIPv6, aimed at the IP_DATA interface instead.
        /// </summary>
        private void DisableIPv6_IpData()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id + @",""priority"":false,""actions"":[{""id"":0,""method"":""setValue"",""xpath"":""Device/IP/Interfaces/Interface[Alias=\""IP_DATA\""]/IPv6Enable"",""parameters"":{""value"":false}}]," +
                    @"""cnonce"":" + _cnonce + @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Disable IPv6 Failed
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Searches the raw reply text for the exact fragment "IPv6Enable":true, with a trailing
        /// comma, rather than parsing the value. A rejected read or an exception answers true, so
        /// EnsureIpV6Disabled still attempts a disable.
        /// </summary>
        private bool IsIpV6Enabled()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/IP/Interfaces/Interface[Alias=\""IP_BR_LAN\""]"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return true;
                }

                if (resp2.Content.Contains("\"IPv6Enable\":true,"))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
            }
            return true;
        }
        /// <summary>
        /// The same check as IsIpV6Enabled for the IP_DATA interface, with the same true answer on
        /// failure.
        /// </summary>
        private bool IsIpV6Enabled_IpData()
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/IP/Interfaces/Interface[Alias=\""IP_DATA\""]"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return true;
                }

                if (resp2.Content.Contains("\"IPv6Enable\":true,"))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
            }
            return true;
        }




        /// <summary>
        /// Adds one enabled REJECT rule to the Custom chain covering all protocols and ports from
        /// the device's IP, from the LAN bridge to the data interface, IPv4 only. The description
        /// "1#BLOCK &lt;ip&gt;" is what MacFilterList_Firewall's BLOCK filter finds. Only devices
        /// known to AppData are blocked, but the rule uses the IP carried by blockDevice itself.
        /// </summary>
        private void DoBlockDevice_Firewall(DeviceDetails blockDevice)
        {
            DeviceDetails device = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
            if (device == null)
                return;
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr =
                    @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""addChild"",""xpath"":""Device/Firewall/Chains/Chain[Name=\""Custom\""]/Rules"",""parameters"":{""value"":{""Rule"":{""Enable"":true,""Service"":""NONE"",""Protocol"":""ALL"",""SourcePort"":""0"",""SourcePortRangeMax"":-1,""DestPort"":""0"",""DestPortRangeMax"":-1,""SourceIP"":""" + blockDevice.DeviceIpAddress + @""",""SourceMask"":"""",""DestIP"":""0.0.0.0"",""DestMask"":""0.0.0.0"",""Target"":""REJECT"",""SourceInterface"":""Device/IP/Interfaces/Interface[IP_BR_LAN]"",""DestInterface"":""Device/IP/Interfaces/Interface[IP_DATA]"",""Order"":1,""Description"":""1#BLOCK " + blockDevice.DeviceIpAddress + @""",""IPVersion"":4}}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";

                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Enable rule Failed
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Deletes only the first Custom-chain block rule mapped to this MAC on each call; the uid
        /// is placed in the xpath without quotes. A device with no matching rule causes no request
        /// at all.
        /// </summary>
        private void DoUnrestrictkDevice_Firewall(DeviceDetails device)
        {
            var devicesList = MacFilterList_Firewall().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devicesList.Count == 0)
                return;
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""deleteChild"",""xpath"":""Device/Firewall/Chains/Chain[Name=\""Custom\""]/Rules/Rule[@uid=" + devicesList.First().IndexRemove.ToString() + @"]""}]," +
                    @"""cnonce"":" + _cnonce + @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Delete rule Failed
                }
            }
            catch (Exception ex)
            {
            }
        }


        #region -  Add to block list  -
        /// <summary>
        /// Blocks a device through parental control in two requests. The first creates an
        /// Always=true TimeSlotList and a MACAddressList holding the device's MAC; the second adds
        /// an enabled DROP rule joining their new uids. It does nothing if the device already has
        /// any parental-control entry, which is why Block callers run DoUnrestrictkDevice first.
        /// </summary>
        private void DoBlockDevice(DeviceDetails blockDevice)
        {
            var device = MacFilteringList().FindAll(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
            if (device.Count != 0)
                return;
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists"",""parameters"":{ ""value"":{ ""TimeSlotList"":{ ""Always"":true} } } },{ ""id"":1,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists"",""parameters"":{ ""value"":{ ""MACAddressList"":{ ""AllDevices"":false,""MACAddresses"":""" + blockDevice.MacAddress + @"""} } } }],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Add device failed - abort!
                }
                // The uids come from the apostrophe-quoted part of each creation callback's xpath:
                // the first action for the time-slot list, the last for the MAC list.
                string timeSlotVm2Index = ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];
                string macVm2Index = ra.reply.actions.LastOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];

                UpdateCNonceAuthKeyAndRequestId();
                jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/Rules"",""parameters"":{""value"":{""Rule"":{""Enable"":true,""TimeSlots"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + timeSlotVm2Index + @"']"",""MACAddresses"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + macVm2Index + @"']"",""WANAccess"":""DROP""}}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";
                resp2 = SendCommand(jsonStr);
                ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Add device failed - abort!
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Like DoBlockDevice, it creates an Always=true TimeSlotList and a MACAddressList in one
        /// request. It differs in looking the device up in AllKnownDevices, taking the MAC from
        /// that record, and storing the new TimeSlotList uid in its VmStorageSegment before adding
        /// the DROP rule.
        /// </summary>
        private void DoBlockDevice_Experimental(DeviceDetails blockDevice)
        {
            var device = AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
            if (device == null)
                return;
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists"",""parameters"":{ ""value"":{ ""TimeSlotList"":{ ""Always"":true} } } },{ ""id"":1,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/MACAddressLists"",""parameters"":{ ""value"":{ ""MACAddressList"":{ ""AllDevices"":false,""MACAddresses"":""" + device.MacAddress + @"""} } } }],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Add device failed - abort!
                }
                string timeSlotVm2Index = ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().xpath.Split('\'')[1];

                var index = AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper());
                if (index < 0)
                    return;
                AppData.AllKnownDevices[index].VmStorageSegment = timeSlotVm2Index;     // Timeslot

                device.VmStorageSegment = timeSlotVm2Index;     // Timeslot

                UpdateCNonceAuthKeyAndRequestId();
                jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{ ""id"":0,""method"":""addChild"",""xpath"":""Device/Services/ParentalControl/Rules"",""parameters"":{""value"":{""Rule"":{""Enable"":true,""TimeSlots"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[@uid='" + device.VmStorageSegment + @"']"",""MACAddresses"":""Device/Services/ParentalControl/MACAddressLists/MACAddressList[@uid='" + device.VmStorageSegment+ @"']"",""WANAccess"":""DROP""}}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";
                resp2 = SendCommand(jsonStr);
                ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Add device failed - abort!
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion



        #endregion
        #region -  Static IP addresses  -

        /// <summary>
        /// Lists the static DHCP reservations of the DEFAULT_POOL as IP, MAC and uid. There is no
        /// re-login retry here; a rejected or unparsable reply surfaces as an exception and yields
        /// the list collected so far, usually empty.
        /// </summary>
        List<DeviceDetails> AddressReservations()
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/DHCPv4/Server/Pools/Pool[Alias=\""DEFAULT_POOL\""]/StaticAddresses"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                var ra = ReadResponse(resp2);
                var response = JsonConvert.DeserializeObject<List<BriviTixStaticInfoResponse>>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());
                foreach (var device in response)
                {
                    DeviceDetails dev = new DeviceDetails
                    {
                        DeviceIpAddress = device.Yiaddr,
                        MacAddress = device.Chaddr,
                        Vm2Index = device.uid
                    };
                    deviceDetails.Add(dev);
                }
            }
            catch (Exception ex)
            {
            }
            return deviceDetails;
        }

        /// <summary>
        /// Adds an enabled static reservation pairing the device's IP with its upper-cased MAC; the
        /// reply is not checked and errors are swallowed.
        /// </summary>
        void AddressReservation(DeviceDetails device, bool reserve)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""addChild"",""xpath"":""Device/DHCPv4/Server/Pools/Pool[Alias=\""DEFAULT_POOL\""]/StaticAddresses"",""parameters"":{""value"":{""StaticAddress"":{""Enable"":true,""Yiaddr"":""" + device.DeviceIpAddress + @""",""Chaddr"":""" + device.MacAddress.ToUpper() + @"""}}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                var ra = ReadResponse(resp2);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
        #region -  Block everyone  -

        public bool IsBlockAllEnabled()
        {
            return DoIsBlockAllEnabled();
        }

        /// <summary>
        /// Block-all is on only when a MACAddressList aliased BlockAllDevices exists and the rule
        /// that references its uid is enabled. A missing list or rule, a rejected read or an
        /// exception all read as false, and only the first list with that alias is examined.
        /// </summary>
        bool DoIsBlockAllEnabled()
        {
            EnsureAccessControlIsEnabled();

            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{""id"":0,""method"":""getValue"",""xpath"":""Device/Services/ParentalControl"",""options"":{""capability-flags"":{""interface"":true}}}],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey +
                    @"""}}";
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return false;
                }
                var blackList = JsonConvert.DeserializeObject<Sagemcom_Value_ParentalControl>((ra.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value).ToString());

                var rules = blackList.ParentalControl.Rules;

                for (int i = 0; i < blackList.ParentalControl.MACAddressLists.Count(); i++)
                {
                    try
                    {
                        if (blackList.ParentalControl.MACAddressLists[i].Alias == "BlockAllDevices")
                        {
                            var rule = rules.Find(r => r.MACAddresses.Contains(string.Format("@uid='{0}'", blackList.ParentalControl.MACAddressLists[i].uid)));
                            return rule != null && rule.Enable;
                        }
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        #endregion

        #endregion
        #region -  Restrictions  -

        /// <summary>
        /// Remove all restrictions and Block All if any
        /// </summary>
        public void RestrictionsRemoveAll()
        {
            DoRestrictionsRemoveAll();
        }

        /// <summary>
        /// Disables block-all, removes each known device's parental-control entries one by one,
        /// then deletes whatever parental-control entries remain. The per-device pass and the final
        /// wipe both use the parental-control path, whichever blocking mode is active.
        /// </summary>
        public void DoRestrictionsRemoveAll()
        {
            BlockAll(false);
            foreach (var device in AppData.AllKnownDevices)
            {
                DoUnrestrictkDevice(device);
            }

            DeleteParentalControls();
        }

        /// <summary>
        /// Firewall mode reports only block rules, so every entry it returns is in Block mode;
        /// parental-control mode can also report Schedule and Unrestrict entries.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            if (UseFirewallBlocking)
                return MacFilterList_Firewall();
            return MacFilteringList();
        }

        public void BlockAll(bool block)
        {
            if (UseFirewallBlocking)
            {
                DoBlockAll_Firewall(block);
                return;
            }
            DoBlockAll(block);
        }

        /// <summary>
        /// Firewall mode has no block-all rule here, so block-all is applied per known device.
        /// Blocking skips Unblockable devices and replaces each other device's rule with a fresh
        /// REJECT rule. Unblocking removes one rule per device, including Unblockable ones.
        /// </summary>
        private void DoBlockAll_Firewall(bool block)
        {
            foreach (var device in AppData.AllKnownDevices)
            {
                if (block)
                {
                    if (device.Unblockable)
                        continue;
                    DoUnrestrictkDevice_Firewall(device);
                    DoBlockDevice_Firewall(device);
                }
                else
                {
                    DoUnrestrictkDevice_Firewall(device);
                }
            }
        }

        /// <summary>
        /// Toggles the existing BlockAllDevices rule by its alias; nothing is created. Blocking
        /// also sets that list's Always flag to true so it applies around the clock. Unblocking
        /// only disables the rule and leaves Always as it was.
        /// </summary>
        private void DoBlockAll(bool block)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = "";
                if (block)
                {
                    jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{ ""id"":0,""method"":""setValue"",""xpath"":""Device/Services/ParentalControl/Rules/Rule[Alias='BlockAllDevices']/Enable"",""parameters"":{ ""value"":true} },{ ""id"":1,""method"":""setValue"",""xpath"":""Device/Services/ParentalControl/TimeSlotLists/TimeSlotList[Alias='BlockAllDevices']/Always"",""parameters"":{ ""value"":true}}],""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey +
                        @"""}}";
                }
                else
                {
                    jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                        @",""priority"":false,""actions"":[{ ""id"":0,""method"":""setValue"",""xpath"":""Device/Services/ParentalControl/Rules/Rule[Alias='BlockAllDevices']/Enable"",""parameters"":{""value"":false}}],""cnonce"":" + _cnonce +
                        @",""auth-key"":""" + _authKey +
                        @"""}}";
                }
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return; // Delete rule Failed
                }
            }
            catch (Exception ex)
            {
            }
        }


        #endregion
        /// <summary>
        /// In parental-control mode, unblocking re-applies the device's schedule when
        /// ScheduleAssigned is enabled, so a scheduled device goes back to its timetable rather
        /// than to no restriction. In firewall mode, unblocking just removes one REJECT rule.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if (UseFirewallBlocking)
            {
                if (block)
                {
                    DoUnrestrictkDevice_Firewall(device);
                    DoBlockDevice_Firewall(device);
                }
                else
                {
                    DoUnrestrictkDevice_Firewall(device);
                }
                return;
            }

            if (block)
            {
                DoUnrestrictkDevice(device);
                DoBlockDevice(device);
            }
            else
            {
                if (device.ScheduleAssigned.Enabled)
                {
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice_Hourly(device);
                }
                else
                    DoUnrestrictkDevice(device);
            }
        }

        /// <summary>
        /// These interface members do nothing on this router.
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
        /// Static help text; no router call.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return @"Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router 'Admin' Username and Password then press Return\n" +
                   "The username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\n" +
                   "NOTE: This is NOT the WiFi Password!\n" +
                   "If you have changed the Router username password use your new credentials.\n" +
                   "If you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }
        public bool Reboot()
        {
            return DoReboot();
        }

        /// <summary>
        /// These reservation and range-blocking members return empty or false without contacting
        /// the router. The reservations this class does make go through the private
        /// AddressReservation helpers.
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
        #region -  Scheduler  -
        /// <summary>
        /// Returns true without a router call. Schedules reach the router per device, through
        /// SchedulesPerDeviceSet, ScheduleDeviceEnable or Restrict in Schedule mode.
        /// </summary>
        public bool ScheduleCreate(Schedule schedule)
        {
            return true;
        }

        public List<Schedule> SchedulesGet()
        {
            return DoSchedulesGet();
        }

        /// <summary>
        /// Each scheduled device contributes its own copy of ScheduleAssigned, with no merging by
        /// Id. In firewall mode the list is empty.
        /// </summary>
        public List<Schedule> DoSchedulesGet()
        {
            List<Schedule> schedules = new List<Schedule>();
            var sppd = SchedulesPerDeviceGet();
            foreach (var schedule in sppd)
            {
                schedules.Add(new Schedule(schedule.ScheduleAssigned));
            }
            return schedules;
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Devices are matched by ScheduleAssigned.Id in AppData.AllKnownDevices, not on the
        /// router, and all their parental-control entries are removed. Always returns true.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            foreach (var device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictkDevice(device);
            }
            return true;
        }


        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Re-writes each matching device by clearing its entries and rebuilding them from the
        /// device's own ScheduleAssigned, not from the schedule passed in. Always returns true.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            foreach (var device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
            {
                DoUnrestrictkDevice(device);
                DoScheduleDevice_Hourly(device);
            }

            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// In firewall mode Restrictions returns only Block entries, so this list is empty there.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            return Restrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
        }

        /// <summary>
        /// The schedule is assigned to each device object between clearing its old entries and
        /// writing the new ones, so DoScheduleDevice_Hourly builds the slots from the new schedule.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            foreach (var device in devices)
            {
                DoUnrestrictkDevice(device);
                device.ScheduleAssigned = schedule;
                DoScheduleDevice_Hourly(device);
            }
            return true;
        }

        /// <summary>
        /// The device's entries are always cleared. Only when enable is true is the schedule
        /// attached and written again, so false leaves the device unrestricted.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            DoUnrestrictkDevice(device);
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice_Hourly(device);
            }
            return true;
        }

        /// <summary>
        /// Devices are picked by ScheduleAssigned.Id from the app's list. Enabling rebuilds each
        /// device's router entries, and disabling removes them. Always returns true.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            List<DeviceDetails> devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            if (enable)
            {
                foreach (var device in devices)
                {
                    DoUnrestrictkDevice(device);
                    DoScheduleDevice_Hourly(device);
                }
            }
            else
            {
                foreach (var device in devices)
                {
                    DoUnrestrictkDevice(device);
                }
            }
            return true;
        }

        public bool SchedulesApply()
        {
            return false;
        }

        /// <summary>
        /// Uses the router's current view: the first scheduled entry matching the MAC, compared
        /// case-insensitively, decides. No entry, or a null schedule that throws, gives false.
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            List<DeviceDetails> devices = SchedulesPerDeviceGet().FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (devices == null)
                return false;
            if (devices.Count() == 0)
                return false;
            try
            {
                return devices.FirstOrDefault().ScheduleAssigned.Enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region -  EventLog  -

        public List<List<string>> GetEventLog()
        {
            return DoGetEventLog();
        }
        #endregion
        #region -  Guest WiFi  -

        /// <summary>
        /// True when any guest band read by GetGuestNetwork has its SSID enabled.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetGuestNetwork().Any(m => m.Enabled == true);
        }

        /// <summary>
        /// Returns false only when no guest network could be read. Otherwise it writes the same
        /// Enable value to the GUEST_2_4 and GUEST_5 SSIDs in one request and returns true after
        /// the attempt.
        /// </summary>
        public bool SetGuestWiFi(bool enable)
        {
            if (GetGuestNetwork().Count == 0)
                return false;
            
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string jsonStr = "";
                jsonStr = @"{""request"":{""id"":" + _requestId + @",""session-id"":" + _sess_id +
                    @",""priority"":false,""actions"":[{ ""id"":0,""method"":""setValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias='GUEST_2_4']/Enable"",""parameters"":{ ""value"":" + enable.ToString().ToLower() + @"} },{ ""id"":1,""method"":""setValue"",""xpath"":""Device/WiFi/SSIDs/SSID[Alias='GUEST_5']/Enable"",""parameters"":{ ""value"":" + enable.ToString().ToLower() + @"} }],""cnonce"":" + _cnonce +
                    @",""auth-key"":""" + _authKey + @"""}}";
                
                var resp2 = SendCommand(jsonStr);
                BriviTixResponse ra = ReadResponse(resp2);
                if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                    !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login();
                    resp2 = SendCommand(jsonStr);
                    ra = ReadResponse(resp2);
                    if (!ra.reply.error.description.ToUpper().Contains("OK") &&
                        !ra.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                        return true; 
                }
            }
            catch (Exception ex)
            {
            }

            return true;
        }
        #endregion

        /// <summary>
        /// The remaining interface members return false or empty lists without contacting the
        /// router.
        /// </summary>
        public bool DeviceRemove(List<DeviceDetails> devices)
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
