/*
 * Launch-status reply holding the lowest supported app version as a System.Version.
 */
using System;

namespace WiFiController.Models.Azure
{
    public class AppLaunchStatusResponse
    {
        public Version MinimumSupportedVersion { get; set; }
    }
}
