/*
 * Drives a router's web admin pages over plain HTTP, sending form posts with RestSharp and reading
 * the returned HTML with HtmlAgilityPack. The constructor records this router's capabilities in
 * AppData.RouterDetails and builds the single RestClient that every later request goes through.
 * Login posts the stored credentials; the read methods then scrape the DHCP client list, the MAC
 * filter list, the firmware row and the wireless pages. Blocking works only through the MAC
 * filter: BlockDevice reads the current list first, then adds an entry by MAC or removes one by
 * the id taken from that entry's Remove button. Parse errors are swallowed, so callers get partial
 * or empty results rather than exceptions, and many interface members are stubs.
 */
using System;
using System.Linq;
using Models = WiFiController.Models;

namespace WifiController
{
    public partial class Router027 : Models.Interfaces.IControllerInterface
    {
        public Models.AppData AppData { get; set; }
        public string Token { get; set; }
        public string PostSession { get; set; }
        public int MacFilterFirstEmptySlot { get; set; }
        public RestSharp.RestClient Client { get; set; }

        /// <summary>
        /// Private and never read or written in this class; the wireless mode methods below answer
        /// Disabled without consulting it.
        /// </summary>
        private Models.RouterModels.WirelessMacFilteringMode WifiMacFilterMode { get; set; }

        /// <summary>
        /// Set as a side effect of GetWirelessDetails from the selected option of each dropdown, so
        /// after a full primary read they hold the values of the second radio page parsed.
        /// </summary>
        private string MotoWlanBasicChannel { get; set; }
        private string MotoWlanBasicBandwidth { get; set; }
        private string MotoWlanBasicProtMgmtFrm { get; set; }

        /// <summary>
        /// Init runs here, so the client's base address is fixed from RouterDetails.IpAddress at
        /// construction; changing IpAddress later does not redirect requests made by this instance.
        /// </summary>
        public Router027(Models.AppData appData)
        {
            AppData = appData;
            Init();
        }

        /// <summary>
        /// Advertises MAC filtering as the blocking mechanism with per-device blocking available,
        /// which matches the add/remove filter requests implemented below.
        /// </summary>
        private void Init()
        {
            AppData.RouterDetails.Operator = "Unknown";
            AppData.RouterDetails.BlockingMode = Models.RouterModels.RouterBlockingMode.MacFilter;
            AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable = true;

            Client = new RestSharp.RestClient($"http://{AppData.RouterDetails.IpAddress}");
            Client.UserAgent = Models.Helpers.Common.ClientHeader;
        }

        public string DeviceSpecificInfo()
        {
            return "";
        }

        /// <summary>
        /// Overwrites the stored admin credentials with this router's built-in defaults before
        /// trying them, and they stay in RouterDetails even if the login fails. The result is
        /// Success on both paths; only IsUsingDefaultCredentials records whether the defaults
        /// worked.
        /// </summary>
        public Models.RouterModels.InitialLoginResult InitialLogin()
        {
            AppData.RouterDetails.AdminUsername = "admin";
            AppData.RouterDetails.AdminPassword = "motorola";

            if (Login().LoginResultStatus == Models.RouterModels.LoginResultStatus.Success)
            {
                AppData.RouterDetails.IsUsingDefaultCredentials = true;
                return Models.RouterModels.InitialLoginResult.Success;
            }

            AppData.RouterDetails.IsUsingDefaultCredentials = false;
            return Models.RouterModels.InitialLoginResult.Success;
        }

        /// <summary>
        /// Any failure of loginRouter, including rejected credentials, is reported as
        /// ConnectionFailure since the boolean carries no reason.
        /// </summary>
        public Models.RouterModels.LoginResult Login()
        {
            if (loginRouter())
                return new Models.RouterModels.LoginResult { LoginResultStatus = Models.RouterModels.LoginResultStatus.Success };

            return new Models.RouterModels.LoginResult { LoginResultStatus = Models.RouterModels.LoginResultStatus.ConnectionFailure };
        }

