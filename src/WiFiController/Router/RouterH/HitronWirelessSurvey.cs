/*
 * Describes one survey entry as a band plus n_-prefixed channel, SSID, BSSID, security, signal,
 * mode and other fields, all strings.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronWirelessSurvey
    {
        public string band { get; set; }
        public string n_channel { get; set; }
        public string n_ssid { get; set; }
        public string n_bssid { get; set; }
        public string n_security { get; set; }
        public string n_signal { get; set; }
        public string n_wmode { get; set; }
        public string n_extchanle { get; set; }
        public string n_nt { get; set; }
        public string n_wps { get; set; }
    }
}
