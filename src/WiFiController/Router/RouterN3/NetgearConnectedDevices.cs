using System.Collections.Generic;

namespace WiFiController.Router.RouterN3
{
    public class NetgearConnectedDevices
    {
        public NetgearConnectedDevices()
        {
            device = new List<NetgearConnectedDevice>();
        }
        public List<NetgearConnectedDevice> device { get; set; }
    }

    public class NetgearConnectedDevice
    {
        public string mac { get; set; }
        public string ip { get; set; }
        public string name { get; set; }
        public string contype { get; set; }
    }
}
