using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppLaunchCounter
    {
        public static async Task<int> IncrementLaunchCounter()
        {
            int launchesSinceVersionChange = 0;
            if (VersionTracking.IsFirstLaunchForCurrentBuild)
            {
                launchesSinceVersionChange = 1;
                await SecureStorage.SetAsync(AppPreferencies.LAUNCH_COUNT, launchesSinceVersionChange.ToString());
            }
            else
            {
                //not first launch for this ver

                // To be safe check for conversion exception and a null stored
                // The app or a device resetting the store could cause both outcomes
                try
                {
                    launchesSinceVersionChange = int.Parse(await SecureStorage.GetAsync(AppPreferencies.LAUNCH_COUNT));
                }
                catch (Exception ex)
                {
                    //something went wrong - default to 1
                    launchesSinceVersionChange = 1;
                    await SecureStorage.SetAsync(AppPreferencies.LAUNCH_COUNT, launchesSinceVersionChange.ToString());
                }
                launchesSinceVersionChange++;
                await SecureStorage.SetAsync(AppPreferencies.LAUNCH_COUNT, launchesSinceVersionChange.ToString());
            }
            return launchesSinceVersionChange;
        }
    }
}
