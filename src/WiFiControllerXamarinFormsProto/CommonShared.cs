/*
 * Holds the file names used for the app's stored JSON data, plus a padding string placed below
 * table content.
 */
namespace WiFiControllerXamarinFormsProto
{
    public class CommonShared
    {
        public CommonShared()
        {
        }

        public static readonly string FILE_ROUTER_SETUP = "RouterSetup.json";
        public static readonly string FILE_DEVICE_LIST = "Devices.json";
        public static readonly string FILE_PROFILE_LIST = "Profiles.json";
        public static readonly string FILE_SCHEDULE_LIST = "Schedules.json";
        public static readonly string FILE_APP_SETTINGS = "AppSettings.json";
        public static readonly string FILE_APP_STATS = "AppStats.json";


        /// <summary>
        /// A run of newlines only, used to leave blank space at the end of a table.
        /// </summary>
        public static readonly string TableFooterBreak = "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n";
    }
}
