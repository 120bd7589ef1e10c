/*
 * Plain data classes holding three string fields for a login post, a list of connected devices
 * with per-device details, and item/id/value configuration entries. They carry no logic, and every
 * device value, including times and addresses, is kept as a string, so any parsing is left to
 * callers.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterB7
{
    class ControllerEeBrightBox2Dtos
    {

    }

    public class EeLoginPost
    {
        public string GO { get; set; }
        public string usr { get; set; }
        public string pws { get; set; }

    }
    public class EeDevices
    {
        public EeDevices()
        {
            // Starts with an empty list so callers can add to it or loop over it without a null
            // check, though the public setter can still replace it with null.
            connectedDevices = new List<EeDevice>();
        }
        public List<EeDevice> connectedDevices { get; set; }
    }

    public class EeDevice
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

        public EeDevice()
        {

        }

    }
    public class Ee_CfgItems
    {
        public string item
        {
            get;
            set;
        }
        public string id
        {
            get;
            set;
        }
        public string value
        {
            get;
            set;
        }
    }
}
