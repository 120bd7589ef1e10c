/*
 * Holds guest network switch, 2.4 and 5G names, pass, provider, a guest5gdisplay value and
 * wlsGuest, all as strings.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronWirelessGuest
    {
        public string accessOnOff { get; set; }
        public string guestNetworkName { get; set; }
        public string guest5gdisplay { get; set; }
        public string guestNetworkName5G { get; set; }
        public string guestNetworkPass { get; set; }
        public string adminGuestAccProvider { get; set; }
        public string wlsGuest { get; set; }
    }
}
