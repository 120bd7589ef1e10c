/*
 * Shapes for per-host data read back from the router. BtHub6HostInfoResponse describes one device
 * with its addresses, lease figures, names, blacklist state and connection history. IPv4 addresses
 * and connect and disconnect times come as typed BtHub6Ipv4addresses and BtHub6Lastconnection
 * entries. The schedule, option and IPv6 lists stay untyped objects. No logic lives here.
 */
using System;
using System.Collections.Generic;

namespace WiFiController.Router.RouterB7
{
    class BtHub6HostsResponse
    {
       
    }

    public class BtHub6HostInfoResponse
    {
        /// <summary>
        /// Starts every collection as an empty list, so code iterating a freshly built object sees
        /// zero entries rather than null. A later setter call can still replace any of them with
        /// null.
        /// </summary>
        public BtHub6HostInfoResponse()
        {
            BlacklistedSchedule = new List<object>();
            Options = new List<object>();
            IPv4Addresses = new List<BtHub6Ipv4addresses>();
            IPv6Addresses = new List<object>();
            LastConnections = new List<BtHub6Lastconnection>();
        }

        public int uid { get; set; }
        public string Alias { get; set; }
        public string PhysAddress { get; set; }
        public string IPAddress { get; set; }
        public string AddressSource { get; set; }
        public string DHCPClient { get; set; }
        public int LeaseTimeRemaining { get; set; }
        public string AssociatedDevice { get; set; }
        public string Layer1Interface { get; set; }
        public string Layer3Interface { get; set; }
        public string VendorClassID { get; set; }
        public string ClientID { get; set; }
        public string UserClassID { get; set; }
        public string HostName { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Lease start and duration are plain ints; this type fixes no unit or epoch for them.
        /// </summary>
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
        /// Elements are typed as object, so a reader must inspect or cast each entry, and no shape
        /// is enforced.
        /// </summary>
        public List<object> BlacklistedSchedule { get; set; }
        public bool Hidden { get; set; }
        public List<Object> Options { get; set; }
        public string VendorClassIDv6 { get; set; }
        public string SysfsId { get; set; }

        public List<BtHub6Ipv4addresses> IPv4Addresses { get; set; }
        public List<object> IPv6Addresses { get; set; }
        public string DeviceTypeAssociation { get; set; }
        public List<BtHub6Lastconnection> LastConnections { get; set; }
        public int ConnectionsNbreAtLastReboot { get; set; }
    }

    public class BtHub6Ipv4addresses
    {
        public int uid { get; set; }
        public string IPAddress { get; set; }
        public bool Active { get; set; }
    }

    public class BtHub6Lastconnection
    {
        public int uid { get; set; }
        /// <summary>
        /// These DateTime values get no time-zone handling here, so their Kind depends on whoever
        /// fills the object.
        /// </summary>
        public DateTime ConnectionTimestamp { get; set; }
        public DateTime DisconnectionTimestamp { get; set; }
    }
    class BtHub6ParentalControlsResponse
    {
        
    }

}