        /// <summary>
        /// Success needs both an HTTP 200 and a body that does not mention "login" in any letter
        /// case; a 200 reply that still contains that word counts as a failed login.
        /// </summary>
        private bool loginRouter()
        {
            var request = new RestSharp.RestRequest($"/goform/login", RestSharp.Method.POST, RestSharp.DataFormat.Json);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("loginUsername", AppData.RouterDetails.AdminUsername);
            request.AddParameter("loginPassword", AppData.RouterDetails.AdminPassword);

            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return false;

            if (response.Content.ToLower().Contains("login"))
                return false;


            return true;
        }

        /// <summary>
        /// The status code is read but not acted on, so a failed logout is silent.
        /// </summary>
        public void Logout()
        {
            var request = new RestSharp.RestRequest($"/logout.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);

            var response = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Example: "Kid's Tablet (2)" becomes "Kids-Tablet-2" after spaces turn into hyphens and
        /// the listed punctuation is dropped.
        /// </summary>
        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return DeviceNameFormat(deviceName);
        }

        public void SyncLaunch()
        {
        }

        /// <summary>
        /// Both results are discarded; the calls are made for their side effects, such as
        /// ScanForNewDevices adding newly seen devices to AppData.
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

        /// <summary>
        /// Merges the live DHCP client list into AppData's known devices and returns whatever that
        /// merge returns.
        /// </summary>
        public System.Collections.Generic.List<Models.RouterModels.DeviceDetails> ScanForNewDevices()
        {
            var connectedDevices = ConnectedDevices();
            return AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices, true);
        }

        public System.Collections.Generic.List<Models.RouterModels.DeviceDetails> ConnectedDevices()
        {
            return getConnectedDevices();
        }

