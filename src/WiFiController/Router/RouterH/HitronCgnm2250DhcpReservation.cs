/*
 * Pairs a host name with an IP address and a MAC address, all strings.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnm2250DhcpReservation
    {
        public string HostName { get; set; }
        public string IpAddr { get; set; }
        public string MacAddr { get; set; }
    }
}
