/*
 * Router facts for a user: operator, model, type code, firmware version, landing page, and the
 * counts of devices and wireless networks.
 */
namespace WiFiController.Models.Azure
{
    public class UserRouterDetails
    {
        public string Operator { get; set; }
        public string Model { get; set; }
        public string RouterTypeCode { get; set; }
        public int DeviceCount { get; set; }
        public int WirelessNetworksCount { get; set; }
        public string FwVersion { get; set; }
        public string LandingPage { get; set; }
    }
}
