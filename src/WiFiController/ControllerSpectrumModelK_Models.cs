/*
 * Plain data shapes for the JSON exchanged with a router's web interface, read and written through
 * Newtonsoft.Json. Request types carry a token string alongside their payload. Response types hold
 * what the device returns: login state, firmware and hardware details, connected clients, wireless
 * settings and parental-control restrictions. The restriction settings live in one base class that
 * both the request type and the response type extend, so the same lists travel in both directions.
 * Types that hold collections create them empty in their constructors.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace WifiController
{
    public class ControllerSpectrumModelK_Models
    {
    }

    public  class SpecrumKVersion
    {
        public string Version { get; set; }
    }

    public class SpectrumKLoginResponse
    {
        public bool Success { get; set; }
        public int Login { get; set; }
        public string sessionID { get; set; }
    }

    public class SpectrumKLoginRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Besides the credentials, the login request carries a token, as the reboot, language and
        /// restriction requests do.
        /// </summary>
        public string token { get; set; }
    }

    public class SpectrumKToken
    {
        public string token { get; set; }
    }

    public class SpectrumKGetKey
    {
        public string key { get; set; }
    }


    public class SpectrumKLoginStatus
    {
        public int Login { get; set; }
        public string sessionID { get; set; }
    }

    public class SpectrumKRebootRequestRequest
    {
        public string token { get; set; }
    }

    public class SpectrumKRouterFullInfo
    {
        public string ConnType { get; set; }
        public string ConnTime { get; set; }
        public string ConnIP { get; set; }
        public string ConnUP { get; set; }
        public string DownSum { get; set; }
        public string UpSum { get; set; }
        public string Uptime { get; set; }
        public string Fwver { get; set; }
        public string FwFullver { get; set; }
        public string Hwver { get; set; }
        public string Date { get; set; }
        public string IP { get; set; }
        public string DHCP { get; set; }
        /// <summary>
        /// These properties have no JsonProperty attribute, so each JSON key is the property name
        /// itself, leading underscore included; Newtonsoft matches names case-insensitively when
        /// reading.
        /// </summary>
        public string _5G_WLAN { get; set; }
        public string _2_4G_WLAN { get; set; }
        public string USB_1 { get; set; }
        public string USB_2 { get; set; }
    }

    public class SpectrumKSetLanguageRequest
    {
        public string LangType { get; set; }
        public string token { get; set; }
    }

    public class SpectrumKFwVersionResponse
    {
        public string ProductId { get; set; }
        public string FwVer { get; set; }
        public string Model { get; set; }
        public string MacAddress { get; set; }
        public string HwVer { get; set; }

    }

    public class SpectrumKClientInfoResponse
    {
        public SpectrumKClientInfoResponse()
        {
            // Clients starts empty so code can iterate it right after construction without a null
            // check; Newtonsoft adds into this existing list when the payload has a Clients array.
            Clients = new List<SpectrumKClient>();
        }
        public SpectrumKLocalclient LocalClient { get; set; }
        public List<SpectrumKClient> Clients { get; set; }
    }

    public class SpectrumKLocalclient
    {
        public string Mac { get; set; }
        public string Name { get; set; }
        public string Ip { get; set; }
    }

    public class SpectrumKClient
    {
        public string Mac { get; set; }
        public string Name { get; set; }
        public string Ip { get; set; }
        public string Interface { get; set; }
        public string Make { get; set; }
        public string Made { get; set; }
    }

    public class SpectrumKWirelessResponseBasic
    {
        /// <summary>
        /// A C# identifier cannot begin with a digit, so each property gets a leading underscore
        /// and JsonProperty restores the exact key, such as 2_4G_ssid, for both reading and
        /// writing.
        /// </summary>
        [JsonProperty("2_4G_ssid")]
        public string _2_4G_ssid { get; set; }
        [JsonProperty("2_4G_key")]
        public string _2_4G_key { get; set; }
        /// <summary>
        /// Read as an int, while the WPS, enable and disabled flags further down stay raw strings
        /// and are not converted to booleans.
        /// </summary>
        [JsonProperty("2_4G_auth_meth")]
        public int _2_4G_auth_meth { get; set; }
        [JsonProperty("5G_ssid")]
        public string _5G_ssid { get; set; }
        [JsonProperty("5G_key")]
        public string _5G_key { get; set; }
        [JsonProperty("5G_auth_meth")]
        public int _5G_auth_meth { get; set; }
        [JsonProperty("2_4G_wps_enable")]
        public string _2_4G_wps_enable { get; set; }
        [JsonProperty("5G_wps_enable")]
        public string _5G_wps_enable { get; set; }
        [JsonProperty("2_4G_ath_enable")]
        public string _2_4G_ath_enable { get; set; }
        [JsonProperty("2_4G_disabled")]
        public string _2_4G_disabled { get; set; }
        [JsonProperty("5G_ath_enable")]
        public string _5G_ath_enable { get; set; }
        [JsonProperty("5G_disabled")]
        public string _5G_disabled { get; set; }
    }

    /// <summary>
    /// Holds the parental-control fields common to reading and writing restrictions; the response
    /// subclass adds SysTime and the request subclass adds token.
    /// </summary>
    public class SpectrumKRestrictions
    {
        public SpectrumKRestrictions()
        {
            // All four lists start empty, so a restriction set built in code serializes them as
            // empty arrays rather than null.
            CliList = new List<SpectrumKClilist>();
            UrlFilters = new List<string>();
            KeyFilters = new List<string>();
            Services = new List<SpectrumKService>();
        }

        /// <summary>
        /// IsEnable is an int, not a bool, so it serializes as a number.
        /// </summary>
        public int IsEnable { get; set; }
        public List<string> UrlFilters { get; set; }
        public List<string> KeyFilters { get; set; }
        public List<SpectrumKService> Services { get; set; }
        public List<SpectrumKClilist> CliList { get; set; }
    }

    public class SpectrumKRestrictionsResponse:SpectrumKRestrictions
    {
        public string SysTime { get; set; }
    }

    public class SpectrumKRestrictionsRequest : SpectrumKRestrictions
    {
        public string token { get; set; }
    }

    public class SpectrumKClilist
    {
        public SpectrumKClilist()
        {
            // Schedule starts empty for the same reason as the lists in SpectrumKRestrictions.
            Schedule = new List<string>();
        }
        public string CliName { get; set; }
        public string CliMac { get; set; }
        public string TimeFormat { get; set; }
        public List<string> Schedule { get; set; }
    }

    public class SpectrumKService
    {
        public string PortRange { get; set; }
        public string Protocol { get; set; }
    }

    public class SpectrumKParentalControlSetResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Success reports the outcome of a parental-control update, and FailReason carries the
        /// device's explanation as text.
        /// </summary>
        public string FailReason { get; set; }
    }
}
