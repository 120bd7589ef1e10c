/*
 * Pairs a router detection request with the sender's app and device details in one payload.
 */
using WiFiController.Models.RouterDetection;

namespace WiFiController.Models.Azure
{
    public class RouterDetectionRequestCloud
    {
        public RouterDetectionRequest RouterDetectionRequest { get; set; }
        public UserAppAndDeviceInfo UserAppAndDeviceInfo { get; set; }
    }
}