        /// <summary>
        /// Returns an empty list on a non-200 reply; otherwise scans the page text line by line for
        /// the script call that fills the DHCP client table.
        /// </summary>
        private System.Collections.Generic.List<Models.RouterModels.DeviceDetails> getConnectedDevices()
        {
            var request = new RestSharp.RestRequest($"/MotoRgDhcp.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);
            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return new System.Collections.Generic.List<Models.RouterModels.DeviceDetails>();

            var connectedDevices = new System.Collections.Generic.List<Models.RouterModels.DeviceDetails>();
            try
            {
                using (System.IO.StringReader reader = new System.IO.StringReader(response.Content))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("setTBodyInnerHTML(\"MotoRgDhcpClientList\""))
                        {
                            // The table HTML is passed as a single-quoted script argument, so the
                            // text between the first and second single quote is taken as the
                            // fragment; a line with no quote throws here and ends parsing via the
                            // catch.
                            var content = line.Split('\'')[1];
                            var doc = new HtmlAgilityPack.HtmlDocument();
                            doc.LoadHtml(content);

                            var rows = doc.DocumentNode.Descendants("TR");
                            var tdCols = rows.Select(tr => new { tr, tds = tr.Descendants("TD").ToArray() });
                            // Cell 0 is the IP, cell 1 the MAC and cell 5 the name; a row with
                            // fewer than six cells throws while this lazy query is enumerated, so
                            // devices added before that row are kept and later rows are lost.
                            var columns = tdCols.Select(c => new { Name = c.tds[5].InnerText, Mac = c.tds[1].InnerText, Ip = c.tds[0].InnerText });

                            foreach (var item in columns)
                            {
                                var device = new Models.RouterModels.DeviceDetails();
                                device.DeviceName = item.Name;
                                device.DeviceIpAddress = item.Ip;
                                // The non-breaking-space entity is stripped before
                                // MacAddressFormat so the padded cell text does not reach the
                                // formatter.
                                device.MacAddress = Models.Helpers.Common.MacAddressFormat(item.Mac.Replace("&nbsp;", ""));

                                connectedDevices.Add(device);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return connectedDevices;
        }

        /// <summary>
        /// Reads the MAC filter page; every returned entry is marked Blocked with
        /// RestrictMode.Block, since this router's filter list is used purely as a block list.
        /// </summary>
        private System.Collections.Generic.List<Models.RouterModels.DeviceDetails> getBlockedDevices()
        {
            var request = new RestSharp.RestRequest($"/MotoMacFilter.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);
            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return new System.Collections.Generic.List<Models.RouterModels.DeviceDetails>();

            var blockedDevices = new System.Collections.Generic.List<Models.RouterModels.DeviceDetails>();
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(response.Content);

                // Only rows with a child holding a RemoveMacFilter reference are considered, which
                // keeps header and layout rows out.
                var tableRows = doc.DocumentNode.Descendants("tr").Where(row => row.ChildNodes.Any(m => m.InnerHtml.Contains("RemoveMacFilter")));

                foreach (var tableRow in tableRows)
                {
                    // The row that also carries ClearAllMac is skipped so it is never parsed as a
                    // filter entry.
                    if(tableRow.InnerHtml.Contains("ClearAllMac"))
                        continue;

                    var columns = tableRow.Descendants("td").ToArray();

                    if (columns.Count() < 4)
                        continue;

                    var device = new Models.RouterModels.DeviceDetails();
                    // Int32.Parse throws on a non-numeric index cell, and the catch then returns
                    // only the entries read so far.
                    device.Vm2Index = Int32.Parse(columns[0].InnerText.Replace("&nbsp;", "").Trim());
                    // The MAC is only trimmed, not passed through MacAddressFormat, so it keeps
                    // the router's own form; BlockDevice compares MACs ignoring case for that
                    // reason.
                    device.MacAddress = columns[1].InnerText.Trim();
                    device.Blocked = true;
                    device.RestrictMode = Models.RouterModels.RestrictMode.Block;

                    var tmpDoc = new HtmlAgilityPack.HtmlDocument();
                    tmpDoc.LoadHtml(columns[2].InnerHtml);

                    // The onclick text of the Remove button is kept whole; removeMacFiltereering
                    // later pulls the entry id out of it, so an entry without such a button gets a
                    // null segment and cannot be removed.
                    var tmpSegment = tmpDoc.DocumentNode.Descendants("input")
                                           .Where(input => input.GetAttributeValue("value", "") == "Remove")
                                           .Select(input => input.Attributes["onclick"].Value);

                    device.VmStorageSegment = tmpSegment.FirstOrDefault();

                    blockedDevices.Add(device);
                }
            }
            catch (Exception ex)
            {
            }

            return blockedDevices;
        }

        /// <summary>
        /// Both mode queries answer Disabled and the setter below ignores its argument, so wireless
        /// MAC filter mode is reported as unsupported even though filtering itself is used for
        /// blocking.
        /// </summary>
        public Models.RouterModels.WirelessMacFilteringMode WifiMacFilterPreferedMode()
        {
            return Models.RouterModels.WirelessMacFilteringMode.Disabled;
        }

        public Models.RouterModels.WirelessMacFilteringMode WifiMacFilteringMode()
        {
            return Models.RouterModels.WirelessMacFilteringMode.Disabled;
        }

        public void WifiMacFilteringMode(Models.RouterModels.WirelessMacFilteringMode mode)
        {
        }

        public void WifiMacFilteringAddDevice(Models.RouterModels.DeviceDetails addDevice)
        {
            addMacFiltering(addDevice);
        }

        /// <summary>
        /// The list overload does nothing; only the single-device overload above posts to the
        /// router.
        /// </summary>
        public void WifiMacFilteringAddDevice(System.Collections.Generic.List<Models.RouterModels.DeviceDetails> addDevices)
        {
        }

        public void WifiMacFilteringRemoveDevice(Models.RouterModels.DeviceDetails removeDevice)
        {
            removeMacFiltereering(removeDevice);
        }

        /// <summary>
        /// Action "1" with the MAC in the new-entry field adds a filter entry; the remove field is
        /// sent empty and the status code is ignored.
        /// </summary>
        private void addMacFiltering(Models.RouterModels.DeviceDetails addDevice)
        {
            var request = new RestSharp.RestRequest($"/goform/MotoMacFilter", RestSharp.Method.POST, RestSharp.DataFormat.Json);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("motoNewMacFilter", addDevice.MacAddress);
            request.AddParameter("motoMacFilterAction", "1");
            request.AddParameter("motoRemoveMacFilter", "");

            var response = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Action "2" removes the entry whose id is sent in the remove field, with the new-entry
        /// field left empty.
        /// </summary>
        private void removeMacFiltereering(Models.RouterModels.DeviceDetails removeDevice)
        {
            var request = new RestSharp.RestRequest($"/goform/MotoMacFilter", RestSharp.Method.POST, RestSharp.DataFormat.Json);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("motoNewMacFilter", "");
            request.AddParameter("motoMacFilterAction", "2");

            // Takes the first run of digits in the Remove button's onclick text, e.g. a segment of
            // "RemoveMacFilter(12)" yields "12"; the device must therefore come from
            // getBlockedDevices or have that segment copied over, as BlockDevice does.
            var filterId = System.Text.RegularExpressions.Regex.Match(removeDevice.VmStorageSegment, @"\d+").Value;

            request.AddParameter("motoRemoveMacFilter", filterId);

            var response = Client.Execute(request).StatusCode;
        }

        /// <summary>
        /// Does nothing, so clearing the whole filter list is not available through this class.
        /// </summary>
        public void WifiMacFilteringRemoveAllDevices()
        {
        }

        public System.Collections.Generic.List<Models.RouterModels.DeviceDetails> WifiMacFilteringFilterList()
        {
            return getBlockedDevices();
        }

        /// <summary>
        /// Spaces become hyphens first so word breaks survive the removal pass; each listed string
        /// is then deleted in turn. Characters not in the list, such as hyphen, underscore or a
        /// closing brace, pass through unchanged.
        /// </summary>
        private string DeviceNameFormat(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-"); // replace white spaces first
            return new System.Collections.Generic.List<string>() { "'", "\"", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "=", "+", "[", "]", "{", "|", ";", ":", "'", ",", ".", "<", ">", "/", "?" }
                    .Aggregate(deviceName, (current, charsToRemove) => current.Replace(charsToRemove, string.Empty));
        }

        /// <summary>
        /// Answers Online without contacting the router; RouterOnlineStatus is the call that
        /// actually probes it.
        /// </summary>
        public Models.RouterDetection.RouterStatus RouterStatusUpdate()
        {
            return Models.RouterDetection.RouterStatus.Online;
        }

        public Models.RouterDetection.RouterStatus RouterOnlineStatus()
        {
            return GetOnlineStatus();
        }

        private Models.RouterDetection.RouterStatus GetOnlineStatus()
        {
            return getDeviceInfo();
        }

        /// <summary>
        /// A non-200 reply or a page containing "Denied" both count as Unavailable, so a session
        /// the router no longer accepts reads the same as an unreachable router.
        /// </summary>
        private Models.RouterDetection.RouterStatus getDeviceInfo()
        {
            var request = new RestSharp.RestRequest($"/MotoConnection.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);
            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return Models.RouterDetection.RouterStatus.Unavailable;

            if (response.Content.Contains("Denied"))
                return Models.RouterDetection.RouterStatus.Unavailable;

            return Models.RouterDetection.RouterStatus.Online;
        }

        public void RouterVersionInfo()
        {
            getAbout();
        }

        /// <summary>
        /// On a non-200 reply, or any parse failure inside the try, FwVersion and Model keep their
        /// previous values.
        /// </summary>
        private void getAbout()
        {
            var request = new RestSharp.RestRequest($"/MotoSwInfo.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);
            var response = Client.Execute(request);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    var doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(response.Content);

                    // Takes the last row whose text mentions SOFTWARE in any case, splits it on
                    // carriage returns and keeps the third piece. Example: row text "\r\n Software
                    // Version\r\n AB12-3.4\r\n" splits into "", "\n Software Version", "\n
                    // AB12-3.4", "\n", and piece 2 cleans up to "AB12-3.4".
                    var fwVersion = doc.DocumentNode.Descendants("tr").Where(input => input.InnerText.ToUpper().Contains("SOFTWARE"))
                                                 .Select(input => input.InnerText).LastOrDefault().Split('\r')[2].Replace("\n", "").Trim();

                    AppData.RouterDetails.FwVersion = fwVersion;
                    // Model is a fixed prefix plus the text before the first hyphen, so "AB12-3.4"
                    // gives the prefix followed by "AB12".
                    AppData.RouterDetails.Model = "Motorola " + fwVersion.Split('-')[0];
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Fills SSID, passphrase and enabled state from the named form fields of one radio page;
        /// the steps run in order, so an exception part way, for example a missing select, leaves
        /// every later field unset.
        /// </summary>
        private void GetWirelessDetails(string content, Models.RouterModels.WirelessNetwork wirelessNetwork)
        {
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(content);

                var ssid = doc.DocumentNode.Descendants("input")
                              .Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicSSID")
                              .Select(input => input.Attributes["value"].Value);

                wirelessNetwork.Ssid = ssid.FirstOrDefault();

                var password = doc.DocumentNode.Descendants("input")
                                  .Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicSecKey")
                                  .Select(input => input.Attributes["value"].Value);

                wirelessNetwork.Passphrase = password.FirstOrDefault();

                var enabled = doc.DocumentNode.Descendants("select").Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicEnabled");
                // HtmlAgilityPack writes a bare selected attribute as selected="", so this matches
                // only when the Enabled option is the one marked selected.
                wirelessNetwork.Enabled = enabled.FirstOrDefault().InnerHtml.Contains("selected=\"\">Enabled");

                var channelInputs = from input in doc.DocumentNode.Descendants("select").Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicChannel")
                                    from selected in input.Descendants("option")
                                    select new { input, selected };

                // Pairs each option with its select and keeps the value of the first option whose
                // markup contains "selected"; if none is marked, the stored field becomes null.
                var currentChannel = channelInputs.Where(c => c.selected.OuterHtml.Contains("selected"))
                                                  .Select(c => c.selected.Attributes["value"].Value);

                MotoWlanBasicChannel = currentChannel.FirstOrDefault();

                var bandwidthInputs = from input in doc.DocumentNode.Descendants("select").Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicBandwidth")
                                      from selected in input.Descendants("option")
                                      select new { input, selected };

                var bandwidth = bandwidthInputs.Where(c => c.selected.OuterHtml.Contains("selected"))
                                               .Select(c => c.selected.Attributes["value"].Value);

                MotoWlanBasicBandwidth = bandwidth.FirstOrDefault();

                var protMgmtFrmInputs = from input in doc.DocumentNode.Descendants("select").Where(input => input.GetAttributeValue("name", "") == "MotoWlanBasicProtMgmtFrm")
                                        from selected in input.Descendants("option")
                                        select new { input, selected };

                var protMgmtFrm = protMgmtFrmInputs.Where(c => c.selected.OuterHtml.Contains("selected"))
                                                   .Select(c => c.selected.Attributes["value"].Value);

                MotoWlanBasicProtMgmtFrm = protMgmtFrm.FirstOrDefault();

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same parsing as GetWirelessDetails for the guest page's field names, without the
        /// channel, bandwidth and protected-frame settings.
        /// </summary>
        private void GetWirelessGuestDetails(string content, Models.RouterModels.WirelessNetwork wirelessNetwork)
        {
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(content);

                var ssid = doc.DocumentNode.Descendants("input")
                              .Where(input => input.GetAttributeValue("name", "") == "MotoWlanGuestSSID")
                              .Select(input => input.Attributes["value"].Value);

                wirelessNetwork.Ssid = ssid.FirstOrDefault();

                var password = doc.DocumentNode.Descendants("input")
                                  .Where(input => input.GetAttributeValue("name", "") == "MotoWlanGuestSecKey")
                                  .Select(input => input.Attributes["value"].Value);

                wirelessNetwork.Passphrase = password.FirstOrDefault();

                var enabled = doc.DocumentNode.Descendants("select").Where(input => input.GetAttributeValue("name", "") == "MotoWlanGuestEnabled");
                wirelessNetwork.Enabled = enabled.FirstOrDefault().InnerHtml.Contains("selected=\"\">Enabled");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Asks the guest page for the other radio: the address value is 0 when the network just
        /// read is the 5Ghz one and 1 otherwise, so wirelessNetwork1.Name must be set before this
        /// call.
        /// </summary>
        private RestSharp.IRestResponse WirelessSwitchGuestChannel(Models.RouterModels.WirelessNetwork wirelessNetwork1)
        {
            var request = new RestSharp.RestRequest($"/goform/MotoWlanGuest", RestSharp.Method.POST, RestSharp.DataFormat.Json);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            int addr = (wirelessNetwork1.Name.Contains("5Ghz")) ? 0 : 1;

            request.AddParameter("MotoWlanGuestMacAddress", addr);
            request.AddParameter("MotoWlanGuestAction", "99");

            return Client.Execute(request);
        }

        /// <summary>
        /// Same switch for the primary page; e.g. a first network named "Primary 2.4Ghz" has no
        /// "5Ghz" in its name, so 1 is sent. The returned response body is parsed as the other
        /// radio.
        /// </summary>
        private RestSharp.IRestResponse WirelessSwitchChannel(Models.RouterModels.WirelessNetwork wirelessNetwork1)
        {
            var request = new RestSharp.RestRequest($"/goform/MotoWlanBasic", RestSharp.Method.POST, RestSharp.DataFormat.Json);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            int addr = (wirelessNetwork1.Name.Contains("5Ghz")) ? 0 : 1;

            request.AddParameter("MotoWlanBasicMacAddress", addr);
            request.AddParameter("MotoWlanBasicAction", "99");

            var response = Client.Execute(request);
            return Client.Execute(request);
        }

        /// <summary>
        /// Returns an empty list when the first page fails; otherwise always two entries, the
        /// second parsed from the switch response without any status check.
        /// </summary>
        private System.Collections.Generic.List<Models.RouterModels.WirelessNetwork> GetWirelessNetworkPrimary()
        {
            var list = new System.Collections.Generic.List<Models.RouterModels.WirelessNetwork>();
            var request = new RestSharp.RestRequest($"/MotoWlanBasic.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);
            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return list;

            var wirelessNetwork1 = new Models.RouterModels.WirelessNetwork();
            var wirelessNetwork2 = new Models.RouterModels.WirelessNetwork();

            wirelessNetwork1.WirelessNetworkType = Models.RouterModels.WirelessNetworkType.Primary;
            // SsidBroadcast is assumed true and never read from the page.
            wirelessNetwork1.SsidBroadcast = true;

            wirelessNetwork2.WirelessNetworkType = Models.RouterModels.WirelessNetworkType.Primary;
            wirelessNetwork2.SsidBroadcast = true;

            // The phrase about the 2.4GHz radio on the first page decides which band it shows; the
            // second network gets the other band's name.
            if (response.Content.ToUpper().Contains("THE 2.4GHZ RADIO"))
            {
                wirelessNetwork1.Name = "Primary 2.4Ghz";
                wirelessNetwork2.Name = "Primary 5Ghz";
            }
            else
            {
                wirelessNetwork1.Name = "Primary 5Ghz";
                wirelessNetwork2.Name = "Primary 2.4Ghz";
            }

            GetWirelessDetails(response.Content, wirelessNetwork1);
            list.Add(wirelessNetwork1);

            var response2 = WirelessSwitchChannel(wirelessNetwork1);

            // Both networks are filled by GetWirelessDetails, so the private channel, bandwidth
            // and frame fields end up holding the second radio's values.
            GetWirelessDetails(response2.Content, wirelessNetwork2);
            list.Add(wirelessNetwork2);

            return list;
        }

        private System.Collections.Generic.List<Models.RouterModels.WirelessNetwork> GetWirelessNetworkGuest()
        {
            var list = new System.Collections.Generic.List<Models.RouterModels.WirelessNetwork>();
            var request = new RestSharp.RestRequest($"/MotoWlanGuest.asp", RestSharp.Method.GET, RestSharp.DataFormat.Json);
            var response = Client.Execute(request);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return list;

            var wirelessNetwork1 = new Models.RouterModels.WirelessNetwork();
            var wirelessNetwork2 = new Models.RouterModels.WirelessNetwork();

            wirelessNetwork1.WirelessNetworkType = Models.RouterModels.WirelessNetworkType.Guest;
            wirelessNetwork1.SsidBroadcast = true;

            wirelessNetwork2.WirelessNetworkType = Models.RouterModels.WirelessNetworkType.Guest;
            wirelessNetwork2.SsidBroadcast = true;

            // The guest page's band is judged by whether the guest0 name appears as element text;
            // without it the first page is treated as the 5Ghz guest network.
            if (response.Content.ToUpper().Contains(">MOTO_GUEST0<"))
            {
                wirelessNetwork1.Name = "Guest 2.4Ghz";
                wirelessNetwork2.Name = "Guest 5Ghz";
            }
            else
            {
                wirelessNetwork1.Name = "Guest 5Ghz";
                wirelessNetwork2.Name = "Guest 2.4Ghz";
            }

            GetWirelessGuestDetails(response.Content, wirelessNetwork1);
            list.Add(wirelessNetwork1);

            var response2 = WirelessSwitchGuestChannel(wirelessNetwork1);

            GetWirelessGuestDetails(response2.Content, wirelessNetwork2);
            list.Add(wirelessNetwork2);

            return list;
        }

        /// <summary>
        /// Yields primary pair then guest pair, up to four entries; a failed first request on
        /// either page drops only that pair.
        /// </summary>
        public System.Collections.Generic.List<Models.RouterModels.WirelessNetwork> GetWirelessNetworks()
        {
            var list = new System.Collections.Generic.List<Models.RouterModels.WirelessNetwork>();
            list.AddRange(GetWirelessNetworkPrimary());
            list.AddRange(GetWirelessNetworkGuest());

            return list;
        }

        public System.Collections.Generic.List<Models.RouterModels.DeviceDetails> Restrictions()
        {
            return getBlockedDevices();
        }

        public void BlockAll(bool block)
        {
        }

        /// <summary>
        /// Reads the live filter list first so a block on an already blocked device, or an unblock
        /// on one not in the list, returns without posting. Contains relies on DeviceDetails' own
        /// equality.
        /// </summary>
        public void BlockDevice(Models.RouterModels.DeviceDetails blockDevice, bool block)
        {
            var blockedDevices = getBlockedDevices();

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

                // The router removes entries by id, so the index and Remove segment are copied
                // from the listed entry with the same MAC, compared ignoring case.
                blockDevice.Vm2Index = blockedDevices.Where(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).FirstOrDefault().Vm2Index;
                blockDevice.VmStorageSegment = blockedDevices.Where(m => m.MacAddress.ToUpper() == blockDevice.MacAddress.ToUpper()).FirstOrDefault().VmStorageSegment;

                WifiMacFilteringRemoveDevice(blockDevice);
            }
        }

        /// <summary>
        /// Group blocking, factory reset and disabling the app have empty bodies and send nothing
        /// to the router.
        /// </summary>
        public void BlockGroup(Models.RouterModels.DeviceGroups blockDevice, bool block)
        {
        }

        public void FactoryReset()
        {
        }

        public void DisableApp(bool disableApp)
        {
        }

        /// <summary>
        /// Fixed text shown to the user; nothing in this class performs the reset it describes.
        /// </summary>
        public string RouterFactoryResetInstructions()
        {
            return "Reset Router to Factory Defaults: On the back of the Router Modem there is a reset button. Hold button down and powered on, keep holding the pin in for 60 seconds while device is powered on. Wait until the lights all flash on the router a few times WARNING: Resetting Router to factory defaults will reset the Wifi SSID and passwords also  to the settings on the router label. Alternatively speak to your Operator or Manufacturer and reset your Settings password from  their technical support helpline / website";
        }

        public string RouterCredentialsInstructions()
        {
            return "Enter the Router Admin Settings Username and Password and press Return\nNOTE: This is NOT the Wifi Password!\n";
        }

        /// <summary>
        /// Rebooting is reported as unsupported by returning false without any request.
        /// </summary>
        public bool Reboot()
        {
            return false;
        }

        /// <summary>
        /// From here to the end of the class, each member either does nothing or returns false or
        /// an empty list without contacting the router, so callers must treat these features as
        /// unavailable on this model.
        /// </summary>
        public System.Collections.Generic.List<Models.RouterModels.DeviceDetails> GetAddressReservation()
        {
            return new System.Collections.Generic.List<Models.RouterModels.DeviceDetails>();
        }

        public bool UseRouterAsDHCPServer(bool enable)
        {
            return false;
        }

        public bool AddressReservationAddRange(System.Collections.Generic.List<Models.RouterModels.DeviceDetails> deviceDetails)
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

        public bool ScheduleCreate(Models.RouterModels.Schedule schedule)
        {
            return false;
        }

        public System.Collections.Generic.List<Models.RouterModels.Schedule> SchedulesGet()
        {
            return new System.Collections.Generic.List<Models.RouterModels.Schedule>();
        }

        public bool ScheduleDelete(Models.RouterModels.Schedule schedule)
        {
            return false;
        }

        public bool ScheduleUpdate(Models.RouterModels.Schedule schedule)
        {
            return false;
        }

        public System.Collections.Generic.List<Models.RouterModels.DeviceDetails> SchedulesPerDeviceGet()
        {
            return new System.Collections.Generic.List<Models.RouterModels.DeviceDetails>();
        }

        public bool SchedulesPerDeviceSet(System.Collections.Generic.List<Models.RouterModels.DeviceDetails> devices, Models.RouterModels.Schedule schedule)
        {
            return false;
        }

        public bool ScheduleDeviceEnable(Models.RouterModels.Schedule schedule, Models.RouterModels.DeviceDetails device, bool enable)
        {
            return false;
        }

        public bool ScheduleEnable(Models.RouterModels.Schedule schedule, bool enable)
        {
            return false;
        }

        /// <summary>
        /// Restriction by mode is a no-op for lists and single devices alike; per-device blocking
        /// goes through BlockDevice instead.
        /// </summary>
        public void Restrict(System.Collections.Generic.List<Models.RouterModels.DeviceDetails> blockDevice, Models.RouterModels.RestrictMode restrictMode)
        {
        }

        public bool DeviceRemove(System.Collections.Generic.List<Models.RouterModels.DeviceDetails> devices)
        {
            return false;
        }

        public bool IsBlockAllEnabled()
        {
            return false;
        }
        public void Restrict(Models.RouterModels.DeviceDetails blockDevice, Models.RouterModels.RestrictMode restrictMode)
        {
        }
        public void RestrictionsRemoveAll()
        {
        }
        /// <summary>
        /// An empty event log means no entries were read, not that the router logged nothing.
        /// </summary>
        public System.Collections.Generic.List<System.Collections.Generic.List<string>> GetEventLog()
        {
            return new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
        }
        /// <summary>
        /// Guest Wi-Fi state is reported as off here even though GetWirelessNetworks reads an
        /// Enabled flag for the guest networks.
        /// </summary>
        public bool IsGuestWifiEnabled()
        {
            return false;
        }
        public bool SetGuestWiFi(bool enable)
        {
            return false;
        }
        public System.Collections.Generic.List<Models.RouterModels.UrlService> GetKnownServiceBlacklist()
        {
            return new System.Collections.Generic.List<Models.RouterModels.UrlService>();
        }
        public bool SetKnownServiceBlacklist(bool addService, Models.RouterModels.UrlServiceName service)
        {
            return false;
        }
        public System.Collections.Generic.List<string> GetServiceBlacklist()
        {
            return new System.Collections.Generic.List<string>();
        }
        public bool SetServiceBlacklist(System.Collections.Generic.List<string> blackList)
        {
            return false;
        }
        public bool SchedulesApply()
        {
            return false;
        }
        public bool IsScheduleActive(Models.RouterModels.DeviceDetails device)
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
        public bool PrioritizationDevice(Models.RouterModels.DeviceDetails device, string prioritization, Models.RouterModels.Prioritization priority)
        {
            return false;
        }
        /// <summary>
        /// Bitrate statistics are not collected, so the snapshot is always an empty list.
        /// </summary>
        public System.Collections.Generic.List<Models.RouterModels.InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return new System.Collections.Generic.List<Models.RouterModels.InternetUsDsBpsStats>();
        }
    }
}
