/*
 * Describes WPS state for one band: radio and SSID enable switches, WPS on/off, method, client
 * PIN, status, configured flag, elapsed time and AP PIN.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronWirelessWpsDetails
    {
        public int index { get; set; }
        public string band { get; set; }
        public string wlsEnable { get; set; }
        public string ssidEnable { get; set; }
        public string wlsWpsOnOff { get; set; }
        public string wlsWpsMethod { get; set; }
        public string wlsWpsClientPin { get; set; }
        public string wlsWpsStatus { get; set; }
        public string wlsWpsConfigured { get; set; }
        /// <summary>
        /// index and wlsWpsTimeElapsed are the only int members, while status and both PINs stay
        /// strings.
        /// </summary>
        public int wlsWpsTimeElapsed { get; set; }
        public string wlsWpsApPin { get; set; }
    }
}
