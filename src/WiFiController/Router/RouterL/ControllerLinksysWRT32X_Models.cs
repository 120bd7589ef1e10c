/*
 * Plain data classes that carry JSON-RPC requests and replies for a Linksys WRT32X router, with
 * Newtonsoft.Json handling serialization. A request is built as a LinksysWrt32x_Command, and
 * replies are read into envelope types whose result stays untyped or into typed shapes for login,
 * devices, system info, wireless settings, event log and firmware. The classes hold no logic
 * beyond initializing lists. Their property names are the JSON keys: renaming a property breaks
 * binding unless a JsonProperty attribute keeps the old key.
 */
using System;
using System.Collections.Generic;

namespace WiFiController.Router.RouterL
{
    /// <summary>
    /// Holds no members and only an empty constructor, so nothing in this file depends on it.
    /// </summary>
    public class ControllerLinksysWrt32x_Models
    {
        public ControllerLinksysWrt32x_Models()
        {
        }
    }

    /// <summary>
    /// One outgoing JSON-RPC call: jsonrpc, method and id are written as given, and the positional
    /// arguments go in the params list.
    /// </summary>
    public class LinksysWrt32x_Command
    {
        public string jsonrpc { get; set; }
        public string method { get; set; }
        public int id { get; set; }

        /// <summary>
        /// params is a C# keyword, so the property is named _params and this attribute writes and
        /// reads it under the JSON key params.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("params")]
        public List<Object> _params { get; set; }
    }

    public class LinksysWrt32x_LoginResponse
    {
        public string jsonrpc { get; set; }
        public int id { get; set; }

        /// <summary>
        /// Result elements stay untyped Object, so whatever reads this reply must interpret each
        /// element's shape itself.
        /// </summary>
        public Object[] result { get; set; }
    }

    public class LinksysWrt32x_MainResponse
    {
        public LinksysWrt32x_MainResponse()
        {
            // Pre-creating the list means that when a reply has no result key, result is an empty
            // list (Count 0) rather than null.
            result = new List<Object>();
        }

        public string jsonrpc { get; set; }
        public int id { get; set; }

        public List<Object> result { get; set; }

    }

    public class LinksysWrt32x_AttDeviceItem
    {
        public string mac { get; set; }
        public string ip { get; set; }
        public string network { get; set; }
        public string priority { get; set; }
        public bool killer { get; set; }
    }

    /// <summary>
    /// ubus_rpc_session, timeout and expires bind by name; acls and data nest the objects defined
    /// just below.
    /// </summary>
    public class LinksysWrt32x_LoginResponseResultItem
    {
        public string ubus_rpc_session { get; set; }
        public int timeout { get; set; }
        public int expires { get; set; }
        public LinksysWrt32x_Acls acls { get; set; }
        public LinksysWrt32x_Data data { get; set; }

    }

    public class LinksysWrt32x_Acls
    {
        public LinksysWrt32x_AccessGroup accessgroup { get; set; }
        public LinksysWrt32x_Ubus ubus { get; set; }
        public LinksysWrt32x_Uci uci { get; set; }
    }

    public class LinksysWrt32x_AccessGroup
    {
        public string[] superuser { get; set; }
        public string[] unauthenticated { get; set; }
    }

    public class LinksysWrt32x_Ubus
    {
        /// <summary>
        /// A property named _ binds to a JSON key that is literally an underscore, so the name must
        /// stay as it is.
        /// </summary>
        public string[] _ { get; set; }
        public string[] file { get; set; }
        public string[] iwinfo { get; set; }
        public string[] krouter { get; set; }
        public string[] sambuca { get; set; }
        public string[] session { get; set; }
        public string[] system { get; set; }
        public string[] uci { get; set; }
    }

    public class LinksysWrt32x_Uci
    {
        public string[] _ { get; set; }
        public string[] krouter { get; set; }
    }

    public class LinksysWrt32x_Data
    {
        public string username { get; set; }
    }

    /// <summary>
    /// Flags and firmware text read from a reply, bound by property name like the other classes
    /// here.
    /// </summary>
    public class LinksysWrt32x_PollData
    {
        public bool router { get; set; }
        public bool ap_mode { get; set; }
        public bool hijack_mode { get; set; }
        public string firmwareVersion { get; set; }
        public bool translationReady { get; set; }
    }

    public class LinksysWrt32x_MAC_Ip_Connected
    {
        public string mac { get; set; }
        public string ipv4 { get; set; }
        public string ipv6 { get; set; }
        public bool connected { get; set; }
    }



    public class LinksysWrt32x_GetAllDevicesResult
    {
        public LinksysWrt32x_GetAllDevicesResult()
        {
            // Starts with an empty interfaces list, so a device entry without an interfaces key
            // still gives Count 0.
            interfaces = new List<LinksysWrt32x_GetAllDevicesInterface>();
        }

