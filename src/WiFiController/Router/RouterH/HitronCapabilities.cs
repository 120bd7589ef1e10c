/*
 * Carries six string properties: four named as on/off switches for gateway, UPnP, HNAP and USB,
 * plus hideRgMode and showHNAP.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCapabilities
    {
        public string gatewayOnOff { get; set; }
        public string hideRgMode { get; set; }
        public string uPnpOnOff { get; set; }
        public string HnapOnOff { get; set; }
        public string UsbOnOff { get; set; }
        public string showHNAP { get; set; }
    }
}
