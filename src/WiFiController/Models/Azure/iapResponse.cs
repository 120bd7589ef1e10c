/*
 * Purchase reply with the install id; Version is a System.Version, while InitialVersion stays a
 * string.
 */
using System;

namespace WiFiController.Models.Azure
{
    public class IapResponse
    {
        public string AppInstallId { get; set; }
        public Version Version { get; set; }
        public string InitialVersion { get; set; }
    }
}
