/*
 * Drives one router's web administration pages over HTTP with Basic authentication, so the
 * controller can log in, list and block devices, read wireless settings and report WAN status
 * through IControllerInterface. All requests share one RestClient with a cookie container, the
 * Token header built at login, and a session id taken from a form action. A login has to run
 * before the other calls, because every request sends Token. Device lists come from parsing tables
 * in the device control page. Blocking and unblocking post forms to CGI endpoints that carry the
 * session id. Most other interface members are fixed-value stubs, and results are written into the
 * shared AppData.
 */
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HtmlAgilityPack;
using RestSharp;
using System.Linq;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterDetection;
using System.Net;
using Newtonsoft.Json;

namespace WiFiController.Router.RouterN3
{
  public partial class Router030 : IControllerInterface
  {
    public  RestClient Client { get; set; }
    /// <summary>
    /// Basic authorization header value set by DoLogin or Login(route); it stays null until one of
    /// them runs, and every request adds it as the Authorization header.
    /// </summary>
    string Token { get; set; }
    string Sid { get; set; }
    /// <summary>
    /// Id appended as ?id= to the CGI posts; starts as an empty string and is filled by a
    /// successful DoLogin or lazily by the block and unblock calls.
    /// </summary>
    string SessionId { get; set; }

    /// <summary>
    /// AppData has to be assigned before Init, because Init reads RouterDetails.IpAddress and
    /// writes several RouterDetails fields.
    /// </summary>
    public Router030(AppData appData)
    {
      AppData = appData;
      SessionId = "";
      Init();
    }

    /// <summary>
    /// Runs once from the constructor, so the base URL is fixed for the life of the instance; a
    /// changed router IP needs a new instance.
    /// </summary>
    void Init()
    {
      AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter; // Use Mac Filtering not firewall rules
      AppData.RouterDetails.AdminUsername = "admin"; // Default is admin but can be different so overide here if different.
      AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
      Client = new RestClient("http://" + AppData.RouterDetails.IpAddress);

      Client.CookieContainer = new System.Net.CookieContainer();
      Client.UserAgent = Common.ClientHeader;
    }

    /// <summary>
    /// Returns an empty string; this router contributes no device-specific HTML.
    /// </summary>
    public string DeviceSpecificInfo()
    {
      string infoHtml = "";
      return infoHtml;
    }

    /// <summary>
    /// Shared application state: router details, the known device list and the block-all flag are
    /// read and written through it.
    /// </summary>
    public AppData AppData { get; set; }

    /// <summary>
    /// First Initial Login using the default router admin credentials
    /// </summary>
    public InitialLoginResult InitialLogin()
    {
      AppData.RouterDetails.AdminUsername = "admin"; // Default is admin but can be different so overide here if different.
      AppData.RouterDetails.AdminPassword = "password"; // Port 80 HTTP GUI SETTINGS use username password 

      // Login reads the credentials written just above, so the defaults are what gets tried.
      if (Login().LoginResultStatus == LoginResultStatus.Success)
      {
        // These original details worked so they are still in use
        AppData.RouterDetails.IsUsingDefaultCredentials = true;
        return InitialLoginResult.Success;
      }

      // Success is returned here as well, so callers learn whether the defaults worked only
      // through IsUsingDefaultCredentials.
      AppData.RouterDetails.IsUsingDefaultCredentials = false;
      return InitialLoginResult.Success;
    }

    /// <summary>
    /// Login to router with the stored credentials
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
    /// Auto Login Initiated From The Control Center
    /// Username and Password preset
    /// </summary>
    bool DoLogin()
    {
      // Any exception, such as a connection failure, is caught and reported as false.
      try
      {
        const Method method = Method.GET;

        RestRequest restRequest = new RestRequest("/", method, DataFormat.Xml);
        // A first GET of the root page without credentials; the response is discarded, but any
        // cookies it sets are kept in the shared container before the authorised request.
        Client.Execute(restRequest);

        // Basic auth value: for a username user and password pass, the text user:pass is UTF-8
        // encoded and Base64 encoded, giving Token = "Basic dXNlcjpwYXNz".
        string auth = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
        auth = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(auth));
        Token = "Basic " + auth;

        restRequest = new RestRequest("/", method, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        // Only HTTP 200 counts as success; a 401 from wrong credentials or any other status
        // returns false and leaves SessionId as it was.
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
        {
          return false;
        }
        // The session id is refreshed on every successful login, so CGI posts made after a
        // re-login use the new id.
        SessionId = GetSessionId();

        return true;
      }
      catch (Exception ex)
      {
        return false;
      }
    }

