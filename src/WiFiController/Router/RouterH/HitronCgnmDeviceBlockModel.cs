/*
 * Extends HitronCgnmBlockedDevice with a managed string and an allowChange bool.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnmDeviceBlockModel : HitronCgnmBlockedDevice
    {
        public string managed { get; set; }
        public bool allowChange { get; set; }
    }
}
