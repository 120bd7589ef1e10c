/*
 * Holds eight string settings. Compared with HitronCapabilities, it has no hideRgMode or showHNAP,
 * and it adds sipAlgOnOff, showMSO, customer and ethWanStatus.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnmCapabilities
    {
        public string gatewayOnOff { get; set; }
        public string uPnpOnOff { get; set; }
        public string HnapOnOff { get; set; }
        public string UsbOnOff { get; set; }
        public string sipAlgOnOff { get; set; }
        public string showMSO { get; set; }
        public string customer { get; set; }
        public string ethWanStatus { get; set; }
    }
}
