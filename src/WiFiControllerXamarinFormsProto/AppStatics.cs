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

        // The cloud's base address; the head may point it elsewhere at start
        public static string IxveVioCloud
        {
            get { return WiFiBlockerCloud; }
            set { WiFiBlockerCloud = value; }
        }

        // Google receipt route, base64 and reversed: read it with HW
        public static string BZSLQA_CO_TIXVBP_XCM_ENHDK_ENIC_HOOTB_DCMB_HJGURNW = "=UGbn92bHRHcpV2YlJVemlmclZ3LpBXY";

        public static string HW(string value)
        {
            char[] chars = value.ToCharArray();
            System.Array.Reverse(chars);
            return new string(chars);
        }

        public static string[] OurProductIds = { "ixvevio.restrictions.unlock" };
    }
}
