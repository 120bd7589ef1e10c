/*
 * Holds store and support details for each published build of the app and picks the build that
 * matches the running app. GetPopulatedList builds the catalogue from literal entries, one per
 * platform. GetThisAppsInfo narrows that catalogue using the app name and platform that
 * Xamarin.Essentials reports at runtime.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace WiFiController.Models.Azure
{
    public class MyAppInfo
    {
        public MyAppInfo()
        {
            // RelatedUrls starts as a bare object, so it is not null before anything else is
            // assigned to it.
            RelatedUrls = new object();
        }

        public string Name { get; set; }
        public string Icon { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string StoreLink { get; set; }
        public string ReviewLink { get; set; }
        public DevicePlatform DevicePlatform { get; set; }
        public int Order { get; set; }
        public string EmailSupport { get; set; }
        public string WebPageSupportUrl { get; set; }
        /// <summary>
        /// Number of app loads between review prompts; both entries set it to 12.
        /// </summary>
        public int PromptReviewEveryXLoads { get; set; }
        public object RelatedUrls { get; set; }
    }

    public class MyAppInfoData
    {
        public static List<MyAppInfo> GetPopulatedList()
        {
            // Each call builds a new list, so a caller that edits an entry changes only its own
            // copy.
            return new List<MyAppInfo>()
            {
                new MyAppInfo()
                {
                    Name = "WiFi Blocker",
                    Summary = "Internet Parental Control App",
                    Description = "Our original WiFi Blocking app! This is the most universal router app on the app store, every week we're adding new supported routers." +
                        "We've branched some other apps from this one to support additional or reduced feature sets where functioanlity differs significantly.",
                    Icon = "WiFiBlockerIconIOS.png",
                    Order = 1,
                    DevicePlatform = Xamarin.Essentials.DevicePlatform.iOS,
                    StoreLink = "https://apps.apple.com/gb/app/wifi-blocker/id1000000000",
                    ReviewLink = "",
                    EmailSupport = "support@app-support.example",
                    WebPageSupportUrl = "https://www.app-support.example/support",
                    PromptReviewEveryXLoads = 12
                },
                new MyAppInfo()
                {
                    Name = "WiFi Blocker",
                    Summary = "Internet Parental Control App",
                    Description = "Our original WiFi Blocking app now available for Android! Worth the wait!\nGet it now on Android Play Store",
                    Icon = "WiFiBlockerIconAndroid.png",
                    Order = 1,
                    DevicePlatform = Xamarin.Essentials.DevicePlatform.Android,
                    StoreLink = "https://play.google.com/store/apps/details?id=com.example.wifiblocker",
                    ReviewLink = "",
                    EmailSupport = "support@app-support.example",
                    WebPageSupportUrl = "https://www.app-support.example/support",
                    PromptReviewEveryXLoads = 12
                }
            };
        }

        public static MyAppInfo GetThisAppsInfo()
        {
            // Matches on AppInfo.Name first, then on platform. With the two entries here, running
            // as WiFi Blocker on Android returns the second entry. Any other app name, or a
            // platform other than iOS or Android, finds nothing, and List.Find then returns null,
            // so callers must handle null.
            return GetPopulatedList()
                .FindAll(m => m.Name == AppInfo.Name)
                .Find(x => x.DevicePlatform == DeviceInfo.Platform);
        }
    }
}