    /// <summary>
    /// Rebuilds Token from the stored credentials and sends one authorised GET to the given route.
    /// The raw response is returned without checking its status or touching SessionId.
    /// </summary>
    public IRestResponse Login(string route)
    {
      string auth = AppData.RouterDetails.AdminUsername + ":" + AppData.RouterDetails.AdminPassword;
      auth = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(auth));
      Token = "Basic " + auth;

      RestRequest restRequest = new RestRequest(route, Method.GET, DataFormat.Xml);
      restRequest.AddHeader("Authorization", Token);
      IRestResponse response = Client.Execute(restRequest);

      HttpStatusCode httpStatusCode = response.StatusCode;
      return response;
    }

    /// <summary>
    /// Requests the logout page with the current Token; the status code is read but not acted on,
    /// so the caller gets no indication of the outcome.
    /// </summary>
    public void Logout()
    {
      RestRequest restRequest = new RestRequest("/LGO_logout.htm", Method.GET, DataFormat.Xml);
      restRequest.AddHeader("Authorization", Token);
      HttpStatusCode httpStatusCode = Client.Execute(restRequest).StatusCode;
    }

    public string GetRouterFormattedDeviceName(string deviceName)
    {
      return Common.GetRouterFormattedDeviceName(deviceName);
    }

