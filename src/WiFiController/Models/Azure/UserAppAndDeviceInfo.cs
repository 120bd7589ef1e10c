/*
 * Groups device details and app details into one object.
 */
namespace WiFiController.Models.Azure
{
    public class UserAppAndDeviceInfo
    {
        public UserDeviceInfo UserDeviceInfo { get; set; }
        public UserAppInfo UserAppInfo { get; set; }
    }
}
