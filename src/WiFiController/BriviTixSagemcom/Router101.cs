/*
 * Drives a router through its JSON request interface. Each operation builds a request string that
 * embeds the session id, a request id, a cnonce and an auth-key, sends it with SendCommand and
 * parses the reply with ReadResponse. Parental controls live on the router as time rules, each
 * holding weekday intervals and host references of the form Device.Hosts.Host.N. The router's host
 * index (Vm2Index) ties those references back to AppData's known devices by MAC. Moving a device
 * to a block or schedule first removes it from its current rules and then adds it to the new one,
 * and most schedule methods reuse that pair. Exceptions in request paths are swallowed, and many
 * interface members return fixed values.
 */
using WiFiController.Models.RouterModels;
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using HtmlAgilityPack;
using WiFiController.Cryptography;
using Newtonsoft.Json;
using WiFiController.Models;
using WifiController.BriviTixSagemcom.Responses;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;

namespace WifiController.BriviTixSagemcom
{
    /// <summary>
    /// The class holds no fields of its own beyond AppData and Client. Every router call is a fresh
    /// request built from the shared session and key fields, so methods can be called in any order
    /// once Login has succeeded.
    /// </summary>
    public class Router101 : ControllerSegemcomBase, WiFiController.Models.Interfaces.IControllerInterface
    {
        public Router101(WiFiController.Models.AppData appData)
        {
            AppData = appData;
            // Init reads RouterDetails.HttpType and IpAddress, so appData must already be filled
            // in before this constructor runs.
            Init();
        }

        private void Init()
        {
            // These flags are what callers read to decide which features to offer.
            // IsGuestNetworkAvailable, for example, is backed by GetGuestNetwork and SetGuestWiFi
            // below.
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;

            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            AppData.RouterDetails.IsRebootAvailable = true;
            AppData.RouterDetails.IsEventLogAvailable = true;
            AppData.RouterDetails.IsGuestNetworkAvailable = true;
            //Schedules
            AppData.RouterDetails.SchedulerType = ScheduleType.Router;
            // Schedule limits advertised to the app. The time range marks access time, which is
            // why GetBlockRuleSchedule can block a device by allowing only one minute per day.
            AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Fifteen;
            AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsAccess;
            AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
            AppData.RouterDetails.ScheduleEndTimeMustBeGreaterThanStartTime = true;
            AppData.RouterDetails.MaxSchedules = 16;

            // Every request is sent relative to this base, built from the scheme name and the
            // router's address.
            Client = new RestClient(AppData.RouterDetails.HttpType.ToString() + "://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
        }


        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// No pre-login step is done; success is reported without contacting the router.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {
            return InitialLoginResult.Success;
        }

        /// <summary>
        /// Maps DoLoginNow's bool onto a status. Any failure, whatever its cause, is reported as a
        /// credential mismatch.
        /// </summary>
        public LoginResult Login()
        {
            if (DoLoginNow())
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
        /// Both calls always run in this order. The result is DoLogin's alone, and LoginGet's
        /// outcome is not checked.
        /// </summary>
        private bool DoLoginNow()
        {
            LoginGet();
            return DoLogin();
        }

        public void Logout()
        {
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        /// <summary>
        /// Launch and wizard completion both make sure every known device has a host entry on the
        /// router and a copied index.
        /// </summary>
        public void SyncLaunch()
        {
            EnsureAllDevicesRegistered();
        }

        public void SyncSetupWizardComplete()
        {
            EnsureAllDevicesRegistered();
        }

        public void SyncRouter()
        {
            //Not required
        }

        /// <summary>
        /// MAC filtering is reported as disabled and its setters do nothing; blocking here goes
        /// through time rules instead.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return WirelessMacFilteringMode.Disabled;
        }

        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            //Not Required
        }

        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            //Not Required
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            //Not Required
        }

