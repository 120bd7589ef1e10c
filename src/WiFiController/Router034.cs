using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using Method = RestSharp.Method;

namespace WifiController
{
    public class Router034 : IControllerInterface
    {
        private bool supportsGetUserAccount;

        public AppData AppData { get; set; }
        public string Token { get; set; }
        public RestClient Client { get; set; }
        private WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        public Csrf CurrentCsrf { get; set; }

        public string csrf_token_header { get; set; }
        private string Encpubkey_n { get; set; }
        private string Encpubkey_e { get; set; }

        public Router034(AppData appData)
        {
            AppData = appData;
            Init();
        }

        private void Init()
        {
            // ports for blocking not available on hg633
            AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
            Client = new RestClient("http://" + AppData.RouterDetails.IpAddress)
            {
                CookieContainer = new CookieContainer(),
                UserAgent = Common.ClientHeader
            };
            CurrentCsrf = new Csrf()
            {
                csrf_param = "BgsM5tqrO4YyRIhNY0jD4brPSo04rSQ",
                csrf_token = "bxtANw9VOWSSK4HGBR9Vxm3pNd1k0yv"
            };
        }

        private string DeviceInfo()
        {
            return "TODO";
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        private void updateCsrf(LoginResponse loginResponse)
        {
            CurrentCsrf.csrf_token = loginResponse.csrf_token;
            CurrentCsrf.csrf_param = loginResponse.csrf_param;
        }

        private void updateCsrf(PostCoreResponse postCoreResponse)
        {
            CurrentCsrf.csrf_token = postCoreResponse.csrf_token;
            CurrentCsrf.csrf_param = postCoreResponse.csrf_param;
        }

        private string responseChopper(string response)
        {
            return response.Replace("while(1);", "")
                      .Replace("/*", "")
                      .Replace("*/", "")
                      .Replace("*", "")
                      .Replace("/", "");
        }

        public InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "admin";
            if (Login().LoginResultStatus == LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return InitialLoginResult.Success;
        }

        private bool IsLoggedIn()
        {
            if (!supportsGetUserAccount)
            {
                return true;
            }

            var request = new RestRequest("/api/system/getuserlevel", Method.GET)
            {
                RequestFormat = DataFormat.Xml
            };
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                supportsGetUserAccount = false;
                return true;
            }

            if (response.Content.Contains("{\"isadmin\":true}"))
            {
                return true;
            }

            return false;
        }

        private bool GetUserName()
        {
            var request = new RestRequest("/api/system/useraccount", Method.GET)
            {
                RequestFormat = DataFormat.Xml
            };
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }


        private bool InitialLoginPage()
        {
            try
            {
                var request = new RestRequest("/", Method.GET)
                {
                    RequestFormat = DataFormat.Xml
                };
                var response = Client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

                CurrentCsrf = new Csrf();

                var document = new HtmlDocument();
                document.LoadHtml(response.Content);
                var meta_csrf_params =
                    document.DocumentNode.Descendants("meta")
                        .Where(input => input.OuterHtml.Contains("csrf_param"))
                        .Select(input => input.Attributes["content"].Value);
                CurrentCsrf.csrf_param = meta_csrf_params.FirstOrDefault();

                var meta_csrf_token =
                    document.DocumentNode.Descendants("meta")
                        .Where(input => input.OuterHtml.Contains("csrf_token"))
                        .Select(input => input.Attributes["content"].Value);
                CurrentCsrf.csrf_token = meta_csrf_token.FirstOrDefault();


                return true;
            } catch (Exception)
            {
                return false;
            }
        }

        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString();
        }

        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        private string getSha256()
        {
            string hashed_password = Base64Encode(SHA256Std.GetSHA256(AppData.RouterDetails.AdminPassword));
            string hashdata = AppData.RouterDetails.AdminUsername + hashed_password + CurrentCsrf.csrf_param +
                              CurrentCsrf.csrf_token;
            var sha256 = SHA256Std.GetSHA256(hashdata);

            return sha256;
        }

        private string GetEncodingShit(string csrf)
        {
            string username = AppData.RouterDetails.AdminUsername;
            string password = AppData.RouterDetails.AdminPassword;

            password = Base64Encode(SHA256Std.GetSHA256(username +
                                                        Base64Encode(SHA256Std.GetSHA256(password)) + csrf));

            request login_request = new request
            {
                Username = username,
                Password = password,
                password_type = 4,
            };

            var l = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                      XmlSerialize.SerializeXmlObject(login_request);

            return "";
        }

