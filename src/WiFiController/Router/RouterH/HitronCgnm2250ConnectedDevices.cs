/*
 * Describes one connected device with an int id and comnum, and its host name, addresses,
 * connection type, interface and online state as strings.
 */
using Newtonsoft.Json;

namespace WiFiController.Router.RouterH
{
    public class HitronCgnm2250ConnectedDevices
    {
        public int id { get; set; }
        public string hostName { get; set; }
        public string ipAddr { get; set; }
        public string ipType { get; set; }
        public string macAddr { get; set; }
        public string connectType { get; set; }
        /// <summary>
        /// Newtonsoft binds the JSON key "interface" here, because interface is a reserved C# word
        /// and cannot be used as a bare property name.
        /// </summary>
        [JsonProperty("interface")]
        public string _interface { get; set; }
        public string online { get; set; }
        public int comnum { get; set; }
    }
}
