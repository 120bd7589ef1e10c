/*
 * Plain data classes that Newtonsoft.Json maps to and from JSON-RPC messages: one request object
 * carrying a method name, an id and positional parameters, and reply wrappers that pair an id with
 * a result payload. The device and system-info wrappers create their lists in constructors, so a
 * reply that omits those members still yields empty, non-null collections rather than nulls.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterN3
{
    public class ControllerNetgearDumaOs_Models
    {
        public ControllerNetgearDumaOs_Models()
        { }
    }

    public class NetgearDumaOs_Command
    {
        public string jsonrpc { get; set; }
        public string method { get; set; }
        public int id { get; set; }
        /// <summary>
        /// A property cannot be named params without an @ prefix, so it is renamed and this
        /// attribute restores the wire name "params". Each item is serialized by its own runtime
        /// type, in list order.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("params")]
        public List<object> _params { get; set; }
    }

    public class NetgearDumaOs_PollData
    {
        public bool router { get; set; }
        public bool ap_mode { get; set; }
        public bool hijack_mode { get; set; }
        public string firmwareVersion { get; set; }
        public bool translationReady { get; set; }
    }

    public class NetgearDumaOs_MAC_Ip_Connected
    {
        public string mac { get; set; }
        public string ipv4 { get; set; }
        public string ipv6 { get; set; }
        public bool connected { get; set; }
    }

    public class NetgearDumaOs_GetAllDevices
    {
        public NetgearDumaOs_GetAllDevices()
        {
            result = new List<List<NetgearDumaOs_GetAllDevicesResult>>();
        }
        public int id { get; set; }
        /// <summary>
        /// Doubly nested to match the reply shape: JSON "result":[[{...},{...}]] gives result.Count
        /// 1 and result[0].Count 2.
        /// </summary>
        public List<List<NetgearDumaOs_GetAllDevicesResult>> result { get; set; }
    }
    public class NetgearDumaOs_GetAllDevicesResult
    {
        public NetgearDumaOs_GetAllDevicesResult()
        {
            interfaces = new List<NetgearDumaOs_GetAllDevicesInterface>();
        }

        public List<NetgearDumaOs_GetAllDevicesInterface> interfaces { get; set; }
        public bool block { get; set; }
        public int devid { get; set; }
    }
    public class NetgearDumaOs_GetAllDevicesInterface
    {
        public string mac { get; set; }
        public string ghost { get; set; }
        public string dhost { get; set; }
        public int wifi { get; set; }
        public int pinned { get; set; }
        public string gtype { get; set; }
        public int devid { get; set; }
    }

    public class NetgearDumaOs_GetOnlineDevices
    {
        public NetgearDumaOs_GetOnlineDevices()
        {
            result = new List<List<NetgearDumaOs_GetOnlineDevicesResult>>();
        }
        public int id { get; set; }
        /// <summary>
        /// Same nesting as the all-devices reply, so callers must walk both list levels to reach
        /// each entry.
        /// </summary>
        public List<List<NetgearDumaOs_GetOnlineDevicesResult>> result { get; set; }
    }

    public class NetgearDumaOs_GetOnlineDevicesResult
    {
        public NetgearDumaOs_GetOnlineDevicesResult()
        {
            // Starts empty, so a device with no addresses in the reply gives Count 0 rather than
            // null.
            ips = new List<string>();
        }
        public string mac { get; set; }
        public List<string> ips { get; set; }
    }

    public class NetgearDumaOs_SystemInfo
    {
        public NetgearDumaOs_SystemInfo()
        {
            result = new List<NetgearDumaOs_SystemInfoResult>();
        }
        public int id { get; set; }
        /// <summary>
        /// Unlike the device replies, this result is a flat list, so "result":[{...}] maps straight
        /// to entries.
        /// </summary>
        public List<NetgearDumaOs_SystemInfoResult> result { get; set; }
    }

    public class NetgearDumaOs_SystemInfoResult
    {
        /// <summary>
        /// Uptime and date stay as raw strings; nothing here parses them into numbers or times.
        /// </summary>
        public string uptime { get; set; }
        public string board_name { get; set; }
        public string date { get; set; }
        public string model { get; set; }
        public string version { get; set; }
        public string name { get; set; }
    }
}