        private string GetCsrfShit()
        {
            try
            {
                var request = new RestRequest("/html/home.html", Method.GET)
                {
                    RequestFormat = DataFormat.Xml
                };
                var response = Client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return "";
                }

                var document = new HtmlDocument();
                document.LoadHtml(response.Content);
                var meta_csrf_tokens = document.DocumentNode.Descendants("meta")
                                        .Where(input => input.OuterHtml.Contains("csrf_token"))
                                        .Select(input => input.Attributes["content"].Value);
                string csrfToken = meta_csrf_tokens.FirstOrDefault();
                csrf_token_header = meta_csrf_tokens.LastOrDefault();
                return csrfToken;
            } catch (Exception)
            {
                return "";
            }
        }

        private void GetPublicKey()
        {
            var request = new RestRequest("/api/webserver/publickey", Method.GET)
            {
                RequestFormat = DataFormat.Xml
            };
            var restResponse = Client.Execute(request);
            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            using (TextReader reader = new StringReader(restResponse.Content))
            {
                var serializer = new XmlSerializer(typeof(response));
                response actual = (response)serializer.Deserialize(reader);
                Encpubkey_n = actual.encpubkeyn;
                Encpubkey_e = actual.encpubkeye;
            }
        }

        private string DoRca(string encstring)
        {
            if(string.IsNullOrEmpty(encstring))
                return "";
            if (string.IsNullOrEmpty(Encpubkey_n))
            {
                GetPublicKey();
            }
            return null;
        }

        private string doRSAEncrypt(string encstring)
        {
            if(string.IsNullOrEmpty(encstring))
                return "";
            return null;
        }

        private bool LoginRouter()
        {
            var csrf = GetCsrfShit();
            GetPublicKey();

            string username = AppData.RouterDetails.AdminUsername;
            string password = AppData.RouterDetails.AdminPassword;

            password = Base64Encode(SHA256Std.GetSHA256(username +
                                                        Base64Encode(SHA256Std.GetSHA256(password)) + csrf));

            request csrfRequest = new request
            {
                Username = username,
                Password = password,
                password_type = 4,
            };

            var requestBody = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

            requestBody += XmlSerialize.SerializeXmlObject(csrfRequest);
            requestBody = requestBody.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
            requestBody = requestBody.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");

            string encrypted = doRSAEncrypt(requestBody);



            var restRequest = new RestRequest("/api/user/login", Method.POST)
            {
                RequestFormat = DataFormat.Xml
            };
            restRequest.AddHeader("Content-Type", "application/json;charset=UTF-8");
            restRequest.AddHeader("Accept", "application/x-www-form-urlencoded; charset=UTF-8");
            restRequest.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/home.html");
            restRequest.AddHeader("X-Requested-With", "XMLHttpRequest");
            restRequest.AddHeader("__RequestVerificationToken",  csrf_token_header);


            restRequest.AddBody(encrypted);
            var response = Client.Execute(restRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            if (response.Content.Contains("error: "))
            {
                return false;
            }

            var logRsponse = JsonConvert.DeserializeObject<LoginResponse>(responseChopper(response.Content));
            updateCsrf(logRsponse);

            if (logRsponse.errorCategory != null && logRsponse.errorCategory.ToUpper() != "OK")
            {
                return false;
            }

            if (logRsponse.errcode == 1)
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

        public LoginResult Login()
        {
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
            if (LoginRouter() && IsLoggedIn())
            {
                return true;
            }

            return false;
        }


        public void Logout()
        {
            var request = new RestRequest("/api/system/user_logout", Method.POST)
            {
                RequestFormat = DataFormat.Xml
            };
            LogoutRequestBody logoutRequestBody = new LogoutRequestBody()
            {
                csrf = new Csrf()
                {
                    csrf_param = CurrentCsrf.csrf_param,
                    csrf_token = CurrentCsrf.csrf_token
                }
            };

            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Content-Type", " application/json;charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/");
            request.AddBody(logoutRequestBody);
            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            if (response.Content.Contains("error: "))
            {
                return;
            }

            var chopped = responseChopper(response.Content);
            CurrentCsrf = JsonConvert.DeserializeObject<Csrf>(chopped);
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }


        public void SyncLaunch()
        {
        }

        public void SyncSetupWizardComplete()
        {
            ScanForNewDevices();
            //blocked mac stuff
            Restrictions();
        }

        public void SyncRouter()
        {
            RouterVersionInfo();
        }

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
        }

        // Add device to router whitelist
        public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
        {
        }

        public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
        {
        }

        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            var noEditNameChars = new List<string>
            {
                "'",
                "\"",
                "~",
                "!",
                "@",
                "#",
                "$",
                "%",
                "^",
                "&",
                "*",
                "(",
                ")",
                "=",
                "+",
                "[",
                "]",
                "{",
                "|",
                ";",
                ":",
                "'",
                ",",
                ".",
                "<",
                ">",
                "/",
                "?"
            };

            return noEditNameChars.Aggregate(deviceName,
                (current, charsToRemove) => current.Replace(charsToRemove, ""));
        }

        // Scans router for connected Device Objects
        // Scans router for blocked mac Device Objects
        // Adds any obects found not in the saved list 
        public List<DeviceDetails> ScanForNewDevices()
        {
            var scannedDevices = populateDeviceInfoFromHostInfo(GetHostInfo());

            return AppData.AllKnownDevicesAddAnyNewDevices(scannedDevices, true);
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            return populateConnectedDeviceInfoFromHostInfo(GetHostInfo());
        }

        List<HostInfo> GetHostInfo()
        {
            refreshLogin();

            var request = new RestRequest("/api/system/HostInfo", Method.GET)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/wizard/network.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<HostInfo>();
            }

            if (response.Content.Contains("error: "))
            {
                return new List<HostInfo>();
            }

            return JsonConvert.DeserializeObject<List<HostInfo>>(responseChopper(response.Content).Trim());
        }

        List<DeviceDetails> populateConnectedDeviceInfoFromHostInfo(List<HostInfo> hostInfoResponse)
        {
            List<DeviceDetails> devices = new List<DeviceDetails>();

            foreach (var d in hostInfoResponse)
            {
                if (d.Active)
                {
                    DeviceDetails device = new DeviceDetails();

                    string name = "";
                    if (d.HostName?.Contains("-Wireless") == true)
                    {
                        device.WireType = WireType.Wireless;
                        name = d.HostName.Replace("-Wireless", "");
                    }
                    else if (d.HostName?.Contains("_Wireless") == true)
                    {
                        device.WireType = WireType.Wireless;
                        name = d.HostName.Replace("_Wireless", "");
                    }
                    else if (d.HostName?.Contains("-Ethernet") == true)
                    {
                        device.WireType = WireType.Wired;
                        name = d.HostName.Replace("-Ethernet", "");
                    }
                    else if (d.HostName?.Contains("_Ethernet") == true)
                    {
                        device.WireType = WireType.Wired;
                        name = d.HostName.Replace("_Ethernet", "");
                    }
                    else if (string.IsNullOrEmpty(d.HostName))
                    {
                        name = d.MACAddress;
                    }
                    else
                    {
                        name = d.HostName;
                    }

                    device.DeviceName = name;
                    device.MacAddress = d.MACAddress;
                    device.Connected = d.Active;
                    device.DeviceIpAddress = d.IPAddress;
                    devices.Add(device);
                }
            }
            return devices;
        }

        List<DeviceDetails> populateDeviceInfoFromHostInfo(List<HostInfo> hostInfoResponse)
        {
            List<DeviceDetails> devices = new List<DeviceDetails>();

            foreach (var d in hostInfoResponse)
            {
                DeviceDetails device = new DeviceDetails();

                string name = "";
                if (d.HostName?.Contains("-Wireless") == true)
                {
                    device.WireType = WireType.Wireless;
                    name = d.HostName.Replace("-Wireless", "");
                }
                else if (d.HostName?.Contains("_Wireless") == true)
                {
                    device.WireType = WireType.Wireless;
                    name = d.HostName.Replace("_Wireless", "");
                }
                else if (d.HostName?.Contains("-Ethernet") == true)
                {
                    device.WireType = WireType.Wired;
                    name = d.HostName.Replace("-Ethernet", "");
                }
                else if (d.HostName?.Contains("_Ethernet") == true)
                {
                    device.WireType = WireType.Wired;
                    name = d.HostName.Replace("_Ethernet", "");
                }
                else if (string.IsNullOrEmpty(d.HostName))
                {
                    name = d.MACAddress;
                }
                else
                {
                    name = d.HostName;
                }

                device.DeviceName = name;
                device.MacAddress = d.MACAddress;
                device.Connected = d.Active;
                device.DeviceIpAddress = d.IPAddress;
                devices.Add(device);
            }
            return devices;
        }

        // Remove from router whitelist
        public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
        {
        }

        // Remove all macs from router whitelist
        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        // Maybe not needed, just return what ever is in the saved list
        public  List<DeviceDetails> WifiMacFilteringFilterList()
        {
            return new List<DeviceDetails>();
        }

        public RouterStatus RouterStatusUpdate()
        {
            return RouterStatus.Online;
        }

        public RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        RouterStatus GetOnlineStatus()
        {
            try
            {
                var request = new RestRequest("/api/ntwk/dslinfo", Method.GET)
                {
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
                request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/wizard/dsl.html");

                var response = Client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return RouterStatus.Offline;
                }

                if (response.Content.Contains("error: "))
                {
                    return RouterStatus.Offline;
                }

                var dslInfoResponse = JsonConvert.DeserializeObject<DslInfoResponse>(
                    responseChopper(response.Content).Trim());
                return dslInfoResponse.Status == "NoSignal"
                    ? RouterStatus.Offline
                    : RouterStatus.Online;
            } catch (Exception)
            {
                return RouterStatus.Online;
            }
        }

        public void RouterVersionInfo()
        {
            var request = new RestRequest("/api/system/deviceinfo", Method.GET)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/advance.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            if (response.Content.Contains("error: "))
            {
                return;
            }

            var deviceInfoResponse =
                JsonConvert.DeserializeObject<DeviceInfoResponse>(responseChopper(response.Content).Trim());
            AppData.RouterDetails.Model = deviceInfoResponse.DeviceName;
            if (AppData.RouterDetails.Model == "HG633" || AppData.RouterDetails.Model == "HG635")
                AppData.RouterDetails.Operator = "BriviTix";
            AppData.RouterDetails.FwVersion = deviceInfoResponse.SoftwareVersion;
            AppData.RouterDetails.HwVersion = deviceInfoResponse.HardwareVersion;
        }

        public List<WirelessNetwork> GetWirelessNetworks()
        {
            var wirelessNetworksList = new List<WirelessNetwork>();

            wirelessNetworksList.AddRange(GetWirelessBasic());


            return wirelessNetworksList;
        }

        private List<WirelessNetwork> GetWirelessBasic()
        {
            var request = new RestRequest("/api/ntwk/WlanBasic", Method.GET)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/advance.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<WirelessNetwork>();
            }

            if (response.Content.Contains("error: "))
            {
                return new List<WirelessNetwork>();
            }

            var wirelessBasics =
                JsonConvert.DeserializeObject<List<WlanBasic>>(responseChopper(response.Content).Trim());
            return WirelessBasicToWirelessNetworks(wirelessBasics);
        }

        List<WirelessNetwork> WirelessBasicToWirelessNetworks(List<WlanBasic> wirelessBasics)
        {
            List<WirelessNetwork> pert = new List<WirelessNetwork>();

            foreach (var wirelessBasic in wirelessBasics)
            {
                string name = wirelessBasic.FrequencyBand;
                WirelessNetwork wirelessN = new WirelessNetwork()
                {
                    WirelessNetworkType = WirelessNetworkType.Primary,
                    Enabled = wirelessBasic.WifiEnable,
                    Name = "Primary " + name,
                    Passphrase = wirelessBasic.WpaPreSharedKey,
                    Ssid = wirelessBasic.WifiSsid,
                    SsidBroadcast = !wirelessBasic.WifiHideBroadcast,
                    Security = wirelessBasic.BeaconType
                };
                pert.Add(wirelessN);
            }

            return pert;
        }

        private List<DeviceDetails> MacFilteringList()
        {
            refreshLogin();

            var request = new RestRequest("/api/ntwk/macfilter", Method.GET)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/advance.html");

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new List<DeviceDetails>();
            }

            if (response.Content.Contains("error: "))
            {
                return new List<DeviceDetails>();
            }


            var macFilters = JsonConvert.DeserializeObject<List<MacFilter>>(responseChopper(response.Content).Trim());
            return CalculateBlockedDevices(macFilters);
        }

        List<DeviceDetails> CalculateBlockedDevices(List<MacFilter> processList)
        {
            List<DeviceDetails> toRet = new List<DeviceDetails>();

            foreach (var process in processList)
            {
                foreach (var device in process.Devices)
                {
                    DeviceDetails d = new DeviceDetails();
                    d.Blocked = true;
                    d.RestrictMode = RestrictMode.Block;
                    d.MacAddress = device.MACAddress;
                    d.VmStorageSegment = process.ID;
                    toRet.Add(d);
                }
            }

            return toRet;
        }


        // Sets blocked, auto set internally
        void MacFilterAddDevice(DeviceDetails addDevice)
        {
            MacFilterCreateData macFilterCreateData = new MacFilterCreateData()
            {
                ID = "",
                RuleName = addDevice.DeviceName + " block",
                Enable = 1,
                TimeMode = "0",
                DailyFrom = "00:01",
                DailyTo = "00:02",
                MondayFrom = "08:00",
                MondayTo = "23:00",
                TuesdayFrom = "08:00",
                TuesdayTo = "23:00",
                WednesdayFrom = "08:00",
                WednesdayTo = "23:00",
                ThursdayFrom = "08:00",
                ThursdayTo = "23:00",
                FridayFrom = "08:00",
                FridayTo = "23:00",
                SaturdayFrom = "08:00",
                SaturdayTo = "23:00",
                SundayFrom = "08:00",
                SundayTo = "23:00",
                Devices = new List<Device>()
                {
                    new Device()
                    {
                        MACAddress = addDevice.MacAddress
                    }
                },
                isActiveItem = true
            };

            MacFilterCreateRequest csrfLogoutRequest = new MacFilterCreateRequest()
            {
                action = "create",
                csrf = new Csrf()
                {
                    csrf_param = CurrentCsrf.csrf_param,
                    csrf_token = CurrentCsrf.csrf_token
                },
                data = macFilterCreateData
            };

            MacFilterPost(csrfLogoutRequest);
        }

        void MacFilterRemoveDevice(DeviceDetails removeDevice)
        {
            MacFilterDeleteData macFilterCreateData = new MacFilterDeleteData()
            {
                ID = removeDevice.VmStorageSegment
            };

            MacFilterDeleteRequest csrfLogoutRequest = new MacFilterDeleteRequest()
            {
                action = "delete",
                csrf = new Csrf()
                {
                    csrf_param = CurrentCsrf.csrf_param,
                    csrf_token = CurrentCsrf.csrf_token
                },
                data = macFilterCreateData
            };

            MacFilterPost(csrfLogoutRequest);
        }

        private void MacFilterPost(object macFilterRequest)
        {
            var request = new RestRequest("/api/ntwk/macfilter", Method.POST)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
            request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/html/advance.html");

            request.AddBody(macFilterRequest);

            var response = Client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            if (response.Content.Contains("error: "))
            {
                return;
            }

            var postCoreResponse = JsonConvert.DeserializeObject<PostCoreResponse>(
                responseChopper(response.Content).Trim());
            updateCsrf(postCoreResponse);
        }



        // No app restrictions available, just get list of locked macs
        public List<DeviceDetails> Restrictions()
        {
            return MacFilteringList();
        }

        // no block all available
        public void BlockAll(bool block)
        {
        }

        public void BlockDevice(DeviceDetails blockDevice, bool block)
        {
            var blocked = MacFilteringList();
            if (block)
            {
                if (blocked.Contains(blockDevice))
                    return;
                MacFilterAddDevice(blockDevice);
            }
            else
            {
                if (!blocked.Contains(blockDevice))
                    return;
                try
                {
                    blockDevice.VmStorageSegment =
                        blocked.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).VmStorageSegment;
                    MacFilterRemoveDevice(blockDevice);
                } catch (Exception)
                {
                    // ignored
                }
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
            return
                "Enter the Router 'Admin' Username and Password then press Return\nThe username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
        }

        // NO
        public bool Reboot()
        {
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

        public List<List<string>> GetEventLog() // Returns a list of columns of Events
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

        public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
        {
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

        public bool DeviceRemove(List<DeviceDetails> devices)
        {
            return false;
        }
    }
}
