using System.Runtime.CompilerServices;

namespace WiFiControllerXamarinFormsProto
{
    public class AppStatics
    {
        public AppStatics()
        {
        }

        public static string WiFiSsidUnknown = "<unknown ssid>";
        public static string WiFiSsidUnavailable = "<unavailable ssid>";
        public static string WiFiSsidWlan = "wlan";
        public static string WiFiSsidWiFi = "wi-fi";

        public static string WiFiBlockerCloud = "https://cloud-service.example/";

        public static string[] OurProductIds = { "wifiblocker.restrictions.unlock" };
    }
}
