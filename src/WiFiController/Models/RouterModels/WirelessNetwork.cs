/*
 * Describes one wireless network's settings, including its optional schedule, with a helper that
 * produces sample networks.
 */
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    public class WirelessNetwork
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string Ssid { get; set; }
        public bool SsidBroadcast { get; set; }
        public string Passphrase { get; set; }
        public string Security { get; set; }
        public bool WpsEnabled { get; set; }
        public int InterfaceId { get; set; }
        public bool IsGuestsAllowedLocalNetworkAccess { get; set; }
        public bool IsNetworkIsolation { get; set; }
        public bool IsGuestNetworkBandwidthControl { get; set; }
        public bool IsWiFiScheduleAvailable { get; set; }
        public Schedule WiFiSchedule { get; set; }
        public WirelessNetworkType WirelessNetworkType{ get; set; }

        /// <summary>
        /// Returns a new list on each call, holding two enabled, broadcasting primary networks.
        /// Security is empty, InterfaceId is zero and WiFiSchedule is null, so consumers must
        /// tolerate those defaults.
        /// </summary>
        public static List<WirelessNetwork> WiFiDetailsMockData()
        {
            return new List<WirelessNetwork>
            {
                new WirelessNetwork(){Enabled = true, Name = $"Primary 2.4 Ghz", Passphrase = $"Password123", Security = "", Ssid = $"99 Problems but the WiFi aint one", SsidBroadcast = true, WirelessNetworkType = WirelessNetworkType.Primary},
                new WirelessNetwork(){Enabled = true, Name = $"Primary 5 Ghz", Passphrase = $"Password321", Security = "", Ssid = $"No Place Like 127.0.0.1", SsidBroadcast = true, WirelessNetworkType = WirelessNetworkType.Primary},
            };
        }
    }
}