        public List<LinksysWrt32x_GetAllDevicesInterface> interfaces { get; set; }
        public bool block { get; set; }
        public int devid { get; set; }

    }

    public class LinksysWrt32x_GetAllDevicesInterface
    {
        public string mac { get; set; }
        public string ghost { get; set; }
        public string dhost { get; set; }
        public int wifi { get; set; }
        public int pinned { get; set; }
        public string gtype { get; set; }
        public int devid { get; set; }
    }

    /// <summary>
    /// result is a list of lists: each inner list holds device entries, each with a MAC and its
    /// addresses.
    /// </summary>
    public class LinksysWrt32x_GetOnlineDevices
    {
        public LinksysWrt32x_GetOnlineDevices()
        {
            // The outer list starts empty, so a reply with no result key leaves it at Count 0
            // rather than null.
            result = new List<List<LinksysWrt32x_GetOnlineDevicesResult>>();
        }

        public int id { get; set; }
        public List<List<LinksysWrt32x_GetOnlineDevicesResult>> result { get; set; }
    }

    public class LinksysWrt32x_GetOnlineDevicesResult
    {
        public LinksysWrt32x_GetOnlineDevicesResult()
        {
            // ips starts empty, so a device that reports no addresses gives an empty list to
            // iterate.
            ips = new List<string>();
        }

        public string mac { get; set; }
        public List<string> ips { get; set; }
    }

    public class LinksysWrt32x_SystemInfoResult
    {
        public string uptime { get; set; }
        public string board_name { get; set; }
        public string date { get; set; }
        public string model { get; set; }
        public string version { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Fields shared by the primary and guest wireless sections; the two subclasses add their own
    /// extra keys.
    /// </summary>
    public class LinksysWrt32x_WirelessCore
    {
        public bool anonymous { get; set; }
        /// <summary>
        /// The JSON key begins with a dot, which a C# name cannot, so this attribute maps it onto
        /// type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(".type")]
        public string type { get; set; }
        public string name { get; set; }
        /// <summary>
        /// The dotted .index key binds here as an int, while the separate plain index key binds to
        /// the string index below; they are two different values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(".index")]
        public int dotIndex { get; set; }
        public string disabled { get; set; }
        public string ssid { get; set; }
        public string key { get; set; }
        public string encryption { get; set; }
        public string _guest { get; set; }
        public string device { get; set; }
        public string mode { get; set; }
        public string network { get; set; }
        public string index { get; set; }
        public string bssid { get; set; }
    }

    /// <summary>
    /// Adds the extra primary-section keys, every one kept as a string exactly as sent.
    /// </summary>
    public class LinksysWrt32x_WirelessPrimary : LinksysWrt32x_WirelessCore
    {
        public string hidden { get; set; }
        public string ampdutx { get; set; }
        public string bandsteer { get; set; }
        public string beaifsnap { get; set; }
        public string becwmaxap { get; set; }
        public string becwminap { get; set; }
        public string betxopblap { get; set; }
        public string betxopglap { get; set; }
        public string bkaifsnap { get; set; }
        public string bkcwminap { get; set; }
        public string bkcwmaxap { get; set; }
        public string bktxopblap { get; set; }
        public string bktxopglap { get; set; }
        public string disableassoc { get; set; }
        public string dtim_period { get; set; }
        public string fltmode { get; set; }
        public string intrabss { get; set; }
        public string viaifsnap { get; set; }
        public string vicwmaxap { get; set; }
        public string vicwminap { get; set; }
        public string vitxopblap { get; set; }
        public string vitxopglap { get; set; }
        public string voaifsnap { get; set; }
        public string vocwmaxap { get; set; }
        public string vocwminap { get; set; }
        public string votxopblap { get; set; }
        public string votxopglap { get; set; }
        public string wdsenable { get; set; }
        public string wdsmode { get; set; }
        public string wdsport { get; set; }
        public string wpsenable { get; set; }
        public string wmm { get; set; }
        public string pmfmode { get; set; }
        public string amsdu { get; set; }
    }

    /// <summary>
    /// Guest sections add only last_ssid to the shared wireless fields.
    /// </summary>
    public class LinksysWrt32x_WirelessGuest : LinksysWrt32x_WirelessCore
    {
        public string last_ssid { get; set; }
    }

    /// <summary>
    /// code and stdout bind by name from the reply.
    /// </summary>
    public class LinksysWrt32x_EventLog
    {
        public int code { get; set; }
        public string stdout { get; set; }
    }

    public class LinksysWrt32x_FirmwareVersion
    {
        public bool anonymous { get; set; }
        /// <summary>
        /// Unlike LinksysWrt32x_WirelessCore, type and index here carry no attribute, so they bind
        /// to the plain type and index keys, not to dotted ones.
        /// </summary>
        public string type { get; set; }
        public string name { get; set; }
        public int index { get; set; }
        public string eula_accepted { get; set; }
        public string version { get; set; }
    }

}
