/*
 * Holds host data: a static entry pairs an alias with chaddr and yiaddr strings, and a host record
 * gathers identity, lease, interface, naming, blacklist and connection history fields. Host
 * records nest their IPv4 addresses and past connections as typed lists, while schedule, options
 * and IPv6 entries stay lists of untyped objects.
 */
using System;
using System.Collections.Generic;
using WifiController.BriviTixSagemcom.Entities;

namespace WifiController.BriviTixSagemcom.Responses
{
    public class BriviTixStaticInfoResponse
    {
        public int uid { get; set; }
        public bool Enable { get; set; }
        public string Alias { get; set; }
        public string Chaddr { get; set; }
        public string Yiaddr { get; set; }
        public string Creator { get; set; }
    }

    public class BriviTixHostInfoResponse
    {
        /// <summary>
        /// Every list starts empty rather than null, so a new record can be read or filled without
        /// null checks.
        /// </summary>
        public BriviTixHostInfoResponse()
        {
            BlacklistedSchedule = new List<object>();
            Options = new List<object>();
            IPv4Addresses = new List<BriviTixIpv4addresses>();
            IPv6Addresses = new List<object>();
            LastConnections = new List<BriviTixLastconnection>();
        }
        public int uid { get; set; }
        public string Alias { get; set; }
        public string PhysAddress { get; set; }
        public string IPAddress { get; set; }
        public string AddressSource { get; set; }
        public string DHCPClient { get; set; }
        /// <summary>
        /// LeaseTimeRemaining, LeaseStart and LeaseDuration are plain ints with no unit fixed by
        /// this type, while LastStateChange is kept as a string.
        /// </summary>
        public int LeaseTimeRemaining { get; set; }
        public string AssociatedDevice { get; set; }
        public string Layer1Interface { get; set; }
        public string Layer3Interface { get; set; }
        public string VendorClassID { get; set; }
        public string ClientID { get; set; }
        public string UserClassID { get; set; }
        public string HostName { get; set; }
        public bool Active { get; set; }
        public int LeaseStart { get; set; }
        public int LeaseDuration { get; set; }
        public string InterfaceType { get; set; }
        public string DetectedDeviceType { get; set; }
        public string LastStateChange { get; set; }
        public string UserFriendlyName { get; set; }
        public string UserHostName { get; set; }
        public string UserDeviceType { get; set; }
        public string Icon { get; set; }
        public string Room { get; set; }
        public bool BlacklistEnable { get; set; }
        public int UnblockHoursCount { get; set; }
        public bool Blacklisted { get; set; }
        public bool BlacklistStatus { get; set; }
        public bool BlacklistedAccordingToSchedule { get; set; }
        /// <summary>
        /// Elements are plain object, so any content arrives untyped and must be cast or inspected
        /// by the caller.
        /// </summary>
        public List<object> BlacklistedSchedule { get; set; }
        public bool Hidden { get; set; }
        public List<object> Options { get; set; }
        public string VendorClassIDv6 { get; set; }
        public string SysfsId { get; set; }
        public List<BriviTixIpv4addresses> IPv4Addresses { get; set; }
        public List<object> IPv6Addresses { get; set; }
        public string DeviceTypeAssociation { get; set; }
        public List<BriviTixLastconnection> LastConnections { get; set; }
        public int ConnectionsNbreAtLastReboot { get; set; }
    }

    /// <summary>
    /// One IPv4 address with its own uid and Active flag; a host keeps a list of these, so it can
    /// carry several addresses at once.
    /// </summary>
    public class BriviTixIpv4addresses
    {
        public int uid { get; set; }
        public string IPAddress { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>
    /// Both times are DateTime values, unlike the string LastStateChange on the host record.
    /// </summary>
    public class BriviTixLastconnection
    {
        public int uid { get; set; }
        public DateTime ConnectionTimestamp { get; set; }
        public DateTime DisconnectionTimestamp { get; set; }
    }

}
