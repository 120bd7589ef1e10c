/*
 * Keeps everything known about one router in a single mutable object: addresses, credentials,
 * identity, guest WiFi defaults, scheduling and blocking modes, wireless networks, and capability
 * flags with numeric limits. The only logic is the HttpType fallback and the Domain string built
 * from it. Every other member is plain storage with the defaults shown.
 */
using System.Collections.Generic;
using WiFiController.Models.RouterDetection;

namespace WiFiController.Models.RouterModels
{
    public class RouterDetails
    {
        /// <summary>
        /// Starts WirelessNetworks as an empty list so callers can add to it without a null check.
        /// The setter can still replace it, including with null.
        /// </summary>
        public RouterDetails()
        {
            WirelessNetworks = new List<WirelessNetwork>();
        }

        public string Url { get; set; }
        /// <summary>
        /// Unset identity strings default to empty and Model to "Unknown". Url, IpAddress and the
        /// admin credentials stay null until assigned.
        /// </summary>
        public string Model { get; set; } = "Unknown";
        public string UpTime { get; set; } = "";
        public string Name { get; set; } = "";
        public string MacAddress { get; set; } = "";
        public string Date { get; set; } = "";
        public string LandingPage { get; set; }
        public string AdminUsername { get; set; }
        public string AdminPassword { get; set; }
        public string AdminWpsPin { get; set; }
        public RouterStatus RouterStatus { get; set; }
        public LoginResult LoginResult { get; set; }
        public HttpType HttpDefaultType { get; set; }
        /// <summary>
        /// Null means no explicit choice was made, and HttpType then reports HttpDefaultType.
        /// </summary>
        private HttpType? _httpType;

        /// <summary>
        /// Changing HttpDefaultType affects the result only while nothing has been assigned here.
        /// The setter takes a non-nullable value, so once it is set it cannot hand control back to
        /// the default.
        /// </summary>
        public HttpType HttpType
        {
            get
            {
                if (_httpType == null)
                    return HttpDefaultType;

                return _httpType.Value;
            }

            set { _httpType = value; }
        }

        /// <summary>
        /// Uses the enum member's name as the scheme text, so HttpType's member names appear
        /// verbatim before "://". A null IpAddress leaves nothing after the separator.
        /// </summary>
        public string Domain => $"{HttpType}://{IpAddress}";
        public string IpAddress { get; set; }
        public string IpAddressExternal { get; set; }
        public string ReverseDns { get; set; }
        public string Provider { get; set; }
        public string Operator { get; set; }
        public string FwVersion { get; set; }
        public string HwVersion { get; set; }
        /// <summary>
        /// Guest SSIDs and passwords start with fixed defaults that are kept apart from anything
        /// held in WirelessNetworks.
        /// </summary>
        public string Guest5GhzSsid { get; set; } = "MyGuest5Ghz";
        public string Guest2p4GhzSsid { get; set; } = "MyGuest2p4Ghz";
        public string Guest5GhzPassword { get; set; } = "Welcome.Guest";
        public string Guest2p4GPassword { get; set; } = "Welcome.Guest";
        public SchedulerMode SchedulerMode { get; set; } = SchedulerMode.Daily;
        public ScheduleHourGranulatiry ScheduleHourGranulatiry { get; set; }
        public RouterBlockingMode BlockingMode { get; set; }
        public WirelessMacFilteringMode RouterMacFilterMode { get; set; }
        public List<WirelessNetwork> WirelessNetworks { get; set; }
        public string RouterId { get; set; }
        public string Realm { get; set; }
        /// <summary>
        /// Every capability flag defaults to false and every Max limit to zero, so a router whose
        /// details are never filled in reports no features and no capacity.
        /// </summary>
        public bool IsUsingDefaultCredentials { get; set; }
        public bool IsGuestNetworkAvailable { get; set; }
        public bool IsSecurityScanAvailable { get; set; }
        public bool IsRebootAvailable { get; set; }
        public bool IsEventLogAvailable { get; set; }
        public bool IsBlockAllAvailable { get; set; }
        public bool IsBlockAppsAvailable { get; set; }
        public bool IsBlockAppsTiedToSchedule { get; set; }
        public bool IsGuestWiFiSsidNameConfigurable { get; set; }
        public bool IsScheduleSingleSharedAndMixedDeviceRestrictions { get; set; }
        public bool IsGuestWiFiHotSpotAndPrivateAvailable { get; set; }
        public bool IsBlockDevicesIndividuallyAvailable { get; set; }
        public bool IsInternetStatsAvailable { get; set; }
        public bool IsTimeExtendTokenAvailable { get; set; }
        public bool IsWebFilterAvailable { get; set; }
        public bool IsScheduleDayTimeBudgetAvailable { get; set; }
        public bool IsRouterRestrictionAvailable { get; set; }
        public RestrictMode RouterRestriction { get; set; }
        public bool GuestNetworkEnabledCache { get; set; }
        public int MaxBlockDevices { get; set; }
        public int MaxSchedules { get; set; }
        public int MaxDevicesPerSchedule { get; set; }
        public int MaxBlacklistUrls { get; set; }
        public int MaxBlacklistUrlsStorageChars { get; set; }
        public ScheduleType SchedulerType { get; set; }
        public ScheduleRestrictTime ScheduleRestrictTime { get; set; }
        public bool ScheduleAppliesEveryDay { get; set; }
        public bool ScheduleEndTimeMustBeGreaterThanStartTime { get; set; }
    }
}
