/*
 * Plain data classes that carry values to and from the ZyXEL VMG3925 controller code. They hold no
 * behaviour beyond constructors that pre-create lists. Several response types share a common
 * header of Ret, Oid and an Iid list, and some also have a nested Object holding a typed payload.
 * The read and write shapes of the same settings differ in member types. Read objects expose
 * Enable as bool, while the matching set objects and ZyXELVMG3925_Enable use int, so values must
 * be converted when copied between them.
 */
using System;
using System.Collections.Generic;

namespace WifiController
{
    /// <summary>
    /// Declares only a parameterless constructor and no fields or properties, so an instance
    /// carries no data.
    /// </summary>
    public class ControllerZyXELVMG3925_DTOs
    {
        public ControllerZyXELVMG3925_DTOs() { }
    }

    public class ZyXELVMG3925_LoginRequest
    {
        /// <summary>
        /// Adminstrative login "username" e.g "admin"
        /// </summary>
        public string Input_Account { get; set; }

        /// <summary>
        /// Holds the password exactly as assigned; nothing in this class validates, encodes or
        /// transforms it.
        /// </summary>
        public string Input_Passwd { get; set; }
    }

    /// <summary>
    /// Has the same two string members as ZyXELVMG3925_GetRsaPublicKey_Response, so either type can
    /// hold the same payload.
    /// </summary>
    public class ZyXELVMG3925_PublicKeyResponse
    {
        public string RSAPublicKey { get; set; }
        public string result { get; set; }
    }

    /// <summary>
    /// Carries content, key and iv as three strings, with the same member names as
    /// ZyXELVMG3925_Content_Key_Iv.
    /// </summary>
    public class ZyXEL_VMG3925_ContentKeyIv_Request
    {
        public string content { get; set; }

        public string key { get; set; }

        public string iv { get; set; }
    }

    /// <summary>
    /// Has the same members as ZyXELVMG3925_Content_Iv and lacks the key string that the request
    /// types carry.
    /// </summary>
    public class ZyXEL_VMG3925_ContentIv_Response
    {
        public string content { get; set; }
        public string iv { get; set; }
    }

    public class ZyXELVMG3925_LoginResponseCheck
    {
        /// <summary>
        /// Assigns an empty list so a new instance reports Iid.Count == 0 instead of throwing on
        /// access; a later assignment of null would undo that.
        /// </summary>
        public ZyXELVMG3925_LoginResponseCheck()
        {
            Iid = new List<int>();
        }

        public string result { get; set; }
        public List<int> Iid { get; set; }
    }

    /// <summary>
    /// Inherits result and the pre-created Iid list from the check type and adds only sessionId,
    /// which reads 0 when never set.
    /// </summary>
    public class ZyXELVMG3925_LoginResponseAddEntry : ZyXELVMG3925_LoginResponseCheck
    {
        public int sessionId { get; set; }
    }

    public class ZyXELVMG3925_ConnectedDevice_Response
    {
        /// <summary>
        /// Only Iid is created here, so Object stays null until assigned and must be checked before
        /// device fields are read.
        /// </summary>
        public ZyXELVMG3925_ConnectedDevice_Response()
        {
            Iid = new List<int>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
        public ZyXELVMG3925_ConnectedDevice_Object Object { get; set; }
    }

    public class ZyXELVMG3925_ConnectedDevice_Object
    {
        public string Alias { get; set; }
        public string PhysAddress { get; set; }
        public string IPAddress { get; set; }
        public string AddressSource { get; set; }
        public string DHCPClient { get; set; }
        /// <summary>
        /// The numeric and flag members below are value types, so a missing value reads as 0 or
        /// false and cannot be told apart from a real zero or false.
        /// </summary>
        public int LeaseTimeRemaining { get; set; }
        public string AssociatedDevice { get; set; }
        public string Layer1Interface { get; set; }
        public string Layer3Interface { get; set; }
        public string VendorClassID { get; set; }
        public string ClientID { get; set; }
        public string UserClassID { get; set; }
        public string HostName { get; set; }
        public bool Active { get; set; }
        public string X_ZYXEL_ConnectionType { get; set; }
        public string X_ZYXEL_ConnectedAP { get; set; }
        public string X_ZYXEL_HostType { get; set; }
        public string X_ZYXEL_CapabilityType { get; set; }
        public int X_ZYXEL_PhyRate { get; set; }
        public bool X_ZYXEL_WiFiStatus { get; set; }
        public int X_ZYXEL_SignalStrength { get; set; }
        public int X_ZYXEL_SNR { get; set; }
        public int X_ZYXEL_RSSI { get; set; }
        public string X_ZYXEL_SoftwareVersion { get; set; }
        public int X_ZYXEL_LastUpdate { get; set; }
        public int IPv4AddressNumberOfEntries { get; set; }
        public int IPv6AddressNumberOfEntries { get; set; }
    }