    /// <summary>
    /// Parses DEV_control.htm into one list: tables at index 2 (connected), 3 (not connected) and 4
    /// (blocked). A non-200 response gives an empty list. An exception partway through returns the
    /// rows already added before it.
    /// </summary>
    List<DeviceDetails> GetAllDevices()
    {
      var retDevices = new List<DeviceDetails>();

      try
      {
        RestRequest restRequest = new RestRequest("/DEV_control.htm", Method.GET, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        if (response.StatusCode == HttpStatusCode.OK)
        {
          var respDoc = new HtmlDocument();
          respDoc.LoadHtml(response.Content);

          // Get enable_access_control check status for later
          string enableAccessControlStatus = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "enable_access_control").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string allDevice = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "access_all_setting").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          // If either input is not exactly "1", including a missing input that yields null, the
          // access control form is posted first. That post can block for a minute. The page parsed
          // below is still the one fetched before the change.
          if (enableAccessControlStatus != "1" || allDevice != "1")
          {
            SetAccessControl();
          }

          // ElementAtOrDefault returns null when the page has fewer than three tables; the
          // Descendants call on it then throws and the catch ends the parse.
          HtmlNode[] tr_array = respDoc.DocumentNode.Descendants("table").ElementAtOrDefault(2).Descendants("tr").Select(tr => tr).ToArray();
          foreach (HtmlNode tr in tr_array)
          {
            // Header rows are recognised by the text table_header anywhere in their markup and are
            // skipped.
            if (!tr.OuterHtml.Contains("table_header"))
            {
              // Connected table columns are index 2 name, 3 IP, 4 MAC and 5 connection type; a row
              // with fewer than six cells throws. Any connection text without "Wired" is taken as
              // Wireless.
              HtmlNode[] td_array = tr.Descendants("td").ToArray();
              var newDevice = new DeviceDetails
              {
                MacAddress = td_array[4].InnerText,
                DeviceIpAddress = td_array[3].InnerText,
                DeviceName = td_array[2].InnerText,
                WireType = td_array[5].InnerText.Contains("Wired") ? WireType.Wired : WireType.Wireless,
                Connected = true
              };
              retDevices.Add(newDevice);
            }
          }

          // The not-connected table has no IP column (1 name, 2 MAC, 3 connection type), and
          // Connected is false, so ConnectedDevices drops these rows.
          tr_array = respDoc.DocumentNode.Descendants("table").ElementAtOrDefault(3).Descendants("tr").Select(tr => tr).ToArray();
          foreach (HtmlNode tr in tr_array)
          {
            if (!tr.OuterHtml.Contains("table_header"))
            {
              HtmlNode[] td_array = tr.Descendants("td").ToArray();
              var newDevice = new DeviceDetails
              {
                MacAddress = td_array[2].InnerText,
                DeviceName = td_array[1].InnerText == null ? "" : td_array[1].InnerText,
                WireType = td_array[3].InnerText.Contains("Wired") ? WireType.Wired : WireType.Wireless,
                Connected = false
              };
              retDevices.Add(newDevice);
            }

          }

          // Every blocked-list entry is marked Wireless, Blocked and RestrictMode.Block, however
          // the device actually connects. MacFilteringFilterList and BlockDevice rely on this
          // Blocked flag.
          tr_array = respDoc.DocumentNode.Descendants("table").ElementAtOrDefault(4).Descendants("tr").Select(tr => tr).ToArray();
          foreach (HtmlNode tr in tr_array)
          {
            if (!tr.OuterHtml.Contains("table_header"))
            {
              HtmlNode[] td_array = tr.Descendants("td").ToArray();
              var newDevice = new DeviceDetails
              {
                MacAddress = td_array[2].InnerText,
                DeviceName = td_array[1].InnerText == null ? "" : td_array[1].InnerText,
                WireType = WireType.Wireless,
                Blocked = true,
                RestrictMode = RestrictMode.Block
              };
              retDevices.Add(newDevice);
            }

          }
        }
      }
      catch (Exception ex)
      {
      }
      return retDevices;
    }

    /// <summary>
    /// Runs the full parse and keeps only rows from the connected table; like every GetAllDevices
    /// call, it may first post the access control settings.
    /// </summary>
    public List<DeviceDetails> ConnectedDevices()
    {
      var allDevices = GetAllDevices();
      List<DeviceDetails> list = allDevices.Where(m => m.Connected).ToList();
      return list;
    }

    /// <summary>
    /// Returns null rather than a list.
    /// </summary>
    List<DeviceDetails> getConnectedDevicesd()
    {
      return null;
    }

    public void SyncLaunch()
    {
    }

    /// <summary>
    /// Scans, then reads restrictions. The Restrictions result is discarded, so that step only
    /// repeats the device page fetch and any access control post it triggers.
    /// </summary>
    public void SyncSetupWizardComplete()
    {
      ScanForNewDevices();
      Restrictions();
    }

    /// <summary>
    /// Same sequence as SyncSetupWizardComplete, so the device page is fetched twice per sync.
    /// </summary>
    public void SyncDevices()
    {
      ScanForNewDevices();

      Restrictions();
    }

    /// <summary>
    /// Refresh router version details
    /// </summary>
    public void SyncRouter()
    {
      // Refreshes HwVersion, Model and FwVersion in RouterDetails from the router's home page.
      RouterVersionInfo();
    }


    public List<DeviceDetails> ScanForNewDevices()
    {
      // Get All Devices
      // Call This First 
      // Add all devices to AppDevices

      List<DeviceDetails> listDevices = GetAllDevices();
      
      // The list passed in includes offline and blocked entries as well as connected ones; the
      // second argument is passed as true.
      return AppData.AllKnownDevicesAddAnyNewDevices(listDevices, true);
    }


    /// <summary>
    /// Check router is in Mode
    /// </summary>
    /// <returns>Success/Fail</returns>
    public bool WifiMacFilteringInitialize()
    {
      // Reports success without contacting the router.
      return true;
    }

    /// <summary>
    /// Get the Mode this app was built to work best as
    /// </summary>
    /// <returns>WirelessMacFilteringMode preferable</returns>
    public WirelessMacFilteringMode WifiMacFilterPreferedMode()
    {
      // Fixed value; the router is not queried for its actual mode.
      return WirelessMacFilteringMode.Deny;
    }


    /// <summary>
    /// Router overall Mode
    /// </summary>
    public WirelessMacFilteringMode WifiMacFilteringMode()
    {
      // Also fixed at Deny, whatever the router is configured to do.
      return WirelessMacFilteringMode.Deny;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    /// <param name="mode">WirelessMacFilteringMode</param>
    /// <returns>void no response</returns>
    public void WifiMacFilteringMode(WirelessMacFilteringMode mode)
    {
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    /// <param name="addDevice">DeviceDetail</param>
    /// <returns>void no response</returns>
    public void WifiMacFilteringAddDevice(DeviceDetails addDevice)
    {
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    /// <param name="addDevices">List<DeviceDetails></param>
    /// <returns>void no response</returns>
    public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices)
    {
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    /// <param name="removeDevice">DeviceDetails</param>
    /// <returns>void no response</returns>
    public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice)
    {
    }

    /// <summary>
    /// No-op like the other WifiMacFiltering members; blocking goes through the MacFiltering
    /// methods further down.
    /// </summary>
    public void WifiMacFilteringRemoveAllDevices()
    {
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    /// <returns>Empty list</returns>
    public List<DeviceDetails> WifiMacFilteringFilterList()
    {
      return new List<DeviceDetails>();
    }

    /// <summary>
    /// Takes the action of the first form whose method attribute is exactly "post"
    /// (case-sensitive). The text between the first and second '=' becomes the id, so
    /// "apply.cgi?id=1234" gives "1234". Returns null when no such form exists. Returns an empty
    /// string on a non-200 response or on any exception, including an action without '=' or a form
    /// with no action attribute.
    /// </summary>
    string GetSessionId()
    {
      try
      {
        const Method method = Method.GET;
        RestRequest restRequest = new RestRequest("/ADV_home2.htm", method, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);

        IRestResponse response = Client.Execute(restRequest);
        if (response.StatusCode == HttpStatusCode.OK)
        {
          var respDoc = new HtmlDocument();
          respDoc.LoadHtml(response.Content);

          var url = respDoc.DocumentNode.Descendants("form")
                    .Where(input => input.GetAttributeValue("method", "") == "post").Select(input => input.Attributes["action"].Value).FirstOrDefault<string>();

          if (!string.IsNullOrEmpty(url))
          {
            url = url.Split('=')[1];
          }

          return url;
        }
      }
      catch (Exception ex)
      {
      }
      return "";
    }

    /// <summary>
    /// Switches on the router's access control settings using a session id read fresh from the
    /// page, not the cached SessionId. Returns false if no id can be read or the post does not
    /// return 200.
    /// </summary>
    bool SetAccessControl()
    {
      string id = GetSessionId();

      if (string.IsNullOrEmpty(id))
      {
        return false;
      }

      const Method method = Method.POST;
      RestRequest restRequest = new RestRequest("/access_control.cgi?id=" + id, method, DataFormat.Xml);

      restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
      restRequest.AddHeader("Authorization", Token);
      restRequest.AddParameter("action", "Apply");
      restRequest.AddParameter("enable_acl", "enable_acl");
      restRequest.AddParameter("access_all", "allow_all");
      restRequest.AddParameter("select", -1);
      restRequest.AddParameter("rule_status_org", "allow");
      restRequest.AddParameter("enable_access_control", 0);
      restRequest.AddParameter("access_all_setting", 1);
      restRequest.AddParameter("allowed_text", "Allowed");
      restRequest.AddParameter("blocked_text", "Blocked");
      restRequest.AddParameter("delete_white_lists", "");
      restRequest.AddParameter("delete_black_lists", "");
      restRequest.AddParameter("edit_lists", "");
      restRequest.AddParameter("is_edit_itself", "");

      // Parameters are sent as form fields of the POST; any exception from here on is not caught
      // and reaches the caller of GetAllDevices, whose catch then ends its parse.
      IRestResponse response = Client.Execute(restRequest);
      if (response.StatusCode != HttpStatusCode.OK)
      {
        return false;
      }

      // When the response contains the updateProgress script, the calling thread blocks
      // synchronously for 60000 ms (one minute). Login then runs again and refreshes Token and
      // SessionId. Login's result is not checked, and true is returned either way.
      if (response.Content.Contains("function updateProgress()"))
      {
        System.Threading.Tasks.Task.Delay(60000).GetAwaiter().GetResult();
        Login();
      }
      return true;
    }

    /// <summary>
    /// Reads the same two inputs that GetAllDevices checks and returns true only when both are
    /// exactly "1". A non-200 response or an exception gives false.
    /// </summary>
    bool IsAccessControlEnabled()
    {
      try
      {
        RestRequest restRequest = new RestRequest("/DEV_control.htm", Method.GET, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        if (response.StatusCode == HttpStatusCode.OK)
        {
          var respDoc = new HtmlDocument();
          respDoc.LoadHtml(response.Content);

          string enableAccessControlStatus = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "enable_access_control").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string allDevice = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "access_all_setting").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          if (enableAccessControlStatus == "1" && allDevice == "1")
          {
            return true;
          }
        }
      }
      catch (Exception ex)
      {
      }
      return false;
    }

    /// <summary>
    /// Blocked entries come only from the fifth table of the device page, so each call costs a full
    /// GetAllDevices parse.
    /// </summary>
    public List<DeviceDetails> MacFilteringFilterList()
    {
      return GetAllDevices().Where(m => m.Blocked).ToList();
    }

    /// <summary>
    /// Adds the device to the router's blocked list. Returns nothing and does not check the
    /// response status.
    /// </summary>
    public void MacFilteringAddDevice(DeviceDetails addDevice)
    {
      // The id is fetched only while SessionId is null or empty; an existing id is reused as it
      // is.
      if (string.IsNullOrEmpty(SessionId))
      {
        SessionId = GetSessionId();
      }

      const Method method = Method.POST;
      RestRequest restRequest = new RestRequest("/access_control_add.cgi?id=" + SessionId, method, DataFormat.Xml);
      restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
      restRequest.AddHeader("Authorization", Token);
      restRequest.AddParameter("action", "Apply");
      // The MAC is normalised by Common.MacAddressFormat before posting, and the name is sent as
      // stored in DeviceDetails.
      restRequest.AddParameter("mac_addr", Common.MacAddressFormat(addDevice.MacAddress));
      restRequest.AddParameter("dev_name", addDevice.DeviceName);
      restRequest.AddParameter("access_control_add_type", "blocked_list");

      HttpStatusCode httpStatusCode = Client.Execute(restRequest).StatusCode;
    }

    /// <summary>
    /// Removes one device from the router's blocked list by posting the access control form with a
    /// delete entry; the response status is not checked.
    /// </summary>
    public void MacFilteringRemoveDevice(DeviceDetails removeDevice)
    {
      // Restriction: When the last of all block devices are removed the router may malfunction and forbid any internet communication
      if (string.IsNullOrEmpty(SessionId))
      {
        SessionId = GetSessionId();
      }

      // Returns without posting if no known device is flagged ControllerDevice, because that
      // device's IP is sent as router_access_user below.
      var accessUser = AppData.AllKnownDevices.Find(m => m.ControllerDevice == true);
      if (accessUser == null)
      {
        return;
      }

      const Method method = Method.POST;
      RestRequest restRequest = new RestRequest("/access_control.cgi?id=" + SessionId, method, DataFormat.Xml);
      restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
      restRequest.AddHeader("Authorization", Token);
      restRequest.AddParameter("delete_black", "Delete");
      restRequest.AddParameter("enable_acl", "enable_acl");
      restRequest.AddParameter("access_all", "allow_all");
      restRequest.AddParameter("select", -1);
      restRequest.AddParameter("rule_status_org", "allow");
      restRequest.AddParameter("checkbox_black", "");
      restRequest.AddParameter("enable_access_control", 1);
      restRequest.AddParameter("access_all_setting", 1);
      restRequest.AddParameter("allowed_text", "Allowed");
      restRequest.AddParameter("blocked_text", "Blocked");
      restRequest.AddParameter("rule_settings", "");
      restRequest.AddParameter("delete_white_lists", "");
      // One delete entry in the form 1:MAC:, for example 1:AA:BB:CC:DD:EE:FF: for MAC
      // AA:BB:CC:DD:EE:FF. The MAC is sent as stored, without the MacAddressFormat step that
      // MacFilteringAddDevice applies.
      restRequest.AddParameter("delete_black_lists", "1:" + removeDevice.MacAddress + ":");
      restRequest.AddParameter("edit_lists", "");
      restRequest.AddParameter("router_access_user", accessUser.DeviceIpAddress);
      restRequest.AddParameter("is_edit_itself", "");

      HttpStatusCode httpStatusCode = Client.Execute(restRequest).StatusCode;
    }


    /// <summary>
    /// Firmware Router Online Version
    /// ControlCenter depricated, use RouterStatusUpdate
    /// </summary>
    public RouterStatus RouterStatusUpdate()
    {
      // Same result as RouterOnlineStatus; both delegate to GetOnlineStatus.
      return GetOnlineStatus();
    }

    /// <summary>
    /// Firmware Router Status Method
    /// </summary>
    public RouterStatus RouterOnlineStatus()
    {
      return GetOnlineStatus();
    }

    /// <summary>
    /// Router Status
    /// </summary>
    RouterStatus GetOnlineStatus()
    {
      try
      {
        // Each call builds a fresh request carrying the current Token.
        RestRequest restRequest = new RestRequest("/RST_status.htm&todo=cfg_init", Method.GET, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        // On 401, a single re-login and retry follow; the retry reuses the same request object and
        // the headers already on it.
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
          Login();
          response = Client.Execute(restRequest);
        }


        // Offline is returned only when a 200 page contains the exact zero wan_status text.
        if (response.StatusCode == HttpStatusCode.OK)
        {
          // Router Not Connected To Wan
          if (response.Content.Contains("var wan_status=\"00:00:00\""))
          {
            return RouterStatus.Offline;
          }

          // Router Connected To Wan
          return RouterStatus.Online;
        }

        // Any other status, including a second 401, is reported as Online, and so is any exception
        // below.
        return RouterStatus.Online;
      }
      catch (Exception ex)
      {
      }
      return RouterStatus.Online;
    }

    /// <summary>
    /// AppData Device Specifics
    /// </summary>
    public void RouterVersionInfo()
    {
      // Any failure, including a page without the expected table, leaves the stored version fields
      // as they were.
      try
      {
        RestRequest restRequest = new RestRequest("/ADV_home2.htm", Method.GET, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        if (response.StatusCode == HttpStatusCode.OK)
        {
          var respDoc = new HtmlDocument();
          respDoc.LoadHtml(response.Content);

          HtmlNode[] allHtmlTable = respDoc.DocumentNode.Descendants("table").ToArray();

          // Uses the first table whose text contains Hardware Version. If none matches,
          // FirstOrDefault yields null, Descendants throws, and the catch exits.
          foreach (var row in allHtmlTable
            .Where(m => m.InnerText.Contains("Hardware Version")).ToArray()
            .FirstOrDefault()
            .Descendants("TR"))
          {
            if (row.InnerText.Contains("Hardware Version"))
            {
              // Newlines, tabs and the label are removed, then the rest is trimmed: "Hardware
              // Version\n\tABC123" becomes "ABC123". Inner spaces stay.
              var hardwareVersion = row.InnerText.Replace("\n", "").Replace("\t", "").Replace("Hardware Version", "").Trim();
              AppData.RouterDetails.HwVersion = hardwareVersion;
              // Model is the hardware version with a fixed vendor name and a space in front.
              AppData.RouterDetails.Model = "Netgear " + hardwareVersion;
            }

            if (row.InnerText.Contains("Firmware Version"))
            {
              var softwarewareVersion = row.InnerText.Replace("\n", "").Replace("\t", "").Replace("Firmware Version", "").Trim();
              // Same stripping as the hardware row, using the Firmware Version label.
              AppData.RouterDetails.FwVersion = softwarewareVersion;
            }
          }
        }
      }
      catch (Exception ex)
      {
      }
      return;
    }

    /// <summary>
    /// Returns up to four entries in order: primary 2.4 GHz and 5 GHz, then guest 2.4 GHz and 5
    /// GHz. Either half is empty when its page fetch fails.
    /// </summary>
    public List<WirelessNetwork> GetWirelessNetworks()
    {
      List<WirelessNetwork> wirelessNetworks = GetWirelessNetworksPrimary();
      wirelessNetworks.AddRange(GetWirelessNetworksGuest());
      return wirelessNetworks;
    }

    /// <summary>
    /// Both primary bands are read from one dual-band page; a non-200 response or an exception
    /// gives an empty list.
    /// </summary>
    List<WirelessNetwork> GetWirelessNetworksPrimary()
    {
      var retWirelessNetworks = new List<WirelessNetwork>();

      try
      {
        RestRequest restRequest = new RestRequest("/WLG_wireless_dual_band.htm ", Method.GET, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        if (response.StatusCode == HttpStatusCode.OK)
        {
          var respDoc = new HtmlDocument();
          respDoc.LoadHtml(response.Content);

          string h_enable_ap = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "h_enable_ap").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string h_enable_ap_an = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "h_enable_ap_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          // Broadcast flags are true when the input's markup contains the text checked;
          // FirstOrDefault<bool> gives false when the input is absent.
          bool ssid_bc = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "ssid_bc").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault<bool>();

          bool ssid_bc_an = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "ssid_bc_an").Select(input => input.OuterHtml.Contains("checked")).FirstOrDefault<bool>();

          string ssid = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "ssid").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();
          // Only the primary SSIDs are HTML-decoded; passphrases and guest SSIDs are used as read
          // from the attribute.
          ssid = WebUtility.HtmlDecode(ssid);

          string ssid_an = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "ssid_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();
          ssid_an = WebUtility.HtmlDecode(ssid_an);

          string h_security_type = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "h_security_type").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string h_security_type_an = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "h_security_type_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string passphrase = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "passphrase").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string passphrase_an = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "passphrase_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          // Enabled is set to true for both primary bands.
          var newWirelessNetwork = new WirelessNetwork
          {
            Enabled = true,
            Name = "Primary 2.4GHz",
            Passphrase = passphrase,
            Security = h_security_type,
            Ssid = ssid,
            SsidBroadcast = ssid_bc,
            WirelessNetworkType = WirelessNetworkType.Primary
          };
          retWirelessNetworks.Add(newWirelessNetwork);

          newWirelessNetwork = new WirelessNetwork
          {
            Enabled = true,
            Name = "Primary 5GHz",
            Passphrase = passphrase_an,
            Security = h_security_type_an,
            Ssid = ssid_an,
            SsidBroadcast = ssid_bc_an,
            WirelessNetworkType = WirelessNetworkType.Primary
          };
          retWirelessNetworks.Add(newWirelessNetwork);

          return retWirelessNetworks;
        }
      }
      catch (Exception ex)
      {
      }

      return retWirelessNetworks;
    }

    /// <summary>
    /// Guest settings come from two pages, one per band; both must return 200, otherwise the list
    /// stays empty.
    /// </summary>
    List<WirelessNetwork> GetWirelessNetworksGuest()
    {
      var retWirelessNetworks = new List<WirelessNetwork>();

      try
      {
        RestRequest restRequest = new RestRequest("/WLG_2g_wireless2_2.htm", Method.GET, DataFormat.Xml);
        restRequest.AddHeader("Authorization", Token);
        IRestResponse response = Client.Execute(restRequest);

        RestRequest restRequest2 = new RestRequest("/WLG_5g_wireless2_2.htm ", Method.GET, DataFormat.Xml);
        restRequest2.AddHeader("Authorization", Token);
        IRestResponse response2 = Client.Execute(restRequest2);

        // Combined Info
        if (response.StatusCode == HttpStatusCode.OK && response2.StatusCode == HttpStatusCode.OK)
        {
          // Get 2.4GHz
          var respDoc = new HtmlDocument();
          respDoc.LoadHtml(response.Content);

          // Get 5GHz
          var respDoc2 = new HtmlDocument();
          respDoc2.LoadHtml(response2.Content);


          // Guest 2.4HGz
          string bssid_enable = respDoc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "bssid_enable").Select(input => input.Attributes["value"].Value).LastOrDefault<string>();

          // Guest 5GHz
          string bssid_enable_an = respDoc2.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "bssid_enable").Select(input => input.Attributes["value"].Value).LastOrDefault<string>();

          // Guest 2.4HGz
          string ssid_bc_enable = respDoc.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid_bc_enable").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          // Guest 5GHz
          string ssid_bc_enable_an = respDoc2.DocumentNode.Descendants("input")
                        .Where(input => input.GetAttributeValue("name", "") == "ssid_bc_enable").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          // bssid_enable above takes the last matching input, while these fields take the first.
          // The 5 GHz page is searched for ssid_an, h_security_type_an and passphrase_an, and the
          // 2.4 GHz page for the unsuffixed names.
          string ssid = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "ssid").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string ssid_an = respDoc2.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "ssid_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string h_security_type_guest = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "h_security_type").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string h_security_type_an_guest = respDoc2.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "h_security_type_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string passphrase_guest = respDoc.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "passphrase").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          string passphrase_an_guest = respDoc2.DocumentNode.Descendants("input")
          .Where(input => input.GetAttributeValue("name", "") == "passphrase_an").Select(input => input.Attributes["value"].Value).FirstOrDefault<string>();

          // Guests
          var newWirelessNetwork = new WirelessNetwork
          {
            Enabled = bssid_enable == "1",
            Name = "Guest 2.4GHz",
            Passphrase = passphrase_guest,
            Security = h_security_type_guest,
            Ssid = ssid,
            SsidBroadcast = ssid_bc_enable == "1",
            WirelessNetworkType = WirelessNetworkType.Guest
          };
          // Enabled and SsidBroadcast are true only for the exact value "1"; a missing input
          // yields null and so false.
          retWirelessNetworks.Add(newWirelessNetwork);

          var newWirelessNetwork2 = new WirelessNetwork
          {
            Enabled = bssid_enable_an == "1",
            Name = "Guest 5GHz",
            Passphrase = passphrase_an_guest,
            Security = h_security_type_an_guest,
            Ssid = ssid_an,
            SsidBroadcast = ssid_bc_enable_an == "1",
            WirelessNetworkType = WirelessNetworkType.Guest
          };
          retWirelessNetworks.Add(newWirelessNetwork2);

          return retWirelessNetworks;
        }
      }
      catch (Exception ex)
      {
      }
      return retWirelessNetworks;
    }

    /// <summary>
    /// Who is on the router blacklist
    /// </summary>
    public List<DeviceDetails> Restrictions()
    {
      // MacFilteringFilterList already keeps only Blocked entries, so FindAll returns the same
      // entries in a new list.
      return MacFilteringFilterList().FindAll(m => m.Blocked);
    }

    /// <summary>
    /// Remember block all status
    /// </summary>
    public void BlockAll(bool blockAll)
    {
      // Only stores the flag in AppData; nothing is sent to the router, and IsBlockAllEnabled
      // still returns false.
      AppData.BlockAllStatus = blockAll;
    }

    /// <summary>
    /// Block individual device from internet
    /// </summary>
    public void BlockDevice(DeviceDetails blockDevice, bool block)
    {
      // The blocked list is fetched first, so blocking a listed device or unblocking an unlisted
      // one sends nothing. The match depends on how DeviceDetails defines equality, because the
      // parsed entries are new objects.
      var filterList = MacFilteringFilterList();

      // Block Device
      if (block)
      {
        // Already Blocked
        if (filterList.Contains(blockDevice))
        {
          return;
        }
        // Posts only when the device was not found in the blocked list.
        MacFilteringAddDevice(blockDevice);
        return;
      }

      // Unblock Device
      if (!filterList.Contains(blockDevice))
      {
        return;
      }
      // Posts only when the device was found; MacFilteringRemoveDevice may still return without
      // posting if no controller device is known.
      MacFilteringRemoveDevice(blockDevice);
      return;
    }

    public void BlockGroup(DeviceGroups blockGroup, bool block)
    {
      // This Function Not Available From This Router
      return;
    }


    /// <summary>
    /// Not Supported
    /// </summary>
    public void FactoryReset()
    {
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public void DisableApp(bool disableApp)
    {
    }

    /// <summary>
    /// Factory Reset
    /// </summary>
    public string RouterFactoryResetInstructions()
    {
      // Plain text shown to the user; the 60 seconds here is a user instruction, separate from the
      // wait in SetAccessControl.
      return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset pin. While powered on, hold the pin in for 60 seconds while device is powered on. WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label.";
    }

    /// <summary>
    /// Credentials
    /// </summary>
    public string RouterCredentialsInstructions()
    {
      return "Enter your Router Modem SETTINGS password and press Return \nThe Admin SETTINGS password is found on the base of Router Modem labelled 'Router Login Password'. If you have changed the Settings password use your new password.\nNOTE: This is NOT the WiFi Password!";
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool Reboot()
    {
      // Makes no request and reports false.
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public List<DeviceDetails> GetAddressReservation()
    {
      List<DeviceDetails> retDevices = new List<DeviceDetails>();

      return retDevices;
    }

    /// <summary>
    /// Makes no request; DHCP settings are left unchanged.
    /// </summary>
    public bool UseRouterAsDHCPServer(bool enable)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool AddressReservationRemoveAll()
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool FirewallRulesClearBlockedRange()
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool ScheduleCreate(Schedule schedule)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public List<Schedule> SchedulesGet()
    {
      List<Schedule> returnSchedules = new List<Schedule>();
      return returnSchedules;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool ScheduleDelete(Schedule schedule)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool ScheduleUpdate(Schedule schedule)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public List<DeviceDetails> SchedulesPerDeviceGet()
    {
      return new List<DeviceDetails>();
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool ScheduleEnable(Schedule schedule, bool enable)
    {
      return false;
    }

    /// <summary>
    /// Does nothing; RestrictMode on devices is set only by the blocked-list parse in
    /// GetAllDevices.
    /// </summary>
    public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode)
    {
      return;
    }

    /// <summary>
    /// Makes no request and reports false.
    /// </summary>
    public bool DeviceRemove(List<DeviceDetails> devices)
    {
      return false;
    }

    /// <summary>
    /// Not Supported
    /// </summary>
    public bool IsBlockAllEnabled()
    {
      // Fixed false, even after BlockAll has stored true in AppData.
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode)
    {
      // Single-device overload, also a no-op; use BlockDevice to change the blocked list.
      return;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public void RestrictionsRemoveAll()
    {
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public List<List<string>> GetEventLog()
    {
      return new List<List<string>>();
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool IsGuestWifiEnabled()
    {
      // Fixed false, even though GetWirelessNetworksGuest reads the guest enable flags from the
      // router.
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool SetGuestWiFi(bool enable)
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public List<UrlService> GetKnownServiceBlacklist()
    {
      return new List<UrlService>();
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public List<string> GetServiceBlacklist()
    {
      return new List<string>();
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool SetServiceBlacklist(List<string> blackList)
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool SchedulesApply()
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool IsScheduleActive(DeviceDetails device)
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool PritoritizationEnable(bool enable)
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool IsPrioritization()
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority)
    {
      return false;
    }
    /// <summary>
    /// Not Supported
    /// </summary>
    public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
    {
      // Empty list; no bitrate data is read from this router.
      return new List<InternetUsDsBpsStats>();
    }
  }
}
