/*
 * Controls a router's web admin pages over HTTP through one RestClient, scraping HTML and inline
 * script lines to log in, list connected devices and read or edit a MAC filter list. Login scrapes
 * a form token from the root page, posts the credentials with it, then reads the firmware version
 * and a pid value from template.gch. Every later getpage.gch request embeds that pid, so Login
 * must succeed before device or filter calls. getBlockedDevices refreshes BlockedDeviceList and
 * captures the session token that the add and remove posts reuse, which is why BlockDevice reads
 * the filter page before it posts a change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using RestSharp;
using WiFiController.Cryptography;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
	/// <summary>
	/// Implements IControllerInterface for one router model. State gathered during login and filter
	/// reads (Pid, the session token, BlockedDeviceList) lives on the instance, so one instance
	/// should serve a whole session.
	/// </summary>
	public class Router047 : IControllerInterface
	{
		public AppData AppData { get; set; }
		public string Token { get; set; }
		public string PostSession { get; set; }
		public int MacFilterFirstEmptySlot { get; set; }
		public RestClient Client { get; set; }

		private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
		/// <summary>
		/// Set by GetWirelessDetails from the value of the first option marked selected in the
		/// matching select element; null when no option carries selected.
		/// </summary>
		private string MotoWlanBasicChannel { get; set; }
		private string MotoWlanBasicBandwidth { get; set; }
		private string MotoWlanBasicProtMgmtFrm { get; set; }
		/// <summary>
		/// Page id scraped from template.gch after login and appended to every getpage.gch URL;
		/// empty when the page holds no pid=, and null before any successful read.
		/// </summary>
		private string Pid { get; set; }

		/// <summary>
		/// Last MAC filter list read from the router. Its order gives the numbered slots that
		/// addMacFiltering and removeMacFiltereering resend, so it must be refreshed right before a
		/// change.
		/// </summary>
		private List<DeviceDetails> BlockedDeviceList { get; set; }
		/// <summary>
		/// When true, loginRouter sends the MD5 hash of the admin password instead of the plain
		/// text; it defaults to false.
		/// </summary>
		private bool _useMd5 { get; set; }
		/// <summary>
		/// Taken from the session_token script variable on the MAC filter page by getBlockedDevices
		/// and sent as _SESSION_TOKEN with filter edits; it keeps its last value, or null, when the
		/// page lacks that line.
		/// </summary>
		private string _sessionToken { get; set; }
		
		public Router047(AppData appData)
		{
			AppData = appData;
			// Init needs AppData.RouterDetails.IpAddress to be set already, because the client's
			// base URL is built from it once.
			Init();
		}

		private void Init()
		{
			AppData.RouterDetails.Operator = "HyperOptic";
			AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
			AppData.RouterDetails.Model = "ZTE H298N";
			// Individual blocking is advertised here; BlockDevice carries it out through MAC
			// filter posts.
			AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
			// The base address is fixed at this point, so a later change to IpAddress in
			// RouterDetails does not reach this client.
			Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);
			Client.UserAgent = Common.ClientHeader;
			BlockedDeviceList = new List<DeviceDetails>();
		}

		public string DeviceSpecificInfo()
		{
			return "";
		}

		/// <summary>
		/// Returns Success without contacting the router; all network work happens in Login.
		/// </summary>
		public InitialLoginResult InitialLogin()
		{
			return InitialLoginResult.Success;
		}

		public LoginResult Login()
		{
			// Every failure inside loginRouter, including a non-OK status from an unreachable
			// page, is reported as a credential mismatch.
			return loginRouter() ? new LoginResult {LoginResultStatus = LoginResultStatus.Success} : new LoginResult {LoginResultStatus = LoginResultStatus.LoginFailMismatch};
		}

		/// <summary>
		/// Scans the root page line by line for the script line that assigns Frm_Logintoken.
		/// Returns empty on a non-OK status, when no line matches, or on a parse error.
		/// </summary>
		private string getLoginToken()
		{
			var requestLogin = new RestRequest("/", Method.GET);
			var responseLoginPage = Client.Execute(requestLogin);
			if (responseLoginPage.StatusCode != HttpStatusCode.OK) return "";
			try
			{
				using (var reader = new StringReader(responseLoginPage.Content))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Contains("getObj(\"Frm_Logintoken\").value"))
						{
							// Takes the fourth double-quote-separated piece. For
							// getObj("Frm_Logintoken").value = "abc"; the split gives getObj(,
							// Frm_Logintoken, ).value = , abc and ; so this returns abc.
							return line.Split('"')[3];
						}
					}
				}
			}
			catch (Exception)
			{
			}

			return "";
		}
		private bool loginRouter()
		{
			// An empty token is still posted when the scrape fails, so the router alone decides
			// whether to accept the login.
			var loginToken = getLoginToken();

			var requestLogin = new RestRequest("/", Method.POST);
			requestLogin.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			requestLogin.AddParameter("Username", AppData.RouterDetails.AdminUsername);
			if (_useMd5) requestLogin.AddParameter("Password", MD5Std.GetMd5Hash(AppData.RouterDetails.AdminPassword));
			else requestLogin.AddParameter("Password", AppData.RouterDetails.AdminPassword);
			requestLogin.AddParameter("Frm_Logintoken", loginToken);
			requestLogin.AddParameter("action", "login");
			var responseLoginPage = Client.Execute(requestLogin);
			if (responseLoginPage.StatusCode != HttpStatusCode.OK) return false;
			// A 200 response can still be the login page served again, so success is decided by
			// the absence of the login stylesheet reference.
			if (responseLoginPage.Content.Contains("css/login.css")) return false;

			// Pid must be known before any getpage.gch request, so it is read here right after a
			// successful login.
			getTemplateAndVersionInfo();



			return true;
		}

		/// <summary>
		/// Reads template.gch for two values: the firmware version from the last table's row
		/// mentioning Software Version, and the pid query value from the first pid= in the raw
		/// content.
		/// </summary>
		private void getTemplateAndVersionInfo()
		{
			var requestLogin = new RestRequest("/template.gch", Method.GET);
			var responseInfoPage = Client.Execute(requestLogin);

			var responseLoginPageDocument = new HtmlDocument();
			responseLoginPageDocument.LoadHtml(responseInfoPage.Content);
			try
			{
				// Only the last table is searched. If the page has no table, LastOrDefault gives
				// null, the foreach throws, and the outer catch leaves both FwVersion and Pid
				// untouched.
				var devicesInfoTable2 = responseLoginPageDocument.DocumentNode
					.Descendants("table")
					.Select(input => input)
					.LastOrDefault();
				foreach (var child in devicesInfoTable2.ChildNodes)
				{
					{
						if (child.InnerText.Contains("Software Version"))
						{
							// Takes the third newline-separated piece of the row text. For a row
							// whose inner text is a newline, Software Version, a newline, V1.0 and
							// a newline, the pieces are empty, Software Version, V1.0 and empty,
							// so V1.0 is stored.
							AppData.RouterDetails.FwVersion = WebUtility.HtmlDecode(child.InnerText.Split('\n')[2]);
						}
					}
				}
				try
				{
					// For content holding getpage.gch?pid=1002&nextpage=x, the text after the
					// first pid= is 1002&nextpage=x and the part before & gives 1002. With no pid=
					// at all, index 1 throws and Pid becomes empty.
					var contentArray = responseInfoPage.Content.Split(new[] { "pid=" }, StringSplitOptions.None);
					Pid = contentArray[1].Split('&')[0];
				}
				catch (Exception)
				{
					Pid = "";
				}
			}
			catch (Exception)
			{ }
		}



		/// <summary>
		/// Posts the log-off form. The outcome is not reported, so callers cannot tell whether the
		/// session ended.
		/// </summary>
		public void Logout()
		{
			var request = new RestRequest("/", Method.POST);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			request.AddParameter("IF_LogOff", "1");
			request.AddParameter("IF_LanguageSwitch", "");
			var response = Client.Execute(request);
			if (response.StatusCode != HttpStatusCode.OK) return;
			if (response.Content.Contains("css/login.css")) return;
		}


		public string GetRouterFormattedDeviceName(string deviceName)
		{
			return DeviceNameFormat(deviceName);
		}

		public void SyncLaunch(){}

		/// <summary>
		/// Refreshes the known-device list first and then the blocked list, so both are current
		/// after setup.
		/// </summary>
		public void SyncSetupWizardComplete()
		{
			ScanForNewDevices();
			Restrictions();
		}

		public void SyncRouter()
		{
			RouterVersionInfo();
		}

		public List<DeviceDetails> ScanForNewDevices()
		{
			var getConnectedDevicesResult = ConnectedDevices();
			// The returned list is whatever AllKnownDevicesAddAnyNewDevices yields after merging
			// the scanned devices into AppData.
			return AppData.AllKnownDevicesAddAnyNewDevices(getConnectedDevicesResult);
		}

		public List<DeviceDetails> ConnectedDevices()
		{
			return getConnectedDevices();
		}


		/// <summary>
		/// Parses the DHCP lease page, where each lease appears as script calls
		/// Transfer_meaning('MACAddrN', ...), IPAddrN, HostNameN and PhyPortNameN. Only fields for
		/// the current index are matched, and the PhyPortName line closes an entry and moves to the
		/// next index.
		/// </summary>
		private List<DeviceDetails> getConnectedDevices()
		{
			var requestDhcpDynamic = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=net_dhcp_dynamic_t.gch", Method.GET);
			var responseDhcpDynamic = Client.Execute(requestDhcpDynamic);
			if (responseDhcpDynamic.StatusCode != HttpStatusCode.OK) { return new List<DeviceDetails>();}

			// A logout_redirect marker means the session lapsed. One re-login and one retry are
			// made, and the retried response is parsed without another status check.
			if (responseDhcpDynamic.Content.Contains("logout_redirect"))
			{
				Login();
				responseDhcpDynamic = Client.Execute(requestDhcpDynamic);
			}

			var deviceList = new List<DeviceDetails>();
			try
			{
				// Sixty-four preallocated entries bound the parse. A 65th lease throws on the
				// array index, and the catch then returns an empty list, dropping every entry
				// already parsed.
				var getConnectedDeviceResult = InitializeArray<DeviceDetails>(64);

				var count = 0;
				using (var reader = new StringReader(responseDhcpDynamic.Content))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Contains("Transfer_meaning('MACAddr" + count))
						{
							// The value is the fourth single-quote-separated piece. JavaScript
							// \xNN escapes become %NN so UrlDecode restores them: 'aa\x3abb'
							// yields aa:bb. UrlDecode also turns any + into a space.
							var macAddress = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
							getConnectedDeviceResult[count].MacAddress = macAddress;
						}
						else if (line.Contains("Transfer_meaning('IPAddr" + count))
						{
							var ipAddress = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
							getConnectedDeviceResult[count].DeviceIpAddress = ipAddress;
						}
						else if (line.Contains("Transfer_meaning('HostName" + count))
						{
							var dnsString = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
							getConnectedDeviceResult[count].DeviceName = dnsString;
						}
						else if (line.Contains("Transfer_meaning('PhyPortName" + count))
						{
							var dnsString = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
							// A port name containing LAN counts as wired; any other name,
							// including an empty one, is treated as wireless.
							getConnectedDeviceResult[count].WireType = dnsString.Contains("LAN") ? WireType.Wired : WireType.Wireless;
							count++;
						}
					}
				}
				// Slots never reached keep a null MacAddress and are dropped, as is any entry
				// whose MAC line never matched.
				return getConnectedDeviceResult.Where(m => m.MacAddress != null).ToList();
			}
			catch (Exception)
			{
			}
			return deviceList;
		}

		/// <summary>
		/// Fills every slot with a fresh instance so the parsers can set properties on any index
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

		private List<DeviceDetails> getBlockedDevices()
		{
			// The two requests carry Referer headers that follow the chain template.gch, then the
			// firewall page, then the MAC filter page.
			var requestSecurityConfFirewall = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=sec_firewall_conf_t.gch", Method.GET);
			requestSecurityConfFirewall.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/template.gch");
			var responseSecurityConfFirewall = Client.Execute(requestSecurityConfFirewall);
			if (responseSecurityConfFirewall.StatusCode != HttpStatusCode.OK) { return new List<DeviceDetails>(); }

			// The re-login check runs only on the firewall response; the MAC filter response below
			// is parsed without it.
			if (responseSecurityConfFirewall.Content.Contains("logout_redirect"))
			{
				Login();
				responseSecurityConfFirewall = Client.Execute(requestSecurityConfFirewall);
			}

			//Now read filtered devices
			var requestMacFilter = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=sec_macfilter_conf_t.gch", Method.GET);
			requestMacFilter.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress + "/getpage.gch?pid=" + Pid + "&nextpage=sec_firewall_conf_t.gch");
			// The firewall page content is not parsed; the variable is reused for the MAC filter
			// response, which is the only page read below.
			responseSecurityConfFirewall = Client.Execute(requestMacFilter);
			if (responseSecurityConfFirewall.StatusCode != HttpStatusCode.OK) { return new List<DeviceDetails>(); }

			try
			{
				var blockedDeviceResult = InitializeArray<DeviceDetails>(64);

				var count = 0;
				using (var reader = new StringReader(responseSecurityConfFirewall.Content))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						// Takes the second double-quoted piece, so var session_token = "x1y2";
						// gives x1y2. This overwrites the token that later add and remove posts
						// send.
						if (line.Contains("var session_token = "))
						{
							var tokens = line;
							var tokenArray = tokens.Split('\"');
							_sessionToken = tokenArray[1];
						}
						// Each SrcMacAddrN line becomes one blocked entry in index order. Unlike
						// the DHCP parser, the index advances on the MAC line itself.
						if (line.Contains("Transfer_meaning('SrcMacAddr" + count))
						{
							var macAddress = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
							blockedDeviceResult[count].MacAddress = macAddress;
							blockedDeviceResult[count].Blocked = true;
							blockedDeviceResult[count].RestrictMode = RestrictMode.Block;
							count++;
						}
					}
				}
				// A non-OK status or a parse error yields an empty list, and callers store that
				// result as BlockedDeviceList.
				return blockedDeviceResult.Where(m => m.MacAddress != null).ToList();
			}
			catch (Exception)
			{
			}
			return new List<DeviceDetails>();
		}

		/// <summary>
		/// Both mode getters return Deny without contacting the router.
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

		public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
		{
			addMacFiltering(addDevice);
		}

		public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
		{
		}

		public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
		{
			removeMacFiltereering(removeDevice);
		}

		/// <summary>
		/// Clears the captured session token and returns an empty string.
		/// </summary>
		private string GetSessionToken()
		{
			_sessionToken = "";
			return "";
		}

		/// <summary>
		/// Posts a new rule for the device's MAC and re-sends every current rule as numbered
		/// fields, with IF_INSTNUM set to the count of existing rules. BlockedDeviceList and
		/// _sessionToken must come from a fresh getBlockedDevices call, as in BlockDevice.
		/// </summary>
		private void addMacFiltering(DeviceDetails addDevice)
		{
			var request = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=sec_macfilter_conf_t.gch", Method.POST);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			request.AddParameter("IF_ACTION", "new");
			request.AddParameter("IF_ERRORSTR", "SUCC");
			request.AddParameter("IF_ERRORPARAM", "SUCC");
			request.AddParameter("IF_ERRORTYPE", "-1");
			request.AddParameter("IF_INDEX", "-1");
			request.AddParameter("IF_INSTNUM", BlockedDeviceList.Count);
			request.AddParameter("Enable", "1");
			request.AddParameter("BlackList", "NULL");
			request.AddParameter("Type", "Bridge+Route");
			request.AddParameter("Protocol", "ALL");
			request.AddParameter("SrcMacAddr", addDevice.MacAddress);
			request.AddParameter("DstMacAddr", "00:00:00:00:00:00");
			request.AddParameter("Port", "");
			// With two existing rules the fields run Enable0 through Port0 and then Enable1
			// through Port1, each carrying that rule's MAC.
			for (var x = 0; x < BlockedDeviceList.Count; x++)
			{
				request.AddParameter("Enable" + x, "1");
				request.AddParameter("BlackList" + x, "0");
				request.AddParameter("Type" + x, "Bridge+Route");
				request.AddParameter("Protocol" + x, "ALL");
				request.AddParameter("SrcMacAddr" + x, BlockedDeviceList[x].MacAddress);
				request.AddParameter("DstMacAddr" + x, "");
				request.AddParameter("Port" + x, "");
			}
			request.AddParameter("IsWanSrvCntl", "NULL");
			request.AddParameter("IpFilterTarget", "NULL");
			request.AddParameter("UrlFilterTarget", "NULL");
			request.AddParameter("UrlFilterEnable", "NULL");
			request.AddParameter("SrvCntlTarget", "NULL");
			request.AddParameter("DefaultPolicy", "NULL");
			request.AddParameter("MacFilterTarget", "NULL");
			request.AddParameter("MacFilterEnable", "NULL");
			request.AddParameter("PCtrlEnable", "1");
			request.AddParameter("_SESSION_TOKEN", _sessionToken);
			var response = Client.Execute(request);
			// The outcome is not returned and BlockedDeviceList is not updated; callers re-read
			// the list to see the change.
			if (response.StatusCode != HttpStatusCode.OK) { return; }
		}

		/// <summary>
		/// Posts a delete for the device's position in BlockedDeviceList, sent as IF_INDEX, again
		/// re-sending every current rule in slot order.
		/// </summary>
		private void removeMacFiltereering(DeviceDetails removeDevice)
		{
			var index = -1;
			try
			{
				// The comparison ignores case, so aa:bb:cc:dd:ee:ff matches AA:BB:CC:DD:EE:FF. A
				// null MAC on either side throws and the method returns without posting; a MAC not
				// in the list leaves index at -1, which is still posted.
				index = BlockedDeviceList.FindIndex(m => m.MacAddress.ToUpper() == removeDevice.MacAddress.ToUpper());
			}
			catch (Exception)
			{
				return;
			}
			var request = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=sec_macfilter_conf_t.gch", Method.POST);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			request.AddParameter("IF_ACTION", "delete");
			request.AddParameter("IF_ERRORSTR", "SUCC");
			request.AddParameter("IF_ERRORPARAM", "SUCC");
			request.AddParameter("IF_ERRORTYPE", "-1");
			request.AddParameter("IF_INDEX", index);
			request.AddParameter("IF_INSTNUM", BlockedDeviceList.Count);
			request.AddParameter("Enable", "");
			request.AddParameter("BlackList", "");
			request.AddParameter("Type", "");
			request.AddParameter("Protocol", "");
			request.AddParameter("SrcMacAddr", "");
			request.AddParameter("DstMacAddr", "");
			request.AddParameter("Port", "");
			for (var x = 0; x < BlockedDeviceList.Count; x++)
			{
				request.AddParameter("Enable" + x, "1");
				request.AddParameter("BlackList" + x, "0");
				request.AddParameter("Type" + x, "Bridge+Route");
				request.AddParameter("Protocol" + x, "ALL");
				request.AddParameter("SrcMacAddr" + x, BlockedDeviceList[x].MacAddress);
				request.AddParameter("DstMacAddr" + x, "");
				request.AddParameter("Port" + x, "");
			}
			// Unlike the add request, these global fields carry concrete values, with
			// MacFilterTarget set to Discard and MacFilterEnable to 1, rather than NULL.
			request.AddParameter("IsWanSrvCntl", "0");
			request.AddParameter("IpFilterTarget", "0");
			request.AddParameter("UrlFilterTarget", "0");
			request.AddParameter("UrlFilterEnable", "0");
			request.AddParameter("SrvCntlTarget", "0");
			request.AddParameter("DefaultPolicy", "0");
			request.AddParameter("MacFilterTarget", "Discard");
			request.AddParameter("MacFilterEnable", "1");
			request.AddParameter("PCtrlEnable", "1");
			request.AddParameter("_SESSION_TOKEN", _sessionToken);
			var response = Client.Execute(request);
			if (response.StatusCode != HttpStatusCode.OK) { return; }
		}

		public void WifiMacFilteringRemoveAllDevices()
		{
		}

		public List<DeviceDetails> WifiMacFilteringFilterList()
		{
			// Refreshes BlockedDeviceList from the router before returning it, the same as
			// Restrictions.
			BlockedDeviceList = getBlockedDevices();
			return BlockedDeviceList;
		}

		/// <summary>
		/// Replaces spaces with hyphens, then strips each listed character through successive
		/// Replace calls. For Kid's PC (2) the result is Kids-PC-2; hyphens and underscores are
		/// kept.
		/// </summary>
		private string DeviceNameFormat(string deviceName)
		{
			deviceName = deviceName.Replace(" ", "-");
			return new List<string>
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
			}.Aggregate(deviceName, ( current, charsToRemove) => current.Replace( charsToRemove, ""));
		}

		public RouterStatus RouterStatusUpdate()
		{
			// Reports Offline without querying the router.
			return RouterStatus.Offline;
		}

		public RouterStatus RouterOnlineStatus()
		{
			// Resolves through GetOnlineStatus and getDeviceInfo, which ends in a fixed Offline.
			return GetOnlineStatus();
		}

		private RouterStatus GetOnlineStatus()
		{
			return getDeviceInfo();
		}

		private RouterStatus getDeviceInfo()
		{
			return RouterStatus.Offline;
		}

		/// <summary>
		/// getAbout has an empty body, so no version data is fetched here; FwVersion is set during
		/// login instead.
		/// </summary>
		public void RouterVersionInfo()
		{
			getAbout();
		}

		private void getAbout()
		{

		}

		/// <summary>
		/// Reads the SSID and key from named input values and the enabled state from a select, then
		/// stores the selected channel, bandwidth and management-frame values in fields. An input
		/// without a value attribute, or a missing enabled select, throws, and the catch leaves the
		/// remaining fields as they were.
		/// </summary>
		private void GetWirelessDetails(string content, WirelessNetwork wirelessNetwork)
		{
			try
			{
				var htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(content);
				var getSsids = htmlDocument.DocumentNode
					.Descendants("input")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicSSID")
					.Select(input => input.Attributes["value"].Value);
				wirelessNetwork.Ssid = getSsids.FirstOrDefault();

				var getPassphrase = htmlDocument.DocumentNode
					.Descendants("input")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicSecKey")
					.Select(input => input.Attributes["value"].Value);
				wirelessNetwork.Passphrase = getPassphrase.FirstOrDefault();


				var getEnabled = htmlDocument.DocumentNode
					.Descendants("select")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicEnabled");
				// This matches only when the inner HTML contains the exact text
				// selected="">Enabled, so a selected attribute written any other way reads as
				// disabled.
				wirelessNetwork.Enabled = getEnabled.FirstOrDefault().InnerHtml.Contains("selected=\"\">Enabled");

				// SelectMany pairs the select with each of its options. The first option whose
				// markup contains selected wins, and its value attribute becomes the stored
				// channel.
				var channel = htmlDocument.DocumentNode
					.Descendants("select")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicChannel")
					.SelectMany(input => input.Descendants("option"), (input, selected) => new { input, selected })
					.Where(c => c.selected.OuterHtml.Contains("selected"))
					.Select(c => c.selected.Attributes["value"].Value);
				MotoWlanBasicChannel = channel.FirstOrDefault();

				var bandwidth = htmlDocument.DocumentNode
					.Descendants("select")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicBandwidth")
					.SelectMany(input => input.Descendants("option"), (input, selected) => new { input, selected })
					.Where(c => c.selected.OuterHtml.Contains("selected"))
					.Select(c => c.selected.Attributes["value"].Value);
				MotoWlanBasicBandwidth = bandwidth.FirstOrDefault();


				var protMgmtFrm = htmlDocument.DocumentNode
					.Descendants("select")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicProtMgmtFrm")
					.SelectMany(input => input.Descendants("option"), (input, selected) => new { input, selected })
					.Where(c => c.selected.OuterHtml.Contains("selected"))
					.Select(c => c.selected.Attributes["value"].Value);
				MotoWlanBasicProtMgmtFrm = protMgmtFrm.FirstOrDefault();
			}
			catch (Exception)
			{ }

		}

		/// <summary>
		/// Uses the same extraction as GetWirelessDetails for the guest SSID, key and enabled
		/// select, without the channel fields.
		/// </summary>
		private void GetWirelessGuestDetails(string content, WirelessNetwork wirelessNetwork)
		{
			try
			{
				var htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(content);
				var getSsids = htmlDocument.DocumentNode
					.Descendants("input")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanGuestSSID")
					.Select(input => input.Attributes["value"].Value);
				wirelessNetwork.Ssid = getSsids.FirstOrDefault();

				var getPassphrase = htmlDocument.DocumentNode
					.Descendants("input")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanGuestSecKey")
					.Select(input => input.Attributes["value"].Value);
				wirelessNetwork.Passphrase = getPassphrase.FirstOrDefault();
				

				var getEnabled = htmlDocument.DocumentNode
					.Descendants("select")
					.Where(input => input.GetAttributeValue("name", "") == "MotoWlanGuestEnabled");
				wirelessNetwork.Enabled = getEnabled.FirstOrDefault().InnerHtml.Contains("selected=\"\">Enabled");
			}
			catch (Exception)
			{ }
		}

		private IRestResponse WirelessSwitchGuestChannel(WirelessNetwork wirelessNetwork1)
		{
			var getWireless = new RestRequest("/goform/MotoWlanGuest", Method.POST);
			getWireless.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			// Sends sub-channel 0 when the name contains 5Ghz and 1 otherwise. The match is
			// case-sensitive, so a name with 5GHz maps to 1.
			var subChannel = wirelessNetwork1.Name.Contains("5Ghz") ? 0 : 1;
			getWireless.AddParameter("MotoWlanGuestMacAddress", subChannel);
			getWireless.AddParameter("MotoWlanGuestAction", 99);
			var responseWireless = Client.Execute(getWireless);
			return responseWireless;
		}

		private IRestResponse WirelessSwitchChannel(WirelessNetwork wirelessNetwork1)
		{
			var getWireless = new RestRequest("/goform/MotoWlanBasic", Method.POST);
			getWireless.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			var subChannel = wirelessNetwork1.Name.Contains("5Ghz") ? 0 : 1;
			getWireless.AddParameter("MotoWlanBasicMacAddress", subChannel);
			getWireless.AddParameter("MotoWlanBasicAction", 99);
			var responseWireless = Client.Execute(getWireless);
			// The request runs twice, and only the second response is returned.
			responseWireless = Client.Execute(getWireless);
			return responseWireless;
		}

		/// <summary>
		/// Returns the KeyPassphrase value from the security page, with the last matching line
		/// winning. Returns empty on a non-OK status or a parse error.
		/// </summary>
		private string GetWirelessPassword()
		{
			var requestMacFilter = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=net_wlan_secrity_t.gch", Method.GET);
			var responseSecurityConfFirewall = Client.Execute(requestMacFilter);
			if (responseSecurityConfFirewall.StatusCode != HttpStatusCode.OK) { return ""; }

			try
			{
				var passPhrase = "";
				using (var reader = new StringReader(responseSecurityConfFirewall.Content))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Contains("Transfer_meaning('KeyPassphrase"))
						{
							passPhrase = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
						}
					}
				}
				return passPhrase;
			}
			catch (Exception)
			{
			}
			return "";
		}

		/// <summary>
		/// Builds the primary network with a fixed name, security label and flags, and fills only
		/// Passphrase and Ssid from the router. A failed ESSID request still returns the object
		/// with the passphrase set.
		/// </summary>
		private WirelessNetwork GetWirelessNetworkPrimary()
		{
			var output = new WirelessNetwork();
			output.Passphrase = GetWirelessPassword();
			output.Enabled = true;
			output.Name = "Primary 2.4Ghz";
			output.Security = "standard";
			output.WirelessNetworkType = WirelessNetworkType.Primary;
			output.SsidBroadcast = true;

			var requestMacFilter = new RestRequest("/getpage.gch?pid=" + Pid + "&nextpage=net_wlan_essid_t.gch", Method.GET);
			var responseSecurityConfFirewall = Client.Execute(requestMacFilter);
			if (responseSecurityConfFirewall.StatusCode != HttpStatusCode.OK) { return output; }

			try
			{
				using (var reader = new StringReader(responseSecurityConfFirewall.Content))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						// The quote after ESSID in the pattern means only a field named exactly
						// ESSID matches, not longer names that begin with it.
						if (line.Contains("Transfer_meaning('ESSID'"))
						{
							var ssid = WebUtility.UrlDecode(line.Split('\'')[3].Replace("\\x", "%"));
							output.Ssid = ssid;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return output;
		}

		public List<WirelessNetwork> GetWirelessNetworks()
		{
			var output = new List<WirelessNetwork>();
			// Only the primary network is reported.
			output.Add(GetWirelessNetworkPrimary());
			return output;
		}

		public List<DeviceDetails> Restrictions()
		{
			BlockedDeviceList = getBlockedDevices();
			return BlockedDeviceList;
		}

		public void BlockAll(bool block)
		{
		}

		/// <summary>
		/// Re-reads the filter list first so that the session token and slot order are current
		/// before anything is posted. Contains uses DeviceDetails' own equality to decide whether
		/// the passed device is already listed.
		/// </summary>
		public void BlockDevice(DeviceDetails blockDevice, bool block)
		{
			BlockedDeviceList = getBlockedDevices();

			if (block)
			{
				// Nothing is posted when the device is already listed while blocking, or absent
				// while unblocking.
				if (BlockedDeviceList.Contains(blockDevice)) return;
				WifiMacFilteringAddDevice(blockDevice);
			}
			else
			{
				if (!BlockedDeviceList.Contains(blockDevice)) return;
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
		}

		public string RouterFactoryResetInstructions()
		{
			return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times "
				+ "WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
		}

		public string RouterCredentialsInstructions()
		{
			return "Enter the Router Admin Settings Password and press Return\nNOTE: This is NOT the Wifi Password!\n";
		}

		public bool Reboot()
		{
			return false;
		}

		/// <summary>
		/// The address-reservation, DHCP, firewall-range and schedule members from here through
		/// ScheduleEnable return false or an empty list without contacting the router.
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

		/// <summary>
		/// From here through InternetBitrateSnapshot, members throw NotImplementedException, apart
		/// from the list overload of Restrict, which does nothing.
		/// </summary>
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

		public List<System.Collections.Generic.List<string>> GetEventLog()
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

		/// <summary>
		/// Reports false without removing anything.
		/// </summary>
		public bool DeviceRemove(List<DeviceDetails> devices)
		{
			return false;
		}



	}
}
