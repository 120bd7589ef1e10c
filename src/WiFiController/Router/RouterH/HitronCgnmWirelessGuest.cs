/*
 * Holds guest network switch, 2.4 and 5G names, pass and provider, plus primary SSID names, where
 * HitronWirelessGuest has guest5gdisplay and wlsGuest instead.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnmWirelessGuest
    {
        public string accessOnOff { get; set; }
        public string guestNetworkName { get; set; }
        public string guestNetworkName5G { get; set; }
        public string guestNetworkPass { get; set; }
        public string adminGuestAccProvider { get; set; }
        public string primarySsidName { get; set; }
        public string primarySsidName5G { get; set; }
    }
}
