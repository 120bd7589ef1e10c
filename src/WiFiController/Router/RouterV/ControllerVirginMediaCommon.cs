/*
 * Shared helpers for the router controllers: a timestamp pass-through, fixed operator name
 * strings, dotted key prefixes for reading device rows out of key-value table results, and a
 * device-name formatter. The parsing class creates its own instance to read DeviceIpNameOid and
 * DeviceMacOid. Those two prefixes end with a dot, so stripping a prefix from a full key leaves
 * the row's address suffix, and appending an address to a prefix rebuilds a full key for an exact
 * lookup.
 */
using System;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;

namespace WiFiController.Router.RouterV
{
    public class ControllerVirginMediaCommon
    {
        /// <summary>
        /// Returns Common.CurrentTimestampSince1970 unchanged, so its unit and epoch are whatever
        /// that helper produces.
        /// </summary>
        public long GetSystemTicks()
        {
            return Common.CurrentTimestampSince1970();
        }

        public string Operator_VIRGINMEDIA { get; } = "Virgin Media";
        public string Operator_ZIGGO { get; } = "Ziggo";
        public string Operator_UPC { get; } = "UPC";
        public string Operator_VPC { get; } = "VPC";
        public string Operator_LIBERTYGLOBAL { get; } = "Liberty Global";

        /// <summary>
        /// The trailing dot is required: ParseDeviceIpNameDetails strips this prefix to leave only
        /// the address, and ParseDeviceMacDetails appends an address to DeviceMacOid to form an
        /// exact dictionary key.
        /// </summary>
        public string DeviceIpNameOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.3.200.1.4.";
        public string DeviceIpNameOidKnown = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.3.200.1";
        public string DeviceMacOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.4.200.1.4.";
        public string DeviceMacOidKnown = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.4.200.1";
        /// <summary>
        /// A shorter prefix that covers the whole table, so one read under it returns the name, MAC
        /// and other columns together.
        /// </summary>
        public string WalkAllOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2";
        public string OidWirelessMacFilteringMode1 = "1.3.6.1.4.1.4115.1.20.1.1.3.22.1.6.10001";
        public string OidWirelessMacFilteringMode2 = "1.3.6.1.4.1.4115.1.20.1.1.3.22.1.6.10101";

        /// <summary>
        /// Spaces and underscores are turned into hyphens before the listed punctuation is removed,
        /// and all other characters (letters, digits, hyphens) are kept. For example, "Tom's TV
        /// (2)" first becomes "Tom's-TV-(2)", then "Toms-TV-(2)", and finally "Toms-TV-2". A name
        /// made only of removed characters comes back empty, and a null name throws on the first
        /// Replace.
        /// </summary>
        public static string GetRouterFormattedDeviceName(string deviceName)
        {
            deviceName = deviceName.Replace(" ", "-");
            deviceName = deviceName.Replace("_", "-");
            deviceName = deviceName.Replace("'", "");
            deviceName = deviceName.Replace("!", "");
            deviceName = deviceName.Replace("/", "");
            deviceName = deviceName.Replace(":", "");
            deviceName = deviceName.Replace("(", "");
            deviceName = deviceName.Replace(")", "");
            deviceName = deviceName.Replace("£", "");
            deviceName = deviceName.Replace("&", "");
            deviceName = deviceName.Replace("\"", "");
            deviceName = deviceName.Replace(".", "");
            deviceName = deviceName.Replace("\\", "");
            deviceName = deviceName.Replace("*", "");
            deviceName = deviceName.Replace("[", "");
            deviceName = deviceName.Replace("]", "");
            deviceName = deviceName.Replace("=", "");
            deviceName = deviceName.Replace("+", "");
            deviceName = deviceName.Replace(",", "");
            deviceName = deviceName.Replace("|", "");
            deviceName = deviceName.Replace("`", "");
            deviceName = deviceName.Replace("¬", "");
            deviceName = deviceName.Replace("$", "");
            deviceName = deviceName.Replace("%", "");
            deviceName = deviceName.Replace("^", "");
            deviceName = deviceName.Replace("~", "");
            deviceName = deviceName.Replace("#", "");
            deviceName = deviceName.Replace("?", "");
            deviceName = deviceName.Replace(">", "");
            deviceName = deviceName.Replace("<", "");
            deviceName = deviceName.Replace("~", "");
            return deviceName;
        }

    }
}