    /// <summary>
    /// This is the read shape of a parental control entry. Its payload uses bool flags, unlike
    /// ZyXELVMG3925_ParentalContorls_Set_Object.
    /// </summary>
    public class ZyXELVMG3925_ParentalContorls_Response
    {
        public ZyXELVMG3925_ParentalContorls_Response()
        {
            Iid = new List<int>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
        public ZyXELVMG3925_ParentalContorls_Object Object { get; set; }
    }

    public class ZyXELVMG3925_ParentalContorls_Object
    {
        public bool Enable { get; set; }
        public string Name { get; set; }
        public bool WebRedirect { get; set; }
        public string ServicePolicy { get; set; }
        public int Type { get; set; }
        public string MACAddressList { get; set; }
        public string ScheduleRuleList { get; set; }
        public string URLFilter { get; set; }
        public string NetworkServiceList { get; set; }
    }

    public class ZyXELVMG3925_ParentalContorls_Set_Object
    {
        /// <summary>
        /// Enable and WebRedirect are int here but bool in the read object. Copying from the read
        /// type needs a conversion per flag, for example true to 1 and false to 0.
        /// </summary>
        public int Enable { get; set; }
        public string Name { get; set; }
        public int WebRedirect { get; set; }
        public string ServicePolicy { get; set; }
        public int Type { get; set; }
        public string MACAddressList { get; set; }
        public string ScheduleRuleList { get; set; }
        public string URLFilter { get; set; }
        public string NetworkServiceList { get; set; }
        /// <summary>
        /// MACAddress exists only on this set shape. The read object has just MACAddressList.
        /// </summary>
        public string MACAddress { get; set; }
    }

    /// <summary>
    /// No constructor creates the Iid array, so it is null on a new instance. Object is typed
    /// System.Object, so any payload fits but a reader must cast it.
    /// </summary>
    public class Class1
    {
        public string Ret { get; set; }
        public string Oid { get; set; }
        public int[] Iid { get; set; }
        public System.Object Object { get; set; }
    }

    public class ZyXELVMG3925_WirelessSSID_Response
    {
        /// <summary>
        /// Pre-creates Iid but not Object, so Object stays null until assigned.
        /// </summary>
        public ZyXELVMG3925_WirelessSSID_Response()
        {
            Iid = new List<int>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
        public ZyXELVMG3925_WirelessSSID_Object Object { get; set; }
    }

    public class ZyXELVMG3925_WirelessSSID_Object
    {
        public bool X_ZYXEL_MainSSID { get; set; }
        public bool Enable { get; set; }
        public string Name { get; set; }
        public string SSID { get; set; }
    }

    /// <summary>
    /// Follows the same header-plus-Object layout as the other responses, with a security payload
    /// in Object.
    /// </summary>
    public class ZyXELVMG3925_WirelessPASS_Response
    {
        public ZyXELVMG3925_WirelessPASS_Response()
        {
            Iid = new List<int>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
        public ZyXELVMG3925_WirelessPASS_Object Object { get; set; }
    }

    public class ZyXELVMG3925_WirelessPASS_Object
    {
        /// <summary>
        /// Every string member in this payload starts null, every int at 0 and every bool at false
        /// until assigned.
        /// </summary>
        public bool Reset { get; set; }
        public string ModesSupported { get; set; }
        public string ModeEnabled { get; set; }
        public string WEPKey { get; set; }
        public string X_ZYXEL_WEPKey2 { get; set; }
        public string X_ZYXEL_WEPKey3 { get; set; }
        public string X_ZYXEL_WEPKey4 { get; set; }
        public string X_ZYXEL_WEP64Key1 { get; set; }
        public string X_ZYXEL_WEP64Key2 { get; set; }
        public string X_ZYXEL_WEP64Key3 { get; set; }
        public string X_ZYXEL_WEP64Key4 { get; set; }
        public int X_ZYXEL_DefaultKeyID { get; set; }
        public string X_ZYXEL_WepModeSelect { get; set; }
        public string PreSharedKey { get; set; }
        public string KeyPassphrase { get; set; }
        public int RekeyingInterval { get; set; }
        public string RadiusServerIPAddr { get; set; }
        public string SecondaryRadiusServerIPAddr { get; set; }
        public int RadiusServerPort { get; set; }
        public int SecondaryRadiusServerPort { get; set; }
        public string RadiusSecret { get; set; }
        public string SecondaryRadiusSecret { get; set; }
        public bool EnableManagementFrameProtection { get; set; }
        public int X_ZYXEL_PmfMethod { get; set; }
        public bool X_ZYXEL_AutoGenPSK { get; set; }
        public string X_ZYXEL_Auto_PSK { get; set; }
        public int X_ZYXEL_Auto_PSK_Length { get; set; }
        public bool X_ZYXEL_AutoGenWepKey { get; set; }
        public string X_ZYXEL_Auto_WepKey26 { get; set; }
        public string X_ZYXEL_Auto_WepKey10 { get; set; }
        public int X_ZYXEL_PassphraseType { get; set; }
        public string X_ZYXEL_WEPAuthentication { get; set; }
        public string X_ZYXEL_WEPEncryption { get; set; }
        public string X_ZYXEL_WPAAuthentication { get; set; }
        public string X_ZYXEL_11iAuthentication { get; set; }
        public string X_ZYXEL_Encryption { get; set; }
        public string X_ZYXEL_WPAEncryption { get; set; }
        public string X_ZYXEL_11iEncryption { get; set; }
        public bool X_ZYXEL_Preauth { get; set; }
        public int X_ZYXEL_ReauthInterval { get; set; }
    }

