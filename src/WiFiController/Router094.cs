/*
 * Drives one router model's web admin interface over HTTP. It requests the router's pages, scrapes
 * values out of their inline JavaScript and HTML, and posts the same form fields a browser would.
 * Every request goes through the single RestClient built in Init, whose cookie container carries
 * the login made by loginRouter into later calls; most readers spot an expired session, call Login
 * and repeat the request once. Device blocks and schedules are both stored as the router's
 * parental control entries: getRestrictions reads them back and refreshes SessionKey, and each
 * change removes a device's old entry, posts a new one, then posts an "active" command through
 * ApplyRestrictions. Many interface members return fixed answers and send nothing to the router.
 */
namespace WifiController {
  using RestSharp;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Net;
  using System.Web;
  using HtmlAgilityPack;
  using WiFiController.Models;
  using WiFiController.Models.Helpers;
  using WiFiController.Models.Interfaces;
  using WiFiController.Models.RouterDetection;
  using WiFiController.Models.RouterModels;

  /// <seealso cref="WiFiController.Models.Interfaces.IControllerInterface" />
  public class Router094 : IControllerInterface {

    #region Constructors and Destructors
    /// <summary>
    /// Init runs straight away, so appData.RouterDetails.IpAddress must already hold the router
    /// address. It becomes the RestClient base URL, and the client does not read it again for that
    /// purpose.
    /// </summary>
    public Router094(AppData appData) {
      this.AppData = appData;
      this.Init();
    }
    #endregion Constructors and Destructors

    #region Properties
    /// <summary>
    /// Shared with the rest of the app. Init writes this model's capabilities and the admin user
    /// name into its RouterDetails, and getModemStatus later fills FwVersion and Model.
    /// </summary>
    public AppData AppData { get; set; }

    public string Token { get; set; }
    public string PostSession { get; set; }
    public int MacFilterFirstEmptySlot { get; set; }
    /// <summary>
    /// Created once in Init with a cookie container, so cookies the router sets at login are sent
    /// with every later request made through it; replacing it loses that login.
    /// </summary>
    public RestClient Client { get; set; }

    private WirelessMacFilteringMode WifiMacFilterMode { get; set; }
    /// <summary>
    /// Scraped from router pages by GetSessionKey and getRestrictions. Each parental control POST
    /// sends it as the sessionKey field and DoReboot puts it in the Referer, so it has to be read
    /// from a page before those requests are built.
    /// </summary>
    private string SessionKey { get; set; }
    #endregion Properties

    #region Public Methods and Operators
    /// <summary>
    /// Sends nothing to the router; blocking is done per device through BlockDevice.
    /// </summary>
    public void BlockAll(bool block) {
    }

    /// <summary>
    /// Whatever the target state, the device's current parental control entry is removed first, so
    /// the new entry replaces the old one instead of sitting beside it. Blocking adds the fixed
    /// block entry. Unblocking re-adds the device's schedule only when that schedule is enabled;
    /// otherwise the device is left with no entry.
    /// </summary>
    public void BlockDevice(DeviceDetails device, bool block) {
      if (block) {
        this.DoUnrestrictkDevice(device);
        this.DoBlockDevice(device);
        return;
      }

      // When unblocking, device.ScheduleAssigned must be non-null, because its Enabled flag is
      // read here.
      if (device.ScheduleAssigned.Enabled) {
        this.DoUnrestrictkDevice(device);
        this.DoScheduleDevice(device);
        return;
      }

      this.DoUnrestrictkDevice(device);
    }

    public void BlockGroup(DeviceGroups blockDevice, bool block) {
    }

    /// <summary>
    /// Returns an empty string; nothing model-specific is reported.
    /// </summary>
    public string DeviceSpecificInfo() {
      return "";
    }

    /// <summary>
    /// Every record built by getConnectedDevices already has Connected set to true, so this filter
    /// keeps the whole scraped list. A failed or non-200 fetch gives an empty list.
    /// </summary>
    public List<DeviceDetails> ConnectedDevices() {
      return this.getConnectedDevices().FindAll(m => {
                                                  return m.Connected;
                                                });
    }

    public void DisableApp(bool disableApp) {
    }

    /// <summary>
    /// Firewall range rules are not handled for this model; both firewall members return false
    /// without a request.
    /// </summary>
    public bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange) {
      return false;
    }

    public bool FirewallRulesClearBlockedRange() {
      return false;
    }

    public void FactoryReset() {
    }

    public List<Schedule> SchedulesGet() {
      return this.DoScheduleGet();
    }

    public bool ScheduleDelete(Schedule schedule) {
      return this.DoScheduleDelete(schedule);
    }

    public bool ScheduleUpdate(Schedule schedule) {
      return this.DoScheduleUpdate(schedule);
    }

