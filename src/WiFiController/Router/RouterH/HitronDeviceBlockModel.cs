/*
 * Extends HitronBlockedDevice with a managed string and an allowChange bool.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronDeviceBlockModel : HitronBlockedDevice
    {
        public string managed { get; set; }
        public bool allowChange { get; set; }
    }
}
