/*
 * Plain data classes whose lowercase property names match the keys of JSON replies from the
 * router's web interface, so a JSON reader fills them by name. Most replies come as a wrapper
 * holding a success flag and a data payload, with the payload in its own class or in a list of
 * entry classes. Constructors create list properties up front, so a reply that omits a list key
 * leaves an empty list rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WiFiController.Router.RouterT1
{
    /// <summary>
    /// Login response which contains the token.
    /// </summary>
    public class TpLinkLoginResponse
    {
        /// <summary>
        /// Reflects the reply's success flag; data stays null when the reply has no data key.
        /// </summary>
        public bool success { get; set; }
        public TpLinkLoginResponseData data { get; set; }
    }

    public class TpLinkLoginResponseData
    {
        /// <summary>
        /// Binding is by property name, so renaming stok stops the value being read from the reply.
        /// </summary>
        public string stok { get; set; }
    }

    public class TpLinkLoginKeys
    {
        public bool success { get; set; }
        public TpLinkLoginKeysData data { get; set; }
    }

    public class TpLinkLoginKeysData
    {
        public TpLinkLoginKeysData()
        {
            // Starting with an empty list means code reading password gets no null when the reply
            // omits that key.
            password = new List<string>();
        }

        public string username { get; set; }
        /// <summary>
        /// A list rather than a single string because the reply gives password as a JSON array of
        /// strings.
        /// </summary>
        public List<string> password { get; set; }
    }

    public class TpLinkClientDhcpList
    {
        public TpLinkClientDhcpList()
        {
            // An empty DHCP table in the reply still yields a list with zero entries, so callers
            // can iterate without a null check.
            data = new List<TpLinkClientDhcpListDatum>();
        }
        public bool success { get; set; }
        public List<TpLinkClientDhcpListDatum> data { get; set; }

    }

    public class TpLinkClientDhcpListDatum
    {
        /// <summary>
        /// leasetime is kept as text, so any arithmetic on it needs parsing first.
        /// </summary>
        public string leasetime { get; set; }
        public string macaddr { get; set; }
        public string name { get; set; }
        public string ipaddr { get; set; }
    }

    public class TpLinkClientReservedList
    {
        public TpLinkClientReservedList()
        {
            data = new List<TpLinkClientReservedListDatum>();
        }
        /// <summary>
        /// No constructor creates others, so it stays null when the reply lacks that key.
        /// </summary>
        public TpLinkClientReservedListOthers others { get; set; }
        public bool success { get; set; }
        public List<TpLinkClientReservedListDatum> data { get; set; }

    }

    public class TpLinkClientReservedListOthers
    {
        public int max_rules { get; set; }
    }

    public class TpLinkClientReservedListDatum
    {
        public string mac { get; set; }
        /// <summary>
        /// enable is a string, not a bool, so checks must compare against the exact text the router
        /// sends.
        /// </summary>
        public string enable { get; set; }
        public string comment { get; set; }
        public string ip { get; set; }
    }

    public class TpLinkRouterInfo
    {
        public bool success { get; set; }
        public TpLinkRouterInfoData data { get; set; }
    }

    public class TpLinkRouterInfoData
    {
        public string hardware_version { get; set; }

        public string model { get; set; }

        /// <summary>
        /// totaltime binds only to a JSON number that fits an int.
        /// </summary>
        public int totaltime { get; set; }

        public bool is_default { get; set; }

        public string firmware_version { get; set; }
    }

    public class TpLinkRouterDashboardPage
    {
        public bool success { get; set; }
        public TpLinkRouterDashboardPageData data { get; set; }
    }

    public class TpLinkRouterDashboardPageData
    {
        public TpLinkRouterDashboardPageData()
        {
            // Both device lists start empty, so counting wired plus wireless hosts works even when
            // the reply carries only one of the two sections.
            access_devices_wireless_host = new List<TpLinkRouter_Access_Devices_Wireless_Host>();
            access_devices_wired = new List<TpLinkRouter_Access_Devices_Wired>();
        }
        public List<TpLinkRouter_Access_Devices_Wireless_Host> access_devices_wireless_host { get; set; }

        public List<TpLinkRouter_Access_Devices_Wired> access_devices_wired { get; set; }
    }

    public class TpLinkRouter_Access_Devices_Wired
    {
        /// <summary>
        /// wire_type is plain text here and in the wireless host class, so both lists can be read
        /// with the same field handling.
        /// </summary>
        public string wire_type { get; set; }

        public string macaddr { get; set; }

        public string ipaddr { get; set; }

        public string hostname { get; set; }
    }

    public class TpLinkRouter_Access_Devices_Wireless_Host
    {
        public string wire_type { get; set; }

        public string macaddr { get; set; }

        public string ipaddr { get; set; }

        public string hostname { get; set; }
    }

    public class TpLinkRouter_DhcpClientList
    {
        public TpLinkRouter_DhcpClientList()
        {
            data = new List<TpLinkRouter_DhcpClientList_Datum>();
        }
        public bool success { get; set; }
        public List<TpLinkRouter_DhcpClientList_Datum> data { get; set; }
    }

    public class TpLinkRouter_DhcpClientList_Datum
    {
        /// <summary>
        /// These entries have the same four fields as TpLinkClientDhcpListDatum, and values can be
        /// copied field by field between them.
        /// </summary>
        public string leasetime { get; set; }

        public string macaddr { get; set; }

        public string name { get; set; }

        public string ipaddr { get; set; }
    }

    public class TpLinkRouter_ReservedClientList
    {
        public TpLinkRouter_ReservedClientList()
        {
            data = new List<TpLinkRouter_ReservedClientList_Datum>();
        }
        public bool success { get; set; }
        public List<TpLinkRouter_ReservedClientList_Datum> data { get; set; }
    }

    public class TpLinkRouter_ReservedClientList_Datum
    {
        /// <summary>
        /// As in TpLinkClientReservedListDatum, enable is text and ip is a plain string with no
        /// address parsing.
        /// </summary>
        public string mac { get; set; }

        public string enable { get; set; }

        public string comment { get; set; }

        public string ip { get; set; }
    }
}
