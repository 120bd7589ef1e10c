// Stand-in for a home WiFi router of the Router097 model: the LuCI web admin that
// src/WiFiController/Router097.cs drives (pages and forms as that controller reads and posts them).
// It listens on http://127.0.0.1:PORT/ and keeps its state in memory: connected devices (its LAN is the loopback net it
// listens on), blocked MACs per band (2.4G, 5G), main 2.4G and 5G networks, 3 guest network slots, an event log,
// the admin sessions and the admin password (user "root").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace RouterStandIn
{
    public class StandInRouter : StandIns.StandInServer
    {
        const string StokPrefix = "/cgi-bin/luci/;stok=";
        const string LanPrefix = "127.0.0.";

        class Device
        {
            public string Mac;
            public string Port;
            public string Iface;
            public string Ip;
            public string Name;
        }

        class Network
        {
            public string Ssid;
            public string Security;
            public string Passphrase;
            public bool Enabled;
        }

        string password;
        List<Device> devices;
        List<string> blocked24;
        List<string> blocked5;
        Network main24;
        Network main5;
        List<Network> guests;
        List<string[]> log;
        HashSet<string> sessions;

        public string ModelNumber { get; } = "R097-AC1200";
        public string FirmwareVersion { get; } = "V1.0.14";

        // port 0 picks a free port (read it back from Port)
        public void Start(int port, string password)
        {
            this.password = password;
            devices = new List<Device>()
            {
                new Device() { Mac = "00:1B:21:3A:4F:10", Port = "LAN1", Iface = "eth0", Ip = LanPrefix + "10", Name = "Family-PC" },
                new Device() { Mac = "B8:27:EB:12:34:56", Port = "LAN2", Iface = "eth0", Ip = LanPrefix + "11", Name = "Raspberry-Pi" },
                new Device() { Mac = "3C:22:FB:11:22:33", Port = "WLAN", Iface = "wlan1", Ip = LanPrefix + "21", Name = "Annas-iPhone" },
                new Device() { Mac = "00:16:32:AB:CD:EF", Port = "WLAN", Iface = "wlan0", Ip = LanPrefix + "22", Name = "Kids-Tablet" },
                new Device() { Mac = "00:1A:11:44:55:66", Port = "WLAN", Iface = "wlan1", Ip = LanPrefix + "23", Name = "Chromecast" }
            };
            blocked24 = new List<string>();
            blocked5 = new List<string>();
            main24 = new Network() { Ssid = "HomeNet", Security = "WPA2PSK", Passphrase = "blue-river-2417", Enabled = true };
            main5 = new Network() { Ssid = "HomeNet-5G", Security = "WPA2PSK", Passphrase = "blue-river-2417", Enabled = true };
            guests = new List<Network>()
            {
                new Network() { Ssid = "HomeNet-Guest1", Security = "WPA2PSK", Passphrase = "visit-guest-1", Enabled = false },
                new Network() { Ssid = "HomeNet-Guest2", Security = "NONE", Passphrase = "", Enabled = false },
                new Network() { Ssid = "HomeNet-Guest", Security = "WPA2PSK", Passphrase = "welcome-guest-3", Enabled = false }
            };
            log = new List<string[]>();
            sessions = new HashSet<string>();
            AddLog("System", "System started, firmware " + FirmwareVersion);

            Listen(port);
        }

        protected override string ContentType => "text/html; charset=utf-8";

        protected override int Route(HttpListenerRequest request, string body, out string page)
        {
            string path = request.RawUrl;
            string query = "";
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                query = path.Substring(q + 1);
                path = path.Substring(0, q);
            }
            return Route(request.HttpMethod, path, query, body, request.RemoteEndPoint.Address.ToString(), out page);
        }

        int Route(string method, string path, string query, string body, string remote, out string page)
        {
            bool post = method == "POST";
            if (path == "/" || path == "/cgi-bin/luci" || path == "/cgi-bin/luci/")
            {
                page = LoginPage();
                return 200;
            }
            if (path == "/cgi-bin/luci/easy/firmware_check")
            {
                page = LoginPage();
                if (!post)
                    return 200;
                var form = ParseForm(body);
                string user = Get(form, "username");
                if (user == "root" && Get(form, "password") == password)
                {
                    string token = Guid.NewGuid().ToString("N");
                    sessions.Add(token);
                    AddLog("Admin", $"Admin {user} logged in from {remote}");
                    page = StartPage(token);
                    return 200;
                }
                AddLog("Admin", $"Wrong user name or password for {user} from {remote}");
                return 403;
            }
            if (!path.StartsWith(StokPrefix))
            {
                page = Html("Not Found", "<p>Not Found</p>");
                return 404;
            }
            string rest = path.Substring(StokPrefix.Length);
            int slash = rest.IndexOf('/');
            string stok = slash < 0 ? rest : rest.Substring(0, slash);
            string name = slash < 0 ? "" : rest.Substring(slash + 1);
            if (!sessions.Contains(stok))
            {
                page = LoginPage();
                return 403;
            }
            switch (name)
            {
                case "":
                case "expert/top":
                    page = StartPage(stok);
                    return 200;
                case "easy/logout":
                    sessions.Remove(stok);
                    AddLog("Admin", "Admin root logged out");
                    page = LoginPage();
                    return 200;
                case "expert/status":
                    page = StatusPage();
                    return 200;
                case "expert/status/client_tables":
                    page = ClientTablesPage();
                    return 200;
                case "expert/wireless/mac_filter":
                case "expert/wireless/mac_filter5G":
                    if (post)
                    {
                        var form = ParseForm(body);
                        string band = Get(form, "band");
                        if (band != "24g" && band != "5g")
                        {
                            page = Html("Bad Request", "<p>Bad Request</p>");
                            return 400;
                        }
                        SetBlocked(band == "24g" ? blocked24 : blocked5, band == "24g" ? "2.4G" : "5G", Get(form, "MacAddrs"));
                    }
                    page = name.EndsWith("5G") ? MacFilterPage(blocked5, "5g") : MacFilterPage(blocked24, "24g");
                    return 200;
                case "expert/wireless/wlan":
                    page = WlanPage(main24, "2.4G");
                    return 200;
                case "expert/wireless/wlan5G":
                    page = WlanPage(main5, "5G");
                    return 200;
                case "expert/wireless/wlan_multissid":
                    page = MultiSsidPage();
                    return 200;
                case "expert/wireless/multissid_edit":
                    {
                        var form = ParseForm(post ? body : query);
                        int slot;
                        if (!int.TryParse(Get(form, "interface"), out slot) || slot < 1 || slot > guests.Count)
                        {
                            page = Html("Bad Request", "<p>Bad Request</p>");
                            return 400;
                        }
                        if (post)
                        {
                            EditGuest(slot, form);
                            page = MultiSsidPage();
                        }
                        else
                        {
                            page = MultiSsidEditPage(slot);
                        }
                        return 200;
                    }
                case "expert/maintenance/Systemrebooting":
                    if (post && body.Contains("name=\"restartsystem\""))
                    {
                        // admin sessions are kept: Router097 retries a request with the token it was built with
                        AddLog("System", "System restart requested by root");
                        AddLog("System", "System started, firmware " + FirmwareVersion);
                        page = Html("Restarting", "<p>The router is restarting. Please wait.</p>");
                        return 200;
                    }
                    page = Html("Restart",
                        "<form method=\"post\" enctype=\"multipart/form-data\">\n" +
                        "<input type=\"submit\" name=\"restartsystem\" id=\"restartsystem\" value=\"Restart\">\n</form>");
                    return 200;
                case "expert/maintenance/log":
                    page = LogPage();
                    return 200;
            }
            page = Html("Not Found", "<p>Not Found</p>");
            return 404;
        }

        void SetBlocked(List<string> blocked, string band, string macAddrs)
        {
            var macs = (macAddrs ?? "").Split(',').Select(m => m.Trim()).Where(m => m.Length > 0).Distinct().ToList();
            foreach (var mac in macs.Where(m => !blocked.Contains(m)))
                AddLog("Access Control", $"MAC filter {band}: blocked {mac} {DeviceName(mac)}".Trim());
            foreach (var mac in blocked.Where(m => !macs.Contains(m)))
                AddLog("Access Control", $"MAC filter {band}: unblocked {mac} {DeviceName(mac)}".Trim());
            blocked.Clear();
            blocked.AddRange(macs);
        }

        void EditGuest(int slot, Dictionary<string, string> form)
        {
            var net = guests[slot - 1];
            net.Enabled = Get(form, "ssid_state") == "1";
            if (!string.IsNullOrEmpty(Get(form, "SSID_value")))
                net.Ssid = Get(form, "SSID_value");
            net.Security = string.IsNullOrEmpty(Get(form, "security_mode")) ? net.Security : Get(form, "security_mode");
            net.Passphrase = net.Security == "NONE" ? "" : Get(form, "PSKey") ?? net.Passphrase;
            AddLog("Wireless", $"Guest network {slot} {net.Ssid} {(net.Enabled ? "enabled" : "disabled")}");
        }

        string DeviceName(string mac)
        {
            var device = devices.FirstOrDefault(d => string.Equals(d.Mac, mac, StringComparison.OrdinalIgnoreCase));
            return device == null ? "" : $"({device.Name})";
        }

        void AddLog(string type, string message)
        {
            log.Insert(0, new string[] { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), type, message });
        }

        static string Enc(string text)
        {
            return WebUtility.HtmlEncode(text ?? "");
        }

        string Html(string title, string body)
        {
            return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>" + Enc(ModelNumber + " - " + title) +
                   "</title>\n</head>\n<body>\n" + body + "\n</body>\n</html>\n";
        }

        // the only page with the word login in it
        string LoginPage()
        {
            return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>Login</title>\n</head>\n<body>\n" +
                   "<form method=\"post\" action=\"/cgi-bin/luci/easy/firmware_check\">\n" +
                   "<input type=\"text\" name=\"username\" id=\"username\" value=\"\">\n" +
                   "<input type=\"password\" name=\"password\" id=\"password\" value=\"\">\n" +
                   "<input type=\"submit\" name=\"login\" id=\"login\" value=\"Login\">\n" +
                   "</form>\n</body>\n</html>\n";
        }

        string StartPage(string stok)
        {
            return Html("Home",
                "<p>Welcome, root.</p>\n" +
                "<a href=\"" + StokPrefix + stok + "/expert/top\">Expert mode</a>");
        }

        string StatusPage()
        {
            return Html("Status",
                "<table>\n" +
                "<tr><td>Model Number:</td><td>" + Enc(ModelNumber) + "</td></tr>\n" +
                "<tr><td>Firmware Version:</td><td>" + Enc(FirmwareVersion) + "</td></tr>\n" +
                "</table>");
        }

        string ClientTablesPage()
        {
            var line = new StringBuilder();
            foreach (var d in devices)
            {
                // a wireless device blocked on the band of its interface is off the air
                if (d.Iface == "wlan0" && blocked24.Contains(d.Mac) || d.Iface == "wlan1" && blocked5.Contains(d.Mac))
                    continue;
                string record = $"{{mac:\"{d.Mac}\",port:\"{d.Port}\",iface:\"{d.Iface}\",expires:\"86400\",ip:\"{d.Ip}\",type:\"DHCP\",name:\"{d.Name}\"}}";
                line.Append("dhcpClients.push(" + Enc(record) + ");");
            }
            return Html("Clients",
                "<script type=\"text/javascript\">\nvar dhcpClients = [];\n" + line + "\n</script>\n<table id=\"clients\"></table>");
        }

        string MacFilterPage(List<string> blocked, string band)
        {
            return Html("MAC Filter",
                "<script type=\"text/javascript\">\n" +
                "var filterMode = \"2\";\n" +
                "aclMac=\"" + string.Concat(blocked.Select(m => m + ";")) + "\";\n" +
                "</script>\n" +
                "<form method=\"post\">\n<input type=\"hidden\" name=\"band\" id=\"band\" value=\"" + band + "\">\n</form>");
        }

        string WlanPage(Network net, string band)
        {
            return Html("Wireless " + band,
                "<form method=\"post\">\n" +
                "<input type=\"text\" name=\"SSID_value\" id=\"SSID_value\" value=\"" + Enc(net.Ssid) + "\">\n" +
                "<input type=\"text\" name=\"security_mode\" id=\"security_mode\" value=\"" + Enc(net.Security) + "\">\n" +
                "<input type=\"password\" name=\"PSKey\" id=\"PSKey\" value=\"" + Enc(net.Passphrase) + "\">\n" +
                "</form>");
        }

        string MultiSsidPage()
        {
            return Html("Guest Networks",
                "<script type=\"text/javascript\">\n" +
                "var guests_ssid_list = [" + string.Join(",", guests.Select(g => "\"" + g.Ssid + "\"")) + "];\n" +
                "var guests_disabled_list = [" + string.Join(",", guests.Select(g => g.Enabled ? "\"0\"" : "\"1\"")) + "];\n" +
                "var guests_security_list = [" + string.Join(",", guests.Select(g => "\"" + g.Security + "\"")) + "];\n" +
                "</script>");
        }

        string MultiSsidEditPage(int slot)
        {
            var net = guests[slot - 1];
            return Html("Guest Network " + slot,
                "<form method=\"post\">\n" +
                "<input type=\"hidden\" name=\"interface\" id=\"interface\" value=\"" + slot + "\">\n" +
                "<input type=\"checkbox\" name=\"ssid_state\" id=\"ssid_state\" value=\"1\"" + (net.Enabled ? " checked" : "") + ">\n" +
                "<input type=\"text\" name=\"SSID_value\" id=\"SSID_value\" value=\"" + Enc(net.Ssid) + "\">\n" +
                "<input type=\"text\" name=\"security_mode\" id=\"security_mode\" value=\"" + Enc(net.Security) + "\">\n" +
                "<input type=\"password\" name=\"PSKey\" id=\"PSKey\" value=\"" + Enc(net.Passphrase) + "\">\n" +
                "</form>");
        }

        string LogPage()
        {
            var rows = new StringBuilder("<table>\n<tr><th>Time</th><th>Type</th><th>Event</th></tr>\n");
            foreach (var entry in log)
                rows.Append("<tr>\n<td>" + Enc(entry[0]) + "</td>\n<td>" + Enc(entry[1]) + "</td>\n<td>" + Enc(entry[2]) + "</td>\n</tr>\n");
            return Html("System Log", rows + "</table>");
        }
    }
}
