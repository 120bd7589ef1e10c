/*
 * Plain property bags that mirror the JSON bodies exchanged with an Arris ConnectBox router's web
 * interface, with no logic beyond constructors that create empty lists. Login, WiFi, guest WiFi,
 * device, MAC-filter, schedule, DHCP and IP-filter payloads each get their own class. The
 * response, login-request and WiFi classes share string fields named salt, iv and authData. Only
 * the guest WiFi class uses a Newtonsoft attribute to rename properties; everything else is keyed
 * by its C# property name exactly as written, including its casing.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterV
{
    /// <summary>
    /// Has no members and no access modifier, so it is internal and holds no data.
    /// </summary>
    class ControllerArris_ConnectBox1Gbps_Models
    {

    }

    /// <summary>
    /// All four fields are plain strings; nothing here parses or checks their contents.
    /// </summary>
    public class ArrisConnectBox1Gbps_EncryptedDataResponse
    {
        public string encryptedBlob { get; set; }
        public string salt { get; set; }
        public string iv { get; set; }
        public string authData { get; set; }
    }

    public class ArrisConnectBox1Gbps_LoginBodyRequest
    {
        public string newPassword { get; set; }
        public string oldPassword { get; set; }
        /// <summary>
        /// These three defaults are string literals, not booleans or nulls, so a serialized
        /// instance sends them as text unless a caller overwrites them.
        /// </summary>
        public string csrfNonce { get; set; } = "undefined"; 
        public string ChangePassword { get; set; } = "false";
        public string authData { get; set; } = "encryptData";
        public string salt { get; set; }
        public string iv { get; set; }
    }

    /// <summary>
    /// Both members are strings, so any status code arrives as text rather than a number.
    /// </summary>
    public class ArrisConnectBox1Gbps_LoginResponse
    {
        public string p_status { get; set; }
        public string nonce { get; set; }
    }

    public class ArrisConnectBox1Gbps_InstallStatus
    {
        public string lang { get; set; }
        /// <summary>
        /// Unlike lang, both install fields are typed int, so deserializing them expects numeric
        /// JSON values.
        /// </summary>
        public int firstInstallStatus { get; set; }
        public int firstInstallState { get; set; }
    }

    public class ArrisConnectBox1Gbps_ConnectedDevices
    {
        /// <summary>
        /// Every list property starts empty, so a new instance never exposes a null list, though a
        /// setter or deserializer can still replace one.
        /// </summary>
        public ArrisConnectBox1Gbps_ConnectedDevices() 
        {
            hostName = new List<string>();
            phyAddress = new List<string>();
            ipAddress = new List<string>();
            layer1Interface = new List<string>();
            maxBitRate = new List<float>();
            active = new List<string>();
            FriendlyName = new List<string>();
            SSID = new List<string>();
            ipv6Address = new List<string>();
        }
        /// <summary>
        /// numHostEnt and lastDownLinkRate are single strings, while the per-host fields are lists.
        /// </summary>
        public string numHostEnt { get; set; }
        /// <summary>
        /// Nombre del Host
        /// </summary>
        public List<string> hostName { get; set; }
        /// <summary>
        /// Direccion MAC
        /// </summary>
        public List<string> phyAddress { get; set; }
        /// <summary>
        /// Direccion IP
        /// </summary>
        public List<string> ipAddress { get; set; }
        /// <summary>
        /// Interfaz
        /// </summary>
        public List<string> layer1Interface { get; set; }
        /// <summary>
        /// Velocidad
        /// </summary>
        public List<float> maxBitRate { get; set; }
        public string lastDownLinkRate { get; set; }
        /// <summary>
        /// Estado de conexion
        /// </summary>
        public List<string> active { get; set; }
        /// <summary>
        /// Nombre del dispositivo
        /// </summary>
        public List<string> FriendlyName { get; set; }
        /// <summary>
        /// SSID
        /// </summary>
        public List<string> SSID { get; set; }
        /// <summary>
        /// Has no constructor-free default problem: it is also initialized empty above.
        /// </summary>
        public List<string> ipv6Address { get; set; }
    }

    public class ArrisConnectBox1Gbps_WiFiDataResponse
    {
        /// <summary>
        /// Both lists start empty so callers can add configurations or filter entries without a
        /// null check.
        /// </summary>
        public ArrisConnectBox1Gbps_WiFiDataResponse() 
        {
            Configuration = new List<ArrisConnectBox1Gbps_WiFiDataConfiguration>();
            MACFilter = new List<ArrisConnectBox1Gbps_WiFiDataMacfilter>();
        }
        public List<ArrisConnectBox1Gbps_WiFiDataConfiguration> Configuration { get; set; }
        public List<ArrisConnectBox1Gbps_WiFiDataMacfilter> MACFilter { get; set; }
        public string authData { get; set; }
        public string salt { get; set; }
        public string iv { get; set; }
    }
    /// <summary>
    /// SecurityModeGrp is an int code and SecuritySSIDBroadcastGrp a bool, whereas the guest WiFi
    /// class stores the same kinds of settings as strings.
    /// </summary>
    public class ArrisConnectBox1Gbps_WiFiDataConfiguration
    {
        public int SSIDIndex { get; set; }
        public string SSID { get; set; }
        public bool SecuritySSIDBroadcastGrp { get; set; }
        public int SecurityModeGrp { get; set; }
        public string Passphrase { get; set; }
    }
    public class ArrisConnectBox1Gbps_WiFiDataMacfilter
    {
        public int BssAccessModeGrp { get; set; }
    }

    public class ArrisConnectBox1Gbps_WiFiGuestDataResponse
    {
        public string enable { get; set; }
        public string ssid { get; set; }
        public string broadcast { get; set; }
        public string security { get; set; }
        public string passphrase { get; set; }
        [Newtonsoft.Json.JsonProperty("24Passphrase")]
        public string _24Passphrase { get; set; }
        [Newtonsoft.Json.JsonProperty("50Passphrase")]
        public string _50Passphrase { get; set; }
        public string authData { get; set; }
        public string salt { get; set; }
        public string iv { get; set; }
    }

    public class ArrisConnectBox1Gbps_MacFilterDeviceRequest
    {
        public string HostName { get; set; }
        public string MACAddress { get; set; }
        /// <summary>
        /// Enable is a string, not a bool, so its value is passed through as text.
        /// </summary>
        public string Enable { get; set; }
    }

    public class ArrisConnectBox1Gbps_MacFilterDeviceEditRequest
    {
        public ArrisConnectBox1Gbps_MacFilterDeviceEditRequest() 
        {
            // Both index lists start empty; an instance sent untouched carries empty arrays rather
            // than nulls.
            DeleteData = new List<int>();
            EnableData = new List<int>();
        }
        public List<int> DeleteData { get; set; }
        public List<int> EnableData { get; set; }
    }

    public class ArrisConnectBox1Gbps_MacFilterDeviceTimeScheduleInfo
    {
        /// <summary>
        /// Here blockTimeType and timeSchedules are strings, while the IP-filter schedule response
        /// below types them as int and a list of int.
        /// </summary>
        public string blockTimeType { get; set; }
        public string timeSchedules { get; set; }
    }

    public class ArrisConnectBox1Gbps_IpFilterDeviceTimeScheduleInfo_Request
    {
        /// <summary>
        /// The request carries foralldays but no blockTimeType, while the response carries
        /// blockTimeType but no foralldays.
        /// </summary>
        public ArrisConnectBox1Gbps_IpFilterDeviceTimeScheduleInfo_Request() 
        {
            timeSchedules = new List<int>();
        }
        public List<int> timeSchedules { get; set; }
        public bool foralldays { get; set; }
    }

    public class ArrisConnectBox1Gbps_IpFilterDeviceTimeScheduleInfo_Response
    {
        public ArrisConnectBox1Gbps_IpFilterDeviceTimeScheduleInfo_Response() 
        {
            timeSchedules = new List<int>();
        }
        public int blockTimeType { get; set; }
        public List<int> timeSchedules { get; set; }
    }

    public class ArrisConnectBox1Gbps_DhcpList
    {
        /// <summary>
        /// Unlike the other list holders, this constructor leaves clientData and staticData null
        /// until they are set.
        /// </summary>
        public ArrisConnectBox1Gbps_DhcpList() { }
        public string getting { get; set; }
        /// <summary>
        /// Each inner list is one row of string fields.
        /// </summary>
        public List<List<string>> clientData { get; set; }
        public List<List<string>> staticData { get; set; }
    }
    
    public class ArrisConnectBox1Gbps_LoginStatusCheck
    {
        public int loginCSRMode { get; set; }
        public string UserName { get; set; }
    }

    public class IpFilterItem 
    {
        /// <summary>
        /// Addresses and ports are held as start/end string pairs, so no range or format is checked
        /// here; only EnableVal is typed as a bool.
        /// </summary>
        public string SrcStartAddr { get; set; }
        public string SrcEndAddr { get; set; }
        public string DstStartAddr { get; set; }
        public string DstEndAddr { get; set; }

        public string ProtoName { get; set; }

        public string SrcPortStart { get; set; }
        public string SrcPortEnd { get; set; }
        public string DstPortStart { get; set; }
        public string DstPortEnd { get; set; }

        public bool EnableVal { get; set; }
        public string KeyVal { get; set; }
    }


}
