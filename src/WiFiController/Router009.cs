/*
 * Controls one router model through its web pages: a single RestClient aimed at the router's IP
 * fetches HTML pages, scrapes them with HtmlAgilityPack, and posts URL-encoded forms, all behind
 * IControllerInterface. Login reads a challenge from the root page, posts the admin credentials,
 * and stores a session value in PostSession. Every later filter-changing POST sends that value as
 * GetNonce, so Login must succeed before any block or unblock call. After login, a probe of the
 * RgMacFiltering page sets RgMacFiltering, which chooses between two block-list back ends: a
 * single MAC list or a rule table. Connected devices, online status, model and firmware, and Wi-Fi
 * settings are read from page tables or from JSON embedded in script lines, while many interface
 * members return fixed values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using Newtonsoft.Json;
using RestSharp;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using WiFiController.Models.Interfaces;

namespace WifiController
{
	public class Router009 : IControllerInterface
	{
		#region Properties

		/// <summary>
		/// Shared with the caller: Init writes the blocking mode and device limits into
		/// AppData.RouterDetails, and the reader methods store the hardware version, model and
		/// firmware there.
		/// </summary>
		public AppData AppData { get; set; }
		public string Token { get; set; }
		/// <summary>
		/// Set during login and overwritten whenever the RgFiltering page is read; it is sent as
		/// the GetNonce form field in every add and remove post, and it can be null if no value was
		/// found.
		/// </summary>
		public string PostSession { get; set; }
		private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
		public int MacFilterFirstEmptySlot { get; set; }
		public RestClient Client { get; set; }

		/// <summary>
		/// Stays false until CheckRgMacFiltering runs after a successful login; it then decides
		/// which page the list, add and remove methods use.
		/// </summary>
		private bool RgMacFiltering { get; set; }
		/// <summary>
		/// Sent unchanged as FilteringTimeZone in every RgFiltering post.
		/// </summary>
		private int FilteringTimeZone { get; set; } = -1;
		#endregion

		/// <summary>
		/// appData must already carry RouterDetails with IpAddress, because Init builds the
		/// client's base URL from it during construction.
		/// </summary>
		public Router009(AppData appData)
		{
			AppData = appData;
			Init();
		}
		
		private void Init()
		{
			AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
			RgMacFiltering = false;
			AppData.RouterDetails.MaxBlockDevices = 20;
			AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;			
			//Create the Client for Communication via REST with The Router
			Client = new RestClient($"http://{AppData.RouterDetails.IpAddress}");
			Client.UserAgent = Common.ClientHeader;
		}

		public string DeviceSpecificInfo()
		{
			// The router adds no device-specific text.
			return "";
		}

		#region Initial Login
		/// <summary>
		/// Makes no request to the router; the caller is always told to collect a username and
		/// password next.
		/// </summary>
		public InitialLoginResult InitialLogin()
		{
			//The router does not require initial information to check it is powered up
			return InitialLoginResult.RequireUsernamePassword;
		}
		#endregion

		#region Login/Logout

		/// <summary>
		/// Any false result from DoLogin, whether from rejected credentials or a non-OK status, is
		/// reported as LoginFailMismatch.
		/// </summary>
		public LoginResult Login()
		{
			if (DoLogin())
				return new LoginResult { LoginResultStatus = LoginResultStatus.Success };
			return new LoginResult { LoginResultStatus = LoginResultStatus.LoginFailMismatch };
		}

		private bool DoLogin()
		{
			// The RgMacFiltering probe runs only after login succeeds, so after a failed login the
			// flag keeps its earlier value.
			if (loginRouter())
			{
				CheckRgMacFiltering();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the first hidden input named loginChallenge on the root page. A non-OK status
		/// gives an empty string, and so does a matching input without a value attribute, because
		/// the missing attribute's Value throws into the catch. If no such input exists, the method
		/// returns null.
		/// </summary>
		private string LoginChallengeGet()
		{
			//Create a new request
			var request = new RestRequest("/", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode != HttpStatusCode.OK)
				return "";

			HtmlDocument document = new HtmlDocument();
			document.LoadHtml(response.Content);

			try
			{
				return
					document.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("type", "") == "hidden")
						.Where(input => input.GetAttributeValue("name", "") == "loginChallenge")
						.Select(input => input.Attributes["value"].Value).FirstOrDefault();

			}
			catch (Exception)
			{
				return "";
			}
		}

		private bool loginRouter()
		{
			// Both null and empty challenges lead to the parameter being left out of the post.
			string logonChallenge = LoginChallengeGet();

			//Create a new request
			var request = new RestRequest("/goform/login", Method.POST, DataFormat.Json);

			// These headers match what a browser sends when it submits a form.
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			request.AddHeader("Upgrade-Insecure-Requests", "1");
			request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
			request.AddHeader("Referer", "http://" + AppData.RouterDetails.IpAddress);
			request.AddHeader("Accept-Encoding", "gzip, deflate");
			request.AddHeader("Accept-Language", "en-US,en;q=0.9");

			// Only a non-empty challenge is added. Username and password are always sent, even
			// when they are empty.
			if (!string.IsNullOrEmpty(logonChallenge))
				request.AddParameter("loginChallenge", logonChallenge);
			request.AddParameter("loginUsername", AppData.RouterDetails.AdminUsername);
			request.AddParameter("loginPassword", AppData.RouterDetails.AdminPassword);


			//Execute the request
			var response = Client.Execute(request);

			// A page that still carries the Login title means the credentials were refused; this
			// check runs before the status check because that page can come back with an OK
			// status.
			if (response.Content.Contains("<title>Login</title>"))
				return false;

			if (response.StatusCode != HttpStatusCode.OK)
				return false;
			// First way to find the session value: take the form named home, then its next
			// sibling, then that node's first child's first child, then the first child of the
			// first match, and read its value attribute. Any missing node throws, and an empty
			// value is thrown on purpose so that both cases fall through to the GetNonce search.
			try
			{

				HtmlDocument document = new HtmlDocument();
				document.LoadHtml(response.Content);
				var htmlNode =
					document.DocumentNode.Descendants("form").Where(input => input.GetAttributeValue("name", "") == "home")
						.Select(input => input.NextSibling.ChildNodes.FirstOrDefault().FirstChild);

				PostSession = htmlNode.FirstOrDefault().ChildNodes.FirstOrDefault().Attributes["value"].Value;

				if (string.IsNullOrEmpty(PostSession))
					throw new Exception("Try other method");
			}
			catch (Exception)
			{

				// Second way: the value of the first input named GetNonce. The Select is deferred,
				// so a GetNonce input without a value attribute only throws when FirstOrDefault
				// enumerates it inside the inner try.
				HtmlDocument document = new HtmlDocument();
				document.LoadHtml(response.Content);
				var htmlNode =
					document.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("name", "") == "GetNonce")
						.Select(input => input.Attributes["value"].Value);

				try
				{
					PostSession = htmlNode.FirstOrDefault();
				}
				catch (Exception e)
				{
					// Last way: scan the raw response line by line. On the first line containing
					// GetNonce, split on spaces and take any token with value=, removing "value="
					// and ">"; for example, the token value=ab12> gives ab12. If several tokens
					// match, the last one wins.
					using (StringReader reader = new StringReader(response.Content))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							if (line.Contains("GetNonce"))
							{
								var lineList = line.Split(' ');
								foreach (string str in lineList)
								{
									if (str.Contains("value="))
									{
										PostSession =
											str.Replace("value=", "").Replace(">", "");
									}
								}

								// Returns as soon as the first GetNonce line has been handled,
								// whether or not a value token was found.
								return true;
							}
						}
					}
				}

				// Once the title and status checks have passed, every path reports success, so
				// PostSession may still be null or empty at this point.
				return true;
			}

			return true;
		}

		#region Device Specific Function Calls

		/// <summary>
		/// Sends the logout GET; the status is not used and no state in this class is cleared.
		/// </summary>
		public void Logout()
		{
			//Create a new request
			var request = new RestRequest("/logout.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode == HttpStatusCode.OK)
				;
		}

		/// <summary>
		/// An OK status on this page selects the MAC-list back end. Any other status, including a
		/// failed request, selects the rule-table back end.
		/// </summary>
		private void CheckRgMacFiltering()
		{
			//Create a new request
			var request = new RestRequest("/RgMacFiltering.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);
			RgMacFiltering = response.StatusCode == HttpStatusCode.OK;
		}

		public string GetRouterFormattedDeviceName(string deviceName)
		{
			return DeviceNameFormat(deviceName);
		}
		#endregion
		#endregion

		#region Device Handling
		public void SyncLaunch()
		{
		}

		/// <summary>
		/// New devices are merged first, then the block list is read; Restrictions' result is
		/// discarded here.
		/// </summary>
		public void SyncSetupWizardComplete()
		{
			ScanForNewDevices();
			Restrictions();
		}

		public void SyncRouter()
		{
			// Refreshes only the model and firmware values in AppData.
			RouterVersionInfo();
		}
		
		public List<DeviceDetails> ScanForNewDevices()
		{
			List<DeviceDetails> connectedDevices = ConnectedDevices();

			// Merges the scanned list into AppData's known devices and returns what that merge
			// returns, not the raw scan.
			return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
		}

		public List<DeviceDetails> ConnectedDevices()
		{
			return getConnectedDevices();
		}

		/// <summary>
		/// Reads the first table whose text contains "Client List" and turns each row with exactly
		/// 7 child nodes into a device, using positions 0, 1 and 5 for MAC, IP and name.
		/// HtmlAgilityPack counts text nodes among ChildNodes, so the count and indexes are
		/// positions among all child nodes, not only cells. A missing table throws inside the try,
		/// and the method returns what it has collected, usually an empty list.
		/// </summary>
		private List<DeviceDetails> getConnectedDevices()
		{
			//Create a new request
			var request = new RestRequest("/RgDhcp.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode != HttpStatusCode.OK)
				return new List<DeviceDetails>();

			List<DeviceDetails> connectedDevices = new List<DeviceDetails>();
			try
			{
				HtmlDocument document = new HtmlDocument();
				document.LoadHtml(response.Content);

				foreach (HtmlNode node in document.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("Client List")).FirstOrDefault().Descendants("tr"))
				{
					// Rows with any other child count, such as header rows, are skipped.
					if (node.ChildNodes.Count == 7)
					{
						DeviceDetails d = new DeviceDetails
						{
							MacAddress = node.ChildNodes[0].InnerText,
							DeviceIpAddress = node.ChildNodes[1].InnerText,
							DeviceName = node.ChildNodes[5].InnerText,
						};
						connectedDevices.Add(d);
					}
				}
			}
			catch (Exception)
			{
			}

			return connectedDevices;
		}


		/// <summary>
		/// Lists block rules from the filter table page. As a side effect it refreshes PostSession
		/// from the page's hidden GetNonce input, which becomes null if that input is absent. This
		/// method has no try/catch, so a missing "Display Filters" table or an unparsable id throws
		/// to the caller.
		/// </summary>
		List<DeviceDetails> getBlockedDevices_RgFiltering()
		{
			//Create a new request
			var request = new RestRequest("/RgFiltering.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode != HttpStatusCode.OK)
				return new List<DeviceDetails>();

			HtmlDocument document = new HtmlDocument();
			document.LoadHtml(response.Content);

			List<DeviceDetails> blockedDevices = new List<DeviceDetails>();

			var key =
				document.DocumentNode.Descendants("input").Where(input => input.GetAttributeValue("type", "") == "hidden")
					.Where(input => input.GetAttributeValue("name", "") == "GetNonce")
					.Select(input => input.Attributes["value"].Value);

			PostSession = key.FirstOrDefault();

			foreach (HtmlNode node in document.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("Display Filters")).FirstOrDefault().Descendants("tr"))
			{
				// The row is selected by its child-node count, but the cell indexes below use
				// innerNode, which holds every td descendant in document order.
				if (node.ChildNodes.Count == 18)
				{
					var innerNode = node.Descendants("td").ToArray();
					bool enabled = innerNode[10].InnerText == "Yes";
					// Only rules whose action cell reads Block and whose enabled cell reads Yes
					// are kept, so every returned entry has Blocked true and RestrictMode Block.
					if (innerNode[9].InnerText == "Block" && enabled)
					{
						// The rule number is read from the remove button's onclick: removeEntry(3)
						// becomes 3. It is stored in Vm2Index and later sent as FilteringTable
						// when the rule is removed.
						int id = int.Parse(innerNode[12].Descendants("input")
							.Where(input => input.GetAttributeValue("type", "") == "submit")
							.Select(input => input.Attributes["onclick"].Value).FirstOrDefault()
							.Replace("removeEntry(", "").Replace(")", "").Trim());
						DeviceDetails d = new DeviceDetails
						{
							DeviceName = innerNode[0].InnerText,
							MacAddress = innerNode[1].InnerText,
							Blocked = enabled,
							RestrictMode = enabled ? RestrictMode.Block : RestrictMode.Unrestrict,
							Vm2Index = id,
						};
						blockedDevices.Add(d);
					}
				}
			}

			return blockedDevices;
		}

		private void setTimeZoneForMacFilter()
		{
		}

		/// <summary>
		/// Dispatches on the flag set by the post-login probe. Before any login it reads the
		/// rule-table page.
		/// </summary>
		private List<DeviceDetails> getBlockedDevicesSbr()
		{
			if (RgMacFiltering)
				return getBlockedDevices_RgMacFiltering();
			return getBlockedDevices_RgFiltering();
		}

		/// <summary>
		/// Reads the select element inside the first td containing "MAC Addresses entered", within
		/// the first table whose text contains "MAC Filters". Any missing node throws to the
		/// caller. Two loops add entries, so one MAC can appear more than once in the result.
		/// </summary>
		List<DeviceDetails> getBlockedDevices_RgMacFiltering()
		{
			//Create a new request
			var request = new RestRequest("/RgMacFiltering.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode != HttpStatusCode.OK)
				return new List<DeviceDetails>();

			HtmlDocument document = new HtmlDocument();
			document.LoadHtml(response.Content);

			List<DeviceDetails> blockedDevices = new List<DeviceDetails>();

			var mcAddressSelect =
				document.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("MAC Filters")).FirstOrDefault().Descendants("td")
					.Where(m => m.InnerText.Contains("MAC Addresses entered")).FirstOrDefault().ChildNodes
					.Where(m => m.Name == "select");

			var macAddressText =
				mcAddressSelect.FirstOrDefault().ChildNodes.Where(m => m.Name == "#text");
			var macAddressOption =
				mcAddressSelect.FirstOrDefault().ChildNodes.Where(m => m.Name == "option");

			// First loop: each option element's inner text becomes a MAC, with Vm2Index set to its
			// position in the list.
			for (int i = 0; i < macAddressOption.Count(); i++)
			{
				string addressOption = macAddressOption.ToList()[i].InnerText;
				DeviceDetails d = new DeviceDetails
				{
					MacAddress = addressOption,
					Vm2Index = i,
					Blocked = true,
					RestrictMode = RestrictMode.Block,
				};
				blockedDevices.Add(d);
			}
			// Second loop: the i-th text child of the select is paired with the i-th option. The
			// option's index comes from its OuterHtml after stripping the tag text, quotes and
			// backslashes; for example, <option value="4"> gives 4. A text node with no option at
			// the same position, or a value that fails to parse, throws and is skipped.
			for (int i = 0; i < macAddressText.Count(); i++)
			{
				try
				{
					string addressText = macAddressText.ElementAt(i).InnerText;
					var id = int.Parse(macAddressOption.ElementAt(i).OuterHtml.Replace("<option value=", "").Replace(">", "").Replace("\\", "").Replace("\"", ""));

					DeviceDetails d = new DeviceDetails
					{
						MacAddress = addressText,
						Vm2Index = id,
						Blocked = true,
						RestrictMode = RestrictMode.Block,
					};
					blockedDevices.Add(d);
				}
				catch (Exception e)
				{
					continue;
				}
			}

			return blockedDevices;
		}

		#endregion

		#region MAC Filtering

		/// <summary>
		/// Both the preferred and current modes are reported as Deny without asking the router.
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
		/// Routes to the page chosen by the post-login probe; PostSession must already be set,
		/// because both paths send it as GetNonce.
		/// </summary>
		public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
		{
			if (RgMacFiltering)
			{
				addMacFiltering_RgMacFiltering(addDevice);
				return;
			}
			addMacFiltering_RgFiltering(addDevice);
		}

		public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
		{
		}

		public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
		{
			if (RgMacFiltering)
			{
				removeMacFiltereering_RgMacFiltering(removeDevice);
				return;
			}
			removeMacFiltereering_RgFiltering(removeDevice);
		}

		/// <summary>
		/// Sends two posts in order to the rule-table form: a short one with FilteringCreateRemove
		/// 1 and table 0, then the full rule carrying the device's name as description and its MAC.
		/// Both status codes are read but they do not change the outcome, and no error reaches the
		/// caller.
		/// </summary>
		private void addMacFiltering_RgFiltering(DeviceDetails addDevice)
		{
			//Create a new request
			var request = new RestRequest("/goform/RgFiltering.pl", Method.POST, DataFormat.Json);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

			request.AddParameter("GetNonce", PostSession);
			request.AddParameter("FilteringCreateRemove", 1);
			request.AddParameter("FilteringTable", 0);
			request.AddParameter("FilteringTimeZone", FilteringTimeZone);
			request.AddParameter("FilteringDst", 0);
			
			var response = Client.Execute(request);

			//Create the filter entry for the device
			var filterRequest = new RestRequest("/goform/RgFiltering.pl", Method.POST, DataFormat.Json);
			filterRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");

			filterRequest.AddParameter("GetNonce", PostSession);
			filterRequest.AddParameter("FilteringDescription", addDevice.DeviceName);
			filterRequest.AddParameter("FilteringMacAddress", addDevice.MacAddress);
			filterRequest.AddParameter("FilteringUrlKeyword", "");
			filterRequest.AddParameter("FilteringPortStart", 0);
			filterRequest.AddParameter("FilteringPortEnd", 0);
			filterRequest.AddParameter("FilteringProtocol", 254);
			filterRequest.AddParameter("FilteringEveryDay", 128);
			filterRequest.AddParameter("FilteringAllDay", 1);
			filterRequest.AddParameter("FilteringHourStart", 12);
			filterRequest.AddParameter("FilteringMinuteStart", "00");
			filterRequest.AddParameter("FilteringStartAmPm", 0);
			filterRequest.AddParameter("FilteringHourEnd", 12);
			filterRequest.AddParameter("FilteringMinuteEnd", 0);
			filterRequest.AddParameter("FilteringEndAmPm", 0);
			filterRequest.AddParameter("FilteringAllowBlock", 0);
			filterRequest.AddParameter("FilteringEnabled", 1);
			filterRequest.AddParameter("FilteringApply", 2);
			filterRequest.AddParameter("FilteringTable", 0);
			filterRequest.AddParameter("FilteringTimeZone", FilteringTimeZone);
			filterRequest.AddParameter("FilteringDst", 0);

			var filterResponse = Client.Execute(filterRequest);

			if (response.StatusCode == HttpStatusCode.OK)
				;
			if (filterResponse.StatusCode == HttpStatusCode.OK)
				;
		}

		/// <summary>
		/// Removes a single rule by number: FilteringTable is set to removeDevice.Vm2Index, so the
		/// caller must first copy in the removeEntry number read from the rule page, as BlockDevice
		/// does.
		/// </summary>
		private void removeMacFiltereering_RgFiltering(DeviceDetails removeDevice)
		{
			//Create a new request
			var request = new RestRequest("/goform/RgFiltering.pl", Method.POST, DataFormat.Json);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

			request.AddParameter("GetNonce", PostSession);
			request.AddParameter("FilteringCreateRemove", 3);
			request.AddParameter("FilteringTable", removeDevice.Vm2Index);
			request.AddParameter("FilteringTimeZone", FilteringTimeZone); ;
			request.AddParameter("FilteringDst", 0);

			var response = Client.Execute(request);
			if (response.StatusCode == HttpStatusCode.OK)
				;
		}

		/// <summary>
		/// Adds the MAC in a single post with MacFilterAction 1; the result is not checked.
		/// </summary>
		private void addMacFiltering_RgMacFiltering(DeviceDetails addDevice)
		{
			//Create a new request
			var request = new RestRequest("/goform/RgMacFiltering.pl", Method.POST, DataFormat.Json);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

			request.AddParameter("GetNonce", PostSession);
			request.AddParameter("NewMacFilter", addDevice.MacAddress);
			request.AddParameter("MacFilterAction", 1);
			
			var response = Client.Execute(request);

			if (response.StatusCode == HttpStatusCode.OK)
				;
		}

		/// <summary>
		/// Reads the block list again, stops if the device is not in it by DeviceDetails equality,
		/// and then takes the list index from the first entry whose MAC string matches exactly,
		/// including letter case. That index replaces whatever Vm2Index the caller supplied, and it
		/// is sent as MacFilterList with MacFilterAction 2.
		/// </summary>
		private void removeMacFiltereering_RgMacFiltering(DeviceDetails removeDevice)
		{
			var blockDevices=getBlockedDevicesSbr();
			if (!blockDevices.Contains(removeDevice))
				return;

			removeDevice.Vm2Index = blockDevices.FirstOrDefault(m => m.MacAddress == removeDevice.MacAddress).Vm2Index;
			//Create a new request
			var request = new RestRequest("/goform/RgMacFiltering.pl", Method.POST, DataFormat.Json);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

			request.AddParameter("GetNonce", PostSession);
			request.AddParameter("NewMacFilter", "");
			request.AddParameter("MacFilterList", removeDevice.Vm2Index);
			request.AddParameter("MacFilterAction", 2);

			var response = Client.Execute(request);
			if (response.StatusCode == HttpStatusCode.OK)
				;
		}

		public void WifiMacFilteringRemoveAllDevices()
		{
		}

		/// <summary>
		/// Returns the live block list from whichever page the flag selects.
		/// </summary>
		public List<DeviceDetails> WifiMacFilteringFilterList()
		{
			return getBlockedDevicesSbr();
		}

		/// <summary>
		/// Replaces spaces with hyphens first, then removes each listed character. For example,
		/// "Kids Tablet (2)" becomes "Kids-Tablet-(2)" and then "Kids-Tablet-2". Hyphens,
		/// underscores and characters not in the list, such as a closing brace or a backslash, are
		/// kept. A null name throws.
		/// </summary>
		private string DeviceNameFormat(string deviceName)
		{
			string newDeviceName = deviceName.Replace(" ", "-");

			string[] charsToRemove = { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" };

			return charsToRemove.Aggregate(newDeviceName, (current, charToRemove) => current.Replace(charToRemove, ""));
		}
		#endregion

		#region Router Information
		/// <summary>
		/// Reports Online without contacting the router; use RouterOnlineStatus for a live check.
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
			var routerOnlineStatus = getDeviceInfo();
			return routerOnlineStatus;
		}

		/// <summary>
		/// A non-OK status gives NoResponse. Descendants returns outer tables before inner ones, so
		/// the first table whose text contains "Information" or "Status" may be an enclosing table.
		/// The hardware row text is stored after removing newlines and the label, so "Hardware
		/// Version 1.0" becomes "1.0". A missing IP row gives NoResponse, an address containing
		/// "-.-" gives Offline, and anything else gives Online.
		/// </summary>
		private RouterStatus getDeviceInfo()
		{
			//Create a new request
			var request = new RestRequest("/RgSwInfo.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode != HttpStatusCode.OK)
				return RouterStatus.NoResponse;
			HtmlDocument document = new HtmlDocument();
			document.LoadHtml(response.Content);

			string hwVersion = document.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("Information")).FirstOrDefault()?.Descendants("tr")
				.Where(hwV => hwV.InnerText.Contains("Hardware")).FirstOrDefault()?.InnerText;

			if (hwVersion != null)
				AppData.RouterDetails.HwVersion = hwVersion.Replace("\n", "").Replace("Hardware Version", "").Trim();

			string wanIpAddress = document.DocumentNode.Descendants("table").Where(table => table.InnerText.Contains("Status")).FirstOrDefault()?.Descendants("tr")
				.Where(m => m.InnerText.Contains("IP Address")).FirstOrDefault()?.InnerText;
			if (wanIpAddress == null)
				return RouterStatus.NoResponse;
			if (wanIpAddress.Contains("-.-"))
				return RouterStatus.Offline;
			return RouterStatus.Online;
		}

		public void RouterVersionInfo()
		{
			getAbout();
		}

		/// <summary>
		/// Scans the About page line by line. A line containing thisModelNumberIs is parsed as a
		/// fragment and its text becomes Model. A line containing "firmware Version" has its tabs
		/// and the sentence prefix removed and becomes FwVersion. Later matching lines overwrite
		/// earlier ones, and a non-OK response leaves both values unchanged.
		/// </summary>
		private void getAbout()
		{
			//Create a new request
			var request = new RestRequest("/About.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);
			if (response.StatusCode == HttpStatusCode.OK)
			{
				using (StringReader reader = new StringReader(response.Content))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Contains("thisModelNumberIs"))
						{
							HtmlDocument document = new HtmlDocument();
							document.LoadHtml(line);

							AppData.RouterDetails.Model = document.DocumentNode.InnerText.Trim();
						}
						else if (line.Contains("firmware Version"))
						{
							HtmlDocument document = new HtmlDocument();
							document.LoadHtml(line);
							AppData.RouterDetails.FwVersion = document.DocumentNode.InnerText.Replace("\t", "").Replace("The firmware Version is ", "").Trim();
						}
					}
				}
			}
		}
		#endregion

		#region WifiNetwork

		/// <summary>
		/// Finds the first script line containing "uiConfig = JSON.parse" and deserialises the text
		/// between its first and second single quotes. For example, uiConfig =
		/// JSON.parse('{"has5GHzCard":1}'); yields {"has5GHzCard":1}. A non-OK status or no such
		/// line returns a new empty object.
		/// </summary>
		private ArrisRadioInfo GetWirelessRadioInfo()
		{
			//Create a new request
			var request = new RestRequest("/wlanRadio.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			if (response.StatusCode != HttpStatusCode.OK)
				return new ArrisRadioInfo();

			using (StringReader reader = new StringReader(response.Content))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Contains("uiConfig = JSON.parse"))
					{
						return JsonConvert.DeserializeObject<ArrisRadioInfo>(line.Split('\'')[1]);
					}
				}
			}

			return new ArrisRadioInfo();
		}

		//Only retrieves enabled Networks
		private List<WirelessNetwork> GetWirelessNetworkPrimary()
		{
			// This costs an extra request before the network page. Only has5GHzCard equal to 1
			// gives the 5GHz name; any other value gives the 2.4GHz name.
			string wiFiNetworkName = GetWirelessRadioInfo().has5GHzCard == 1 ? "Primary 5GHz" : "Primary 2.4GHz";

			var primaryNetwork = new WirelessNetwork
			{
				WirelessNetworkType = WirelessNetworkType.Primary,
				Enabled = true,
				Name = wiFiNetworkName,
			};

			//Create a new request
			var request = new RestRequest("/wlanPrimaryNetwork.asp", Method.GET, DataFormat.Json);

			//Execute the request
			var response = Client.Execute(request);

			// On failure the caller still gets one network carrying only its type, name and
			// Enabled, with no SSID or passphrase.
			if (response.StatusCode != HttpStatusCode.OK)
				return new List<WirelessNetwork> { primaryNetwork };

			using (StringReader reader = new StringReader(response.Content))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// The settings JSON is cut out with the same single-quote split. One network
					// is produced per radio entry, and all of them share the same name, report
					// SSID broadcast as on, and leave Security empty.
					if (line.Contains("var settingsText ="))
					{
						ArrisWifiInfo info = JsonConvert.DeserializeObject<ArrisWifiInfo>(line.Split('\'')[1]);
						List<WirelessNetwork> wifiNetworks = new List<WirelessNetwork>();
						foreach (var radio in info.radio)
						{
							var wirelessNetwork = new WirelessNetwork
							{
								WirelessNetworkType = WirelessNetworkType.Primary,
								Enabled = true,
								Name = wiFiNetworkName,
								Passphrase = radio.WpaPreSharedKey,
								Ssid = radio.ServiceSetIdentifier,
								SsidBroadcast = true,
								Security = ""
							};
							wifiNetworks.Add(wirelessNetwork);
						}
						return wifiNetworks;
					}
				}
			}

			return new List<WirelessNetwork> { primaryNetwork };
		}

		public List<WirelessNetwork> GetWirelessNetworks()
		{
			//Only retrieves Enabled Networks
			var allNetworks = new List<WirelessNetwork>();
			allNetworks.AddRange(GetWirelessNetworkPrimary());
			return allNetworks;
		}

		#endregion

		#region Restrict Device Access
		/// <summary>
		/// Reads the live block list from the page chosen by RgMacFiltering; a non-OK page gives an
		/// empty list.
		/// </summary>
		public List<DeviceDetails> Restrictions()
		{
			return getBlockedDevicesSbr();
		}

		public void BlockAll(bool block)
		{
		}

		//Block/Force Online A collection of Devices
		public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
		{
		}

		public bool DeviceRemove(List<DeviceDetails> devices)
		{
			return false;
		}
		#endregion

		#region Block Individual

		/// <summary>
		/// Reads the block list once and compares by DeviceDetails equality. Blocking is skipped if
		/// the device is already listed. Unblocking is skipped if it is not listed; otherwise
		/// Vm2Index is copied from the first entry whose MAC matches ignoring case, before the
		/// remove call. On the MAC-list back end, that remove reads the list again and replaces the
		/// copied index.
		/// </summary>
		public void BlockDevice(DeviceDetails blockDevice, bool block)
		{
			List<DeviceDetails> blockedDevices = getBlockedDevicesSbr();
			if (block)
			{
				if (blockedDevices.Contains(blockDevice))
					return;
				WifiMacFilteringAddDevice(blockDevice);
			}
			else
			{
				if (!blockedDevices.Contains(blockDevice))
					return;
				blockDevice.Vm2Index = blockedDevices.FirstOrDefault(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).Vm2Index;
				WifiMacFilteringRemoveDevice(blockDevice);
			}
		}

		#endregion

		#region Block Group

		public void BlockGroup(DeviceGroups blockDevice, bool block)
		{

		}

		#endregion

		#region Reset To Factory Defaults

		public void FactoryReset()
		{
		}

		#endregion

		#region Disable App

		public void DisableApp(bool disableApp)
		{
		}

		#endregion

		#region Static Router Information

		/// <summary>
		/// Fixed instruction text; the router is not contacted.
		/// </summary>
		public string RouterFactoryResetInstructions()
		{
			return
				"Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times " +
				"WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from " +
				" their technical support helpline / website";
		}

		public string RouterCredentialsInstructions()
		{
			return "Enter the Router Admin Settings password and press Return\nNOTE: This is NOT the Wifi Password!\n";
		}

		/// <summary>
		/// This method and every member after it return false or an empty list, or do nothing,
		/// without contacting the router.
		/// </summary>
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

		#endregion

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
		public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
		{
			return new List<InternetUsDsBpsStats>();
		}
	}
}
