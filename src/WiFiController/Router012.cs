/*
 * Drives a router through its web interface with plain HTTP GET requests to /login, /logout,
 * /walk, /snmpGet and /snmpSet, using object IDs and values placed in the URL. The constructor
 * sets blocking options in AppData and reads the admin username. DoLogin must then succeed,
 * because it stores the response body in Token and nearly every later request sends Token as a
 * "credential" cookie. Reads parse the JSON reply into an object-ID-to-value dictionary that is
 * either handed to _vmResponseParser or looked up by key. Writes to filter tables are a chain of
 * /snmpSet calls, most ending with ApplyChanges. Client, Token, SessionId and AppData are shared
 * by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using WiFiController.Models.RouterDetection;
using RestSharp;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text;
using WiFiController.Cryptography;
using WifiController;
using Newtonsoft.Json.Linq;
using ControllerArrisTg8xxCommon = WiFiController.Router.RouterV.ControllerVirginMediaCommon;
using ControllerArrisTg8xxParsingResponses = WiFiController.Router.RouterV.ControllerVirginMediaParsingResponses;


namespace WifiController
{
    /// <summary>
    /// Implements IControllerInterface for one router family. Only login, device listing, wireless
    /// MAC filtering, the second MAC filter table, online status, version info and wireless network
    /// reads talk to the router. The other interface members return fixed values or do nothing.
    /// </summary>
    public class Router012 : IControllerInterface
    {
        public RestClient Client { get; set; }

        /// <summary>
        /// Holds the raw body of a successful /login reply. It stays null until DoLogin sets it,
        /// and it is sent as the "credential" cookie on most later requests.
        /// </summary>
        string Token { get; set; }
        public AppData AppData { get; set; }
        /// <summary>
        /// Sent as the "_n" value on every request this class makes.
        /// </summary>
        public int SessionId = 11111;

        /// <summary>
        /// Supplies the tick values used for the "_" query value, several object ID constants and
        /// the operator strings returned by the skin lookup.
        /// </summary>
        private ControllerArrisTg8xxCommon _vmCommon;
        /// <summary>
        /// Turns the object-ID-to-value dictionaries from /walk replies into DeviceDetails lists.
        /// </summary>
        private ControllerArrisTg8xxParsingResponses _vmResponseParser;

        /// <summary>
        /// Construction performs a network request through Init. An unreachable router or a non-200
        /// reply makes the constructor throw.
        /// </summary>
        public Router012(AppData appData)
        {
            AppData = appData;
            _vmCommon = new ControllerArrisTg8xxCommon();
            _vmResponseParser = new ControllerArrisTg8xxParsingResponses();
            Init();
        }

        private void Init()
        {
            // These two flags tell the rest of the program that this router blocks devices one at
            // a time by MAC filter.
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            SessionId = SessionId++;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
            Client.UserAgent = Common.ClientHeader;
            // This runs before any login, so the /snmpGet request carries no credential cookie. If
            // the reply lacks the requested key, AdminUsername becomes null.
            AppData.RouterDetails.AdminUsername = GetUsername();
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Tries the fixed factory username and password. On success it flags AppData as using
        /// default credentials. On failure it asks the caller for real credentials.
        /// </summary>
        public InitialLoginResult InitialLogin()
        {

            // These assignments overwrite any stored credentials before the attempt, and they stay
            // in AppData even when the login fails.
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "password";
            // DoLogin throws on a non-200 status, so an HTTP error escapes from here instead of
            // producing RequireUsernamePassword.
            if (DoLogin())
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }
            else
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = false;
                return InitialLoginResult.RequireUsernamePassword;
            }
        }

        /// <summary>
        /// Uses whatever credentials are already in AppData. A false result from DoLogin maps to
        /// LoginFailMismatch, and exceptions from DoLogin propagate unchanged.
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
        /// Sends "username:password" as Base64 in the arg query value. It treats any non-empty 200
        /// body as the session token and stores it for later calls.
        /// </summary>
        private bool DoLogin()
        {
            string auth = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
            // For example, username "a" and password "b" give "a:b", which encodes to "YTpi".
            auth = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(auth));
            string param = "/login?arg=" + auth + "&_n=" + SessionId.ToString() + "&_" + _vmCommon.GetSystemTicks();
            var request = new RestRequest(param, Method.GET);
            IRestResponse response = Client.Execute(request);

            // A non-200 status throws, so false is returned only for a 200 reply with an empty
            // body.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            // The whole body is kept as the token. Later requests send it back verbatim as the
            // credential cookie.
            Token = response.Content;
            return !string.IsNullOrEmpty(Token);
        }


        /// <summary>
        /// Reads one object ID with /snmpGet and returns its value from the JSON reply. TryGetValue
        /// leaves loginName null when the reply has no entry for that ID, and a non-200 status
        /// throws.
        /// </summary>
        public string GetUsername()
        {
            String oid = "1.3.6.1.4.1.4115.1.20.1.1.5.16.1.2.1";
            var request = new RestRequest("/snmpGet", Method.GET);
            request.AddQueryParameter("oids", oid);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> oidResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            string loginName;
            oidResponse.TryGetValue(oid, out loginName);

            return loginName;
        }

        /// <summary>
        /// Sends /logout with a "_" value computed here as the ticks elapsed since a fixed
        /// reference date, rather than from GetSystemTicks.
        /// </summary>
        public void Logout()
        {
            DateTime dt = new DateTime(2001, 1, 1);
            DateTime value = DateTime.Now;

            long ticksValue = value.Ticks - dt.Ticks;
            var ts = new TimeSpan(ticksValue);

            RestRequest request = new RestRequest("/logout", Method.GET);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", ticksValue.ToString());


            // The status code is read but never acted on, so a failed logout is silent.
            IRestResponse response = Client.Execute(request);

            HttpStatusCode statusCode = response.StatusCode;
        }

        public string GetRouterFormattedDeviceName(String deviceName)
        {
            return ControllerArrisTg8xxCommon.GetRouterFormattedDeviceName(deviceName);
        }

        /// <summary>
        /// Builds the device list in two walks, first IP and name details, then MAC details merged
        /// by the parser. Unlike ScanForNewDevices, it does not add the results to AppData.
        /// </summary>
        public List<DeviceDetails> ConnectedDevices()
        {
            var  devices = GetKnownDevices();
            return UpdateKnownMacAddresses(devices);
            
        }

        /// <summary>
        /// Walks one fixed object ID subtree and returns whatever ParseConnectedDevices builds from
        /// it. A non-200 status throws.
        /// </summary>
        private List<DeviceDetails> ConnectedDevicesIpAddressOnly()
        {
            var devices = new List<DeviceDetails>();
            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.14.200.1.4");
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> oidResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            return _vmResponseParser.ParseConnectedDevices(oidResponse);

        }

        public void SyncLaunch()
        {
            //Not Required
        }
        /// <summary>
        /// Both sync paths run ScanForNewDevices first, so AppData learns of new devices, and then
        /// re-read the filter list. The return values are discarded.
        /// </summary>
        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            Restrictions();
        }
        public void SyncDevices()
        {
            ScanForNewDevices();
            Restrictions();
        }
        /// <summary>
        /// Refreshes Operator, Model, FwVersion and HwVersion in AppData through RouterVersionInfo.
        /// </summary>
        public void SyncRouter()
        {
            RouterVersionInfo();
        }

        public string GetSkinInfo()
        {
            return GetArrisSkinInfo();
        }

        /// <summary>
        /// Same two walks as ConnectedDevices. The merged list is then passed to AppData, and the
        /// value AppData returns is what this method returns.
        /// </summary>
        public List<DeviceDetails> ScanForNewDevices()
        {

            var devices = GetKnownDevices();
            devices = UpdateKnownMacAddresses(devices);
            return AppData.AllKnownDevicesAddAnyNewDevices(devices, true);
        }

        /// <summary>
        /// Walks the subtree named by _vmCommon.WalkAllOid and lets ParseDeviceDetails build the
        /// list. A non-200 status throws.
        /// </summary>
        private List<DeviceDetails> GetAllDevices()
        {
            var devices = new List<DeviceDetails>();

            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", _vmCommon.WalkAllOid);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            return _vmResponseParser.ParseDeviceDetails(oidResponses);
        }

        /// <summary>
        /// First half of the device fetch. It walks _vmCommon.DeviceIpNameOidKnown and returns the
        /// IP and name details the parser extracts.
        /// </summary>
        private List<DeviceDetails> GetKnownDevices()
        {
            List<DeviceDetails> knownDevices = new List<DeviceDetails>();

            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", _vmCommon.DeviceIpNameOidKnown);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            return _vmResponseParser.ParseDeviceIpNameDetails(oidResponses);
        }

        /// <summary>
        /// Second half of the device fetch. It walks _vmCommon.DeviceMacOidKnown and passes both
        /// the reply and the earlier list to ParseDeviceMacDetails. The returned list is whatever
        /// that parser produces from the two, so this call must follow GetKnownDevices.
        /// </summary>
        private List<DeviceDetails> UpdateKnownMacAddresses(List<DeviceDetails> updateDeviceDetails)
        {
            var knownMacDevices = new List<DeviceDetails>();

            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", _vmCommon.DeviceMacOidKnown);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            return _vmResponseParser.ParseDeviceMacDetails(oidResponses, updateDeviceDetails);
        }

        /// <summary>
        /// Drops any device whose DeviceName contains "steerlist". The match is case-sensitive, and
        /// a null DeviceName throws NullReferenceException.
        /// </summary>
        private List<DeviceDetails> RemoveSteeringBugDevices(List<DeviceDetails> deviceDetails)
        {
           return deviceDetails.Where(device => !device.DeviceName.Contains("steerlist")).ToList();
        }

        /// <summary>
        /// Always reports Allow as the preferred wireless MAC filter mode.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return WirelessMacFilteringMode.Allow;
        }

        /// <summary>
        /// Requests the ID from _vmCommon.OidWirelessMacFilteringMode1 with an "oid" query value,
        /// then reads the result under a fixed key.
        /// </summary>
        public WirelessMacFilteringMode WifiMacFilteringMode()
        {
            string oid = _vmCommon.OidWirelessMacFilteringMode1;

            string requestParam = "/snmpGet?oid=" + oid + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
            var request = new RestRequest(requestParam, Method.GET);
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            string result;
            // If that key is absent, result stays null and int.Parse throws. Any integer that
            // parses is cast to the enum without a range check.
            mapResponse.TryGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.6.10001", out result);
            return (WirelessMacFilteringMode)int.Parse(result);

        }

        /// <summary>
        /// Writes the same mode to two object IDs from _vmCommon. It commits them with ApplyChanges
        /// only if both writes return 200.
        /// </summary>
        public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
        {
            string oid = _vmCommon.OidWirelessMacFilteringMode1;

            // The set request packs object ID, value and a type code into the query as
            // "oid=<id>=<value>;<type>;". For example, mode 1 becomes "...=1;2;".
            string requestParam = "/snmpSet?oid=" + oid + "=" + ((int)mode).ToString() + ";2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
            var request = new RestRequest(requestParam, Method.GET);
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                // If the second write fails after the first succeeded, this throw skips
                // ApplyChanges, so only the first change has been sent.
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

            oid = _vmCommon.OidWirelessMacFilteringMode2;
            requestParam = "/snmpSet?oid=" + oid + "=" + ((int)mode).ToString()+ ";2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
            request = new RestRequest(requestParam, Method.GET);
            request.AddParameter("credential", Token, ParameterType.Cookie);

            response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            ApplyChanges();

        }



        /// <summary>
        /// Reads the current row counts, takes the next 2.4 GHz row number and writes one filter
        /// entry there. For example, three existing rows give index 4.
        /// </summary>
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
            int currentFiveGhzIndex;
            int current2P4GhzIndex;
            // The out parameters come back in 5 GHz, 2.4 GHz order. Both are counts of existing
            // rows, which is why each is incremented before use.
            WifiMacFilteringFilterListGetIndexes(out currentFiveGhzIndex, out current2P4GhzIndex);
            current2P4GhzIndex++;
            currentFiveGhzIndex++;

            WifiMacFilteringAddDevice(addDevice, current2P4GhzIndex, currentFiveGhzIndex);
            ApplyChanges();
        }


        /// <summary>
        /// Reads the counts once, then gives each device the next row number. With 3 existing rows
        /// and two devices, the rows used are 4 and 5. ApplyChanges runs once after all writes.
        /// </summary>
        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
            int currentFiveGhzIndex;
            int current2P4GhzIndex;
            WifiMacFilteringFilterListGetIndexes(out currentFiveGhzIndex, out current2P4GhzIndex);

            foreach (var addDevice in addDevices)
            {
                current2P4GhzIndex++;
                currentFiveGhzIndex++;
                WifiMacFilteringAddDevice(addDevice, current2P4GhzIndex, currentFiveGhzIndex);
            }
            ApplyChanges();
        }


        /// <summary>
        /// Creates one filter row per entry in indexes, which here holds only "10001." plus the 2.4
        /// GHz row number. currentFiveGhzIndex is not used in building any request.
        /// </summary>
        void WifiMacFilteringAddDevice(DeviceDetails addDevice, int current2P4GhzIndex, int currentFiveGhzIndex)
        {
            List<String> indexes = new List<string>();
            indexes.Add("10001." + current2P4GhzIndex.ToString());

            foreach (string index in indexes)
            {
                // The row is opened by writing 5 to this column before the MAC and name are set,
                // and the same column is set to 1 at the end. Any non-200 step throws and leaves
                // the row partly written.
                string requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.3.28.1.3." + index + "=5;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
                var request = new RestRequest(requestParam, Method.GET);
                request.AddParameter("credential", Token, ParameterType.Cookie);

                IRestResponse response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
                }

                Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

                //MAC
                requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.3.28.1.2." + index + "=%24" + addDevice.MacAddress + ";4;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
                // The MAC in the URL built just above is prefixed with "%24", a percent-encoded
                // '$', and sent as type code 4.
                request = new RestRequest(requestParam, Method.GET);
                request.AddParameter("credential", Token, ParameterType.Cookie);

                response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
                }

                mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

                //Name
                requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.3.28.1.4." + index + "=" + addDevice.DeviceName + ";4;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
                // DeviceName is placed into the URL as is, so characters with URL meaning such as
                // '&', '=' or ';' change how the request is read.
                request = new RestRequest(requestParam, Method.GET);
                request.AddParameter("credential", Token, ParameterType.Cookie);

                response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
                }

                mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

                //Action
                requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.3.28.1.3." + index + "=1;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
                // This final write sets the first column to 1. Unlike the earlier steps, its reply
                // body is not parsed.
                request = new RestRequest(requestParam, Method.GET);
                request.AddParameter("credential", Token, ParameterType.Cookie);

                response = Client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
                }
            }
        }


        /// <summary>
        /// Re-reads the filter list and writes 6 to the status column of every row whose MAC
        /// matches, so duplicate rows for one device are all removed. It then calls ApplyChanges
        /// once.
        /// </summary>
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            var devices = WifiMacFilteringFilterList();
            var removeDevices = devices.FindAll(m => m.MacAddress == removeDevice.MacAddress);
            foreach (var rd in removeDevices)
            {
                string requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.3.28.1.3." + rd.VmStorageSegment + "=6;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
                var request = new RestRequest(requestParam, Method.GET);
                request.AddParameter("credential", Token, ParameterType.Cookie);

                IRestResponse response = Client.Execute(request);

                HttpStatusCode code = response.StatusCode;
                // The status code is ignored and parse errors are swallowed, so a failed removal
                // neither throws nor stops the loop.
                try
                {
                    Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
                }
                catch (Exception e)
                {
                }
            }
            ApplyChanges();
        }

        /// <summary>
        /// Writes 6 to every filter row in descending VmStorageSegment order, ignoring errors as
        /// the single-device removal does, then calls ApplyChanges.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
            var devices = WifiMacFilteringFilterList();
            var removeDevices = devices.OrderByDescending(o => o.VmStorageSegment).ToList();
            foreach (var rd in removeDevices)
            {
                string requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.3.28.1.3." + rd.VmStorageSegment + "=6;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
                var request = new RestRequest(requestParam, Method.GET);
                request.AddParameter("credential", Token, ParameterType.Cookie);

                IRestResponse response = Client.Execute(request);

                HttpStatusCode code = response.StatusCode;
                try
                {
                    Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
                }
                catch (Exception e)
                {
                }
            }
            ApplyChanges();
        }


        /// <summary>
        /// Walks the whole wireless filter table subtree and returns the parsed rows. The status
        /// code is not checked, so a non-JSON body throws from JObject.Parse.
        /// </summary>
        public List<DeviceDetails> WifiMacFilteringFilterList()
        {
            List<DeviceDetails> devices = new List<DeviceDetails>();

            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", "1.3.6.1.4.1.4115.1.20.1.1.3.28");
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            HttpStatusCode code = response.StatusCode;
            try
            {
                Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
                devices = _vmResponseParser.ParseWifiDeviceDetails(oidResponses);
            }
            catch (Exception)
            {
                throw;
            }
            return  devices;
        }


        /// <summary>
        /// Counts existing rows per band by the number of reply keys containing each band's MAC
        /// column prefix. For example, two keys under the 10101 prefix and three under 10001 return
        /// 2 and 3.
        /// </summary>
        public void WifiMacFilteringFilterListGetIndexes(out int current5GhzIndex, out int current2P4GhzIndex)
        {
            List<DeviceDetails> devices = new List<DeviceDetails>();

            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", "1.3.6.1.4.1.4115.1.20.1.1.3.28");
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            HttpStatusCode code = response.StatusCode;
            // No status check is made here either, so a non-JSON reply throws before either out
            // value is set.
            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

            current5GhzIndex = oidResponses.Where(k => k.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.3.28.1.2.10101")).ToList().Count;

            current2P4GhzIndex = oidResponses.Where(k => k.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.3.28.1.2.10001")).ToList().Count;
        }


        /// <summary>
        /// Requests the walk without the credential cookie and splits the raw body on ';'. The
        /// first piece containing "skin" decides the result. If no piece contains it, the raw body
        /// is returned.
        /// </summary>
        private string GetArrisSkinInfo()
        {
            var request = new RestRequest("/walk?oids=" + "1.3.6.1.4.1.4115.1.20.1.1.6.7" + ";&_n" + SessionId.ToString() + "&_" + _vmCommon.GetSystemTicks().ToString(), Method.GET);
            IRestResponse response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }
            var options = response.Content.Split(new char[] { ';' });
            foreach (var option in options)
            {
                if (option.Contains("skin") == true)
                {
                    // The piece is lowercased before matching. For example, "skin:UPC" becomes
                    // "upc", which reaches the third test.
                    var retVal = option.Replace("skin:", "").ToLower();

                    // The tests run in a fixed order and the first hit wins. A value containing
                    // both "vm" and "z" maps to the first operator constant, and one matching none
                    // of the tests is returned as the lowercased text.
                    if (retVal.Contains("vm") == true)
                    {
                        return _vmCommon.Operator_VIRGINMEDIA;
                    }
                    else if (retVal.Contains("z") == true)
                    {
                        return _vmCommon.Operator_ZIGGO;
                    }
                    else if (retVal.Contains("upc") == true)
                    {
                        return _vmCommon.Operator_UPC;
                    }
                    else if (retVal.Contains("vpc") == true)
                    {
                        return _vmCommon.Operator_VPC;
                    }
                    else if (retVal.Contains("lg") == true)
                    {
                        return _vmCommon.Operator_LIBERTYGLOBAL;
                    }
                    else
                    {
                        return retVal;
                    }
                }
            }
            return response.Content;
        }


        /// <summary>
        /// Walks a single object ID and returns the value whose key equals that ID exactly. It
        /// returns null if the reply keys it differently, and it never checks the status code.
        /// </summary>
        private string WalkSingleOidGetValue(string oid)
        {
            var request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", oid);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);
            HttpStatusCode code = response.StatusCode;
            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            string result;
            oidResponses.TryGetValue(oid, out result);
            return result;
        }

        /// <summary>
        /// Same lookup as WalkSingleOidGetValue but through /snmpGet. All wireless network reads
        /// use it.
        /// </summary>
        private string SnmpGetSingleOidGetValue(string oid)
        {
            var request = new RestRequest("/snmpGet", Method.GET);
            request.AddQueryParameter("oids", oid);
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);
            HttpStatusCode code = response.StatusCode;
            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            string result;
            oidResponses.TryGetValue(oid, out result);
            return result;
        }



        /// <summary>
        /// Commits pending changes by reading one object ID and then writing 1 to it. Callers
        /// invoke it after their writes, once per operation rather than once per write.
        /// </summary>
        void ApplyChanges()
        {
            var request = new RestRequest("/snmpGet", Method.GET);
            request.AddQueryParameter("oids", "1.3.6.1.4.1.4115.1.20.1.1.9.0");
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);
            HttpStatusCode code = response.StatusCode;
            // The read result is not used. A non-JSON reply here throws before the commit write is
            // sent.
            Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

            string requestParam = "/snmpSet?oid=" + "1.3.6.1.4.1.4115.1.20.1.1.9.0" + "=1;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString();
            request = new RestRequest(requestParam, Method.GET);
            request.AddParameter("credential", Token, ParameterType.Cookie);

            response = Client.Execute(request);
            // Unlike most requests in this class, a non-200 commit returns silently, so callers
            // cannot tell the changes were not applied.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }
            mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();

        }

        /// <summary>
        /// Sends a prebuilt request path with the credential cookie and waits for the reply. It
        /// throws on a non-200 status or a non-JSON body, so a failure stops the caller's sequence.
        /// </summary>
        void FireAndForget(string requestParam)
        {
            var request = new RestRequest(requestParam, Method.GET);
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("HttpStatusCode (" + response.StatusCode + ")");
            }

            Dictionary<string, string> mapResponse = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
        }


        /// <summary>
        /// Reads the second filter table, a different subtree from the wireless filter list, and
        /// parses it with ParseMacFilterDeviceDetails. The status code is not checked.
        /// </summary>
        public List<DeviceDetails> MacFilteringFilterList()
        {
            List<DeviceDetails> devices = new List<DeviceDetails>();

            RestRequest request = new RestRequest("/walk", Method.GET);
            request.AddQueryParameter("oids", "1.3.6.1.4.1.4115.1.20.1.1.4.15");
            request.AddQueryParameter("_n", SessionId.ToString());
            request.AddQueryParameter("_", _vmCommon.GetSystemTicks().ToString());
            request.AddParameter("credential", Token, ParameterType.Cookie);

            IRestResponse response = Client.Execute(request);
            HttpStatusCode code = response.StatusCode;
            Dictionary<string, string> oidResponses = JObject.Parse(response.Content).ToObject<Dictionary<string, string>>();
            return _vmResponseParser.ParseMacFilterDeviceDetails(oidResponses);
        }


        /// <summary>
        /// Writes four columns of row "200.&lt;atIndex&gt;" in order: name, MAC with the '$'
        /// prefix, int.MaxValue, then 1. The caller must choose atIndex, since no free row is
        /// looked up. A failing write throws and skips ApplyChanges.
        /// </summary>
        public void MacFilteringAddDevice(DeviceDetails addDevice, int atIndex)
        {
            FireAndForget("/snmpSet?oid=1.3.6.1.4.1.4115.1.20.1.1.4.15.1.5.200." + atIndex.ToString() + "=" + addDevice.DeviceName + ";4;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString());
            FireAndForget("/snmpSet?oid=1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200." + atIndex.ToString() + "=%24" + addDevice.MacAddress + ";4;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString());
            FireAndForget("/snmpSet?oid=1.3.6.1.4.1.4115.1.20.1.1.4.15.1.3.200." + atIndex.ToString() + "=2147483647;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString());
            FireAndForget("/snmpSet?oid=1.3.6.1.4.1.4115.1.20.1.1.4.15.1.4.200." + atIndex.ToString() + "=1;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString());
            ApplyChanges();

        }

        /// <summary>
        /// Writes 6 to the row named by VmStorageSegment and commits it. A non-200 reply throws
        /// before ApplyChanges.
        /// </summary>
        public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
            FireAndForget("/snmpSet?oid=1.3.6.1.4.1.4115.1.20.1.1.4.15.1.4.200." + removeDevice.VmStorageSegment + "=6;2;" + "&_n=" + SessionId.ToString() + "&_=" + _vmCommon.GetSystemTicks().ToString());
            ApplyChanges();
        }


        /// <summary>
        /// Returns Online without contacting the router. RouterOnlineStatus performs the real
        /// check.
        /// </summary>
        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }


        public RouterStatus RouterOnlineStatus()
        {
            return GetVm3OnlineStatus();
        }

        /// <summary>
        /// Maps the walked value "6" to Online and "1" to Offline. Anything else, including a
        /// missing value (null), gives Unknown.
        /// </summary>
        private RouterStatus GetVm3OnlineStatus()
        {
            string oid = "1.3.6.1.4.1.4115.1.3.4.1.5.9.0";
            string result = WalkSingleOidGetValue(oid);
            switch (result)
            {
                case "6": return RouterStatus.Online;
                case "1": return RouterStatus.Offline;
                default: return RouterStatus.Unknown;
            }
        }


        /// <summary>
        /// Operator and Model are fixed placeholder strings. The two version fields become null
        /// when the walk has no exact key match.
        /// </summary>
        public void RouterVersionInfo()
        {
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.Model = "Arris TGnnn";
            AppData.RouterDetails.FwVersion = WalkSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.5.11.0");
            AppData.RouterDetails.HwVersion = WalkSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.5.10.0");
        }

        /// <summary>
        /// Reads one network's SSID, passphrase, enabled flag, broadcast flag and security code
        /// with five separate /snmpGet calls. The two primary-network readers below follow the same
        /// pattern.
        /// </summary>
        WirelessNetwork GetWirelessNetworkGuest()
        {
            WirelessNetwork network = new WirelessNetwork();
            network.Name = "Guest";
            network.Ssid = SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.2.10004");
            network.Passphrase = SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.26.1.2.10004");
            // A flag is true only for the exact string "1". Any other value, including null from a
            // missing key, counts as false.
            network.Enabled = "1" == SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.3.10004");
            network.SsidBroadcast = "1" == SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.4.10004");
            network.Security = GetWirelessNetworkSecurityText(SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.5.10004"));
            return network;
        }

        WirelessNetwork GetWirelessNetworkPrimary2p4Ghz()
        {
            WirelessNetwork network = new WirelessNetwork();
            network.Name = "Primary 2.4Ghz";
            network.Ssid = SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.2.10001");
            network.Passphrase = SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.26.1.2.10001");
            network.Enabled = "1" == SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.3.10001");
            network.SsidBroadcast = "1" == SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.4.10001");
            network.Security = GetWirelessNetworkSecurityText(SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.5.10001"));
            return network;
        }

        WirelessNetwork GetWirelessNetworkPrimary5Ghz()
        {
            WirelessNetwork network = new WirelessNetwork();
            network.Name = "Primary 5Ghz";
            network.Ssid = SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.2.10101");
            network.Passphrase = SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.26.1.2.10101");
            network.Enabled = "1" == SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.3.10101");
            network.SsidBroadcast = "1" == SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.4.10101");
            network.Security = GetWirelessNetworkSecurityText(SnmpGetSingleOidGetValue("1.3.6.1.4.1.4115.1.20.1.1.3.22.1.5.10101"));
            return network;
        }

       

        /// <summary>
        /// Makes fifteen requests in total and returns the networks in the order 5 GHz, 2.4 GHz,
        /// guest.
        /// </summary>
        public List<WirelessNetwork> GetWirelessNetworks()
        {
            List<WirelessNetwork> networks = new List<WirelessNetwork>();
            networks.Add(GetWirelessNetworkPrimary5Ghz());
            networks.Add(GetWirelessNetworkPrimary2p4Ghz());
            networks.Add(GetWirelessNetworkGuest());
            return networks;
        }

        /// <summary>
        /// Maps "0", "3" and "7" to labels. Every other code, including null, becomes "Unknown".
        /// </summary>
        string GetWirelessNetworkSecurityText(string number)
        {
            switch (number)
            {
                case "0":
                    {
                        return "Disabled";
                    }
                case "3":
                    {
                        return "WPA2-PSK";
                    }
                case "7":
                    {
                        return "WPA-PSK/WPA2-PSK";
                    }
                default:
                    {
                        return "Unknown";
                    }
            }
        }

        /// <summary>
        /// Returns the wireless MAC filter list as the current restrictions.
        /// </summary>
        public List<DeviceDetails> Restrictions()
        {
            var devices = WifiMacFilteringFilterList();
            return devices;
        }

        /// <summary>
        /// Only records the flag in AppData. No request is sent to the router.
        /// </summary>
        public void BlockAll(bool blockAll)
        {
            AppData.BlockAllStatus = blockAll;
        }

        /// <summary>
        /// Adds or removes a device on the wireless MAC filter list after checking whether the list
        /// already holds it.
        /// </summary>
        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var blocklist = WifiMacFilteringFilterList();
            // The early returns depend on List.Contains, which uses DeviceDetails equality, while
            // removal below matches by MAC address.
            if (block)
            {
                //to Block
                if (blocklist.Contains(blockDevice))
                {
                    return;
                }
                WifiMacFilteringAddDevice(blockDevice);
            }
            else
            {
                //to Unblock
                if (!blocklist.Contains(blockDevice))
                {
                    return;
                }

                // Only the first MAC match is passed on, but WifiMacFilteringRemoveDevice re-reads
                // the list and removes every row with that MAC.
                var deviceToRemove = blocklist.FindAll(m => m.MacAddress == blockDevice.MacAddress).FirstOrDefault();
                WifiMacFilteringRemoveDevice(deviceToRemove);

            }
        }

        /// <summary>
        /// No group blocking is sent to the router, and FactoryReset and DisableApp below are also
        /// empty.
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

        /// <summary>
        /// Returns fixed user-facing instructions rather than performing a reset.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: WARNING: Restoring to factory default will mean any changes you have made to the settings of your Hub 3.0 will be lost.\n" +
                "On the back of your Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. ";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter your Router Modem SETTINGS password and press Return \n" +
                "The Admin SETTINGS password is found on the base of Router Modem labelled 'Settings Password'. If you have changed the Settings password use your new password.\n" +
                "NOTE: This is NOT the WiFi Password!";
        }

        /// <summary>
        /// No reboot request is made, and false is returned.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }


        /// <summary>
        /// From here on, every member returns an empty list or false, or does nothing, without
        /// contacting the router.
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
 
        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {

         }

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }

        /// <summary>
        /// Always reports block-all as off, even after BlockAll(true) has set
        /// AppData.BlockAllStatus.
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
        /// <summary>
        /// Returns an empty snapshot, so callers get no bitrate data from this router.
        /// </summary>
        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new List<InternetUsDsBpsStats>();
        }
    }
}
