/*
 * Sends a launch-status request to the cloud service when Init is called, unless the app runs
 * local-only, and keeps the reply in a field; IsForcedAppUpdate returns false regardless of that
 * reply.
 */
using WiFiController.Models.Azure;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppLaunchChecks
    {
        private AppLaunchStatusRequest appLaunchStatusRequest = new AppLaunchStatusRequest();
        private AppLaunchStatusResponse appLaunchStatusResponse = new AppLaunchStatusResponse();

        public AppLaunchChecks()
        {
        }

        public void Init()
        {
            if (!App.IsAppLocalOnly)
            {
                MyAzureClientHelper.AppLaunchStatusPost(appLaunchStatusRequest, out appLaunchStatusResponse);
            }
        }

        public bool IsForcedAppUpdate()
        {
            return false;
        }
    }
}
