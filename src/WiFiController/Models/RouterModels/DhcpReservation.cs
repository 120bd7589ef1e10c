/*
 * Holds one DHCP reservation as text: host name, IP address and MAC address.
 */
namespace WiFiController.Models.RouterModels
{
    public class DhcpReservation
    {
        public DhcpReservation()
        {
        }

        public string HostName { get; set; }
        public string IpAddr { get; set; }
        public string MacAddr { get; set; }
    }
}
