/*
 * Holds string constants: AppPreferencies lists the key names under which settings and state are
 * stored, and AppSpecifics lists fixed app identity, link and tuning values. Code elsewhere reads
 * and writes storage by these keys, so changing a key's string value makes values already stored
 * under the old name unreachable.
 */
namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppPreferencies
    {
        public static readonly string MASK_MACADDRESS = "MaskMacAddress";
        public static readonly string RELIABILITYMODE = "ReliabilityMode";
        public static readonly string LANGUAGE = "Language";
        public static readonly string SETUPCOMPLETE = "RouterSetupComplete";
        public static readonly string EULA_ACCEPTED = "EulaAccepted";

        public static readonly string DEVICES_FILTER = "DevicesFilter";
        public static readonly string PEOPLE_FILTER = "PeopleFilter";
        public static readonly string BLOCK_ALL_STATE = "BlockAllState";

        public static readonly string APP_THEME = "AppTheme";
        public static readonly string APP_THEME_PREFERENCE = "AppThemePreference";

        public static readonly string IOSMIGRATIONTOVER3 = "iOSMigrationToVer3";

        public static readonly string ROUTER_USERNAME = "RouterUsername";
        public static readonly string ROUTER_PASSWORD = "RouterPassword";
        public static readonly string ROUTER_IPADDRESS = "RouterIpAddress";
        public static readonly string ROUTER_WPSPIN = "RouterWpsPin";
        public static readonly string APP_INSTALL_ID = "AppInstallId";
        public static readonly string PURCHASE_TOKEN_RESTRICTIONS = "PurchaseTokenRestrictions";
        public static readonly string RESTRICT_ORDERID = "RestrictOrderID";

        /// <summary>
        /// Used with SecureStorage by the launch counter, which stores 1 on the first launch of a
        /// build and adds one on each later launch.
        /// </summary>
        public static readonly string LAUNCH_COUNT = "LaunchCount";
        public static readonly string ROUTER_RESPONSE = "RouterResponse";

        /// <summary>
        /// Set to "true" in SecureStorage by the receipt verification helper when its install id
        /// date check fails or cannot be parsed.
        /// </summary>
        public static readonly string ISWIFIMACFILTER = "IsWiFiMACFIlter";
        public static readonly string MINVERSION = "MinVersion";
        public static readonly string ORIGVERSION = "OrigVersion";
        public static readonly string ISWIFIENABLEDANDROUTERVISIBLE = "IsWiFiEnabledAndRouterVisible";
    }

    public class AppSpecifics
    {
        public static readonly string APPNAME_FULL = "Control!Box";
        public static readonly string APPNAME_BRAND = "Control!Box";
        public static readonly string APPNAME_SUBTITLE = "";
        public static readonly string APP_WEBPAGE_URL = "https://www.vendor.example";
        public static readonly string APP_ITUNES_REVIEW_LINK = "https://itunes.apple.com/us/app/parental-control-box/id1447563397?ls=1&mt=8&action=write-review";
        public static readonly string APP_ITUNES_LINK = "https://itunes.apple.com/us/app/parental-control-box/id1447563397?ls=1&mt=8";
        public static readonly string APP_SUPPORT_EMAIL = "support@vendor.example";
        public static readonly string APP_SUPPORT_URL = "https://www.vendor.example/support";

        public static readonly bool ROUTER_USES_CRAPHTTPSCERTIFICICATES = true;

        public static readonly int APP_PROMPT_REVIEW_EVERY_X_LAUNCH_FOR_NEW_RELEASE = 22;
        public static readonly int APP_P = 14;
    }
}