        private string DeviceNameFormat(string deviceName)
        {
            //The device name HTML encoding is broken and can become an invalid string if it has any of the below characters.
            deviceName = deviceName.Replace(" ", "-");
            // Removes each listed character in turn from the hyphenated name, while hyphens,
            // underscores, letters and digits survive. Example: "My Phone (2)" becomes
            // "My-Phone-(2)" and then "My-Phone-2".
            return new List<string>() { "\'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", " ", "?" }.Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        public List<DeviceDetails> ScanForNewDevices()
        {
            return DoScanForNewDevices();
        }

        /// <summary>
        /// Reads the router's hosts, merges them into AppData's known devices, and then registers
        /// any known devices the router lacks. The returned list comes from the merge, before
        /// registration runs.
        /// </summary>
        private List<DeviceDetails> DoScanForNewDevices()
        {
            var connecteds = DoConnectedDevices();
            var results = AppData.AllKnownDevicesAddAnyNewDevices(connecteds, true);

            EnsureAllDevicesRegistered();
            return results;
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            // Filters the router's host list down to entries marked Connected.
            return DoConnectedDevices().FindAll(m => m.Connected);
        }

        /// <summary>
        /// Gives each known device a router host entry and copies the router's host index into
        /// AppData by MAC. The first pass covers known devices without a positive index. The second
        /// pass runs only when AppData knows more devices than the router lists, and it reserves
        /// every absent one. Each reservation is followed by a full re-read of the router's host
        /// list, so the cost grows with the number of missing devices.
        /// </summary>
        private void EnsureAllDevicesRegistered()
        {
            var currentDevices = DoConnectedDevices();

            // An index of 0 or less marks a device with no router index yet; default(int) is 0.
            foreach (var device in AppData.AllKnownDevices.FindAll(m => m.Vm2Index <= default(int)))
            {
                var found = currentDevices.Any(m => m.MacAddress == device.MacAddress);
                if (!found)
                {
                    // Creates the host on the router and then re-reads the list, so the index the
                    // router assigned can be copied back.
                    AddressReservation(device, true);
                    var refreshedDevices = DoConnectedDevices();
                    var refreshedfound = refreshedDevices.FindIndex(m => m.MacAddress == device.MacAddress);
                    var appdatafound = AppData.AllKnownDevices.FindIndex(m => m.MacAddress == device.MacAddress);
                    // Either lookup failing ends the whole method, not just this device, so later
                    // devices and the second pass are skipped.
                    if (refreshedfound < 0)
                    { 
                        return;
                    }
                    if (appdatafound < 0)
                    {
                        return;
                    }
                    AppData.AllKnownDevices[appdatafound].Vm2Index = refreshedDevices[refreshedfound].Vm2Index;
                }
                else
                {
                    // The device is already on the router, so only its index is copied across,
                    // matched by MAC.
                    var deviceFound = currentDevices.FindIndex(m => m.MacAddress == device.MacAddress);
                    var appdatafound = AppData.AllKnownDevices.FindIndex(m => m.MacAddress == device.MacAddress);
                    if (deviceFound < 0)
                    {
                        return;
                    }
                    if (appdatafound < 0)
                    {
                        return;
                    }
                    AppData.AllKnownDevices[appdatafound].Vm2Index = currentDevices[deviceFound].Vm2Index;
                }
            }

            // The count comparison is the trigger. For example, 10 known devices against 8 listed
            // runs this pass, while 8 against 8 skips it even if the two sets differ.
            if (AppData.AllKnownDevices.Count > currentDevices.Count)
            {
                foreach (var device in AppData.AllKnownDevices)
                {
                    var found = currentDevices.Any(m => m.MacAddress == device.MacAddress);
                    if (!found)
                    {
                        AddressReservation(device, true);
                        var refreshedDevices = DoConnectedDevices();
                        var refreshedfound = refreshedDevices.FindIndex(m => m.MacAddress == device.MacAddress);
                        var appdatafound = AppData.AllKnownDevices.FindIndex(m => m.MacAddress == device.MacAddress);
                        // Unlike the first pass, a failed lookup here skips only this device.
                        if (refreshedfound >= 0 && appdatafound >= 0)
                        {
                            AppData.AllKnownDevices[appdatafound].Vm2Index = refreshedDevices[refreshedfound].Vm2Index;
                        }
                    }
                }
            }
        }


        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            //Not Required.
        }

