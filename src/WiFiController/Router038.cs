/*
 * Drives a router's web API over HTTP through one RestClient whose cookie container keeps the
 * session, and maps the router's MAC filter rules onto the app's block and per-device schedule
 * model. Login first reads a csrf_param/csrf_token pair from meta tags on the root page, then
 * posts a hash of the credentials salted with that pair. The login reply, the logout reply and
 * each MAC filter post hand back a new pair that is stored in CurrentCsrf and sent with the next
 * post, so calls must run one after another. Host and filter reads log out and back in first, then
 * strip the while(1) and comment wrapper from the reply before JSON parsing. A rule whose daily
 * window is 00:01 to 00:02 stands for a plain block, and any other window is read back as a
 * schedule; the rule ID is kept in VmStorageSegment so the rule can later be deleted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using RestSharp;

using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiController.Models.RouterDetection;

using HtmlAgilityPack;

using Newtonsoft.Json;
using WiFiController.Models;
using WiFiController.Cryptography;

namespace WifiController
{ 
	/// <summary>
	/// Class for Galvorio B2368 router 
	/// </summary>
	public class Router038
		: WiFiController.Models.Interfaces.IControllerInterface
	{
		/// <summary>
		/// Gates the user-level request in IsLoggedIn. It starts false and is only ever set to
		/// false, so that method returns true without making a request.
		/// </summary>
		private bool supportsGetUserAccount=false;


		/// <summary>
		/// Shared app state that this class both reads and writes: router capabilities,
		/// credentials, IP address, the known-device list and schedules.
		/// </summary>
		public AppData AppData { get; set; }
		public string Token { get; set; }
		/// <summary>
		/// Created in Init with a cookie container, so cookies the router sets at login go out with
		/// every later request made through this client.
		/// </summary>
		public RestClient Client { get; set; }
		private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
		/// <summary>
		/// Holds the latest csrf pair, which goes into the body of every POST. Request builders
		/// copy its two values when the body is built, so a body must be built after the reply that
		/// last changed the pair.
		/// </summary>
		public Csrf CurrentCsrf { get; set; }


		#region Interface_New

		/// <summary>
		/// Init runs during construction, so the capability flags and the HTTP client are ready
		/// before any other call.
		/// </summary>
		public Router038(AppData appData)
		{
			AppData = appData;

			Init();
		}


		private void Init()
		{
			// Tells the rest of the app how this router restricts devices: by MAC filter rules,
			// one device at a time, with router-side daily schedules in whole hours, up to 32
			// schedules.
			AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
			AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

			AppData.RouterDetails.SchedulerType = ScheduleType.Router;
			AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
			AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
			AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
			AppData.RouterDetails.ScheduleAppliesEveryDay = true;
			AppData.RouterDetails.MaxSchedules = 32;

			// Plain HTTP on the stored IP address; every request path below is relative to this
			// base.
			Client = new RestClient("http://"+AppData.RouterDetails.IpAddress);
			Client.CookieContainer = new System.Net.CookieContainer();
			Client.UserAgent = Common.ClientHeader;

			// Starting pair only. InitialLoginPage replaces the whole object with values read from
			// the router before the first login post.
			CurrentCsrf = new Csrf
			{
				csrf_param = "BgsM5tqrO4YyRIhNY0jD4brPSo04rSQ",
				csrf_token = "bxtANw9VOWSSK4HGBR9Vxm3pNd1k0yv",
			};
		}


		public string DeviceSpecificInfo()
		{
			string deviceSpecificResponse = "";
			return deviceSpecificResponse;
		}


		/// <summary>
		/// Both overloads copy the fresh pair from a JSON reply into the existing CurrentCsrf
		/// object, so the next request body sends the new values.
		/// </summary>
		void updateCsrf(LoginResponse loginResponse)
		{
			CurrentCsrf.csrf_token = loginResponse.csrf_token;
			CurrentCsrf.csrf_param = loginResponse.csrf_param;
		}

		void updateCsrf(PostCoreResponse postCoreResponse)
		{
			CurrentCsrf.csrf_token = postCoreResponse.csrf_token;
			CurrentCsrf.csrf_param = postCoreResponse.csrf_param;
		}


		private string responseChopper(string response)
		{
			return response.Replace("while(1); /*", "").Replace("while (1);", "").Replace("/*", "").Replace("*/", "");
		}

		/// <summary>
		/// Makes no network call. It only records that default credentials are not in use and
		/// reports success; the real login happens in Login.
		/// </summary>
		public InitialLoginResult InitialLogin()
		{
			AppData.RouterDetails.IsUsingDefaultCredentials = false;

			return InitialLoginResult.Success;
		}


		/// <summary>
		/// Treats the session as valid unless the user-level endpoint answers 200 without the exact
		/// {"isadmin":true} text. A non-OK status switches the check off for later calls.
		/// </summary>
		bool IsLoggedIn()
		{
			//json NOT FOUND
			//{ "errcode": -2, "errorCategory": "Error", "csrf_token": "c_x3ISNIxXHSmBCumzlMWX0aycVTlTZ", "csrf_param": "c_ElPVjbmBJqwBYAn1JxVu2b9cqOe7HEq" }
			if(!supportsGetUserAccount)
			{
				// With supportsGetUserAccount still false, as it is from construction, every call
				// returns here.
				return true;
			}

			RestRequest request = new RestRequest("/api/system/getuserlevel", Method.GET, DataFormat.Xml);

			IRestResponse response = Client.Execute(request);
			//errcode:102002

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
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

		// not supported in 037 and 038
		bool GetUserName()
		{
			// /api/system/useraccount 

			RestRequest request = new RestRequest("/api/system/useraccount", Method.GET, DataFormat.Xml);

			// Reports only whether the account endpoint answers with HTTP 200; the body is not
			// read.
			IRestResponse response = Client.Execute(request);
			//errcode:102002

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Fetches the root page and takes csrf_param and csrf_token from the content attribute of
		/// the first meta tag whose markup mentions each name. It returns false on a non-OK status
		/// or on any exception, such as a matching meta tag with no content attribute.
		/// </summary>
		bool InitialLoginPage()
		{
			try
			{
				RestRequest request = new RestRequest("/", Method.GET, DataFormat.Xml);

				IRestResponse response = Client.Execute(request);

				if (response.StatusCode != System.Net.HttpStatusCode.OK)
				{
					return false;
				}

				// A fresh object is made so no value from an earlier session survives. A missing
				// tag leaves its field null through FirstOrDefault.
				CurrentCsrf = new Csrf();

				//<meta name="csrf_param" content="dVOng3v3h9BlMhwlKTuoAZHvnXMjtYp">
				//<meta name="csrf_token" content="nSEhP0LLv2yaXXRt0cknQg4Eb8QV04k">
				HtmlDocument htmlDoc = new HtmlDocument();
				htmlDoc.LoadHtml(response.Content);
				// Matching is on the whole tag text, so any meta tag whose markup contains the
				// word matches, not only one named by it.
				var meta1 = htmlDoc.DocumentNode.Descendants("meta").Where(input => input.OuterHtml.Contains("csrf_param")).Select(input => input.Attributes["content"].Value);
				this.CurrentCsrf.csrf_param = meta1.FirstOrDefault();
				var meta2 = htmlDoc.DocumentNode.Descendants("meta").Where(input => input.OuterHtml.Contains("csrf_token")).Select(input => input.Attributes["content"].Value);
				this.CurrentCsrf.csrf_token = meta2.FirstOrDefault();

				return true;
			}
			catch(System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Gives lower-case hex, two characters per byte, e.g. {0x0A, 0xFF} gives 0aff. The builder
		/// capacity is preset to exactly that length.
		/// </summary>
		static string ByteArrayToString(byte[] ba)
		{
			StringBuilder hex = new StringBuilder(ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat("{0:x2}", b);
			return hex.ToString();
		}

		/// <summary>
		/// Takes the UTF-8 bytes and then Base64, e.g. ab gives YWI=.
		/// </summary>
		public static string Base64Encode(string plainText)
		{
			var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			return System.Convert.ToBase64String(plainTextBytes);
		}

		/// <summary>
		/// Builds the login hash. The password's SHA-256 string is Base64-encoded; then username,
		/// that Base64 text, csrf_param and csrf_token are joined in that order and hashed again.
		/// Because the pair is part of the input, the result changes with every new pair, so it is
		/// computed as the login body is built.
		/// </summary>
		private string getSha256()
		{
			string tempPassword = Base64Encode(SHA256Std.GetSHA256(AppData.RouterDetails.AdminPassword));
			return SHA256Std.GetSHA256(AppData.RouterDetails.AdminUsername + tempPassword + CurrentCsrf.csrf_param + CurrentCsrf.csrf_token);
		}



		/// <summary>
		/// Posts the username and hash as JSON with the current csrf pair. It fails on a non-OK
		/// status, an 'error: ' marker in the body, an errorCategory other than OK, or errcode 1.
		/// The pair from the reply is stored before the category and errcode checks, so it is kept
		/// even when the login is refused.
		/// </summary>
		private bool LoginRouter()
		{
			RestRequest request = new RestRequest("/api/system/user_login", Method.POST, DataFormat.Xml);

			LoginRequestBody body = new LoginRequestBody
			{
				csrf = new Csrf
				{
					csrf_param = CurrentCsrf.csrf_param,
					csrf_token = CurrentCsrf.csrf_token
				},
				data = new Data
				{
					UserName = AppData.RouterDetails.AdminUsername,
					Password = getSha256()
				}
			};

			// The request is created with XML format; this switches it to JSON before AddBody
			// serializes the body.
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Content-Type", "application/json;charset=UTF-8");
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/");
			request.AddBody(body);
			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return false;
			}
			// A body containing 'error: ' counts as failure before any JSON parsing is tried.
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// /*{"errcode":1}*/
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return false;
			}

			// Parsing is not wrapped in a try, so a reply that is not valid JSON for LoginResponse
			// throws out through Login.
			var loginResponse = JsonConvert.DeserializeObject<LoginResponse>(responseChopper(response.Content));
			updateCsrf(loginResponse);

			// {"errcode":0,"errorCategory":"OK","csrf_token":"zd75PGsxXTxOYw50iMgWgVbSk7VqUks","csrf_param":"9gWbHlYcoJKiATf9bN7DCRlO18andOD"}
			// {"errcode":-2,"errorCategory":"Error","csrf_token":"bxtANw9VOWSSK4HGBR9Vxm3pNd1k0yv","csrf_param":"BgsM5tqrO4YyRIhNY0jD4brPSo04rSQ"}
			// {"errcode":1,"errorCategory":"Error","csrf_token":"bxtANw9VOWSSK4HGBR9Vxm3pNd1k0yv","csrf_param":"BgsM5tqrO4YyRIhNY0jD4brPSo04rSQ"}

			if(loginResponse.errorCategory != null && loginResponse.errorCategory.ToUpper() != "OK")
			{
				return false;
			}
			// A null errorCategory passes the check above, so this errcode test is the last guard.
			if (loginResponse.errcode == 1)
			{
				//Note:Session Already Exist. 250: The password has been changed, the recovery string
				return false;
			}

			return true;
		}

		/// <summary>
		/// Drops the current session and starts a new one, so the read that follows has a fresh
		/// session and csrf pair. The result of Login is ignored, so the caller goes on to its
		/// request even after a failed login.
		/// </summary>
		private void refreshLogin()
		{
			Logout();
			Login();
		}

		/// <summary>
		/// Maps DoLogin to Success or LoginFailMismatch. Every false result, including a non-OK
		/// root page or missing csrf tags, is reported as a mismatch.
		/// </summary>
		public LoginResult Login()
		{
			if (DoLogin())
			{
				return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
			}

			return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
		}
		/// <summary>
		/// Order matters: the pair must be read from the root page before LoginRouter hashes it.
		/// The &amp;&amp; short-circuit means IsLoggedIn runs only after a successful post.
		/// </summary>
		private bool DoLogin()
		{
			if (!InitialLoginPage())
			{
				return false;
			}

			if(LoginRouter() && IsLoggedIn())
			{
				return true;
			}

			return false;
		}



		/// <summary>
		/// Posts the current pair to end the session. On success the body is parsed as a bare Csrf
		/// and replaces CurrentCsrf outright; after a non-OK status or an error marker the old pair
		/// stays.
		/// </summary>
		public void Logout()
		{
			// API CALL http://{0}/api/system/user_logout
			//{"csrf":{"csrf_param":"iq7WDelrcKQzKxmwEMWQQZ4WpmGf2Ar","csrf_token":"RVbESZCtR98euUsT6g7KePq4PTk0cT1"}}

			RestRequest request = new RestRequest("/api/system/user_logout", Method.POST, DataFormat.Xml);

			LogoutRequestBody body = new LogoutRequestBody
			{
				csrf = new Csrf
				{
					csrf_param = CurrentCsrf.csrf_param,
					csrf_token = CurrentCsrf.csrf_token
				}
			};

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Content-Type", " application/json;charset=UTF-8");
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/");
			request.AddBody(body);
			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return;
			}
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return;
			}

			var chopped = responseChopper(response.Content);
			CurrentCsrf = JsonConvert.DeserializeObject<Csrf>(chopped);
		}

		public string GetRouterFormattedDeviceName(string deviceName)
		{
			return DeviceNameFormat(deviceName);
		}

		/// <summary>
		/// To keep the router ticking over put this method in a timer firing at 5 minutes
		/// </summary>
		public void SyncLaunch()
		{
			// nothing for now
		}

		/// <summary>
		/// The device scan adds new hosts to the known list before Restrictions reads the filter
		/// rules. Each of the two calls logs out and back in, and neither return value is kept
		/// here.
		/// </summary>
		public void SyncSetupWizardComplete()
		{
			// get a list of active connections and add any new devices to the list
			ScanForNewDevices();
			// refresh the internal list of devices blocked...
			Restrictions();
		}


		/// <summary>
		/// Refreshes only the model and version details, and no login is done first.
		/// </summary>
		public void SyncRouter()
		{
			// router version info
			RouterVersionInfo();
		}


		/// <summary>
		/// Both getters report allow-list mode without asking the router.
		/// </summary>
		public WirelessMacFilteringMode WifiMacFilterPreferedMode()
		{
			// whitelist
			return WirelessMacFilteringMode.Allow;
		}
		public WirelessMacFilteringMode WifiMacFilteringMode()
		{
			// whitelist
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
		/// Spaces become hyphens, then each listed punctuation character is removed in turn, e.g.
		/// Kid's Tablet! becomes Kid's-Tablet! and then Kids-Tablet. Hyphens and underscores are
		/// kept, and the length is not limited here.
		/// </summary>
		private string DeviceNameFormat(string deviceName)
		{
			// have found that internal names need to be short and contain no spaces or punctuation
			deviceName = deviceName.Replace(" ", "-");

			return new List<string>(new string[] {
				"'", "\"", "~", "!", "@", "#", "$", "%", "^", "&",
				"*", "(", ")", "=", "+", "[", "]", "{", "|", ";",
				":", "'", ",", ".", "<", ">", "/", "?" })
				.Aggregate(deviceName, (current, charsToRemove) =>
				   current.Replace(charsToRemove, ""));
		}

		/// <summary>
		/// Includes every host the router reports, connected or not, and returns whatever AppData
		/// gives back after it adds the hosts it did not know yet.
		/// </summary>
		public List<DeviceDetails> ScanForNewDevices()
		{
			var allDevices = populateDeviceInfoFromHostInfo(GetHostInfo());

			return AppData.AllKnownDevicesAddAnyNewDevices(allDevices, true);
		}

		/// <summary>
		/// Reads the same host table as ScanForNewDevices but keeps only Active hosts, and does not
		/// touch the known-device list.
		/// </summary>
		public List<DeviceDetails> ConnectedDevices()
		{
			return populateConnectedDeviceInfoFromHostInfo(GetHostInfo());
		}


		/// <summary>
		/// Logs out and back in, then reads the host table. A non-OK status or an error marker
		/// yields an empty list, so callers cannot tell a failure from a router with no hosts.
		/// </summary>
		private List<HostInfo> GetHostInfo()
		{
			refreshLogin();

			// GET http://192.168.1.1/api/system/HostInfo
			RestRequest request = new RestRequest("/api/system/HostInfo", Method.GET, DataFormat.Xml);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/html/wizard/network.html");

			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return new List<HostInfo>();
			}
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return new List<HostInfo>();
			}

			// Trim removes whitespace left around the JSON once the wrapper is stripped.
			return JsonConvert.DeserializeObject<List<HostInfo>>(responseChopper(response.Content).Trim());
		}

		/// <summary>
		/// Skips inactive hosts. Names and wire types come from the same marker rules as
		/// populateDeviceInfoFromHostInfo.
		/// </summary>
		private List<DeviceDetails> populateConnectedDeviceInfoFromHostInfo(List<HostInfo> hostInfoResponse)
		{
			List<DeviceDetails> data = new List<DeviceDetails>();
			foreach (var hostInfo in hostInfoResponse)
			{
				if (hostInfo.Active)
				{
					DeviceDetails entry = new DeviceDetails();

					string devName = "";
					if (hostInfo.HostName?.Contains("-Wireless") == true)
					{
						entry.WireType = WireType.Wireless;
						devName = hostInfo.HostName.Replace("-Wireless", "");
					}
					else if (hostInfo.HostName?.Contains("_Wireless") == true)
					{
						entry.WireType = WireType.Wireless;
						devName = hostInfo.HostName.Replace("_Wireless", "");
					}
					else if (hostInfo.HostName?.Contains("-Ethernet") == true)
					{
						entry.WireType = WireType.Wired;
						devName = hostInfo.HostName.Replace("-Ethernet", "");
					}
					else if (hostInfo.HostName?.Contains("_Ethernet") == true)
					{
						entry.WireType = WireType.Wired;
						devName = hostInfo.HostName.Replace("_Ethernet", "");
					}
					else if (string.IsNullOrEmpty(hostInfo.HostName))
					{
						// lets use mac address
						devName = hostInfo.MACAddress;
					}
					else
					{
						devName = hostInfo.HostName;
					}

					entry.DeviceName = devName;
					entry.MacAddress = hostInfo.MACAddress;
					entry.Connected = hostInfo.Active;
					entry.DeviceIpAddress = hostInfo.IPAddress;

					data.Add(entry);
				}
			}
			return data;
		}

		/// <summary>
		/// Builds one DeviceDetails per host. Markers are tested with Contains in the order
		/// -Wireless, _Wireless, -Ethernet, _Ethernet, and every occurrence of the first one found
		/// is removed, e.g. Phone_Wireless_RW becomes Phone_RW with WireType Wireless. A null or
		/// empty name falls back to the MAC address; a name with no marker is used as is, and
		/// WireType keeps its default.
		/// </summary>
		private List<DeviceDetails> populateDeviceInfoFromHostInfo(List<HostInfo> hostInfoResponse)
		{
			List<DeviceDetails> data = new List<DeviceDetails>();
			foreach (var hostInfo in hostInfoResponse)
			{
				//"MACAddress":"00:AA:EF:84:D2:65","HostName":"Phone_Wireless_RW","Active":false,"Layer1Interface":"Device.WiFi.SSID.{i}.","IPAddress":"192.168.1.21"}
				DeviceDetails entry = new DeviceDetails();

				string devName="";
				if (hostInfo.HostName?.Contains("-Wireless") == true)
				{
					entry.WireType = WireType.Wireless;
					devName = hostInfo.HostName.Replace("-Wireless", "");
				}
				else if (hostInfo.HostName?.Contains("_Wireless") == true)
				{
					entry.WireType = WireType.Wireless;
					devName = hostInfo.HostName.Replace("_Wireless", "");
				}
				else if (hostInfo.HostName?.Contains("-Ethernet") == true)
				{
					entry.WireType = WireType.Wired;
					devName = hostInfo.HostName.Replace("-Ethernet", "");
				}
				else if (hostInfo.HostName?.Contains("_Ethernet") == true)
				{
					entry.WireType = WireType.Wired;
					devName = hostInfo.HostName.Replace("_Ethernet", "");
				}
				else if (string.IsNullOrEmpty(hostInfo.HostName))
				{
					// lets use mac address
					devName = hostInfo.MACAddress;
				}
				else
				{
					devName = hostInfo.HostName;
				}
				
				entry.DeviceName = devName;
				entry.MacAddress = hostInfo.MACAddress;
				entry.Connected = hostInfo.Active;
				entry.DeviceIpAddress = hostInfo.IPAddress;

				data.Add(entry);
			}
			return data;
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
		/// Reports Online without contacting the router; RouterOnlineStatus is the call that asks
		/// the router.
		/// </summary>
		public RouterStatus RouterStatusUpdate()
		{
			return RouterStatus.Online;
		}

		public RouterStatus RouterOnlineStatus()
		{
			return GetOnlineStatus();
		}
		/// <summary>
		/// Reads the DSL line state. A non-OK status, an error marker or Status NoSignal gives
		/// Offline; any other Status gives Online, and so does an exception such as unparseable
		/// JSON. No login is done first.
		/// </summary>
		private RouterStatus GetOnlineStatus()
		{
			try
			{
				// GET /api/ntwk/dslinfo
				RestRequest request = new RestRequest("/api/ntwk/dslinfo", Method.GET, DataFormat.Xml);

				request.RequestFormat = DataFormat.Json;
				request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
				request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/html/wizard/dsl.html");

				IRestResponse response = Client.Execute(request);

				if (response.StatusCode != System.Net.HttpStatusCode.OK)
				{
					return RouterStatus.Offline;
				}
				if (response.Content.Contains("error: "))
				{
					// error processing request
					// error code 2 => login failed due to user currently logged in
					// error code 3 => bad request
					return RouterStatus.Offline;
				}
				var chopped = responseChopper(response.Content).Trim();
				//{"Status":"NoSignal","PhyReachable":false}
				var response2 = JsonConvert.DeserializeObject<DslInfoResponse>(chopped);

				// Only the exact, case-sensitive text NoSignal counts as offline; PhyReachable is
				// not consulted.
				if (response2.Status == "NoSignal")
				{
					return RouterStatus.Offline;
				}
				else
				{
					return RouterStatus.Online;
				}
			}
			catch(System.Exception)
			{
				return RouterStatus.Online;
			}
		}


		/// <summary>
		/// Copies DeviceName, SoftwareVersion and HardwareVersion into RouterDetails. After a
		/// non-OK status or an error marker nothing is changed.
		/// </summary>
		public void RouterVersionInfo()
		{
			// GET /api/system/deviceinfo
			RestRequest request = new RestRequest("/api/system/deviceinfo", Method.GET, DataFormat.Xml);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/html/advance.html");

			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return;
			}
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return;
			}
			//{"DeviceName":"HG635","SoftwareVersion":"V300R020C10SPC175","HardwareVersion":"Ver.A","UpTime":5983,"MemoryStatus":{"Total":101500,"Free":86260,"Available":919078976},"LogStatus":"Recording log..."}
			var response2 = JsonConvert.DeserializeObject<DeviceInfoResponse>(responseChopper(response.Content).Trim());
			AppData.RouterDetails.Model = response2.DeviceName;
			// Two model names also set the Operator field; any other model leaves Operator as it
			// was.
			if (AppData.RouterDetails.Model == "HG633" || AppData.RouterDetails.Model == "HG635")
			{
				// Brivitix special
				AppData.RouterDetails.Operator = "BriviTix";
			}
			AppData.RouterDetails.FwVersion = response2.SoftwareVersion;
			AppData.RouterDetails.HwVersion = response2.HardwareVersion;
		}

		/// <summary>
		/// Only the basic WLAN list is read, so the result has one entry per item the router
		/// returns.
		/// </summary>
		public List<WirelessNetwork> GetWirelessNetworks()
		{
			List<WirelessNetwork> wirelessNetworks = new List<WirelessNetwork>();
			// just using wireless basic for now
			wirelessNetworks.AddRange(GetWirelessBasic());

			return wirelessNetworks;
		}


		/// <summary>
		/// Unlike the host and filter reads, this read does no login first. A failure gives an
		/// empty list.
		/// </summary>
		private List<WirelessNetwork> GetWirelessBasic()
		{
			// GET /api/ntwk/WlanBasic
			RestRequest request = new RestRequest("/api/ntwk/WlanBasic", Method.GET, DataFormat.Xml);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/html/advance.html");

			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return new List<WirelessNetwork>();
			}
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return new List<WirelessNetwork>();
			}

			var chopped = responseChopper(response.Content).Trim();
			var response2 = JsonConvert.DeserializeObject<List<WlanBasic>>(chopped);
			return WirelessBasicToWirelessNetworks(response2);
		}

		/// <summary>
		/// Maps each WLAN item to a Primary network named after its frequency band, so each band
		/// gets its own entry. SsidBroadcast is the inverse of the hide flag, and BeaconType is
		/// passed through as the security value.
		/// </summary>
		private List<WirelessNetwork> WirelessBasicToWirelessNetworks(List<WlanBasic> wirelessBasics)
		{
			List<WirelessNetwork> data = new List<WirelessNetwork>();
			foreach(var wlanBasic in wirelessBasics)
			{
				var band = wlanBasic.FrequencyBand;

				var entry = new WirelessNetwork
				{
					WirelessNetworkType = WirelessNetworkType.Primary,
					Enabled = wlanBasic.WifiEnable,
					Name = "Primary " + band,
					Passphrase = wlanBasic.WpaPreSharedKey,
					Ssid = wlanBasic.WifiSsid,
					SsidBroadcast = !wlanBasic.WifiHideBroadcast,
					Security = wlanBasic.BeaconType
				};

				data.Add(entry);
			}

			return data;
		}


		/// <summary>
		/// Logs out and back in, then reads every MAC filter rule and flattens the rules into one
		/// DeviceDetails per MAC address. A failure gives an empty list, which BlockDevice then
		/// reads as nothing blocked.
		/// </summary>
		private List<DeviceDetails> MacFilteringList()
		{
			refreshLogin();

			// GET /api/ntwk/macfilter
			// {"csrf_param":"0WJiUaUwTZ4Cq3DQ07QoGfrFOdHnpzl","csrf_token":"L4WoLbrXrIV3OI5kbpCriqH7VtiCZ8x"}
			RestRequest request = new RestRequest("/api/ntwk/macfilter", Method.GET, DataFormat.Xml);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/html/advance.html");

			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return new List<DeviceDetails>();
			}
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return new List<DeviceDetails>();
			}

			var chopped = responseChopper(response.Content).Trim();
			var processList = JsonConvert.DeserializeObject<List<MacFilter>>(chopped);

			return CalculateBlockedDevices(processList);
		}


		/// <summary>
		/// The window 00:01 to 00:02 is the marker MacFilterAddDevice writes for a plain block, so
		/// it yields Blocked true with RestrictMode Block. Any other DailyFrom or DailyTo yields a
		/// Schedule with Id -1, the rule ID as name and description, all days set, and start and
		/// end parsed from the daily times. Rules are handled the same way whatever their TimeMode,
		/// and the per-day fields are not read.
		/// </summary>
		private List<DeviceDetails> CalculateBlockedDevices(List<MacFilter> processList)
		{
			// {"ID":"12","RuleName":"dkfjsdjk","Enable":1,"TimeMode":"0","DailyFrom":"00:01","DailyTo":"00:02","MondayFrom":"00:01","MondayTo":"00:02","TuesdayFrom":"00:01","TuesdayTo":"00:02","WednesdayFrom":"00:01","WednesdayTo":"00:02","ThursdayFrom":"00:01","ThursdayTo":"00:02","FridayFrom":"00:01","FridayTo":"00:02","SaturdayFrom":"00:01","SaturdayTo":"00:02","SundayFrom":"00:01","SundayTo":"00:02","Devices":[{"MACAddress":"76:1B:Z8:B8:B3:5D"}]}
			// {"ID":"15","RuleName":"middle2","Enable":1,"TimeMode":"0","DailyFrom":"08:00","DailyTo":"10:00","MondayFrom":"00:01","MondayTo":"00:02","TuesdayFrom":"00:01","TuesdayTo":"00:02","WednesdayFrom":"00:01","WednesdayTo":"00:02","ThursdayFrom":"00:01","ThursdayTo":"00:02","FridayFrom":"00:01","FridayTo":"00:02","SaturdayFrom":"00:01","SaturdayTo":"00:02","SundayFrom":"00:01","SundayTo":"00:02","Devices":[{"MACAddress":"A0:87:H9:ZA:O5:AA"}]}
			// {"ID":"16","RuleName":"middle3","Enable":1,"TimeMode":"0","DailyFrom":"08:13","DailyTo":"20:11","MondayFrom":"00:01","MondayTo":"00:02", ...
			// {"ID":"17","RuleName":"middle4","Enable":1,"TimeMode":"0","DailyFrom":"08:00","DailyTo":"17:00",...
			List<DeviceDetails> data = new List<DeviceDetails>();
			foreach (var device in processList)
			{
				if (device.TimeMode == 0)
				{
					// One Schedule object per rule is shared by every device in that rule; for a
					// block rule it stays a default Schedule.
					Schedule schedule = new Schedule();

					bool blocked = true;
					RestrictMode restrictMode = RestrictMode.Block;

					// TimeMode == 0:
					// "DailyFrom":"08:13","DailyTo":"20:11"
					// if sched is 00:01 to 00:02
					if (device.DailyFrom != "00:01" | device.DailyTo != "00:02")
					{
						// Reached when either end differs from the marker, e.g. 08:00 to 10:00, or
						// 00:01 to 10:00.
						blocked = false;
						restrictMode = RestrictMode.Schedule;

						// found a device with a new schedule...
						schedule.ScheduleType = ScheduleType.Router;
						schedule.Enabled = true;
						schedule.Description = device.ID == null ? "" : device.ID;
						schedule.Id = -1;
						schedule.NameInternal = device.ID == null ? "" : device.ID;
						schedule.Days = DaysOfWeek.Monday | DaysOfWeek.WeekDays | DaysOfWeek.WeekEnds;
						schedule.StartTime = Common.GetTimeTimespan(device.DailyFrom);
						schedule.EndTime = Common.GetTimeTimespan(device.DailyTo);
					}

					foreach (var d in device.Devices)
					{
						DeviceDetails blockedDevice = new DeviceDetails();
						blockedDevice.Blocked = blocked;
						blockedDevice.RestrictMode = restrictMode;
						blockedDevice.MacAddress = d.MACAddress;
						// The rule ID is kept so MacFilterRemoveDevice can delete the rule later.
						// A rule holding several MACs gives several entries with the same ID.
						blockedDevice.VmStorageSegment = device.ID;
						blockedDevice.ScheduleAssigned = schedule;
						data.Add(blockedDevice);
					}
				}
				else
				{
					Schedule schedule = new Schedule();

					bool blocked = true;
					RestrictMode restrictMode = RestrictMode.Block;

					// TimeMode == 0:
					// "DailyFrom":"08:13","DailyTo":"20:11"
					// if sched is 00:01 to 00:02
					if (device.DailyFrom != "00:01" | device.DailyTo != "00:02")
					{
						blocked = false;
						restrictMode = RestrictMode.Schedule;

						// found a device with a new schedule...
						schedule.ScheduleType = ScheduleType.Router;
						schedule.Enabled = true;
						schedule.Description = device.ID == null ? "" : device.ID;
						schedule.Id = -1;
						schedule.NameInternal = device.ID == null ? "" : device.ID;
						schedule.Days = DaysOfWeek.Monday | DaysOfWeek.WeekDays | DaysOfWeek.WeekEnds;
						schedule.StartTime = Common.GetTimeTimespan(device.DailyFrom);
						schedule.EndTime = Common.GetTimeTimespan(device.DailyTo);
					}

					foreach (var d in device.Devices)
					{
						DeviceDetails blockedDevice = new DeviceDetails();
						blockedDevice.Blocked = blocked;
						blockedDevice.RestrictMode = restrictMode;
						blockedDevice.MacAddress = d.MACAddress;
						blockedDevice.VmStorageSegment = device.ID;
						blockedDevice.ScheduleAssigned = schedule;
						data.Add(blockedDevice);
					}
				}
			}
			return data;
		}


		/// <summary>
		/// Creates a rule for one MAC, named after the device followed by block. DailyFrom 00:01
		/// and DailyTo 00:02 are the block marker CalculateBlockedDevices looks for; this class
		/// never reads back the 08:00 to 23:00 per-day values. An empty ID is sent for creation.
		/// </summary>
		private void MacFilterAddDevice(DeviceDetails addDevice)
		{
			//{"csrf":{"csrf_param":"dVOng3v3h9BlMhwlKTuoAZHvnXMjtYp","csrf_token":"cqqZfX6v2HSqgcKQjrSXRqV3jjP0QRD"},"data":{"ID":"","RuleName":"asdasdasds","Enable":1,"TimeMode":"0","DailyFrom":"00:01","DailyTo":"00:02","MondayFrom":"08:00","MondayTo":"23:00","TuesdayFrom":"08:00","TuesdayTo":"23:00","WednesdayFrom":"08:00","WednesdayTo":"23:00","ThursdayFrom":"08:00","ThursdayTo":"23:00","FridayFrom":"08:00","FridayTo":"23:00","SaturdayFrom":"08:00","SaturdayTo":"23:00","SundayFrom":"08:00","SundayTo":"23:00","Devices":[{"MACAddress":"98:0A:K5:A4:B0:0A"}],"isActiveItem":true},"action":"create"}

			MacFilterCreateData data = new MacFilterCreateData
			{
				ID = "",
				RuleName = addDevice.DeviceName + " block",
				Enable = 1,
				TimeMode = "0", // 0==absolute time, 1==weekly schedule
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
				Devices = new List<Device> { new Device { MACAddress = addDevice.MacAddress } },
				isActiveItem = true
			};

			MacFilterCreateRequest request = new MacFilterCreateRequest
			{
				action = "create",
				csrf = new Csrf { csrf_param = this.CurrentCsrf.csrf_param, csrf_token = this.CurrentCsrf.csrf_token },
				data = data
			};

			MacFilterPost(request);
		}

		/// <summary>
		/// Deletes by the rule ID in VmStorageSegment, so the caller must first fill it from a
		/// fresh MacFilteringList, as BlockDevice does.
		/// </summary>
		private void MacFilterRemoveDevice(DeviceDetails removeDevice)
		{
			//{"csrf":{"csrf_param":"dVOng3v3h9BlMhwlKTuoAZHvnXMjtYp","csrf_token":"cqqZfX6v2HSqgcKQjrSXRqV3jjP0QRD"},"data":{"ID":"41"},"action":"delete"}
			MacFilterDeleteData data = new MacFilterDeleteData
			{
				ID = removeDevice.VmStorageSegment
			};

			MacFilterDeleteRequest request = new MacFilterDeleteRequest
			{
				action = "delete",
				csrf = new Csrf { csrf_param = this.CurrentCsrf.csrf_param, csrf_token = this.CurrentCsrf.csrf_token },
				data = data
			};

			MacFilterPost(request);
		}


		/// <summary>
		/// Shared POST for the create and delete bodies, which are serialized to JSON as given.
		/// Only a successful reply updates CurrentCsrf, so after a failed post the next body still
		/// carries the older pair.
		/// </summary>
		private void MacFilterPost(object macFilterRequest)
		{
			// POST /api/ntwk/macfilter
			RestRequest request = new RestRequest("/api/ntwk/macfilter", Method.POST, DataFormat.Xml);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");
			request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/html/advance.html");
			request.AddBody(macFilterRequest);

			IRestResponse response = Client.Execute(request);

			if (response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				return;
			}
			if (response.Content.Contains("error: "))
			{
				// error processing request
				// error code 2 => login failed due to user currently logged in
				// error code 3 => bad request
				return;
			}

			var chopped = responseChopper(response.Content).Trim();

			//{"errcode":0,"errorCategory":"OK","csrf_token":"xe39Lbf3fE0BNiUPNIiH4KztISXzAtY","csrf_param":"NJ4UyBPm5oKBFZNXAm0mtoOHcJ9FBmR"}
			PostCoreResponse response2 = JsonConvert.DeserializeObject<PostCoreResponse>(chopped);
			updateCsrf(response2);
		}


		/// <summary>
		/// Reads fresh from the router on every call, including a logout and login.
		/// </summary>
		public List<DeviceDetails> Restrictions()
		{
			return MacFilteringList();
		}

		public void BlockAll(bool block)
		{
		}

		/// <summary>
		/// Every call reads the rule list first, which also logs out and back in. Blocking does
		/// nothing if the list already contains the device, and unblocking does nothing if it does
		/// not. Contains depends on how DeviceDetails defines equality, because the list entries
		/// are new objects built from the rules.
		/// </summary>
		public void BlockDevice(DeviceDetails blockDevice, bool block)
		{
			// get a list of devices being blocked by this router
			var currentBlockedDevices = MacFilteringList();
			if (block)
			{
				// if the device we want to block is already in the block list then ignore
				if (currentBlockedDevices.Contains(blockDevice))
				{
					return;
				}
				MacFilterAddDevice(blockDevice);
			}
			else
			{
				// if the device we want to unblock is not in the block list then ignore
				if (!currentBlockedDevices.Contains(blockDevice))
				{
					return;
				}

				// update for storage segment
				try
				{
					// Takes the rule ID from the first entry with the same MAC, using an exact,
					// case-sensitive compare. If none matches, the dereference throws, the
					// exception is caught, and nothing is deleted. Only that one rule is removed,
					// even if the MAC appears in several rules.
					blockDevice.VmStorageSegment = currentBlockedDevices.FirstOrDefault(m => m.MacAddress == blockDevice.MacAddress).VmStorageSegment;

					MacFilterRemoveDevice(blockDevice);
				}
				catch (System.Exception)
				{

				}
			}
		}



		/// <summary>
		/// Creates a rule whose daily window is the schedule's start and end as HH:mm, e.g. a
		/// StartTime of 8:05 gives 08:05. Days in the schedule get the same window and other days
		/// get 00:00 to 23:59. device.ScheduleAssigned must be set. A schedule from 00:01 to 00:02
		/// would be read back by CalculateBlockedDevices as a plain block.
		/// </summary>
		private void DoScheduleDevice(DeviceDetails device)
		{
			//{"csrf":{"csrf_param":"dVOng3v3h9BlMhwlKTuoAZHvnXMjtYp","csrf_token":"cqqZfX6v2HSqgcKQjrSXRqV3jjP0QRD"},"data":{"ID":"","RuleName":"CatPcbcvcv","Enable":1,"TimeMode":"0","DailyFrom":"00:01","DailyTo":"00:02","MondayFrom":"08:00","MondayTo":"23:00","TuesdayFrom":"08:00","TuesdayTo":"23:00","WednesdayFrom":"08:00","WednesdayTo":"23:00","ThursdayFrom":"08:00","ThursdayTo":"23:00","FridayFrom":"08:00","FridayTo":"23:00","SaturdayFrom":"08:00","SaturdayTo":"23:00","SundayFrom":"08:00","SundayTo":"23:00","Devices":[{"MACAddress":"00:AA:EF:84:D2:65"}],"isActiveItem":true},"action":"create"}
			MacFilterCreateData data = new MacFilterCreateData
			{
				ID = "",
				RuleName = device.DeviceName + " schedule",
				Enable = 1,
				// decode the timing element
				TimeMode = "0" // 0==absolute time, 1==weekly schedule
			};

			// Hours and Minutes ignore any whole days in the TimeSpan, so 1.02:30 gives 02:30.
			data.DailyFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
			data.DailyTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
			{
				data.MondayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.MondayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.MondayFrom = "00:00";
				data.MondayTo = "23:59";
			}
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
			{
				data.TuesdayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.TuesdayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.TuesdayFrom = "00:00";
				data.TuesdayTo = "23:59";
			}
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
			{
				data.WednesdayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.WednesdayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.WednesdayFrom = "00:00";
				data.WednesdayTo = "23:59";
			}
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
			{
				data.ThursdayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.ThursdayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.ThursdayFrom = "00:00";
				data.ThursdayTo = "23:59";
			}
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
			{
				data.FridayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.FridayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.FridayFrom = "00:00";
				data.FridayTo = "23:59";
			}
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
			{
				data.SaturdayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.SaturdayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.SaturdayFrom = "00:00";
				data.SaturdayTo = "23:59";
			}
			if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
			{
				data.SundayFrom = device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00");
				data.SundayTo = device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00");
			}
			else
			{
				data.SundayFrom = "00:00";
				data.SundayTo = "23:59";
			}

			// Only this device's MAC goes into the new rule.
			data.Devices = new List<Device> { new Device { MACAddress = device.MacAddress } };
			data.isActiveItem = true;

			MacFilterCreateRequest request = new MacFilterCreateRequest
			{
				action = "create",
				csrf = new Csrf { csrf_param = this.CurrentCsrf.csrf_param, csrf_token = this.CurrentCsrf.csrf_token },
				data = data
			};

			MacFilterPost(request);
		}




		public void BlockGroup(DeviceGroups blockDevice, bool block)
		{
		}


		/// <summary>
		/// Block removes any existing rule and then adds a fresh block rule; Schedule removes and
		/// then creates a schedule rule from device.ScheduleAssigned; Unrestrict only removes. Each
		/// BlockDevice call rereads the rules, so the add that follows a removal sees the updated
		/// list.
		/// </summary>
		public void Restrict(DeviceDetails device, RestrictMode restrictMode)
		{
			switch (restrictMode)
			{
				case RestrictMode.Block:
					// {"csrf":{"csrf_param":"dVOng3v3h9BlMhwlKTuoAZHvnXMjtYp","csrf_token":"cqqZfX6v2HSqgcKQjrSXRqV3jjP0QRD"},"data":{"ID":"41"},"action":"delete"}
					BlockDevice(device, false);
					// {"csrf":{"csrf_param":"dVOng3v3h9BlMhwlKTuoAZHvnXMjtYp","csrf_token":"cqqZfX6v2HSqgcKQjrSXRqV3jjP0QRD"},"data":{"ID":"","RuleName":"asdasdasds","Enable":1,"TimeMode":"0","DailyFrom":"00:01","DailyTo":"00:02","MondayFrom":"08:00","MondayTo":"23:00","TuesdayFrom":"08:00","TuesdayTo":"23:00","WednesdayFrom":"08:00","WednesdayTo":"23:00","ThursdayFrom":"08:00","ThursdayTo":"23:00","FridayFrom":"08:00","FridayTo":"23:00","SaturdayFrom":"08:00","SaturdayTo":"23:00","SundayFrom":"08:00","SundayTo":"23:00","Devices":[{"MACAddress":"98:0A:K5:A4:B0:0A"}],"isActiveItem":true},"action":"create"}
					BlockDevice(device, true);
					break;
				case RestrictMode.Schedule:
					// Removal comes first, so an existing block rule for this MAC is deleted
					// before the schedule rule is created.
					BlockDevice(device, false);
					DoScheduleDevice(device);
					break;
				case RestrictMode.Unrestrict:
					BlockDevice(device, false);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Applies the mode to each device in turn. Each device costs at least one logout, login
		/// and rule read.
		/// </summary>
		public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
		{
			foreach (var device in devices)
			{
				this.Restrict(device, restrictMode);
			}
		}



		public bool IsBlockAllEnabled()
		{
			return false;
		}

		/// <summary>
		/// Goes through AppData.AllKnownDevices, not the router's rule list, so a rule for a MAC
		/// that is not in the known list stays in place.
		/// </summary>
		public void RestrictionsRemoveAll()
		{
			// remove all devices in the known devices list
			foreach (var device in AppData.AllKnownDevices)
			{
				Restrict(device, RestrictMode.Unrestrict);
			}
		}


		public void FactoryReset()
		{
		}

		public void DisableApp(bool disableApp)
		{

		}

		public string RouterFactoryResetInstructions()
		{
			return "Reset Router to Factory Defaults: If you change the password and have forgotten it, you can reset the device to its factory settings. WARNING All previous settings and data will be erased (SSID and paswords) To Reset - Press the Reset button on the router for around 20 seconds and use the default device password once reset. The default device passwords are usually printed on the sticker on the back of the router.Typical default Galvorio router credentials are (admin; admin) or (user; GalvorioUser)";
		}
		public string RouterCredentialsInstructions()
		{
			return "Enter the Router 'Admin' Username and Password then press Return\nThe username password is usually found on the sticker at the back of the Router labelled 'Router Credentials'  or found on your ISP providers website.\nNOTE: This is NOT the WiFi Password!\nIf you have changed the Router username password use your new credentials.\nIf you have changed and forgotten the Router username password see Reset Router to factory defaults.\n";
		}


		public bool Reboot()
		{
			return false;
		}

		public List<DeviceDetails> GetAddressReservation()
		{
			// /api/ntwk/dhcpstaticaddress
			//{"csrf":{"csrf_param":"knSXDS0BjWN9qdRcNPFdRawELom9oZA","csrf_token":"PaIFqnKnQuRATTkfh1cm5likDQ1jbXD"},"data":{"ID":"","MacAddress":"00:11:22:33:44:aa","IPAddress":"192.168.1.104","Name":"DEVICE11","Description":"device 11"},"action":"create"}
			// {"ID":"33","MacAddress":"00:11:22:33:44:ss","Name":"DEVICE13","Description":"device 13","IPAddress":"192.168.1.85"}
			//[{"ID":"34","MacAddress":"00:11:22:33:44:xc","Name":"DEVICE1","Description":"devpic 1","IPAddress":"192.168.1.029"},{"ID":"35","MacAddress":"00:11:22:33:44:xv","Name":"DEVICE2","Description":"device 2","IPAddress":"192.168.1.090"},{"ID":"36","MacAddress":"00:11:22:33:44:nm","Name":"DEVICE10","Description":"device 10","IPAddress":"192.168.1.81"}]
			return new List<DeviceDetails>();
		}

		public bool UseRouterAsDHCPServer(bool enable)
		{
			return false;
		}

		public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
		{
			// {"csrf":{"csrf_param":"knSXDS0BjWN9qdRcNPFdRawELom9oZA","csrf_token":"PaIFqnKnQuRATTkfh1cm5likDQ1jbXD"},"data":{"ID":"","MacAddress":"00:11:22:33:44:aa","IPAddress":"192.168.1.104","Name":"DEVICE11","Description":"device 11"},"action":"create"}
			//{"DHCPs":[{"ID":"23","MacAddress":"00:11:22:33:44:00","Name":"DEVICEx","Description":"devicejjjp 12","IPAddress":"192.168.1.93"},{"ID":"24","MacAddress":"00:11:22:33:44:66","Name":"DEVICE11","Description":"device 11","IPAddress":"192.168.1.122"}]}
			return false;
		}

		public bool AddressReservationRemoveAll()
		{
			// {"csrf":{"csrf_param":"knSXDS0BjWN9qdRcNPFdRawELom9oZA","csrf_token":"PaIFqnKnQuRATTkfh1cm5likDQ1jbXD"},"data":{"ID":"23"},"action":"delete"}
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
		/// Creation only returns true. No rule is sent until devices are given the schedule through
		/// SchedulesPerDeviceSet or ScheduleDeviceEnable.
		/// </summary>
		public bool ScheduleCreate(Schedule schedule)
		{
			// only one but fake multiple
			return DoScheduleCreate(schedule);
		}
		private bool DoScheduleCreate(Schedule schedule)
		{
			return true;
		}

		public List<Schedule> SchedulesGet()
		{
			// only one but fake multiple
			return DoScheduleGet();
		}
		/// <summary>
		/// Returns the app's own schedule list, not anything read from the router.
		/// </summary>
		private List<Schedule> DoScheduleGet()
		{
			return AppData.Schedules;
		}


		public bool ScheduleDelete(Schedule schedule)
		{
			// only one but fake multiple
			return DoScheduleDelete(schedule);
		}
		/// <summary>
		/// Unblocks every known device whose assigned schedule has this Id, which removes its rule.
		/// ToList copies the matches, so the loop runs over a snapshot. Every known device needs
		/// ScheduleAssigned set for the FindAll predicate.
		/// </summary>
		public bool DoScheduleDelete(Schedule schedule)
		{
			// clear all devices using this schedule and reset them to scan only
			foreach(DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
			{
				BlockDevice(device, false);
			}

			return true;
		}


		/// <summary>
		/// The Schedule object must already hold the new times. Each matching device's rule is
		/// removed and then recreated from device.ScheduleAssigned, so that must carry the updated
		/// values.
		/// </summary>
		public bool ScheduleUpdate(Schedule schedule)
		{
			// schedule has already been updated...

			// stop and re-add all devices...
			foreach (DeviceDetails device in AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id).ToList())
			{
				BlockDevice(device, false);
				DoScheduleDevice(device);
			}
			return true;
		}

		public List<DeviceDetails> SchedulesPerDeviceGet()
		{
			// only one but fake multiple
			return DoSchedulePerDeviceGet();
		}

		/// <summary>
		/// Keeps only entries read back as schedules, that is, rules whose daily window is not
		/// 00:01 to 00:02.
		/// </summary>
		private List<DeviceDetails> DoSchedulePerDeviceGet()
		{
			return MacFilteringList()
				.FindAll(m => m.RestrictMode == RestrictMode.Schedule);
		}


		/// <summary>
		/// Each device's old rule is removed, and the schedule is assigned before DoScheduleDevice
		/// runs, because that method reads it from the device.
		/// </summary>
		public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
		{
			// only support one schedule right now so do it one device at a time
			foreach (var device in devices)
			{
				BlockDevice(device, false);
				device.ScheduleAssigned = schedule;
				DoScheduleDevice(device);
			}

			return true;
		}


		/// <summary>
		/// Always removes the device's current rule first. With enable set, it then assigns the
		/// schedule and creates a new rule; otherwise the device is left with no rule.
		/// </summary>
		public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
		{
			BlockDevice(device, false);

			if (enable)
			{
				device.ScheduleAssigned = schedule;
				DoScheduleDevice(device);
			}

			return true;
		}

		/// <summary>
		/// Matches known devices by schedule Id. Enable recreates each device's rule from its own
		/// ScheduleAssigned; disable only removes the rules.
		/// </summary>
		public bool ScheduleEnable(Schedule schedule, bool enable)
		{
			// apply schedule for all devices
			List<DeviceDetails> devices = AppData.AllKnownDevices.FindAll(m=> m.ScheduleAssigned.Id == schedule.Id);

			if(enable)
			{
				foreach(var device in devices)
				{
					BlockDevice(device, false);
					DoScheduleDevice(device);
				}
			}
			else
			{
				foreach (var device in devices)
				{
					BlockDevice(device, false);
				}
			}

			return true;
		}


		/// <summary>
		/// Compares MAC addresses case-insensitively against rules read back as schedules. It
		/// returns the first match's Enabled flag, which CalculateBlockedDevices always sets true
		/// for schedule entries; no match gives false.
		/// </summary>
		public bool IsScheduleActive(DeviceDetails device)
		{
			List<DeviceDetails> devices = SchedulesPerDeviceGet()
						.FindAll(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
			if(devices == null)
			{
				return false;
			}

			if(devices.Count() == 0)
			{
				return false;
			}

			try
			{
				// FirstOrDefault is not null here because the count is above zero.
				return devices.FirstOrDefault().ScheduleAssigned.Enabled;
			}
			catch(System.Exception)
			{
				return false;
			}
			
		}


		public bool SchedulesApply()
		{
			// aplied at setting timedSchedules no need for applied
			return false;
		}

		#endregion



		public bool DeviceRemove(List<DeviceDetails> devices)
		{
			return false;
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