    /// <summary>
    /// SessionKey is an int, while ZyXELVMG3925_LoginResponseAddEntry keeps its session number in
    /// sessionId; the two types have no conversion between them.
    /// </summary>
    public class ZyXELVMG3925_SessionKey
    {
        public int SessionKey { get; set; }
    }

    public class ZyXELVMG3925_Logs
    {
        /// <summary>
        /// Creates both lists, so a new instance has an empty Iid and an empty result list. Unlike
        /// the other responses it has no Object member.
        /// </summary>
        public ZyXELVMG3925_Logs()
        {
            Iid = new List<int>();
            result = new List<string>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
        public List<string> result { get; set; }
    }

    public class ZyXELVMG3925_ScheduleRules
    {
        /// <summary>
        /// Pre-creates Iid but leaves Object null until assigned.
        /// </summary>
        public ZyXELVMG3925_ScheduleRules()
        {
            Iid = new List<int>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
        public ZyXELVMG3925_ScheduleRules_Object Object { get; set; }
    }

    public class ZyXELVMG3925_ScheduleRules_Object
    {
        public int Days { get; set; }
        public int TimeStartHour { get; set; }
        public int TimeStartMin { get; set; }
        public int TimeStopHour { get; set; }
        public int TimeStopMin { get; set; }
    }

    /// <summary>
    /// Adds Enable as int, plus Name and Description strings, to the same Days and start/stop hour
    /// and minute ints as the read object.
    /// </summary>
    public class ZyXELVMG3925_ScheduleRules_Object_Set
    {
        public int Enable { get; set; }
        public int Days { get; set; }
        public int TimeStartHour { get; set; }
        public int TimeStartMin { get; set; }
        public int TimeStopHour { get; set; }
        public int TimeStopMin { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Carries only the shared header with no payload member. Iid starts as an empty list.
    /// </summary>
    public class ZyXELVMG3925_Response
    {
        public ZyXELVMG3925_Response()
        {
            Iid = new List<int>();
        }
        public string Ret { get; set; }
        public string Oid { get; set; }
        public List<int> Iid { get; set; }
    }

    /// <summary>
    /// The int form of Enable, matching the int Enable in the set objects.
    /// </summary>
    public class ZyXELVMG3925_Enable
    {
        public int Enable { get; set; }
    }

    /// <summary>
    /// The bool form of Enable, matching the bool Enable in the read objects; pick the variant that
    /// matches the target object's Enable type.
    /// </summary>
    public class ZyXELVMG3925_EnableBool
    {
        public bool Enable { get; set; }
    }

    /// <summary>
    /// Has the same members as ZyXELVMG3925_PublicKeyResponse.
    /// </summary>
    public class ZyXELVMG3925_GetRsaPublicKey_Response
    {
        public string RSAPublicKey { get; set; }
        public string result { get; set; }
    }

    /// <summary>
    /// Has the same members as ZyXEL_VMG3925_ContentIv_Response.
    /// </summary>
    public class ZyXELVMG3925_Content_Iv
    {
        public string content { get; set; }
        public string iv { get; set; }
    }

    /// <summary>
    /// Has the same members as ZyXEL_VMG3925_ContentKeyIv_Request.
    /// </summary>
    public class ZyXELVMG3925_Content_Key_Iv
    {
        public string content { get; set; }
        public string key { get; set; }
        public string iv { get; set; }
    }
}
