/*
 * Data classes for settings replies covering the 2g and 5g wireless SSIDs and keys, the parental
 * control status and device list, a per-weekday calendar, and the guest network. Like the other
 * reply models, each wrapper pairs a success flag with a data object or a pre-created list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WiFiController.Router.RouterT1
{
    public class TpLink_Router_Wireless_Info
    {
        public TpLink_Router_Wireless_Info_Data data { get; set; }

        public bool success { get; set; }
    }

    public class TpLink_Router_Wireless_Info_Data
    {
        public string wireless_5g_ssid { get; set; }

        public string wireless_2g_psk_key { get; set; }

        public string wireless_5g_psk_key { get; set; }

        public string wireless_2g_ssid { get; set; }
    }

    public class TpLink_Router_ParentalControl_Status
    {
        public bool success { get; set; }

        public TpLink_Router_ParentalControl_Status_Data data { get; set; }
    }

    public class TpLink_Router_ParentalControl_Status_Data
    {
        /// <summary>
        /// enable is text while max_client and devNum are ints, so a quoted number in those two
        /// keys would not bind as an int.
        /// </summary>
        public string enable { get; set; }

        public int max_client { get; set; }

        public int devNum { get; set; }

        public string host_mac { get; set; }
    }

    public class TpLink_Router_ParentalControl_Devices
    {
        public TpLink_Router_ParentalControl_Devices()
        {
            // Created empty so a reply without a data key still gives a usable list of zero
            // devices.
            data = new List<TpLink_Router_ParentalControl_Devices_Datum>();
        }
        public TpLink_Router_ParentalControl_Devices_Others others { get; set; }

        public bool success { get; set; }

        public List<TpLink_Router_ParentalControl_Devices_Datum> data { get; set; }
    }

    public class TpLink_Router_ParentalControl_Devices_Others
    {
        public int max_rules { get; set; }
    }

    public class TpLink_Router_ParentalControl_Devices_Datum
    {
        public string mac { get; set; }

        public string name { get; set; }

        /// <summary>
        /// calendar is kept as raw text, and nothing in these classes turns it into
        /// TpLink_Router_ParentalControl_Calendar.
        /// </summary>
        public string calendar { get; set; }

        public string enable { get; set; }

        public string note { get; set; }

        /// <summary>
        /// The JSON keys begin with a dot, which a C# identifier cannot, so JsonProperty maps them
        /// onto these Dot-prefixed properties.
        /// </summary>
        [JsonProperty(".type")]
        public string DotType { get; set; }

        [JsonProperty(".name")]
        public string DotName { get; set; }

        /// <summary>
        /// Unlike the string enable field, this one binds to a JSON boolean.
        /// </summary>
        [JsonProperty(".anonymous")]
        public bool DotAnonymous { get; set; }
    }

    public class TpLink_Router_ParentalControl_Calendar
    {
        /// <summary>
        /// No constructor creates these lists, so any weekday missing from the JSON stays null.
        /// </summary>
        public List<List<int>> sun { get; set; }

        public List<List<int>> mon { get; set; }

        public List<List<int>> tue { get; set; }

        public List<List<int>> wed { get; set; }

        public List<List<int>> thu { get; set; }

        public List<List<int>> fri { get; set; }

        public List<List<int>> sat { get; set; }
    }

    public class TpLink_Router_Guest_Get
    {
        public TpLink_Router_Guest_Data data { get; set; }

        public bool success { get; set; }
    }

    public class TpLink_Router_Guest_Data
    {
        public string ssid { get; set; }

        public string encryption { get; set; }

        /// <summary>
        /// enable and disabled are separate text keys, and each is read as sent with no link kept
        /// between them.
        /// </summary>
        public string enable { get; set; }

        public string hidden { get; set; }

        public string psk_version { get; set; }

        public string disabled { get; set; }

        public string psk_cipher { get; set; }

        /// <summary>
        /// The guest network key is held as plain text in this object once the reply is read.
        /// </summary>
        public string psk_key { get; set; }
    }
}