        public void WifiMacFilteringRemoveAllDevices()
        {
            //Not Required.
        }

        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            //Not Required.
            return new List<DeviceDetails>();
        }

        public RouterStatus RouterStatusUpdate()
        {
            //Not Required
            return RouterStatus.Unknown;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private RouterStatus GetOnlineStatus()
        {
            // No check is made, so callers always get Unknown.
            return RouterStatus.Unknown;
        }

        public void RouterVersionInfo()
        {
            DoRouterVersionInfo();
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            return DoGetWirelessNetworks();
        }

        /// <summary>
        /// Primary networks come first, then guest networks. Each part returns an empty list on
        /// failure, so the result holds 0 to 4 entries.
        /// </summary>
        private List<WirelessNetwork> DoGetWirelessNetworks()
        {
            var results = new List<WirelessNetwork>();
            results.AddRange(GetWirelessBasic_SpeeedPortProType());
            results.AddRange(GetGuestNetwork());
            return results;
        }

        /// <summary>
        /// Asks for eight guest values in one request and builds one Guest entry per band from the
        /// SSID Enable, SSID name and passphrase replies.
        /// </summary>
        private List<WirelessNetwork> GetGuestNetwork()
        {
            var results = new List<WirelessNetwork>();
            try
            {
                // Called before the text is built, because the command embeds _requestId, _cnonce
                // and _authKey.
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                    "{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_2_4']/Enable\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":1,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_5']/Enable\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":2,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias='GUEST_2_4']/Enable\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":3,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias='GUEST_5']/Enable\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":4,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias='GUEST_2_4']/SSID\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":5,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias='GUEST_5']/SSID\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":6,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_2_4']/Security/KeyPassphrase\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":7,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias='GUEST_5']/Security/KeyPassphrase\",\"options\":{\"capability-flags\":{\"interface\":true}}}" +
                    "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

                // A reply counts as good when its error description, upper-cased, contains OK or
                // XMO_REQUEST_NO_ERR. Anything else triggers one login and a resend of the same
                // text, which is not rebuilt. A missing reply or description throws into the outer
                // catch, which gives an empty list.
                if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login(); //Try to login again
                    result = SendCommand(commandToSend);
                    response = ReadResponse(result);
                    if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        return results; //Retry has failed too
                    }
                }

                try
                {
                    // Replies are read by position in the actions array, matching the request
                    // order: position 2 is the 2.4 GHz SSID Enable, 4 is its name and 6 is its
                    // passphrase. A missing callback makes FirstOrDefault return null, and the
                    // resulting exception drops only this band.
                    var enabled2_4 = response.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();
                    var ssid2_4 = response.reply.actions[4].callbacks.FirstOrDefault().parameters.value.ToString();
                    var passphrase2_4 = response.reply.actions[6].callbacks.FirstOrDefault().parameters.value.ToString();

                    // Enabled is true only when the value's text lower-cases to "true". Security
                    // and broadcast are fixed values and are not read from the router.
                    var wirelessNetwork = new WirelessNetwork()
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Guest,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = enabled2_4.ToLower() == "true",
                        Passphrase = passphrase2_4,
                        Ssid = ssid2_4
                    };
                    results.Add(wirelessNetwork);
                }
                catch (Exception)
                {
                }


                try
                {
                    // Same layout for 5 GHz, at positions 3, 5 and 7. Its own try block means a
                    // failure here keeps the 2.4 GHz entry.
                    var enabled5 = response.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();
                    var ssid5 = response.reply.actions[5].callbacks.FirstOrDefault().parameters.value.ToString();
                    var passphrase5 = response.reply.actions[7].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wirelessNetwork = new WirelessNetwork()
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Guest,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = enabled5.ToLower() == "true",
                        Passphrase = passphrase5,
                        Ssid = ssid5
                    };
                    results.Add(wirelessNetwork);
                }
                catch (Exception)
                {
                }



            }
            catch (Exception)
            {

            }

            return results;
        }

        /// <summary>
        /// Reads the primary SSIDs and passphrases for both bands. Enabled is always reported true,
        /// since no Enable value is requested.
        /// </summary>
        private List<WirelessNetwork> GetWirelessBasic_SpeeedPortProType()
        {
            var results = new List<WirelessNetwork>();

            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                // Action ids here start at 1, but replies are read by array position, so position
                // 0 is the action with id 1.
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                    "{\"id\":1,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias=\\\"WLAN_2_4\\\"]/SSID\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":2,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias=\\\"WLAN_5\\\"]/SSID\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":3,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias=\\\"WLAN_2_4\\\"]/Security/KeyPassphrase\",\"options\":{\"capability-flags\":{\"interface\":true}}}," +
                    "{\"id\":4,\"method\":\"getValue\",\"xpath\":\"Device/WiFi/AccessPoints/AccessPoint[Alias=\\\"WLAN_5\\\"]/Security/KeyPassphrase\",\"options\":{\"capability-flags\":{\"interface\":true}}}" +
                    "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

                // Same good-reply test and single re-login retry as the guest read.
                if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login(); //Try to login again
                    result = SendCommand(commandToSend);
                    response = ReadResponse(result);
                    if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        return results; //Retry has failed too
                    }
                }

                try
                {
                    // Positions 0 and 2 are the 2.4 GHz name and passphrase; positions 1 and 3
                    // below are the 5 GHz ones.
                    var ssid2_4 = response.reply.actions[0].callbacks.FirstOrDefault().parameters.value.ToString();
                    var passphrase2_4 = response.reply.actions[2].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wirelessNetwork = new WirelessNetwork()
                    {
                        Name = "2.4 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = passphrase2_4,
                        Ssid = ssid2_4
                    };
                    results.Add(wirelessNetwork);
                }
                catch (Exception)
                {
                }


                try
                {
                    var ssid5 = response.reply.actions[1].callbacks.FirstOrDefault().parameters.value.ToString();
                    var passphrase5 = response.reply.actions[3].callbacks.FirstOrDefault().parameters.value.ToString();

                    var wirelessNetwork = new WirelessNetwork()
                    {
                        Name = "5 Ghz",
                        WirelessNetworkType = WirelessNetworkType.Primary,
                        Security = "enabled",
                        SsidBroadcast = true,
                        Enabled = true,
                        Passphrase = passphrase5,
                        Ssid = ssid5
                    };
                    results.Add(wirelessNetwork);
                }
                catch (Exception)
                {
                }



            }
            catch (Exception)
            {

            }

            return results;
        }

        public List<DeviceDetails> Restrictions()
        {
            return DoRestrictions();
        }

        private List<DeviceDetails> DoRestrictions()
        {
            return GetTimeRules();
        }

        /// <summary>
        /// Turns the router's time rules into one DeviceDetails per restricted device, resolving
        /// each rule's host references against the current host list. Any exception, including a
        /// failed parse, stops processing and returns the devices gathered so far.
        /// </summary>
        private List<DeviceDetails> GetTimeRules()
        {
            // Fetched first so that the host numbers in rule references can be mapped back to MACs
            // and names.
            var currentDevices = DoConnectedDevices();

            List<DeviceDetails> toListReturn = new List<DeviceDetails>();
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                                       "{\"id\":0,\"method\":\"getValue\",\"xpath\":\"Device/TimeRules\",\"options\":{\"capability-flags\":{\"interface\":true}}}" +
                                       "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

                if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login(); //Try to login again
                    result = SendCommand(commandToSend);
                    response = ReadResponse(result);
                    if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        return toListReturn; //Retry has failed too
                    }
                }

                // The whole TimeRules subtree comes back as one JSON value, which is deserialised
                // into a list of rule objects.
                string timeRulesJSON = response.reply.actions.FirstOrDefault().callbacks.FirstOrDefault().parameters.value.ToString();
                var timeRules = JsonConvert.DeserializeObject<List<SegemcomTimeRulesResponse_Value>>(timeRulesJSON);
                foreach (var timeRule in timeRules)
                {
                    var schedule = new Schedule()
                    {
                        ScheduleType = ScheduleType.Router,
                        Id = timeRule.uid,
                        Name = timeRule.Name,
                        NameInternal = timeRule.Name,
                        Enabled = timeRule.Enabled
                    };

                    schedule.DaysOfTheWeekScheduleInfo = new List<ScheduleWeekDaysDifferent>();


                    // A rule counts as a block only when every weekday interval equals the literal
                    // that the block rule writes; one differing day makes it a schedule. A rule
                    // with no weekdays stays a block.
                    bool isBlockedAllDay = true;
                    for (int timeRuleIndex = 0; timeRuleIndex < timeRule.WeekDays.Count; timeRuleIndex++)
                    {
                        if (timeRule.WeekDays[timeRuleIndex].Interval != "0215:0216")
                        {
                            isBlockedAllDay = false;
                        }
                        // The day's position in the router's list is passed in as the day index,
                        // along with the interval text and the time budget.
                        var info = new ScheduleWeekDaysDifferent(timeRuleIndex, timeRule.WeekDays[timeRuleIndex].Interval, timeRule.WeekDays[timeRuleIndex].Contingent);

                        schedule.DaysOfTheWeekScheduleInfo.Add(info);
                    }

                    foreach (var timeRuleDevice in timeRule.Devices)
                    {
                        // Extracts the host number from the reference. For example,
                        // "Device.Hosts.Host.12." loses its prefix to give "12.", then loses the
                        // dot, and parses to 12. Text that is not a number throws and ends the
                        // whole scan.
                        int hostIndex = int.Parse(timeRuleDevice.Ref.Replace("Device.Hosts.Host.", "").Replace(".", ""));
                        var index = currentDevices.FindIndex(m => m.Vm2Index == hostIndex);
                        // Only hosts in the current list are reported, and each MAC only once, so
                        // a device in two rules is listed with the first rule read.
                        if (index >= 0 && !toListReturn.Any(m => m.MacAddress == currentDevices[index].MacAddress))
                        {
                            // Copies the host entry and adds the rule details that later deletes
                            // need: RuleId for the rule, and TimeslotId for this device's entry
                            // inside it.
                            var blockedDevice = new DeviceDetails(currentDevices[index])
                            {
                                //Schedules
                                ScheduleAssigned = schedule,
                                //Unique to this controller;
                                VmStorageSegment = timeRuleDevice.Ref,
                                Vm2Index = hostIndex,
                                RuleId = timeRule.uid,
                                TimeslotId = timeRuleDevice.uid
                            };
                            if (isBlockedAllDay)
                            {
                                blockedDevice.Blocked = true;
                                blockedDevice.RestrictMode = RestrictMode.Block;
                            }
                            else
                            {
                                blockedDevice.Blocked = false;
                                blockedDevice.RestrictMode = RestrictMode.Schedule;
                            }
                            toListReturn.Add(blockedDevice);
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
            return toListReturn;
        }


        /// <summary>
        /// Returns null or empty input unchanged; otherwise it returns the first maxLength
        /// characters. For example, ("abcdef", 4) gives "abcd", and a negative maxLength throws.
        /// </summary>
        private string TruncateLongString(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str)) return str;
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            DoRestrict(new List<DeviceDetails>() { device }, restrictMode);
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            DoRestrict(devices, restrictMode);
        }

        /// <summary>
        /// Block and Schedule first remove the devices from the rules they are in, so each device
        /// leaves its old rule before joining the new one. Unrestrict only removes.
        /// </summary>
        private void DoRestrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            switch (restrictMode)
            {
                case RestrictMode.Unrestrict:
                    {
                        DoUnrestrictkDevice(devices);
                    }
                    break;
                case RestrictMode.Block:
                    {
                        DoUnrestrictkDevice(devices);
                        DoBlockDevice(devices);
                    }
                    break;
                case RestrictMode.Schedule:
                    {
                        DoUnrestrictkDevice(devices);
                        DoScheduleDevice(devices);
                    }
                    break;
                // Any other mode is ignored without contacting the router.
                default:
                    return;
            }
        }


        /// <summary>
        /// This is an ADD
        /// </summary>
        /// <param name="devices"></param>
        private void DoScheduleDevice(List<DeviceDetails> devices)
        {
            // The schedule is taken from the first device only, and every device in the list joins
            // that one schedule. An empty list, or a first device without a schedule, throws below
            // and the method returns without changes.
            string ourScheduleName = "";
            Schedule schedule = new Schedule();
            try
            {
                ourScheduleName = devices.FirstOrDefault().ScheduleAssigned.Name;
                schedule = devices.FirstOrDefault().ScheduleAssigned;
            }
            catch (Exception)
            {
                return;
            }

            // An existing rule is found only through devices already in it, matched by schedule
            // name. A rule left with no devices is not found, so a new one is created.
            var existingScheduleRules = DoRestrictions().FindAll(m => m.ScheduleAssigned.Name == ourScheduleName);
            if (existingScheduleRules.Count > 0)
            {
                // Only devices whose MAC is not yet in that rule are added, using the Id of the
                // first matching entry. If none are new, an add request with no actions is still
                // sent.
                var knownIDsInThisSchedule = new HashSet<string>(existingScheduleRules.Select(s => s.MacAddress));
                var newToThisTimeSchedule = devices.FindAll(m => !knownIDsInThisSchedule.Contains(m.MacAddress)).ToList();

                AddDevicesToTimeRule(newToThisTimeSchedule, existingScheduleRules.First().ScheduleAssigned.Id);
                return;
            }

            // Order matters here. The new rule must exist before AddScheduleAndDevices runs,
            // because that method addresses TimeRule[last()] and so assumes the rule just added is
            // the last one.
            AddTimeRule(schedule);

            AddScheduleAndDevices(devices, schedule);
        }

        /// <summary>
        /// The block rule is an ordinary time rule named BlockSchedule, with the same one-minute
        /// window from 02:15 to 02:16 on all seven days. GetTimeRules recognises a block by that
        /// interval on every day, and DoBlockDevice finds the rule by this name.
        /// </summary>
        private Schedule GetBlockRuleSchedule()
        {
            return new Schedule
            {
                Name = "BlockSchedule",
                DaysOfTheWeekScheduleInfo = new List<ScheduleWeekDaysDifferent>()
                {
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Monday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)},
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Tuesday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)},
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Wednesday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)},
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Thursday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)},
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Friday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)},
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Saturday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)},
                    new ScheduleWeekDaysDifferent { Day=DayOfWeek.Sunday, StartTime = new TimeSpan(2, 15, 0), EndTime = new TimeSpan(2, 16,0)}
                }


            };
        }

        /// <summary>
        /// This is an Add
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        private void DoBlockDevice(List<DeviceDetails> devices)
        {
            // Same add-or-create flow as DoScheduleDevice, keyed on the fixed BlockSchedule name.
            var existingScheduleRules = DoRestrictions().FindAll(m => m.ScheduleAssigned.Name == "BlockSchedule");
            if (existingScheduleRules.Count > 0)
            {
                var knownIDsInThisSchedule = new HashSet<string>(existingScheduleRules.Select(s => s.MacAddress));
                var newToThisTimeSchedule = devices.FindAll(m => !knownIDsInThisSchedule.Contains(m.MacAddress)).ToList();

                AddDevicesToTimeRule(newToThisTimeSchedule, existingScheduleRules.First().ScheduleAssigned.Id);
                return;
            }

            var schedule = GetBlockRuleSchedule();

            AddTimeRule(schedule);

            AddScheduleAndDevices(devices, schedule);
        }

        /// <summary>
        /// Fills the most recently added time rule in one request: seven WeekDay children, then one
        /// Device reference per device. The schedule needs at least seven day entries; fewer throw,
        /// and nothing is sent.
        /// </summary>
        private void AddScheduleAndDevices(List<DeviceDetails> devices, Schedule schedule)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[";
                int actionId = 0;

                // Sends list entries 1 to 6 and then entry 0, so the entry at position 0 becomes
                // the seventh day added.
                for (int dayIndex = 1; dayIndex < 8; dayIndex++)
                {
                    var daysIndexToUse = dayIndex == 7 ? 0 : dayIndex;

                    // A budget of 0 is sent as an empty Contingent; any other value goes out as
                    // whole minutes, so 90 gives "90".
                    var timeBudget = schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].BudgetLimitMinutes == 0 ? "" : schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].BudgetLimitMinutes.ToString();
                    // The interval is the start and end times with their colons removed, joined by
                    // a single colon. This is the same shape that GetTimeRules compares against
                    // the block literal.
                    var timeString = Common.GetTimeString(schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].StartTime).Replace(":", "") + ":" +
                        Common.GetTimeString(schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].EndTime).Replace(":", "");

                    commandToSend += "{\"id\":" + actionId + ",\"method\":\"addChild\",\"xpath\":\"Device/TimeRules/TimeRule[last()]/WeekDays\",\"parameters\":{\"value\":{\"WeekDay\":{\"Interval\":\"" + timeString + "\",\"Contingent\":\"" + timeBudget + "\"}}}},";
                    ++actionId;
                }

                for (int deviceIndex = 0; deviceIndex < devices.Count; deviceIndex++)
                {
                    // A device with no index borrows the one AppData holds for its MAC. If AppData
                    // also has 0, the method returns before sending, so neither days nor devices
                    // are added. If AppData does not know the MAC, the reference goes out with
                    // index 0.
                    if (devices[deviceIndex].Vm2Index == default(int))
                    {
                        var found = AppData.AllKnownDevices.FindIndex(m => m.MacAddress == devices[deviceIndex].MacAddress);
                        if (found >= 0)
                        {
                            if (AppData.AllKnownDevices[found].Vm2Index == default(int))
                            {
                                return;
                            }
                            else
                            {
                                devices[deviceIndex].Vm2Index = AppData.AllKnownDevices[found].Vm2Index;
                            }
                        }
                    }

                    string referenceToDevice = String.Format(@"Device.Hosts.Host.{0}.",devices[deviceIndex].Vm2Index);
                    commandToSend += "{\"id\":" + actionId + ",\"method\":\"addChild\",\"xpath\":\"Device/TimeRules/TimeRule[last()]/Devices\",\"parameters\":{\"value\":{\"Device\":{\"Ref\":\"" + referenceToDevice + "\"}}}},";
                    ++actionId;
                }

                // Drops the trailing comma left by the last action before the array is closed.
                commandToSend = commandToSend.Substring(0, commandToSend.Length - 1);
                commandToSend += "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the given devices, matched by MAC, from every time rule they are in. Rules are
        /// grouped by name: if other devices stay in a rule, only these devices' entries are
        /// deleted; otherwise the rule itself is deleted. Example: rule Homework holds A and B.
        /// Unrestricting A deletes A's entry, while unrestricting A and B deletes the rule.
        /// </summary>
        private void DoUnrestrictkDevice(List<DeviceDetails> devices)
        {
            var oldResults = DoRestrictions();
            var schedules = oldResults.FindAll(m => m.RestrictMode != RestrictMode.Unrestrict);
            // Exits early, with no write, when the router lists no restricted devices or none of
            // the given MACs.
            if (schedules.Count() == 0) return;//Nothing to unblock

            var knownIDs = new HashSet<string>(devices.Select(s => s.MacAddress));

            if (schedules.FindAll(m => knownIDs.Contains(m.MacAddress)).Count() == 0)
            {
                return; //Noone to unblock on our list
            }


            // Splits the router's entries into those for the given MACs and those for other
            // devices, then collects the rule names on each side.
            var setsToRemove = oldResults.FindAll(m => knownIDs.Contains(m.MacAddress)).ToList();
            var setsToLeave = oldResults.FindAll(m => !knownIDs.Contains(m.MacAddress)).ToList();
            var uniqueScheduleToBeRemovedIDs = new HashSet<string>(setsToRemove.Select(m => m.ScheduleAssigned.Name).ToList().Distinct());
            var uniqueScheduleToBeLeftIDs = new HashSet<string>(setsToLeave.Select(m => m.ScheduleAssigned.Name).ToList().Distinct());

            foreach (var scheduleIdWeAreGoingToDelete in uniqueScheduleToBeRemovedIDs)
            {
                // The rule Id comes from the first restriction with this name, so two rules that
                // share a name are handled as one.
                var thisScheduleId = oldResults.Find(m => m.ScheduleAssigned.Name == scheduleIdWeAreGoingToDelete).ScheduleAssigned.Id;

                if (uniqueScheduleToBeLeftIDs.Contains(scheduleIdWeAreGoingToDelete))
                {

                    if (setsToLeave.FindAll(m => m.ScheduleAssigned.Name == scheduleIdWeAreGoingToDelete).Count == 0)
                    {
                        DeleteTimeRulesById(thisScheduleId);
                    }
                    else
                    {
                        // Deletes by each device's TimeslotId, which is the uid of its entry
                        // inside the rule.
                        DeleteDevicesFromTimeRule(setsToRemove.FindAll(m => m.ScheduleAssigned.Name == scheduleIdWeAreGoingToDelete), thisScheduleId);
                    }
                }
                else
                {
                    DeleteTimeRulesById(thisScheduleId);//We no longer use this schedule
                }
            }
        }

        /// <summary>
        /// Creates an enabled, empty time rule carrying only a name; days and devices are added in
        /// a later request. JsonConvert.ToString quotes and escapes the name, so quotes inside it
        /// do not break the JSON.
        /// </summary>
        private void AddTimeRule(Schedule schedule)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                                       "{\"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/TimeRules\",\"parameters\":{\"value\":{\"TimeRule\":{\"Enabled\":true,\"Name\":" + JsonConvert.ToString(schedule.Name) + "}}}}" +
                                       "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes one rule by its uid, together with all its days and device entries.
        /// </summary>
        private void DeleteTimeRulesById(int id)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                                       "{\"id\":0,\"method\":\"deleteChild\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + id + "']\"}" +
                                       "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Removes several device entries from one rule in a single request, trimming the comma
        /// after the last action. An empty list sends an empty action array.
        /// </summary>
        private void DeleteDevicesFromTimeRule(List<DeviceDetails> devices, int timeRuleId)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[";
                for (int i = 0; i < devices.Count; i++)
                {
                    commandToSend += "{\"id\":" + (i) + ",\"method\":\"deleteChild\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + timeRuleId + "']/Devices/Device[@uid='" + devices[i].TimeslotId + "']\"},";
                    if (i == devices.Count - 1)
                    {
                        commandToSend = commandToSend.Substring(0, commandToSend.Length - 1);
                    }
                }
                commandToSend += "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Adds one host reference per device using its Vm2Index, so index 12 gives
        /// Device.Hosts.Host.12. Devices with index 0 are sent as they are.
        /// </summary>
        private void AddDevicesToTimeRule(List<DeviceDetails> devices, int timeRuleId)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[";
                {
                    for (int i = 0; i < devices.Count; i++)
                    {
                        commandToSend += "{\"id\":" + (i) + ",\"method\":\"addChild\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + timeRuleId + "']/Devices\",\"parameters\":{\"value\":{\"Device\":{\"Ref\":\"" + @"Device.Hosts.Host." + devices[i].Vm2Index + ".\"}}}},";
                        if (i == devices.Count - 1)
                        {
                            commandToSend = commandToSend.Substring(0, commandToSend.Length - 1);
                        }
                    }
                }
                commandToSend += "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rewrites a rule in place by uid. It sets the name, then Interval and Contingent for
        /// WeekDay uids 1 to 7, which take list entries 1 to 6 and then 0. The day list needs at
        /// least seven entries.
        /// </summary>
        private void TimeRuleUpdateDetails(Schedule schedule)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[";

                commandToSend += "{\"id\":0,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/Name\",\"parameters\":{\"value\":" + JsonConvert.ToString(schedule.Name) + "}},";

                var k = 0;
                for (int dayIndex = 1; dayIndex < 8; dayIndex++)
                {
                    var daysIndexToUse = dayIndex == 7 ? 0 : dayIndex;

                    var timeBudget = schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].BudgetLimitMinutes == 0 ? "" : schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].BudgetLimitMinutes.ToString();
                    var timeString = Common.GetTimeString(schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].StartTime).Replace(":", "") + ":" +
                        Common.GetTimeString(schedule.DaysOfTheWeekScheduleInfo[daysIndexToUse].EndTime).Replace(":", "");

                    // WeekDay uid is the loop counter, while the values come from the remapped
                    // list position, so uid 7 gets list entry 0.
                    commandToSend += "{\"id\":" + k++ + ",\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + (dayIndex) + "']/Interval\",\"parameters\":{\"value\":\"" + timeString + "\"}},";
                    commandToSend += "{\"id\":" + k++ + ",\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + (dayIndex) + "']/Contingent\",\"parameters\":{\"value\":\"" + timeBudget + "\"}},";
                }
                // Removes the trailing comma before the array is closed.
                commandToSend = commandToSend.Substring(0, commandToSend.Length - 1);
                commandToSend += "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the name, then the fixed block interval with an empty budget on WeekDay uids 1 to
        /// 7, in fifteen actions. The schedule's own day list is not read.
        /// </summary>
        private void TimeRuleUpdateDetails_Block(Schedule schedule)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[";
                commandToSend += "{\"id\":0,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/Name\",\"parameters\":{\"value\":" + JsonConvert.ToString(schedule.Name) + "}},";
                commandToSend += "{\"id\":1,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 1 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":2,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 1 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}},";

                commandToSend += "{\"id\":3,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 2 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":4,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 2 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}},";

                commandToSend += "{\"id\":5,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 3 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":6,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 3 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}},";

                commandToSend += "{\"id\":7,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 4 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":8,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 4 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}},";

                commandToSend += "{\"id\":9,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 5 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":10,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 5 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}},";

                commandToSend += "{\"id\":11,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 6 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":12,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 6 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}},";

                commandToSend += "{\"id\":13,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 7 + "']/Interval\",\"parameters\":{\"value\":\"" + "0215:0216" + "\"}},";
                commandToSend += "{\"id\":14,\"method\":\"setValue\",\"xpath\":\"Device/TimeRules/TimeRule[@uid='" + schedule.Id + "']/WeekDays/WeekDay[@uid='" + 7 + "']/Contingent\",\"parameters\":{\"value\":\"" + "" + "\"}}";
                commandToSend += "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Adds a WiFi host entry with the device's display name and MAC. The router assigns the
        /// index, which callers read back by listing hosts again. Any error is swallowed, so the
        /// caller cannot see whether the entry was made.
        /// </summary>
        private void AddressReservation(DeviceDetails device, bool reserve)
        {
            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                    "{\"id\":0,\"method\":\"addChild\",\"xpath\":\"Device/Hosts/Hosts\",\"parameters\":{\"value\":{\"Host\":" +
                    "{\"UserFriendlyName\":" + JsonConvert.ToString(device.DeviceNameDisplayName) + ",\"PhysAddress\":" + JsonConvert.ToString(device.MacAddress) + ",\"InterfaceType\":\"WiFi\"}}}}" +
                    "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

            }
            catch (Exception)
            {
            }
        }




        public bool IsBlockAllEnabled()
        {
            return false;
        }

        public void RestrictionsRemoveAll()
        {
            DoRestrictionsRemoveAll();
        }

        /// <summary>
        /// Passes every restricted device to the unrestrict path. Since no device is left in any
        /// rule, each rule is then deleted outright.
        /// </summary>
        public void DoRestrictionsRemoveAll()
        {
            var restrictedList = DoRestrictions();
            DoUnrestrictkDevice(restrictedList);
        }

        public void BlockAll(bool block)
        {
        }



        /// <summary>
        /// A true block goes through Block, which unrestricts and then adds the device to
        /// BlockSchedule. False only unrestricts, which also takes the device out of any schedule
        /// rule.
        /// </summary>
        public void BlockDevice(DeviceDetails device, bool block)
        {
            if (block)
            {
                DoRestrict(new List<DeviceDetails>() { device }, RestrictMode.Block);
            }
            else
            {
                DoRestrict(new List<DeviceDetails>() { device }, RestrictMode.Unrestrict);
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
            return
              "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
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






        #region Unsure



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

        #endregion


        #region Schedule

        /// <summary>
        /// Creation does nothing and reports success. A rule appears on the router only once
        /// devices are assigned to it, through SchedulesPerDeviceSet or the restrict path.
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
        /// Builds one Schedule per scheduled device entry, copied from its assigned schedule, so a
        /// rule with three devices yields three copies.
        /// </summary>
        public List<Schedule> DoSchedulesGet()
        {
            var toListToReturn = new List<Schedule>();
            foreach (var timerule in SchedulesPerDeviceGet())
            {
                toListToReturn.Add(new Schedule(timerule.ScheduleAssigned));
            }
            return toListToReturn;
        }


        public bool ScheduleDelete(Schedule schedule)
        {
            return DoScheduleDelete(schedule);
        }

        /// <summary>
        /// Deletes each rule whose schedule-mode entries carry this name, once per device entry, so
        /// a rule with two devices gets two delete requests for the same Id. Block rules are left
        /// alone.
        /// </summary>
        public bool DoScheduleDelete(Schedule schedule)
        {
            foreach (var matchingRestriction in DoRestrictions().FindAll(m =>
                                                   m.RestrictMode == RestrictMode.Schedule).FindAll(m =>
                                                       m.ScheduleAssigned.Name == schedule.Name).Select(m => m.ScheduleAssigned))
            {
                DeleteTimeRulesById(matchingRestriction.Id);
            }

            return true;
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return DoScheduleUpdate(schedule);
        }

        /// <summary>
        /// Updates by rebuilding. The known devices using this name leave their rules, which
        /// deletes a rule once it is empty. DoScheduleDevice then recreates it from the first
        /// device's stored schedule, not from the schedule argument.
        /// </summary>
        private bool DoScheduleUpdate(Schedule schedule)
        {
            //Get list of restrictinos and apply to rules
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Name == schedule.Name).ToList();
            DoUnrestrictkDevice(devices);
            DoScheduleDevice(devices);
            return true;
        }

        public List<DeviceDetails> SchedulesPerDeviceGet()
        {
            return DoSchedulePerDeviceGet();
        }

        /// <summary>
        /// Calls the public Restrictions, which is a full router read, and keeps the schedule-mode
        /// entries.
        /// </summary>
        private List<DeviceDetails> DoSchedulePerDeviceGet()
        {
            var restrictions = Restrictions().FindAll(m => m.RestrictMode == RestrictMode.Schedule);
            return restrictions;
        }

        /// <summary>
        /// Assigns the schedule to each device object in place, since ToList copies the list but
        /// not the items. The devices then move from their old rules into it.
        /// </summary>
        public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
        {
            var details = devices.ToList();
            for (int i = 0; i < details.Count; i++)
            {
                details[i].ScheduleAssigned = schedule;
            }

            DoUnrestrictkDevice(details);
            DoScheduleDevice(details);
            return true;
        }

        /// <summary>
        /// Always removes the device from its rules first. Enable then adds it to the given
        /// schedule; disable leaves it unrestricted.
        /// </summary>
        public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
        {
            DoUnrestrictkDevice(new List<DeviceDetails>() { device });
            if (enable)
            {
                device.ScheduleAssigned = schedule;
                DoScheduleDevice(new List<DeviceDetails>() { device });
            }
            return true;
        }

        /// <summary>
        /// Devices are chosen by the schedule name stored in AppData. After removal they are
        /// re-added with the passed schedule, but only when enable is true.
        /// </summary>
        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            var devices = AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Name == schedule.Name);
            DoUnrestrictkDevice(devices);
            if (enable)
            {
                var details = devices.ToList();
                foreach (var t in details)
                {
                    t.ScheduleAssigned = schedule;
                }
                DoScheduleDevice(details);
            }
            return true;
        }

        public bool SchedulesApply()
        {
            return false;
        }

        public bool IsScheduleActive(DeviceDetails device)
        {
            return true;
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

        public List<List<string>> GetEventLog()
        {
            return DoGetEventLog();
        }


        /// <summary>
        /// True when either band's guest entry reads as enabled; a failed read gives false.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return GetGuestNetwork().Any(m => m.Enabled);
        }

        public bool SetGuestWiFi(bool enable)
        {
            // Returns false only when no guest entry could be read.
            if (GetGuestNetwork().Count == 0) return false;


            try
            {
                UpdateCNonceAuthKeyAndRequestId();
                string commandToSend = "";
                {
                    // Sets Enable on both guest SSIDs in one request. The value is a bare JSON
                    // boolean: true.ToString() gives "True", and ToLower makes it "true".
                    commandToSend = "{\"request\"" + ":{\"id\":" + _requestId + ",\"session-id\":" + _sess_id + ",\"priority\":false,\"actions\":[" +
                                            "{ \"id\":0,\"method\":\"setValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias='GUEST_2_4']/Enable\",\"parameters\":{ \"value\":" + enable.ToString().ToLower() + "} }," +
                                            "{ \"id\":1,\"method\":\"setValue\",\"xpath\":\"Device/WiFi/SSIDs/SSID[Alias='GUEST_5']/Enable\",\"parameters\":{ \"value\":" + enable.ToString().ToLower() + "} }" +
                                            "],\"cnonce\"" + ":" + _cnonce + ",\"auth-key\":\"" + _authKey + "\"}}";
                }

                var result = SendCommand(commandToSend);
                var response = ReadResponse(result);

                // Same good-reply test and single re-login retry as the reads above.
                if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                {
                    Login(); //Try to login again
                    result = SendCommand(commandToSend);
                    response = ReadResponse(result);
                    if (!response.reply.error.description.ToUpper().Contains("OK") && !response.reply.error.description.ToUpper().Contains("XMO_REQUEST_NO_ERR"))
                    {
                        return true; //Retry has failed too
                    }
                }
            }
            catch (Exception)
            {

            }
            return true;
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

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
        #endregion


    }
}
