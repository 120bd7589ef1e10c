/*
 * Holds a list of connected-device records, each four string properties with no logic of its own.
 */
using System.Collections.Generic;

namespace WifiController
{
    public class ArrisTR4400_ConnectedDevices

    {

        public ArrisTR4400_ConnectedDevices()
        {
            // The list starts empty rather than null, so a new instance can be added to or
            // iterated straight away.
            nodes = new List<ArrisTR4400_ConnectedDevicesItem>();
        }

        public List<ArrisTR4400_ConnectedDevicesItem> nodes { get; set; }
    }

    public class ArrisTR4400_ConnectedDevicesItem
    {
        public string ip { get; set; }
        public string name { get; set; }
        public string mac { get; set; }
        public string type { get; set; }
    }
}
