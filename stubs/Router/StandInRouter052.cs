// Stand-in for a home WiFi router of the Router052 model (AVM FRITZ!Box): the lua web admin that
// src/WiFiController/Router/RouterF8/Router052.cs (with Router052.EventLog.cs)
// drives, pages and forms as that controller reads and posts them.
// It listens on http://127.0.0.1:PORT/ and keeps its state in memory: the devices and each one's filter profile, the filter
// profiles (the built-in filtprof1-4 and time profiles with their timer: per day, Monday first, the periods the profile is
// online), the main WiFi, the guest WiFi, the event log, the login challenge, the sids and the password (user "admin").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace RouterStandIn
{
    public class StandInRouter052 : StandIns.StandInServer
    {
        const string Standard = "filtprof1";
        static readonly string[] BuiltIn = { Standard, "filtprof2", "filtprof3", "filtprof4" };

        public class Device
        {
            public string Uid;
            public string Name;
            public string Ip;
            public string Mac;
            public bool Ethernet;
            public string Profile = Standard;
        }

        public class Profile
        {
            public string Id;
            public string Name;
            // per day, Monday = 0 ... Sunday = 6: the periods [from hour, to hour)
            public List<int[]>[] Periods = Enumerable.Range(0, 7).Select(d => new List<int[]>()).ToArray();
        }

        string password;
        string challenge = "";
        int next;
        HashSet<string> sids;
        List<string> log;
        string ssid, psk, guestSsid, guestKey;
        bool guestOn;

        public List<Device> Devices { get; private set; }
        public List<Profile> Profiles { get; private set; }
        public string ModelNumber { get; } = "FRITZ!Box 7590";
        public string FirmwareVersion { get; } = "07.29";

        // port 0 picks a free port (read it back from Port)
        public void Start(int port, string password)
        {
            this.password = password;
            Devices = new List<Device>()
            {
                new Device() { Uid = "landevice1", Name = "Family-PC", Ip = "127.0.0.10", Mac = "00:1B:21:3A:4F:10", Ethernet = true },
                new Device() { Uid = "landevice2", Name = "Raspberry-Pi", Ip = "127.0.0.11", Mac = "B8:27:EB:12:34:56", Ethernet = true },
                new Device() { Uid = "landevice3", Name = "Annas-iPhone", Ip = "127.0.0.21", Mac = "3C:22:FB:11:22:33" },
                new Device() { Uid = "landevice4", Name = "Kids-Tablet", Ip = "127.0.0.22", Mac = "00:16:32:AB:CD:EF" },
                new Device() { Uid = "landevice5", Name = "Chromecast", Ip = "127.0.0.23", Mac = "00:1A:11:44:55:66" }
            };
            Profiles = new List<Profile>()
            {
                new Profile() { Id = BuiltIn[0], Name = "Standard" },
                new Profile() { Id = BuiltIn[1], Name = "Guest" },
                new Profile() { Id = BuiltIn[2], Name = "Unrestricted" },
                new Profile() { Id = BuiltIn[3], Name = "Blocked" }
            };
            var school = new Profile() { Id = "filtprof5", Name = "School nights" };
            for (int day = 0; day < 7; day++)
            {
                // online 06-21 Sunday to Thursday, all day Friday and Saturday
                school.Periods[day].Add(day == 4 || day == 5 ? new[] { 0, 24 } : new[] { 6, 21 });
            }
            Profiles.Add(school);
            next = 6;
            sids = new HashSet<string>();
            log = new List<string>();
            ssid = "HomeNet";
            psk = "blue-river-2417";
            guestSsid = "HomeNet-Guest";
            guestKey = "welcome-guest-3";
            AddLog("System started, firmware " + FirmwareVersion);
            Listen(port);
        }

        protected override string ContentType => "text/html; charset=utf-8";

        protected override int Route(HttpListenerRequest request, string body, out string page)
        {
            string path = request.Url.AbsolutePath;
            var form = ParseForm(request.Url.Query.TrimStart('?'));
            foreach (var pair in ParseForm(body))
                form[pair.Key] = pair.Value;
            bool post = request.HttpMethod == "POST";
            page = LoginPage();
            if (path == "/")
                return 200;
            if (path == "/logincheck.lua")
            {
                challenge = Guid.NewGuid().ToString("N").Substring(0, 8);
                page = "var g_challenge = \"" + challenge + "\";\n";
                return 200;
            }
            if (path == "/login.lua")
                return Login(Get(form, "response"), request.RemoteEndPoint.Address.ToString(), out page);
            string sid = Get(form, "sid");
            if (sid == null || !sids.Contains(sid))
                return 403;
            switch (path)
            {
                case "/home/home.lua":
                    sids.Remove(sid);
                    return 200;
                case "/net/network_user_devices.lua":
                    page = DeviceList();
                    return 200;
                case "/internet/kids_profilelist.lua":
                    if (Get(form, "delete") != null)
                        DeleteProfile(Get(form, "delete"));
                    page = Get(form, "edit") != null ? ProfilePage(Get(form, "edit")) : ProfileList();
                    return 200;
                case "/internet/kids_profileedit.lua":
                case "/data.lua":
                    if (Get(form, "apply") != null)
                        SaveProfile(form);
                    page = ProfileList();
                    return 200;
                case "/internet/kids_userlist.lua":
                    if (post)
                        SetDeviceProfiles(form);
                    page = UserList(sid);
                    return 200;
                case "/wlan/guest_access.lua":
                    if (post && Get(form, "apply") != null && Get(form, "validate") == null)
                    {
                        guestOn = Get(form, "activate_guest_access") == "on";
                        guestSsid = Get(form, "guest_ssid") ?? guestSsid;
                        guestKey = Get(form, "wpa_key") ?? guestKey;
                        AddLog("Guest access " + guestSsid + (guestOn ? " enabled" : " disabled"));
                    }
                    page = Html("<input type=\"checkbox\" name=\"activate_guest_access\" id=\"uiActive\"" + (guestOn ? " checked" : "") + ">\n" +
                        "<input type=\"text\" name=\"guest_ssid\" value=\"" + guestSsid + "\">\n" +
                        "<input type=\"text\" name=\"wpa_key\" value=\"" + guestKey + "\">\n" +
                        "<select name=\"sec_mode\"><option value=\"3\" selected=\"selected\">WPA2 (CCMP)</option></select>");
                    return 200;
                case "/wlan/encrypt.lua":
                    page = Html("<input type=\"text\" name=\"pskvalue\" value=\"" + psk + "\">");
                    return 200;
                case "/wlan/wlan_settings.lua":
                    page = Html("<input type=\"text\" name=\"SSID\" value=\"" + ssid + "\">");
                    return 200;
                case "/query.lua":
                    page = "{\"mq_log\":[" + string.Join(",", log.Select(l => "[\"" + l.Replace("\"", "'") + "\"]")) + "]}";
                    return 200;
                case "/system/reboot.lua":
                    // sids are kept, as the Router097 stand-in keeps its sessions
                    AddLog("restart requested by admin");
                    AddLog("System started, firmware " + FirmwareVersion);
                    page = Html("<p>restarting</p>");
                    return 200;
                case "/reboot.lua":
                    page = "{\"reboot_state\":\"0\"}";
                    return 200;
            }
            page = Html("<p>Not Found</p>");
            return 404;
        }

        int Login(string response, string remote, out string page)
        {
            string expected = challenge + "-" + Md5Utf16(challenge + "-" + password);
            challenge = "";
            if (response != expected || expected.StartsWith("-"))
            {
                AddLog("Login failed from " + remote);
                page = LoginPage();
                return 200;
            }
            string sid = Guid.NewGuid().ToString("N").Substring(0, 16);
            sids.Add(sid);
            AddLog("admin logged in from " + remote);
            page = "<!DOCTYPE html>\n<html>\n<head>\n<title>FRITZ!Box</title>\n" +
                   "<script type=\"text/javascript\" src=\"/js/popup.js?lang=en\"></script>\n</head>\n<body>\n<ul id=\"menu\">\n" +
                   "<li><a href=\"/internet/inetstat_monitor.lua?sid=" + sid + "\">Online Monitor</a></li>\n</ul>\n" +
                   "<table id=\"tProdukt\"><tr><td>" + ModelNumber + "</td><td>" + FirmwareVersion + "</td></tr></table>\n</body>\n</html>\n";
            return 200;
        }

        void SaveProfile(Dictionary<string, string> form)
        {
            string id = Get(form, "edit");
            var profile = Profiles.FirstOrDefault(p => p.Id == id && id != "");
            if (profile == null)
            {
                profile = new Profile() { Id = "filtprof" + next++ };
                Profiles.Add(profile);
            }
            profile.Name = Get(form, "name") ?? profile.Name;
            // timer_item_<i> = HHMM;<1 online, 0 not>;<days: Monday 1 ... Sunday 64>, each from that time on
            var items = form.Where(f => f.Key.StartsWith("timer_item_")).Select(f => f.Value.Split(';')).ToList();
            for (int day = 0; day < 7; day++)
            {
                var changes = items.Where(i => (int.Parse(i[2]) & (1 << day)) != 0).Select(i => new[] { int.Parse(i[0]) / 100, int.Parse(i[1]) })
                    .OrderBy(c => c[0]).ToList();
                profile.Periods[day].Clear();
                for (int c = 0; c < changes.Count; c++)
                {
                    int to = c + 1 < changes.Count ? changes[c + 1][0] : 24;
                    if (changes[c][1] == 1 && to > changes[c][0])
                        profile.Periods[day].Add(new[] { changes[c][0], to });
                }
            }
            AddLog("Access profile " + profile.Name + " saved");
        }

        void DeleteProfile(string id)
        {
            var profile = Profiles.FirstOrDefault(p => p.Id == id && !BuiltIn.Contains(id));
            if (profile == null)
                return;
            Profiles.Remove(profile);
            foreach (var device in Devices.Where(d => d.Profile == id))
                device.Profile = Standard;
            AddLog("Access profile " + profile.Name + " deleted");
        }

        void SetDeviceProfiles(Dictionary<string, string> form)
        {
            foreach (var device in Devices)
            {
                string id = Get(form, "profile:" + device.Uid);
                var profile = Profiles.FirstOrDefault(p => p.Id == id);
                if (profile == null || device.Profile == id)
                    continue;
                device.Profile = id;
                AddLog(device.Name + ": profile " + profile.Name);
            }
        }

        string DeviceList()
        {
            var text = new StringBuilder("local data = {\n[\"landevice:settings/landevice/list(name,ip,mac,UID,active,ethernet,guest,ipv6_ifid)\"] = {\n");
            for (int i = 0; i < Devices.Count; i++)
            {
                var d = Devices[i];
                text.Append("[" + (i + 1) + "] = {\n[\"UID\"] = \"" + d.Uid + "\",\n[\"name\"] = \"" + d.Name + "\",\n[\"ip\"] = \"" + d.Ip +
                            "\",\n[\"mac\"] = \"" + d.Mac + "\",\n[\"active\"] = \"1\",\n[\"ethernet\"] = \"" + (d.Ethernet ? 1 : 0) +
                            "\",\n[\"guest\"] = \"0\",\n[\"ipv6_ifid\"] = \"\",\n},\n");
            }
            return text + "}\n[\"landevice:settings/landevice0\"] = \"\",\n}\n";
        }

        string ProfileList()
        {
            var rows = Profiles.Select(p => "<tr><td>" + p.Name + "</td><td>" + (p.Periods.Any(d => d.Count > 0) ? "limited" : "unlimited") +
                "</td><td></td><td></td><td></td><td><button type=\"submit\" name=\"edit\" value=\"" + p.Id + "\"></button></td></tr>\n");
            return Html("<table id=\"uiProfileList\">\n<tr><th>Name</th><th>Online time</th><th></th><th></th><th></th><th></th></tr>\n" +
                string.Concat(rows) + "</table>");
        }

        string ProfilePage(string id)
        {
            var profile = Profiles.FirstOrDefault(p => p.Id == id) ?? new Profile();
            var days = Enumerable.Range(0, 7).Select(d => "[" + string.Join(",", profile.Periods[d].Select(p =>
                $"new Period(new Moment({d},{p[0]},0),new Moment({d},{p[1]},0),'col0')")) + "]");
            return Html("<input type=\"text\" name=\"name\" value=\"" + profile.Name + "\">\n<script type=\"text/javascript\">\n" +
                "gTimer = new Timer(\"uiTimer\",[" + string.Join(",", days) + "]\n);\n</script>");
        }

        string UserList(string sid)
        {
            var rows = Devices.Select(d => "<tr><td>" + d.Name + "</td><td>" + Profiles.First(p => p.Id == d.Profile).Name +
                "</td><td></td><td></td><td><button type=\"submit\" name=\"edit\" value=\"" + d.Profile + "\" id=\"uiEdit:" + d.Uid + "\"></button></td></tr>\n");
            return Html("<form method=\"POST\" action=\"/internet/kids_userlist.lua\">\n<input type=\"hidden\" name=\"sid\" value=\"" + sid + "\">\n" +
                "<table id=\"uiDevices\" data-default=\"filtprof1\">\n<tr><th>Device</th><th>Profile</th><th></th><th></th><th></th></tr>\n" +
                string.Concat(rows) + "</table>\n</form>");
        }

        static string LoginPage()
        {
            return Html("<script type=\"text/javascript\" src=\"/logincheck.lua\"></script>\n<form method=\"POST\" action=\"/login.lua\">\n" +
                "<input type=\"hidden\" id=\"username\" name=\"username\" value=\"\">\n" +
                "<input type=\"password\" id=\"uiPass\" name=\"response\" value=\"\">\n</form>");
        }

        static string Html(string body)
        {
            return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>FRITZ!Box</title>\n</head>\n<body>\n" + body + "\n</body>\n</html>\n";
        }

        void AddLog(string message)
        {
            log.Insert(0, DateTime.Now.ToString("dd.MM.yy HH:mm:ss") + " " + message);
        }

        static string Md5Utf16(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.Unicode.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
