/*
 * Collects the install id, order id, device, app and router details for one user.
 */
namespace WiFiController.Models.Azure
{
    public class UserSystemInformation
    {
        /// <summary>
        /// Creates the three nested objects up front, so callers can set their properties directly
        /// without checking for null.
        /// </summary>
        public UserSystemInformation()
        {
            UserDeviceInfo = new UserDeviceInfo();
            UserAppInfo = new UserAppInfo();
            UserRouterDetails = new UserRouterDetails();
        }
        public string AppInstallId { get; set; }
        public string AppRestrictionsOrderId { get; set; }
        public UserDeviceInfo UserDeviceInfo { get; set; }
        public UserAppInfo UserAppInfo { get; set; }
        /// <summary>
        /// Held here as well as in UserRouterDetails.LandingPage; the two are separate fields, and
        /// this class does not keep them in step.
        /// </summary>
        public string LandingPage { get; set; }
        public UserRouterDetails UserRouterDetails { get; set; }
        public string DeviceInfo_Platform { get; set; }
        public object Spans { get; set; }
    }
}
