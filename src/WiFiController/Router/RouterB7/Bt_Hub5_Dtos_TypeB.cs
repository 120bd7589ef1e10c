/*
 * Property bags with no behaviour: BtHomeHub5_DeviceDetails holds one network device's identity,
 * address and activity fields, and BtHomeHub5_CfgItems holds a single item, id and value triple.
 */
namespace WiFiController.Router.RouterB7
{
    public class ControllerBtHomeHub5TypeBDtos
    {
    }

    /// <summary>
    /// Every field is a string, including the time_ fields and port, so callers must parse any
    /// numeric or time value themselves; nothing here checks a format.
    /// </summary>
    public class BtHomeHub5_DeviceDetails
    {
        public string mac { get; set; }
        public string hostname { get; set; }
        public string ip { get; set; }
        public string ipv6 { get; set; }
        public string name { get; set; }
        public string activity { get; set; }
        public string os { get; set; }
        public string device { get; set; }
        public string time_first_seen { get; set; }
        public string time_last_active { get; set; }
        public string dhcp_option { get; set; }
        public string port { get; set; }
        public string ipv6_ll { get; set; }
        public string activity_ip { get; set; }
        public string activity_ipv6_ll { get; set; }
        public string activity_ipv6 { get; set; }
        public string device_oui { get; set; }
        public string device_serial { get; set; }
        public string device_class { get; set; }
    }

    public class BtHomeHub5_CfgItems
    {
        public string item { get; set; }
        public string id { get; set; }
        public string value { get; set; }
    }
}
