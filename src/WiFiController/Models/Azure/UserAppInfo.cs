/*
 * Snapshot of the installed app: name, install id, package, launch-history flags, build and
 * version strings, and the full version history.
 */
using System.Collections.Generic;

namespace WiFiController.Models.Azure
{
    public class UserAppInfo
    {
        public string AppName { get; set; }
        public string AppInstallationId { get; set; }
        public string PackageName { get; set; }
        public string VersionString { get; set; }
        public bool IsFirstLaunchEver { get; set; }
        public bool IsFirstLaunchForCurrentVersion { get; set; }
        public bool IsFirstLaunchForCurrentBuild { get; set; }
        public string CurrentBuild { get; set; }
        public string CurrentVersion { get; set; }
        public string PreviousBuild { get; set; }
        public string FirstInstalledBuild { get; set; }
        /// <summary>
        /// Any IEnumerable fits here, so it may be lazy; copy it before reading it more than once.
        /// </summary>
        public IEnumerable<string> VersionHistory { get; set; }
        public string PreviousVersion { get; set; }
    }
}
