/*
 * Counts app launches, both in total and per installed version, and saves them through FileHelper.
 * On each launch it decides whether to ask the user for a rating. IsPromptRatingNow loads the
 * stored counts and adds one to each. If the version string changed, it first resets the
 * per-version count. It then saves the counts and returns whether the per-version count has
 * reached a multiple of PromptRatingAtCount.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto
{
    public class AppStats
    {
        public AppStats()
        {
        }

        /// <summary>
        /// Interval between rating prompts within one version. A value loaded from the stats file
        /// replaces this default.
        /// </summary>
        public int PromptRatingAtCount { get; set; } = AppSpecifics.APP_PROMPT_REVIEW_EVERY_X_LAUNCH_FOR_NEW_RELEASE;

        public string PreviousVersion { get; set; }
        public string CurrentVersion { get; set; }
        public int LaunchCountForVersion { get; set; }
        public int LaunchCountTotal { get; set; }

        public static bool IsPromptRatingNow()
        {
            AppStats appStats = new AppStats();
            try
            {
                try
                {
                    // If loading fails, the default instance created above is kept, so every count
                    // starts again from zero.
                    appStats = FileHelper.LoadAppStats();
                }
                catch (Exception) { }
                appStats.LaunchCountTotal += 1;
                // Example: stored version "1.2" and running "1.3". PreviousVersion becomes "1.2"
                // and the per-version count goes to 0, so this launch counts as 1.
                if (appStats.CurrentVersion != AppInfo.VersionString)
                {
                    appStats.PreviousVersion = appStats.CurrentVersion;
                    appStats.CurrentVersion = AppInfo.VersionString;
                    appStats.LaunchCountForVersion = 0;
                }
                appStats.LaunchCountForVersion += 1;

                FileHelper.SaveAppStats(appStats);

                // With an interval of 5, launches 5, 10 and 15 of a version return true. An
                // interval of zero throws here, and the catch returns false.
                return (appStats.LaunchCountForVersion % appStats.PromptRatingAtCount == 0);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