    /// <summary>
    /// Enabling stores the schedule on the device before posting, because DoScheduleDevice reads
    /// days and times from device.ScheduleAssigned. Disabling only removes the router entry and
    /// leaves device.ScheduleAssigned as it was. The result is true whatever the router answered.
    /// </summary>
    public bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable) {
      if (enable) {
        device.ScheduleAssigned = schedule;
        this.DoUnrestrictkDevice(device);
        this.DoScheduleDevice(device);
      } else {
        this.DoUnrestrictkDevice(device);
      }

      return true; //unsure
    }

    /// <summary>
    /// Devices are picked from AppData.AllKnownDevices by schedule Id, not by days or times, and
    /// each device in that list must have a non-null ScheduleAssigned. Enabling re-posts each
    /// matching device's window after removing its old entry. Disabling only removes entries, so
    /// the schedule itself stays in AppData either way.
    /// </summary>
    public bool ScheduleEnable(Schedule schedule, bool enable) {
      var relatedDevices = this.AppData.AllKnownDevices.FindAll(m => {
        return m.ScheduleAssigned.Id.Equals(schedule.Id);
      });

      if (enable) {
        foreach (var deviceDetails in relatedDevices) {
          this.DoUnrestrictkDevice(deviceDetails);
          this.DoScheduleDevice(deviceDetails);
        }
      } else {
        foreach (var deviceDetails in relatedDevices) {
          this.DoUnrestrictkDevice(deviceDetails);
        }
      }

      return true; //unsure
    }

    public bool IsScheduleActive(DeviceDetails device) {
      // Reads the router's parental control list afresh and keeps only entries classified as
      // schedules. MAC addresses are compared case-insensitively, so "aa:bb:cc:dd:ee:01" and
      // "AA:BB:CC:DD:EE:01" are the same device.
      var devicesWithSchedules = this.SchedulesPerDeviceGet().FindAll(m => { return m.MacAddress.ToUpper() == device.MacAddress.ToUpper(); });
      if (devicesWithSchedules == null) {
        return false;
      }

      if (devicesWithSchedules.Count() <= 0) {
        return false;
      }

      // The first matching entry decides. If that entry has no schedule object, or anything else
      // throws, the answer is false.
      try {
        return devicesWithSchedules.FirstOrDefault().ScheduleAssigned.Enabled;
      }
      catch (Exception) {
        return false;
      }
    }

    /// <summary>
    /// Returns false with no request; entries are activated by ApplyRestrictions as each change is
    /// posted.
    /// </summary>
    public bool SchedulesApply() {
      return false;
    }

    public bool IsBlockAllEnabled()
    {
        return false;
    }

    /// <summary>
    /// Makes up to four page requests through GetWirelessNetworks. A guest slot whose page fails is
    /// missing from the list rather than counted as disabled.
    /// </summary>
    public bool IsGuestWifiEnabled() {
      var wirelessNetworks = this.GetWirelessNetworks();

      var wirelessGuestNetworks = wirelessNetworks.FindAll(m => { return m.WirelessNetworkType == WirelessNetworkType.Guest; });

      // With no guest entries at all the answer is false, so an unreachable router reads as guest
      // Wi-Fi off.
      if (wirelessGuestNetworks.Count() <= 0) {
        return false;
      }

      return wirelessGuestNetworks.Any(m => { return m.Enabled; });
    }

    /// <summary>
    /// Always asks for a user name and password; the user name itself is fixed to "admin" in Init.
    /// </summary>
    public InitialLoginResult InitialLogin() {
      return InitialLoginResult.RequireUsernamePassword;
    }

    /// <summary>
    /// Any failure in loginRouter is reported as a credential mismatch, including a non-200 reply
    /// or a page without the redirect text.
    /// </summary>
    public LoginResult Login() {
      if (this.loginRouter()) {
        return new LoginResult {
                                 LoginResultStatus = LoginResultStatus.Success
                               };
      }

      return new LoginResult {
                               LoginResultStatus = LoginResultStatus.LoginFailMismatch
                             };
    }

    /// <summary>
    /// The logout reply is not checked, so a failed logout is silent.
    /// </summary>
    public void Logout() {
      var request = new RestRequest("/login/login-logout.cgi", Method.GET);
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      var statusCode = response.StatusCode;
    }

    /// <summary>
    /// Any reply whose body contains the exact text &lt;title&gt;Home&lt;/title&gt; counts as an
    /// expired session. Callers then call Login and repeat the same request once, and they do not
    /// test the retried reply again.
    /// </summary>
    private Boolean IsSessionTimeout(IRestResponse response) {
      if (response.Content.Contains("<title>Home</title>")) {
        return true;
      } else {
        return false;
      }
    }

    public string GetRouterFormattedDeviceName(string deviceName) {
      return this.DeviceNameFormat(deviceName);
    }

    /// <summary>
    /// The scraped list is handed to AppData, which decides which entries are new and returns the
    /// result.
    /// </summary>
    public List<DeviceDetails> ScanForNewDevices() {
      var connected = this.getConnectedDevices();
      return this.AppData.AllKnownDevicesAddAnyNewDevices(connected, true);
    }

    public void SyncLaunch() {
    }

    /// <summary>
    /// On a first run, devices are merged into AppData first. Restrictions then fetches the
    /// parental control page, which also refreshes SessionKey for later posts.
    /// </summary>
    public void SyncSetupWizardComplete() {
      this.ScanForNewDevices();
      this.Restrictions();
    }

    /// <summary>
    /// Only refreshes the firmware version and model in AppData.RouterDetails.
    /// </summary>
    public void SyncRouter() {
      this.RouterVersionInfo();
    }

    /// <summary>
    /// Returns every parental control entry on the router as a device, with RestrictMode set to
    /// Block or Schedule by getRestrictions. An empty list means either no entries or a failed
    /// fetch.
    /// </summary>
    public List<DeviceDetails> Restrictions() {
      return this.getRestrictions();
    }

    public void Restrict(DeviceDetails device, RestrictMode restrictMode) {
      this.DoRestrict(device,restrictMode);
    }

    /// <summary>
    /// Each device is handled separately, so each costs its own round of page reads and posts.
    /// </summary>
    public void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode) {
      foreach (var aBlockDevice in blockDevice) {
        this.Restrict(aBlockDevice,restrictMode);
      }
    }

    /// <summary>
    /// Left empty; no entries are removed.
    /// </summary>
    public void RestrictionsRemoveAll() {

    }

    public string RouterCredentialsInstructions() {
      return
        "Enter the Router Admin Settings Password and press Return\n" +
        "NOTE: This is NOT the Wifi Password!\n";
    }

    public string RouterFactoryResetInstructions() {
      return
        "Reset Router to Factory Defaults: " +
        "On the back of the Router Modem there is a reset button." +
        " Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on." +
        " Wait until the lights all flash on the router a few times" +
        " WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also " +
        " to the settings on the router label. " +
        "Alternatively speak to your Operator or Manufacturer and reset your Settings password from " +
        " their technical support helpline / website";
    }

    /// <summary>
    /// True only when the final reboot request returns 200.
    /// </summary>
    public bool Reboot() {
      return this.DoReboot();
    }

    /// <summary>
    /// Every device gets a reference to the same schedule object before its entry is replaced, so
    /// later changes to that object are seen through all of them. Router replies are not checked,
    /// so the result is true regardless.
    /// </summary>
    public bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule) {
      foreach (var deviceDetails in devices) {
        deviceDetails.ScheduleAssigned = schedule;
        this.DoUnrestrictkDevice(deviceDetails);
        this.DoScheduleDevice(deviceDetails);
      }

      return true; // unsure how to check return
    }

    /// <summary>
    /// Only entries classified as Schedule are returned; block entries, which use the fixed
    /// 02:00-02:30 window, are left out.
    /// </summary>
    public List<DeviceDetails> SchedulesPerDeviceGet() {
      return this.DoSchedulePerDeviceGet();
    }

    /// <summary>
    /// Address reservations are not read from this router; the list is always empty.
    /// </summary>
    public List<DeviceDetails> GetAddressReservation() {
      return new List<DeviceDetails>();
    }

    /// <summary>
    /// Reads the system log page and turns its embedded HTML table into rows of cell text, with one
    /// inner list per tr and one string per td. An empty list comes back when the page is not 200
    /// or holds no log line. Init marks the event log as unavailable for this model.
    /// </summary>
    public List<List<string>> GetEventLog() {
      var request = new RestRequest("/utilities_systemlog.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      if (this.IsSessionTimeout(response)) {
        this.Login();
        response = Client.Execute(request);
      }

      if (response.StatusCode != HttpStatusCode.OK) {
        return new List<List<string>>();
      }

      var ret = new List<List<string>>();
      try {
        using (var reader = new StringReader(response.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            // The log table is carried inside a JavaScript string literal. The whole line is
            // HTML-decoded first. Then the wrapper "var sysLog = htmlDecodeStr('" and the closing
            // "');" are stripped, leaving only the table markup for the parser.
            if (line.Contains("var sysLog = htmlDecodeStr(")) {
              var results = HttpUtility.HtmlDecode(line).Replace("var sysLog = htmlDecodeStr('", "").Replace("');", "").Trim();
              try {
                // Use Html Agility Pack
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(results);

                var rows = doc.DocumentNode.Descendants("tr").ToArray();
                foreach (HtmlNode row in rows) {
                  var cells = row.Descendants("td").ToArray();
                  var cellStrings = new List<string>();
                  foreach (var cell in cells) {
                    cellStrings.Add(cell.InnerText);
                  }

                  ret.Add(cellStrings);
                }
              }
              catch (Exception) { }

              // Returns at the first log line found, so later lines in the page are not read. If
              // parsing threw part way, the rows collected so far are returned.
              return ret;
            }
          }
        }
      }
      catch (Exception) { }

      return ret;
    }

    /// <summary>
    /// The result lists the primary network first, then guest slots 1, 2 and 3. Each helper adds
    /// one entry, or none on a non-200 reply, so the list holds between zero and four networks.
    /// </summary>
    public List<WirelessNetwork> GetWirelessNetworks() {
      var ret = new List<WirelessNetwork>();
      ret.AddRange(this.GetWirelessNetworkPrimary());
      ret.AddRange(this.GetWirelessNetworkGuest1());
      ret.AddRange(this.GetWirelessNetworkGuest2());
      ret.AddRange(this.GetWirelessNetworkGuest3());
      return ret;
    }

    /// <summary>
    /// Returns false without contacting the router; DHCP settings and address reservations are not
    /// managed for this model.
    /// </summary>
    public bool UseRouterAsDHCPServer(bool enable) {
      return false;
    }

    public bool AddressReservationAddRange(List<DeviceDetails> deviceDetails) {
      return false;
    }

    public bool AddressReservationRemoveAll() {
      return false;
    }

    /// <summary>
    /// Creating a schedule needs no router call. Entries are only written when a device is given
    /// the schedule, so DoScheduleCreate just reports true.
    /// </summary>
    public bool ScheduleCreate(Schedule schedule) {
      return this.DoScheduleCreate(schedule);
    }

    /// <summary>
    /// MAC filtering is reported as disabled and the MAC filter setters below do nothing; blocking
    /// for this model goes through parental control entries instead.
    /// </summary>
    public WirelessMacFilteringMode WifiMacFilterPreferedMode() {
      return WirelessMacFilteringMode.Disabled;
    }

    public void WifiMacFilteringMode(WirelessMacFilteringMode mode) {
    }

    public WirelessMacFilteringMode WifiMacFilteringMode() {
      return WirelessMacFilteringMode.Disabled;
    }

    public void WifiMacFilteringAddDevice(DeviceDetails addDevice) {
    }

    public void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices) {
    }

    public void WifiMacFilteringRemoveDevice(DeviceDetails removeDevice) {
    }

    public void WifiMacFilteringRemoveAllDevices() {
    }

    /// <summary>
    /// Returns the parental control entries, not a MAC filter list, because blocking here is done
    /// through parental control.
    /// </summary>
    public List<DeviceDetails> WifiMacFilteringFilterList() {
      return this.getRestrictions();
    }

    /// <summary>
    /// Returns true without changing any guest network setting.
    /// </summary>
    public bool SetGuestWiFi(bool enable) {
      return true;
    }

    /// <summary>
    /// Reports online without making any request; RouterOnlineStatus is the variant that contacts
    /// the router.
    /// </summary>
    public RouterStatus RouterStatusUpdate() {
      return RouterStatus.Online;
    }

    /// <summary>
    /// Goes through getDeviceInfo, which fetches the status page and then reports online regardless
    /// of what came back.
    /// </summary>
    public RouterStatus RouterOnlineStatus() {
      return this.GetOnlineStatus();
    }

    public void RouterVersionInfo() {
      this.getModemStatus();
    }

    public bool DeviceRemove(List<DeviceDetails> devices) {
      return false;
    }
    #endregion Public Methods and Operators

    #region Methods
    /// <summary>
    /// Posts the login form with the stored admin user name and password; the password is sent in
    /// both the Display and AuthPassword fields. Success needs a 200 reply whose body contains the
    /// script text top.location='/index.html';. Cookies from that reply stay in Client's container
    /// for later requests.
    /// </summary>
    private bool loginRouter() {
      var request = new RestRequest("/login/login-page.cgi", Method.POST, DataFormat.Xml);
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Origin", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Cache-Control", "max-age=0");
      request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/login/login.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      request.AddParameter("AuthName", AppData.RouterDetails.AdminUsername);
      request.AddParameter("Display", this.AppData.RouterDetails.AdminPassword);
      request.AddParameter("AuthPassword", this.AppData.RouterDetails.AdminPassword);
      var response = Client.Execute(request);
      if (response.StatusCode != HttpStatusCode.OK) {
        return false;
      }

      if (response.Content.Contains("top.location='/index.html';")) {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Spaces become hyphens first. Aggregate then removes each listed punctuation character in
    /// turn, feeding the result of one Replace into the next. Hyphens, letters and digits pass
    /// through, so "Kid's Tablet (2)" becomes "Kid's-Tablet-(2)" and then "Kids-Tablet-2".
    /// </summary>
    private string DeviceNameFormat(string deviceName) {
      deviceName = deviceName.Replace(" ", "-");
      return Enumerable.Aggregate(new List<string> {
                                                     "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(",
                                                     ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/",
                                                     "?"
                                                   }, deviceName, (current, charsToRemove) => {
                                                                    return current.Replace(charsToRemove, "");
                                                                  });
    }

    private RouterStatus GetOnlineStatus() {
      return this.getDeviceInfo();
    }

    /// <summary>
    /// Builds the primary entry before any request, with Enabled set to true, then fills Ssid and
    /// Passphrase from lines of the wireless page. A non-200 reply discards that entry and returns
    /// an empty list.
    /// </summary>
    private List<WirelessNetwork> GetWirelessNetworkPrimary() {
      var ret = new List<WirelessNetwork>();

      var wirelessNetwork = new WirelessNetwork();
      wirelessNetwork.Enabled = true;
      wirelessNetwork.Name = "Primary 2.4/5Ghz";
      wirelessNetwork.Security = "";
      wirelessNetwork.SsidBroadcast = true;
      wirelessNetwork.WirelessNetworkType = WirelessNetworkType.Primary;

      ret.Add(wirelessNetwork);

      var primaryRequest = new RestRequest("/pages/network/wireless/wireless-load.wl?wlSsidIdx=0", Method.GET);
      primaryRequest.AddHeader("Upgrade-Insecure-Requests", "1");
      primaryRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      primaryRequest.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/wirelesssetup_radiosetup.html?wlIndex=0");
      primaryRequest.AddHeader("Accept-Encoding", "gzip, deflate");
      primaryRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
      var primaryResponse = Client.Execute(primaryRequest);

      if (this.IsSessionTimeout(primaryResponse)) {
        this.Login();
        primaryResponse = Client.Execute(primaryRequest);
      }

      if (primaryResponse.StatusCode != HttpStatusCode.OK) {
        return new List<WirelessNetwork>();
      }

      try {
        using (var reader = new StringReader(primaryResponse.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (line.Contains("var ssid = '")) {
              // Takes the text between the first two single quotes, so "var ssid = 'HomeNet';"
              // gives "HomeNet". A value that itself holds a single quote is cut at that quote.
              ret[0].Ssid = line.Split('\'')[1];
            } else if (line.Contains("var wpaPskKey = '")) {
              ret[0].Passphrase = line.Split('\'')[1];
            }
          }
        }
      }
      catch (Exception) { }

      return ret;
    }

    /// <summary>
    /// Same scrape as the primary network but for guest slot 1, with the enabled state read from
    /// the page. A non-200 reply gives an empty list. A 200 page missing some lines still gives one
    /// entry, with those fields left at their defaults.
    /// </summary>
    private List<WirelessNetwork> GetWirelessNetworkGuest1() {
      var ret = new List<WirelessNetwork>();
      var wirelessNetworkGuest = new WirelessNetwork();
      wirelessNetworkGuest.Name = "Guest 2.4/5Ghz";
      wirelessNetworkGuest.Security = "";
      wirelessNetworkGuest.SsidBroadcast = true;
      wirelessNetworkGuest.WirelessNetworkType = WirelessNetworkType.Guest;
      var guestRequest = new RestRequest("/pages/tabFW/wireless-moreap_edit_load.wl?wlSsidIdx=1", Method.GET);
      guestRequest.AddHeader("Upgrade-Insecure-Requests", "1");
      guestRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      guestRequest.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/wirelesssetup_radiosetup.html?wlIndex=0");
      guestRequest.AddHeader("Accept-Encoding", "gzip, deflate");
      guestRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var guestResponse = Client.Execute(guestRequest);
      if (this.IsSessionTimeout(guestResponse)) {
        this.Login();
        guestResponse = Client.Execute(guestRequest);
      }

      if (guestResponse.StatusCode != HttpStatusCode.OK) {
        return new List<WirelessNetwork>();
      }

      try {
        using (var reader = new StringReader(guestResponse.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (line.Contains("var ssid = '")) {
              wirelessNetworkGuest.Ssid = line.Split('\'')[1];
            } else if (line.Contains("var enbl = '")) {
              // Only the exact value "1" counts as enabled; any other text, such as "0" or an
              // empty value, reads as disabled.
              wirelessNetworkGuest.Enabled = line.Split('\'')[1] == "1";
            } else if (line.Contains("var wpaPskKey = '")) {
              wirelessNetworkGuest.Passphrase = line.Split('\'')[1];
            }
          }
        }
      }
      catch (Exception) { }

      ret.Add(wirelessNetworkGuest);
      return ret;
    }

    /// <summary>
    /// Identical to GetWirelessNetworkGuest1 except for slot index 2 in the request URL, so a
    /// parsing change has to be made in all three guest readers.
    /// </summary>
    private List<WirelessNetwork> GetWirelessNetworkGuest2() {
      var ret = new List<WirelessNetwork>();

      var wirelessNetworkGuest = new WirelessNetwork();
      wirelessNetworkGuest.Name = "Guest 2.4/5Ghz";
      wirelessNetworkGuest.Security = "";
      wirelessNetworkGuest.SsidBroadcast = true;
      wirelessNetworkGuest.WirelessNetworkType = WirelessNetworkType.Guest;

      var guestRequest = new RestRequest("/pages/tabFW/wireless-moreap_edit_load.wl?wlSsidIdx=2", Method.GET);
      guestRequest.AddHeader("Upgrade-Insecure-Requests", "1");
      guestRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      guestRequest.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/wirelesssetup_radiosetup.html?wlIndex=0");
      guestRequest.AddHeader("Accept-Encoding", "gzip, deflate");
      guestRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var guestResponse = Client.Execute(guestRequest);

      if (this.IsSessionTimeout(guestResponse)) {
        this.Login();
        guestResponse = Client.Execute(guestRequest);
      }

      if (guestResponse.StatusCode != HttpStatusCode.OK) {
        return new List<WirelessNetwork>();
      }

      try {
        using (var reader = new StringReader(guestResponse.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (line.Contains("var ssid = '")) {
              wirelessNetworkGuest.Ssid = line.Split('\'')[1];
            } else if (line.Contains("var enbl = '")) {
              wirelessNetworkGuest.Enabled = line.Split('\'')[1] == "1";
            } else if (line.Contains("var wpaPskKey = '")) {
              wirelessNetworkGuest.Passphrase = line.Split('\'')[1];
            }
          }
        }
      }
      catch (Exception) { }

      ret.Add(wirelessNetworkGuest);
      return ret;
    }

    /// <summary>
    /// Same as the other guest readers, for slot index 3.
    /// </summary>
    private List<WirelessNetwork> GetWirelessNetworkGuest3() {
      var ret = new List<WirelessNetwork>();

      var wirelessNetworkGuest = new WirelessNetwork();
      wirelessNetworkGuest.Name = "Guest 2.4/5Ghz";
      wirelessNetworkGuest.Security = "";
      wirelessNetworkGuest.SsidBroadcast = true;
      wirelessNetworkGuest.WirelessNetworkType = WirelessNetworkType.Guest;

      var guestRequest = new RestRequest("/pages/tabFW/wireless-moreap_edit_load.wl?wlSsidIdx=3", Method.GET);
      guestRequest.AddHeader("Upgrade-Insecure-Requests", "1");
      guestRequest.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      guestRequest.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/wirelesssetup_radiosetup.html?wlIndex=0");
      guestRequest.AddHeader("Accept-Encoding", "gzip, deflate");
      guestRequest.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var guestResponse = Client.Execute(guestRequest);
      if (this.IsSessionTimeout(guestResponse)) {
        this.Login();
        guestResponse = Client.Execute(guestRequest);
      }

      if (guestResponse.StatusCode != HttpStatusCode.OK) {
        return new List<WirelessNetwork>();
      }

      try {
        using (var reader = new StringReader(guestResponse.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (line.Contains("var ssid = '")) {
              wirelessNetworkGuest.Ssid = line.Split('\'')[1];
            } else if (line.Contains("var enbl = '")) {
              wirelessNetworkGuest.Enabled = line.Split('\'')[1] == "1";
            } else if (line.Contains("var wpaPskKey = '")) {
              wirelessNetworkGuest.Passphrase = line.Split('\'')[1];
            }
          }
        }
      }
      catch (Exception) { }

      ret.Add(wirelessNetworkGuest);
      return ret;
    }

    /// <summary>
    /// Fetches the status page only for its effect on the firmware and model fields. The returned
    /// status is Online even when every request failed.
    /// </summary>
    private RouterStatus getDeviceInfo() {
      this.getModemStatus();
      return RouterStatus.Online;
    }

    /// <summary>
    /// Logs in again on a non-200 reply, and again if the body contains "Login", so it can make up
    /// to three requests. Firmware version and model are each taken from the last TR whose text
    /// contains the label, with the label removed and the result trimmed.
    /// </summary>
    private void getModemStatus() {
      var request = new RestRequest("/pages/connectionStatus/content/status.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
      var response = Client.Execute(request);
      if (response.StatusCode != HttpStatusCode.OK) {
        this.Login();
        response = Client.Execute(request);
      }

      // This is a plain substring test, so any occurrence of "Login" in the body causes one more
      // login and request.
      if (response.Content.Contains("Login")) {
        this.Login();
        response = Client.Execute(request);
      }

      try {
        var doc = new HtmlDocument();
        doc.LoadHtml(response.Content);
        var fwVersion = doc.DocumentNode.Descendants("TR").Where(input => input.InnerText.Contains("Firmware Version:")).Select(input => input.InnerText);
        // If no row carries the label, LastOrDefault gives null and Replace throws. The catch then
        // leaves FwVersion unchanged, and Model is not read at all because it comes after.
        this.AppData.RouterDetails.FwVersion = fwVersion.LastOrDefault().Replace("Firmware Version:", "").Trim();
        var modelnum = doc.DocumentNode.Descendants("TR").Where(input => input.InnerText.Contains("Model Number:")).Select(input => input.InnerText);
        this.AppData.RouterDetails.Model = modelnum.LastOrDefault().Replace("Model Number:", "").Trim();
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Reads the router's NAT traffic page, which lists active wired and wireless clients in two
    /// JavaScript strings. Each string is HTML-decoded, stripped of its assignment and closing
    /// "';", and split on '|' into records. Records are split on '/' into fields: 0 is the kind, 1
    /// the name, 3 the MAC and 5 the IP address.
    /// </summary>
    private List<DeviceDetails> getConnectedDevices() {
      var request = new RestRequest("/pages/systemMonitoring/trafficStatus/nat.html", Method.GET);
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress ?? "");
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html, */*");
      request.AddHeader("X-Requested-With", "XMLHttpRequest");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      if (this.IsSessionTimeout(response)) {
        this.Login();
        response = Client.Execute(request);
      }

      if (response.StatusCode != HttpStatusCode.OK) {
        return new List<DeviceDetails>();
      }

      var ret = new List<DeviceDetails>();
      try {
        var dev = new List<DeviceDetails>();

        using (var reader = new StringReader(response.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {

            if (line.Contains("wiredActiveUsers = '")) {

              foreach (var t in HttpUtility.HtmlDecode(line).Replace("wiredActiveUsers = '", "").Replace("';", "").Trim().Split('|')) {
                // Empty records, such as the one after a trailing '|', are skipped.
                if (string.IsNullOrEmpty(t)) {
                  continue;
                }

                // A record with fewer than six '/'-separated fields throws on val[5]; the catch
                // drops only that record and parsing goes on. Example: "a/b/c/d/e/f" gives kind
                // "a", name "b", MAC "d" and IP "f".
                try {
                  var val = t.Split('/');
                  var devs = new DeviceDetails {
                                                 Connected = true,
                                                 DeviceKind = val[0],
                                                 DeviceName = val[1],
                                                 DeviceIpAddress = val[5],
                                                 MacAddress = val[3],
                                                 WireType = WireType.Wired
                                               };
                  dev.Add(devs);
                }
                catch (Exception) { }
              }
            } else if (line.Contains("wlActiveUsers = '")) {
              foreach (var t in HttpUtility.HtmlDecode(line).Replace("wlActiveUsers = '", "").Replace("';", "").Trim().Split('|')) {
                if (string.IsNullOrEmpty(t)) {
                  continue;
                }

                try {
                  var val = t.Split('/');
                  var devs = new DeviceDetails {
                                                 Connected = true,
                                                 DeviceKind = val[0],
                                                 DeviceName = val[1],
                                                 DeviceIpAddress = val[5],
                                                 MacAddress = val[3],
                                                 WireType = WireType.Wireless
                                               };
                  dev.Add(devs);
                }
                catch (Exception) { }
              }
            }
          }
        }

        // If something throws outside the per-record catches, the records parsed so far are lost,
        // because the outer catch returns the empty ret instead of dev.
        return dev;
      }
      catch (Exception) { }

      return ret;
    }

    /// <summary>
    /// Reads the parental control page, which this class uses to store both blocks and schedules.
    /// Each record in parentalCtlData is split on '/': field 1 is kept as VmStorageSegment, 2 as
    /// DeviceName, 4 as MAC, 5 as the day text and 6 as the "start-end" time text. The call also
    /// refreshes SessionKey, which is why every change method runs it before posting.
    /// </summary>
    private List<DeviceDetails> getRestrictions() {
      var request = new RestRequest("/pages/security/parentalControl/parentalControl.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html, */*");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/pages/tabFW/tabFW.html?tabJson=../security/parentalControl/tab.json");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      if (this.IsSessionTimeout(response)) {
        this.Login();
        response = Client.Execute(request);
      }

      if (response.StatusCode != HttpStatusCode.OK) {
        return new List<DeviceDetails>();
      }
      // The session key is scraped before the entries are parsed, so it is refreshed even when no
      // entry can be read.
      this.GetSessionKey(response);

      var ret = new List<DeviceDetails>();

      try {
        using (var reader = new StringReader(response.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (line.Contains("var parentalCtlData = '")) {
              // The line is HTML-decoded, stripped of its assignment and closing "';", and split
              // on '|' into one record per entry.
              var parentalCtlDataLine = HttpUtility.HtmlDecode(line).Replace("var parentalCtlData = '", "").Replace("';", "").Trim().Split('|');
              foreach (var restr in parentalCtlDataLine) {
                try {
                  if (string.IsNullOrEmpty(restr)) {
                    continue;
                  }

                  var val = restr.Split('/');
                  var rCtl = new DeviceDetails {
                                                 VmStorageSegment = val[1],
                                                 DeviceName = val[2],
                                                 MacAddress = val[4],
                                               };
                  var weekDays = val[5];
                  // Only the text before and after the first '-' is used. A value with no '-'
                  // throws on time[1], and the catch below drops that record.
                  var time = val[6].Split('-');
                  var startTime = Common.GetTimeTimespan(time[0]);
                  var endTime = Common.GetTimeTimespan(time[1]);

                  // The fixed window written by DoBlockDevice, 02:00 to 02:30, is what marks a
                  // block. The test checks only the start hour and the end time, so any entry that
                  // starts in hour 2 and ends at 02:30 is read as a block, not a schedule.
                  if (startTime.Hours == 2 && endTime.Hours == 2 && endTime.Minutes == 30)
                  {
                    rCtl.Blocked = true;
                    rCtl.RestrictMode = RestrictMode.Block;
                  }
                  else {
                    rCtl.RestrictMode = RestrictMode.Schedule;

                    // A schedule rebuilt from the router gets Id 1 and the MAC as its name. It is
                    // replaced below by an AppData schedule with the same days and times when one
                    // exists.
                    var schedule = new Schedule {
                                                  Enabled = true,
                                                  NameInternal = rCtl.MacAddress,
                                                  Id = 1, // no id's from router
                                                  Name = rCtl.MacAddress,
                                                  ScheduleType = ScheduleType.Router // we do blocks
                                                };

                    // Days are matched by three-letter substrings of field 5, so text such as
                    // "MonWedFri" gives Monday, Wednesday and Friday. Days whose abbreviation does
                    // not appear stay unset.
                    schedule.Days = DaysOfWeek.None;
                    if (weekDays.Contains("Sun"))
                      schedule.Days |= DaysOfWeek.Sunday;
                    if (weekDays.Contains("Mon"))
                      schedule.Days |= DaysOfWeek.Monday;
                    if (weekDays.Contains("Tue"))
                      schedule.Days |= DaysOfWeek.Tuesday;
                    if (weekDays.Contains("Wed"))
                      schedule.Days |= DaysOfWeek.Wednesday;
                    if (weekDays.Contains("Thu"))
                      schedule.Days |= DaysOfWeek.Thursday;
                    if (weekDays.Contains("Fri"))
                      schedule.Days |= DaysOfWeek.Friday;
                    if (weekDays.Contains("Sat"))
                      schedule.Days |= DaysOfWeek.Saturday;

                    schedule.StartTime = startTime;
                    schedule.EndTime = endTime;

                    // Matching uses only days and times, so when several AppData schedules share
                    // the same window, the first one in the list is used.
                    var foundSchedule = this.ScheduleFindMatchingSchedule(schedule);
                    if (foundSchedule == null) {
                      foundSchedule = schedule;
                    }

                    rCtl.ScheduleAssigned = foundSchedule;
                  }

                  ret.Add(rCtl);
                }
                catch (Exception) { }
              }
            } else {
              if (line.Contains("var sessionKey='")) {
                // Lines other than the data line may carry the session key in either spacing; each
                // match overwrites the last.
                this.SessionKey = line.Split('\'')[1];
              }
              if (line.Contains("var sessionKey = '")) {
                this.SessionKey = line.Split('\'')[1];
              }
            }
          }
        }

        return ret;
      }
      catch (Exception) { }

      return ret;
    }

    /// <summary>
    /// Walks AppData.Schedules in list order and returns a new Schedule built from the first entry
    /// with equal Days, StartTime and EndTime, or null when none matches. Id, name and Enabled are
    /// not compared.
    /// </summary>
    private Schedule ScheduleFindMatchingSchedule(Schedule mySchedule) {
      foreach (var schedule in AppData.Schedules) {
        if (mySchedule.Days == schedule.Days &&
            mySchedule.StartTime == schedule.StartTime &&
            mySchedule.EndTime == schedule.EndTime
        ) {
          return new Schedule(schedule);
        }
      }
      return null;
    }

    /// <summary>
    /// Every mode removes the existing entry first. Schedule mode needs device.ScheduleAssigned
    /// set, because DoScheduleDevice reads days and times from it. A mode value not listed here
    /// does nothing.
    /// </summary>
    private void DoRestrict(DeviceDetails device, RestrictMode restrictMode) {
      switch (restrictMode) {
        case RestrictMode.Block:
          this.DoUnrestrictkDevice(device);
          this.DoBlockDevice(device);
          break;
        case RestrictMode.Schedule:
          this.DoUnrestrictkDevice(device);
          this.DoScheduleDevice(device);
          break;
        case RestrictMode.Unrestrict:
          this.DoUnrestrictkDevice(device);
          break;
      }
    }

    /// <summary>
    /// Loads the main index page only to scrape a session key from it; a non-200 reply leaves
    /// SessionKey as it was.
    /// </summary>
    private void GetNewSessionKey() {
      var request = new RestRequest("/index.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      if (response.StatusCode == HttpStatusCode.OK) {
        this.GetSessionKey(response);
      }
    }

    /// <summary>
    /// Scans every line and overwrites SessionKey at each match, so the last matching line on the
    /// page wins. The first two forms take the text inside single quotes; the gblsessionKey form
    /// takes the text inside the first pair of double quotes. A page with none of these leaves the
    /// key unchanged.
    /// </summary>
    private void GetSessionKey(IRestResponse response) {
      try {
        using (var reader = new StringReader(response.Content)) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (line.Contains("var sessionKey='")) {
              this.SessionKey = line.Split('\'')[1];
            }

            if (line.Contains("var sessionKey = '")) {
              this.SessionKey = line.Split('\'')[1];
            }
            if (line.Contains("var gblsessionKey = ")) {
              this.SessionKey = line.Split('"')[1];
            }
          }
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Adds the fixed block entry: named after the MAC, with only the sunday field set and SETime
    /// 02:00-02:30, the window getRestrictions reads back as Block. getRestrictions runs first so
    /// SessionKey is current, then the add form page is loaded, the entry is posted and
    /// ApplyRestrictions activates it. The POST reply is not checked.
    /// </summary>
    private void DoBlockDevice(DeviceDetails device) {
      this.getRestrictions();

      var request = new RestRequest("/pages/security/parentalControl/site_add.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "//index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      // This reply is checked only for status. If it is not 200, a login is made and the page
      // requested again, but the second reply is not looked at.
      if (response.StatusCode != HttpStatusCode.OK) {
        this.Login();
        Client.Execute(request);
      }

      request = new RestRequest("/pages/tabFW/parentalControl-cfg.cmd", Method.POST, DataFormat.Xml);
      request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Origin", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      request.AddParameter("action", "add");
      request.AddParameter("sessionKey", this.SessionKey);

      request.AddParameter("activePCP", "1");
      request.AddParameter("hostName", device.MacAddress);
      // These fixed start and end values belong to the same entry as the SETime text 02:00-02:30
      // below, and the block test in getRestrictions depends on that window.
      request.AddParameter("startTime", "120");
      request.AddParameter("endTime", "150");

      request.AddParameter("servicePermission", "1");
      request.AddParameter("urlString", "");
      request.AddParameter("serviceActiveList", "");
      request.AddParameter("serviceNameList", "");
      request.AddParameter("servicePortList", "");

      request.AddParameter("edidx", "");
      request.AddParameter("totalNum", "0");
      request.AddParameter("pcp_active", "on");
      // Example: MAC "AA:BB:CC:DD:EE:FF" gives the entry name "AABBCCDDEEFF".
      request.AddParameter("pcpName", device.MacAddress.Replace(":", "") ?? "");
      request.AddParameter("showhostName", "0");
      request.AddParameter("pcMac", device.MacAddress);
      request.AddParameter("pcpPrio", "-1");
      request.AddParameter("sunday", "on");
      request.AddParameter("days", "64");
      request.AddParameter("SETime", "02:00-02:30");
      request.AddParameter("serviceAction", "block");

      var response2 = Client.Execute(request);
      var statusCode = response2.StatusCode;

      this.ApplyRestrictions();
    }

    /// <summary>
    /// Posts the device's assigned schedule as a parental control entry. Days and times come from
    /// device.ScheduleAssigned through the Common helpers, so that must be set. getRestrictions
    /// refreshes the session key first, and ApplyRestrictions activates the entry afterwards.
    /// </summary>
    private void DoScheduleDevice(DeviceDetails device) {
      this.getRestrictions();

      var days = Common.GetDaysOfWeekFromMonday(device.ScheduleAssigned.Days);
      var timeStart = Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.StartTime);
      var timeEnd = Common.GetMinutesOfDayTimeString(device.ScheduleAssigned.EndTime);

      var request = new RestRequest("/pages/security/parentalControl/site_add.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "//index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
      var response = Client.Execute(request);
      if (response.StatusCode != HttpStatusCode.OK) {
        this.Login();
        Client.Execute(request);
      }

      request = new RestRequest("/pages/tabFW/parentalControl-cfg.cmd", Method.POST, DataFormat.Xml);
      request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Origin", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      request.AddParameter("action", "add");
      request.AddParameter("sessionKey", this.SessionKey);

      request.AddParameter("activePCP", "1");
      request.AddParameter("hostName", device.MacAddress);
      request.AddParameter("startTime", timeStart);
      request.AddParameter("endTime", timeEnd);

      request.AddParameter("servicePermission", "1");
      request.AddParameter("urlString", "");
      request.AddParameter("serviceActiveList", "");
      request.AddParameter("serviceNameList", "");
      request.AddParameter("servicePortList", "");

      request.AddParameter("edidx", "");
      request.AddParameter("totalNum", "0");
      request.AddParameter("pcp_active", "on");
      request.AddParameter("pcpName", device.MacAddress.Replace(":", "") ?? "");
      request.AddParameter("showhostName", "0");
      request.AddParameter("pcMac", device.MacAddress);
      request.AddParameter("pcpPrio", "-1");
      // Each selected day is also sent as its own field set to "on", in addition to the combined
      // days value computed above.
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Monday))
        request.AddParameter("monday", "on");
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Tuesday))
        request.AddParameter("tuesday", "on");
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Wednesday))
        request.AddParameter("wednesday", "on");
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Thursday))
        request.AddParameter("thursday", "on");
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Friday))
        request.AddParameter("friday", "on");
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Saturday))
        request.AddParameter("saturday", "on");
      if (device.ScheduleAssigned.Days.HasFlag(DaysOfWeek.Sunday))
        request.AddParameter("sunday", "on");
      request.AddParameter("days", days);
      // SETime uses zero-padded hours and minutes, so a start of 21:30 and an end of 7:05 give
      // "21:30-07:05". TimeSpan.Hours leaves out whole days, so a value of one day or more wraps.
      request.AddParameter("SETime", device.ScheduleAssigned.StartTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.StartTime.Minutes.ToString("00") + "-"
                                                                                               + device.ScheduleAssigned.EndTime.Hours.ToString("00") + ":" + device.ScheduleAssigned.EndTime.Minutes.ToString("00"));
      // The window is sent as blocked time, the same action a full block uses, in line with the
      // TimeRangeIsBlocking setting made in Init.
      request.AddParameter("serviceAction", "block");

      var response2 = Client.Execute(request);
      var statusCode = response2.StatusCode;

      this.ApplyRestrictions();
    }

    /// <summary>
    /// Looks the device up among the router's current entries by MAC, ignoring case, and returns
    /// without any request when it has none. The removal is posted under the entry name the router
    /// reported, not the MAC. Only the first matching entry is removed, and ApplyRestrictions then
    /// activates the change.
    /// </summary>
    private void DoUnrestrictkDevice(DeviceDetails device) {
      // Restrictions also refreshes SessionKey, which the removal POST below needs.
      var deviceToEdit = this.Restrictions().FindAll(m => {
                                                       return m.MacAddress.ToUpper() == device.MacAddress.ToUpper();
                                                     }).FirstOrDefault();
      if (deviceToEdit == null) {
        return;
      }

      var request = new RestRequest("/pages/security/parentalControl/site_add.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "//index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      if (response.StatusCode != HttpStatusCode.OK) {
        this.Login();
        Client.Execute(request);
      }

      request = new RestRequest("/pages/tabFW/parentalControl-cfg.cmd", Method.POST, DataFormat.Xml);
      request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Origin", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      request.AddParameter("action", "remove");
      request.AddParameter("hostMac", "");
      request.AddParameter("pcpname", deviceToEdit.DeviceName);
      request.AddParameter("enable", "");
      request.AddParameter("sessionKey", this.SessionKey);
      request.AddParameter("enable_parent", "1");

      var response2 = Client.Execute(request);
      var statusCode = response2.StatusCode;

      this.ApplyRestrictions();
    }

    /// <summary>
    /// Re-reads the parental control page first, so the "active" command carries a key read after
    /// the preceding POST rather than the key that POST used. It then posts the command with enable
    /// and enable_parent set to 1.
    /// </summary>
    private void ApplyRestrictions() {
      this.Restrictions();
      var request = new RestRequest("/pages/tabFW/parentalControl-cfg.cmd", Method.POST, DataFormat.Xml);
      request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
      request.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Origin", "http://" + this.AppData.RouterDetails.IpAddress);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      request.AddParameter("action", "active");
      request.AddParameter("hostMac", "");
      request.AddParameter("pcpname", "");
      request.AddParameter("enable", "1");
      request.AddParameter("sessionKey", this.SessionKey);
      request.AddParameter("enable_parent", "1");

      var response2 = Client.Execute(request);
      var statusCode = response2.StatusCode;
    }

    /// <summary>
    /// Works in two steps. The reboot page is loaded, with a login retry on non-200, to scrape a
    /// fresh session key. The reboot request is then sent with that key inside its Referer header.
    /// </summary>
    private bool DoReboot() {
      var request = new RestRequest("/pages/maintenance/reboot/reboot.html", Method.GET);
      request.AddHeader("Upgrade-Insecure-Requests", "1");
      request.AddHeader("Accept", "text/html, */*");
      request.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/index.html");
      request.AddHeader("Accept-Encoding", "gzip, deflate");
      request.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      var response = Client.Execute(request);
      if (response.StatusCode != HttpStatusCode.OK) {
        this.Login();
        response = Client.Execute(request);
      }

      this.GetSessionKey(response);

      var request2 = new RestRequest("/pages/tabFW/reboot-rebootpost.cgi", Method.GET);
      request2.AddHeader("Content-Type", "application/x-www-form-urlencoded");
      request2.AddHeader("Host", this.AppData.RouterDetails.IpAddress);
      request2.AddHeader("Origin", "http://" + this.AppData.RouterDetails.IpAddress);
      request2.AddHeader("Upgrade-Insecure-Requests", "1");
      request2.AddHeader("Accept", "*/*");
      // The session key travels only in this Referer URL, so it has to be scraped by the step
      // above before this request is built.
      request2.AddHeader("Referer", "http://" + this.AppData.RouterDetails.IpAddress + "/pages/tabFW/reboot-rebootinfo.cgi?sessionKey=" + this.SessionKey);
      request2.AddHeader("Accept-Encoding", "gzip, deflate");
      request2.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

      response = Client.Execute(request2);
      if (this.IsSessionTimeout(response)) {
        this.Login();
        response = Client.Execute(request2);
      }

      if (response.StatusCode != HttpStatusCode.OK) {
        return false;
      }
      return true;
    }
    #endregion Methods

    #region Methods
    /// <summary>
    /// Builds one Schedule per scheduled router entry, so two devices sharing a window give two
    /// equal schedules; block entries are not included.
    /// </summary>
    private List<Schedule> DoScheduleGet() {
      var ret = new List<Schedule>();
      var schedules = this.SchedulesPerDeviceGet();
      foreach (var schedule in schedules) {
        ret.Add(new Schedule(schedule.ScheduleAssigned));
      }
      return ret;
    }

    private bool DoScheduleCreate(Schedule schedule) {
      return true;
    }

    /// <summary>
    /// Removes only the router entries of devices whose assigned schedule has the same Id.
    /// AppData.Schedules and the devices' ScheduleAssigned are left alone, and the result is true.
    /// </summary>
    private bool DoScheduleDelete(Schedule schedule) {
      var devices = this.AppData.AllKnownDevices.FindAll(m => { return m.ScheduleAssigned.Id.Equals(schedule.Id); }).ToList();

      foreach (var deviceDetails in devices) {
        this.DoUnrestrictkDevice(deviceDetails);
      }

      return true;
    }

    /// <summary>
    /// Re-posts each device linked by Id after removing its old entry. The new window is read from
    /// each device's ScheduleAssigned, so those objects must already carry the updated days and
    /// times.
    /// </summary>
    private bool DoScheduleUpdate(Schedule schedule) {
      var devices = this.AppData.AllKnownDevices.FindAll(m => { return m.ScheduleAssigned.Id.Equals(schedule.Id); }).ToList();

      foreach (var deviceDetails in devices) {
        this.DoUnrestrictkDevice(deviceDetails);
        this.DoScheduleDevice(deviceDetails);
      }

      return true;
    }

    /// <summary>
    /// Fetches the parental control page anew on every call; nothing is cached.
    /// </summary>
    private List<DeviceDetails> DoSchedulePerDeviceGet() {
      var restrictions = this.getRestrictions();
      var restrictedDevices = restrictions.FindAll(m => m.RestrictMode == RestrictMode.Schedule);
      return restrictedDevices;
    }

    /// <summary>
    /// Writes this model's capabilities into the shared RouterDetails, replacing any Operator,
    /// Model and admin user name already there. It then builds the one RestClient that all requests
    /// use.
    /// </summary>
    private void Init() {
      this.AppData.RouterDetails.Operator = "";
      this.AppData.RouterDetails.BlockingMode = RouterBlockingMode.MacFilter;
      this.AppData.RouterDetails.Model = "";
      this.AppData.RouterDetails.AdminUsername = "admin";
      this.AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;
      this.AppData.RouterDetails.IsRebootAvailable = true;
      this.AppData.RouterDetails.IsEventLogAvailable = false;
      this.AppData.RouterDetails.IsBlockAppsAvailable = false;
      this.AppData.RouterDetails.IsBlockAppsTiedToSchedule = false;
      this.AppData.RouterDetails.SchedulerType = ScheduleType.Router;
      this.AppData.RouterDetails.ScheduleHourGranulatiry = ScheduleHourGranulatiry.Hour;
      this.AppData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsBlocking;
      this.AppData.RouterDetails.SchedulerMode = SchedulerMode.Daily;
      this.AppData.RouterDetails.MaxSchedules = 20;

      // The base address is read once here, so a later change to RouterDetails.IpAddress does not
      // move the client, although the Host and Referer headers built per request do follow it.
      this.Client = new RestClient("http://" + this.AppData.RouterDetails.IpAddress);
      this.Client.UserAgent = Common.ClientHeader;
      this.Client.CookieContainer = new System.Net.CookieContainer();
    }
    #endregion Methods

    /// <summary>
    /// Service blacklists, prioritization and bitrate statistics are not offered for this model;
    /// each of these members returns an empty list or false without a request.
    /// </summary>
    public List<UrlService> GetKnownServiceBlacklist() {
      return new List<UrlService>();
    }
    public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service) {
      return false;
    }
    public List<string> GetServiceBlacklist() {
      return new List<string>();
    }
    public bool SetServiceBlacklist(List<string> blackList) {
      return false;
    }
    public bool PritoritizationEnable(bool enable) {
      return false;
    }
    public bool IsPrioritization() {
      return false;
    }
    public bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority) {
      return false;
    }
    public List<InternetUsDsBpsStats> InternetBitrateSnapshot() {
      return new List<InternetUsDsBpsStats>();
    }
  }
}
