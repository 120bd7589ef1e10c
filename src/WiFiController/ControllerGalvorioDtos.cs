/*
 * Defines plain data shapes exchanged with a device that reports login, account, host, DSL,
 * wireless and MAC filter data. There are request bodies for login, logout and creating or
 * deleting MAC filter rules, and response models for the rest. The types hold no logic, only
 * public auto-properties. A name-based serializer writes each property name exactly as spelled,
 * including lowercase and underscored names, as the field key. Request bodies nest a Csrf object
 * beside their payload, and PostCoreResponse returns the same two csrf fields plus an error code.
 */
namespace WifiController
{
    class ControllerGalvorioDtos
    {
    }

    /// <summary>
    /// Pairs a numeric id with a password string. The property is spelled pasword, and a name-based
    /// serializer reads and writes that exact key.
    /// </summary>
    public class HWlanPasswrds
    {
        public int id { get; set; }
        public string pasword { get; set; }
    }

    /// <summary>
    /// For XmlSerializer the lowercase type name matters, because by default the type name, here
    /// request, becomes the root element name. password_type is an int whose allowed values are not
    /// defined here.
    /// </summary>
    public class request
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int password_type { get; set; }
        /// <summary>
        /// These attributes fix the element names to encpubkeyn and encpubkeye, the same names the
        /// response class exposes. Renaming the C# properties therefore leaves the XML unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElement("encpubkeyn")]
        public string encpubkeyn { get; set; }
        [System.Xml.Serialization.XmlElement("encpubkeye")]
        public string encpubkeye { get; set; }
    }

    /// <summary>
    /// Produces a body with two keys, csrf and data, which carry the token pair and the credentials
    /// side by side.
    /// </summary>
    public class LoginRequestBody
    {
        public Csrf csrf { get; set; }
        public Data data { get; set; }
    }

    /// <summary>
    /// Carries only the Csrf pair, with no data object.
    /// </summary>
    public class LogoutRequestBody
    {
        public Csrf csrf { get; set; }
    }

    /// <summary>
    /// Uses the same two string names as PostCoreResponse, so values read from a response can be
    /// assigned straight into a later request body.
    /// </summary>
    public class Csrf
    {
        public string csrf_param { get; set; }
        public string csrf_token { get; set; }
    }

    public class Data
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Adds login-specific fields on top of PostCoreResponse. Here csrf is a single string, unlike
    /// the Csrf object used by request bodies, so it cannot be assigned to a request's csrf
    /// property directly.
    /// </summary>
    public class LoginResponse : PostCoreResponse
    {
        public string csrf { get; set; }
        public string errorCategory { get; set; }
        public int level { get; set; }
        public bool IsWizard { get; set; }
        public bool IsFirst { get; set; }
    }

    public class AccountInfo
    {
        public System.Collections.Generic.List<UserAccount> accountInfo { get; set; }
        /// <summary>
        /// Starts accountInfo as an empty list so a newly constructed instance can be enumerated
        /// without a null check. A deserializer that assigns the property can still replace it.
        /// </summary>
        public AccountInfo()
        {
            accountInfo = new System.Collections.Generic.List<UserAccount>();
        }
    }

    /// <summary>
    /// FirstLogin is an int while the two prompt flags are bools. The DB-prefixed fields and their
    /// plain counterparts are separate values that nothing here keeps in step.
    /// </summary>
    public class UserAccount
    {
        public string username { get; set; }
        public int userlevel { get; set; }
        public string promptinfo { get; set; }
        public bool DBenableprompt { get; set; }
        public bool enableprompt { get; set; }
        public string ID { get; set; }
        public string DBpromptinfo { get; set; }
        public int FirstLogin { get; set; }
    }

    /// <summary>
    /// Has no constructor, so Hosts stays null until set and must be checked before enumerating.
    /// HostInfo.Ipv6Addrs, by contrast, is initialized.
    /// </summary>
    public class HostInfoResponse
    {
        public System.Collections.Generic.List<HostInfo> Hosts { get; set; }
    }

    public class HostInfo
    {
        /// <summary>
        /// Gives Ipv6Addrs an empty list so hosts without IPv6 entries can still be iterated.
        /// </summary>
        public HostInfo()
        {
            Ipv6Addrs = new System.Collections.Generic.List<Ipv6addrs>();
        }

        public bool Active { get; set; }
        public string HostName { get; set; }
        public string IPv6Address { get; set; }
        public int LeaseTime { get; set; }
        public string ID { get; set; }
        public System.Collections.Generic.List<Ipv6addrs> Ipv6Addrs { get; set; }
        public string Layer2Interface { get; set; }
        public string ActualName { get; set; }
        public bool WlanActive { get; set; }
        public string IPAddress { get; set; }
        public string domain { get; set; }
        public string MACAddress { get; set; }
        public bool ParentControlEnable { get; set; }
        public string MacFilterID { get; set; }
        public string AddressSource { get; set; }
        public bool V6Active { get; set; }
        public string IconType { get; set; }
        public bool Active46 { get; set; }
        public string VendorClassID { get; set; }
    }

    public class Ipv6addrs
    {
        public string Ipv6Addr { get; set; }
    }

    /// <summary>
    /// A flat record. UpTime is held as an int and its unit is not stated in code.
    /// </summary>
    public class DeviceInfoResponse
    {
        public string DeviceName { get; set; }
        public string SerialNumber { get; set; }
        public string ManufacturerOUI { get; set; }
        public int UpTime { get; set; }
        public string SoftwareVersion { get; set; }
        public string HardwareVersion { get; set; }
    }

    public class WirelessBasicResponse
    {
        public System.Collections.Generic.List<WlanBasic> wirelessBasics { get; set; }
        /// <summary>
        /// Same empty-list start as AccountInfo, so wirelessBasics is non-null after construction.
        /// </summary>
        public WirelessBasicResponse()
        {
            wirelessBasics = new System.Collections.Generic.List<WlanBasic>(); 
        }
    }

    public class WlanBasic
    {
        public bool WMMEnable { get; set; }
        public string WpaPreSharedKey { get; set; }
        public int TransmitPower { get; set; }
        public int SSIDIndex { get; set; }
        public string MixedEncryptionModes { get; set; }
        public string IEEEiEncryptionMode { get; set; }
        public string BeaconType { get; set; }
        public int WepKeyLen { get; set; }
        public string WpaEncryptionMode { get; set; }
        public string X_Wlan11NBWControl { get; set; }
        public string ID { get; set; }
        public int WepKeyIndex { get; set; }
        public bool WifiEnable { get; set; }
        public string X_Wlan11NHtMcs { get; set; }
        public string RegulatoryDomain { get; set; }
        public bool BeamFormingEnable { get; set; }
        public string BasicEncryptionMode { get; set; }
        public string WlanStandard { get; set; }
        public string BasicAuthMode { get; set; }
        public bool WifiSsidEnable { get; set; }
        public int X_AssociateDeviceNum { get; set; }
        public bool WifiHideBroadcast { get; set; }
        public string WifiSsid { get; set; }
        public string X_Wlan11NGIControl { get; set; }
        public bool X_WlanIsolateControl { get; set; }
        public int Channel { get; set; }
        public string FrequencyBand { get; set; }
        public string MaxBitRate { get; set; }
        /// <summary>
        /// Wepkey declares no properties, so this object carries none of the key contents.
        /// </summary>
        public Wepkey WepKey { get; set; }
        public int X_Wlan11NTxRxStream { get; set; }
    }

    public class Wepkey
    {
    }

    /// <summary>
    /// Every line figure except Modulation, Status and DataPath is an int, and no unit is given in
    /// code. The ImpulsoNoisePro names stand as written and are the keys a name-based serializer
    /// matches.
    /// </summary>
    public class DslInfoResponse
    {
        public int DownPower { get; set; }
        public string Modulation { get; set; }
        public int UpCurrRate { get; set; }
        public int ShowtimeStart { get; set; }
        public int DownstreamMaxBitRate { get; set; }
        public int DownAttenuation { get; set; }
        public string Status { get; set; }
        public string DataPath { get; set; }
        public int UpstreamMaxBitRate { get; set; }
        public int UpPower { get; set; }
        public int ImpulsoNoiseProUs { get; set; }
        public int ImpulsoNoiseProDs { get; set; }
        public int InterleaveDelayDs { get; set; }
        public int UpAttenuation { get; set; }
        public int DownMargin { get; set; }
        public int InterleaveDelayUs { get; set; }
        public int UpMargin { get; set; }
        public int DownCurrRate { get; set; }
        public int UpDepth { get; set; }
        public int DownDepth { get; set; }
    }

    /// <summary>
    /// Like HostInfoResponse, MacFilters has no initializer and is null until assigned.
    /// </summary>
    public class MacFilterResponse
    {
        public System.Collections.Generic.List<MacFilter> MacFilters { get; set; }
    }

    public class MacFilter
    {
        /// <summary>
        /// Starts Devices empty so a rule with no devices still enumerates cleanly.
        /// </summary>
        public MacFilter()
        {
            Devices = new System.Collections.Generic.List<Device>();
        }

        /// <summary>
        /// In this read model Enable is a bool and TimeMode an int. MacFilterCreateData uses an int
        /// Enable and a string TimeMode, so copying a rule into a create request needs both
        /// converted by hand.
        /// </summary>
        public bool Enable { get; set; }
        public System.Collections.Generic.List<Device> Devices { get; set; }
        public string RuleName { get; set; }
        public string ID { get; set; }
        public int TimeMode { get; set; }
        public string DailyFrom { get; set; }
        public string DailyTo { get; set; }
        /// <summary>
        /// Each weekday has an enable flag plus From and To strings. Their time format is neither
        /// parsed nor checked here.
        /// </summary>
        public bool Sundayenable { get; set; }
        public string SundayTo { get; set; }
        public string SundayFrom { get; set; }
        public bool Mondayenable { get; set; }
        public string MondayTo { get; set; }
        public string MondayFrom { get; set; }
        public bool Tuesdayenable { get; set; }
        public string TuesdayTo { get; set; }
        public string TuesdayFrom { get; set; }
        public bool Wednesdayenable { get; set; }
        public string WednesdayTo { get; set; }
        public string WednesdayFrom { get; set; }
        public bool Thursdayenable { get; set; }
        public string ThursdayFrom { get; set; }
        public string ThursdayTo { get; set; }
        public bool Fridayenable { get; set; }
        public string FridayFrom { get; set; }
        public string FridayTo { get; set; }
        public bool Saturdayenable { get; set; }
        public string SaturdayFrom { get; set; }
        public string SaturdayTo { get; set; }
    }

    public class Device
    {
        public string MACAddress { get; set; }
    }

    /// <summary>
    /// Combines the Csrf object with an action string and the rule data. The accepted action values
    /// are not defined in these types.
    /// </summary>
    public class MacFilterCreateRequest
    {
        public Csrf csrf { get; set; }
        public string action { get; set; }
        public MacFilterCreateData data { get; set; }
    }

    /// <summary>
    /// Unlike MacFilter, this type has no per-day enable flags, only From and To times.
    /// </summary>
    public class MacFilterCreateData
    {
        public string ID { get; set; }
        public string RuleName { get; set; }
        public int Enable { get; set; }
        public string TimeMode { get; set; }
        public string DailyFrom { get; set; }
        public string DailyTo { get; set; }
        public string MondayFrom { get; set; }
        public string MondayTo { get; set; }
        public string TuesdayFrom { get; set; }
        public string TuesdayTo { get; set; }
        public string WednesdayFrom { get; set; }
        public string WednesdayTo { get; set; }
        public string ThursdayFrom { get; set; }
        public string ThursdayTo { get; set; }
        public string FridayFrom { get; set; }
        public string FridayTo { get; set; }
        public string SaturdayFrom { get; set; }
        public string SaturdayTo { get; set; }
        public string SundayFrom { get; set; }
        public string SundayTo { get; set; }
        /// <summary>
        /// Has no initializer here, unlike MacFilter.Devices, so it stays null until assigned.
        /// </summary>
        public System.Collections.Generic.List<Device> Devices { get; set; }
        /// <summary>
        /// Appears only on the create data and has no counterpart on MacFilter.
        /// </summary>
        public bool isActiveItem { get; set; }
    }

    /// <summary>
    /// Identifies the rule to remove by its ID alone, next to the Csrf pair and an action string.
    /// </summary>
    public class MacFilterDeleteRequest
    {
        public Csrf csrf { get; set; }
        public string action { get; set; }
        public MacFilterDeleteData data { get; set; }
    }

    public class MacFilterDeleteData
    {
        public string ID { get; set; }
    }

    /// <summary>
    /// errcode is an int, so it reads 0 both when the field holds zero and when it is absent and
    /// never set. Callers cannot tell those two cases apart.
    /// </summary>
    public class PostCoreResponse
    {
        public string csrf_token { get; set; }
        public string csrf_param { get; set; }
        public int errcode { get; set; }
    }

    /// <summary>
    /// CurrentLevel is a string while the mode and Item fields are ints. Item1 and Item5 to Item7
    /// keep their names as they stand.
    /// </summary>
    public class firewallMode
    {
        public string CurrentLevel { get; set; }
        public int Item1 { get; set; }
        public int MACMode { get; set; }
        public int IPMode { get; set; }
        public int URLMode { get; set; }
        public int Item5 { get; set; }
        public int Item6 { get; set; }
        public int Item7 { get; set; }
    }

    /// <summary>
    /// Holds the same two key fields, encpubkeyn and encpubkeye, that the request class sends under
    /// identical element names.
    /// </summary>
    public class response
    {
        public string encpubkeyn { get; set; }
        public string encpubkeye { get; set; }
    }
}
