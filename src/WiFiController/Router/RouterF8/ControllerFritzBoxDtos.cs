/*
 * Plain data holders with public get/set properties and no logic; the classes nest to form larger
 * shapes. Wrapper classes pair a data object with pid and sid strings, and some also carry a flag
 * set of booleans. Some constructors pre-create child lists or child objects, so a fresh instance
 * can be iterated or dereferenced at once; classes without a constructor leave every reference
 * null until something assigns it. Several classes have field-for-field identical members yet are
 * separate types, so values must be copied property by property between them.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterF8
{
  /// <summary>
  /// Has no properties, and its constructor does nothing, so an instance carries no state.
  /// </summary>
  public class  ControllerFritzBoxDtos
    {
        public ControllerFritzBoxDtos()
        {
        }
    }

    /// <summary>
    /// Three ints that default to 0 and are never range-checked, so any int value, negative ones
    /// included, is held as given.
    /// </summary>
    public class FritzMoment
    {
        public int day { get; set; }
        public int hour { get; set; }
        public int minute { get; set; }
    }

    /// <summary>
    /// Both ends are null on a new instance, and nothing here checks that Start comes before End.
    /// </summary>
    public class FritzPeriod
    {
        public FritzMoment Start { get; set; }
        public FritzMoment End { get; set; }
    }

    /// <summary>
    /// Time0000 is kept as a string and Access and Days as ints, with no parsing or validation
    /// here.
    /// </summary>
    public class FritzSetPeriod
    {
        public string Time0000 { get; set; }
        public int Access { get; set; }
        public int Days { get; set; }
    }

    /// <summary>
    /// Holds 18 flags whose names all also appear among FritzHide's 27. Hide lacks userUp,
    /// wlanmesh, usbRemo, dnsSrv, ipv6, lisp, callThro, dectDev and sipQual, so it cannot stand in
    /// where the larger set is read.
    /// </summary>
    public class Hide
    {
        public bool ssoEmail { get; set; }
        public bool shareUsb { get; set; }
        public bool faxSet { get; set; }
        public bool dslSpec { get; set; }
        public bool ssoSet { get; set; }
        public bool liveImg { get; set; }
        public bool dslStat { get; set; }
        public bool dslSet { get; set; }
        public bool liveTv { get; set; }
        public bool dectMoni { get; set; }
        public bool provServ { get; set; }
        public bool dectMoniEx { get; set; }
        public bool rss { get; set; }
        public bool mobile { get; set; }
        public bool dslFeed { get; set; }
        public bool dslOv { get; set; }
        public bool dslGraph { get; set; }
        public bool dectMail { get; set; }
    }

    /// <summary>
    /// Wrapper pairing FritzData with pid and sid; data is null on a new instance because no
    /// constructor creates it.
    /// </summary>
    public class FritzDeviceDetails
    {
        public FritzData data { get; set; }
        public string pid { get; set; }
        public string sid { get; set; }
    }

    /// <summary>
    /// The four lists are created by the constructor, but the string fields and the ints default to
    /// null and 0.
    /// </summary>
    public class FritzData
    {
        /// <summary>
        /// Creating the lists up front means a new FritzData reports empty lists, not null, so a
        /// loop over fbox, active, passive or fbox_other works before anything is assigned.
        /// </summary>
        public FritzData()
        {
            this.fbox = new List<Fbox>();
            this.active = new List<Active>();
            this.passive = new List<Passive>();
            this.fbox_other = new List<object>();
        }
        public List<Fbox> fbox { get; set; }
        public List<Active> active { get; set; }
        public List<Passive> passive { get; set; }
        public string titledeviceadd { get; set; }
        public string opmode { get; set; }
        /// <summary>
        /// The count fields are separate ints with no link to the lists. For example, fbox_count
        /// can read 3 while fbox.Count is 0, so code must decide which one to trust.
        /// </summary>
        public int passive_count { get; set; }
        public string titledevicedel { get; set; }
        public string fbox_title { get; set; }
        public int fbox_count { get; set; }
        public int count { get; set; }
        public int fbox_other_count { get; set; }
        public string gateway { get; set; }
        public int timestamp { get; set; }
        public bool ispowerline { get; set; }
        public int active_count { get; set; }
        public bool ipclient { get; set; }
        public List<object> fbox_other { get; set; }
        public string backToPage { get; set; }
        public bool nexusclient { get; set; }
        public bool isrepeater { get; set; }
    }

    /// <summary>
    /// ipv4 and ipv6 are typed object, so any value or nested shape is accepted and a reader has to
    /// cast or inspect it before use.
    /// </summary>
    public class Fbox
    {
        public string mac { get; set; }
        public object ipv6 { get; set; }
        public string UID { get; set; }
        public string state { get; set; }
        public string port { get; set; }
        public string name { get; set; }
        public string summarypropertie { get; set; }
        public string classes { get; set; }
        public string url { get; set; }
        public string type { get; set; }
        public object ipv4 { get; set; }
        public string model { get; set; }
    }

    /// <summary>
    /// No constructor, so conn_info and properties start as null, unlike in Passive. Here ipv6 is a
    /// string, while Fbox types it as object.
    /// </summary>
    public class Active
    {
        public string mac { get; set; }
        public string type { get; set; }
        public List<object> conn_info { get; set; }
        public object parent { get; set; }
        public List<object> properties { get; set; }
        /// <summary>
        /// Typed as Options, the class holding pmfMode, stickAndSurf and isolation, not
        /// Fritz_Options with its guest and editable flags.
        /// </summary>
        public Options options { get; set; }
        public string UID { get; set; }
        public string state { get; set; }
        public string port { get; set; }
        public string name { get; set; }
        public string model { get; set; }
        public string url { get; set; }
        public string classes { get; set; }
        public object ipv4 { get; set; }
        public string ipv6 { get; set; }
        public string summarypropertie { get; set; }
    }

    /// <summary>
    /// Same members as Active except ipv6 and summarypropertie, which are absent here.
    /// </summary>
    public class Passive
    {
        /// <summary>
        /// Only conn_info and properties are pre-created; parent, options and ipv4 stay null.
        /// </summary>
        public Passive()
        {
            this.conn_info = new List<object>();
            this.properties = new List<object>();
        }
        public string mac { get; set; }
        public string type { get; set; }
        public List<object> conn_info { get; set; }
        public object parent { get; set; }
        public List<object> properties { get; set; }
        public Options options { get; set; }
        public string UID { get; set; }
        public string state { get; set; }
        public string port { get; set; }
        public string name { get; set; }
        public string model { get; set; }
        public string url { get; set; }
        public string classes { get; set; }
        public object ipv4 { get; set; }
    }

    /// <summary>
    /// Every member, lastused included, is a string, so nothing is parsed or checked here.
    /// </summary>
    public class Fritz_Ipv4
    {
        public string _node { get; set; }
        public string addrtype { get; set; }
        public string dhcp { get; set; }
        public string lastused { get; set; }
        public string ip { get; set; }
    }

    public class Fritz_Parent
    {
        public string name { get; set; }
        public string url { get; set; }
    }

    /// <summary>
    /// Four booleans that default to false on a new instance.
    /// </summary>
    public class Fritz_Options
    {
        public bool guest { get; set; }
        public bool editable { get; set; }
        public bool deleteable { get; set; }
        public bool disable { get; set; }
    }

    /// <summary>
    /// blockTime and loginReason are ints and challenge is a string; the class only stores them and
    /// computes nothing from them.
    /// </summary>
    public class FritzLoginInfo
    {
        public bool firstTenMin { get; set; }
        public string challenge { get; set; }
        public int blockTime { get; set; }
        public string pageTitle { get; set; }
        public string lastPage { get; set; }
        public int loginReason { get; set; }
        public string username { get; set; }
        public string logoutTxt { get; set; }
        public string facTitle { get; set; }
        public bool fromInternet { get; set; }
        public string cutPowerTxt { get; set; }
        public bool showUser { get; set; }
        public string facWhatNextTxt { get; set; }
        public string facPationsTxt { get; set; }
        public string facIsSetTxt { get; set; }
        public string fallbackRedirectUrl { get; set; }
        public string ifSetFacTxt { get; set; }
        public string setFacTxt { get; set; }
        public string changedPassTxt { get; set; }
        public string bluBarTitle { get; set; }
        public bool falseUsername { get; set; }
        public bool pushmailEnabled { get; set; }
    }

    /// <summary>
    /// A wider form of FritzLoggedInInfoSidOnly that carries the same lang and sid strings plus the
    /// remaining fields.
    /// </summary>
    public class FritzLoggedInInfo
    {
        public string avmUrl { get; set; }
        public string aktPid { get; set; }
        public string manUrl { get; set; }
        public string username { get; set; }
        public bool usePwd { get; set; }
        public string boxName { get; set; }
        public bool fromInternet { get; set; }
        public string serviceUrl { get; set; }
        public string oauthError { get; set; }
        public string newsUrl { get; set; }
        public bool setBoxTime { get; set; }
        public string boxType { get; set; }
        public string oauthCode { get; set; }
        public string lang { get; set; }
        public string sid { get; set; }
    }

    /// <summary>
    /// Holds only lang and sid, two of the members of FritzLoggedInInfo.
    /// </summary>
    public class FritzLoggedInInfoSidOnly
    {
        public string lang { get; set; }
        public string sid { get; set; }
    }

    /// <summary>
    /// Wrapper with data, a FritzHide flag set and pid/sid; data and hide are null until assigned.
    /// </summary>
    public class FritzBlackList
    {
        public FritzBlackListData data { get; set; }
        public FritzHide hide { get; set; }
        public string pid { get; set; }
        public string sid { get; set; }
    }

    public class FritzBlackListData
    {
        /// <summary>
        /// The list is created empty, so list.Count is 0 on a new instance rather than throwing.
        /// </summary>
        public FritzBlackListData()
        {
            this.list = new List<FritzBlackListList>();
        }
        public List<FritzBlackListList> list { get; set; }
        public string help { get; set; }
        public string title { get; set; }
        public string explain { get; set; }
        public string listtype { get; set; }
        public int timestamp { get; set; }
        /// <summary>
        /// listcount is an independent int and is not kept in step with list.Count; list_empty is a
        /// plain string.
        /// </summary>
        public int listcount { get; set; }
        public string list_empty { get; set; }
    }

    public class FritzBlackListList
    {
        public string _node { get; set; }
        public string url { get; set; }
    }

    /// <summary>
    /// 27 flags with the same names and types as FritzBoxHide and FritzBoxWirelessHide. They are
    /// still distinct classes, so an instance of one cannot be assigned to a property typed as
    /// another.
    /// </summary>
    public class FritzHide
    {
        public bool ssoEmail { get; set; }
        public bool shareUsb { get; set; }
        public bool userUp { get; set; }
        public bool faxSet { get; set; }
        public bool dslSpec { get; set; }
        public bool ssoSet { get; set; }
        public bool wlanmesh { get; set; }
        public bool usbRemo { get; set; }
        public bool liveImg { get; set; }
        public bool dslStat { get; set; }
        public bool dnsSrv { get; set; }
        public bool dectMoniEx { get; set; }
        public bool ipv6 { get; set; }
        public bool dslSet { get; set; }
        public bool liveTv { get; set; }
        public bool dectMoni { get; set; }
        public bool provServ { get; set; }
        public bool lisp { get; set; }
        public bool callThro { get; set; }
        public bool rss { get; set; }
        public bool mobile { get; set; }
        public bool dslFeed { get; set; }
        public bool dectDev { get; set; }
        public bool dectMail { get; set; }
        public bool dslGraph { get; set; }
        public bool sipQual { get; set; }
        public bool dslOv { get; set; }
    }

    /// <summary>
    /// timerPlan starts as an empty list, and showDefaultPlan defaults to false.
    /// </summary>
    public class FritzBoxTimerData
    {
        public FritzBoxTimerData()
        {
            this.timerPlan = new List<FritzBoxTimerplan>();
        }
        public bool showDefaultPlan { get; set; }
        public List<FritzBoxTimerplan> timerPlan { get; set; }
    }

    /// <summary>
    /// start and end are separate types with identical m, d and h members, and both are null on a
    /// new instance. mode is an int with no range check.
    /// </summary>
    public class FritzBoxTimerplan
    {
        public FritzBoxStart start { get; set; }
        public int mode { get; set; }
        public FritzBoxEnd end { get; set; }
    }

    /// <summary>
    /// The same three int members as FritzBoxEnd, each defaulting to 0.
    /// </summary>
    public class FritzBoxStart
    {
        public int m { get; set; }
        public int d { get; set; }
        public int h { get; set; }
    }

    public class FritzBoxEnd
    {
        public int m { get; set; }
        public int d { get; set; }
        public int h { get; set; }
    }

    /// <summary>
    /// Unlike the other wrappers, this one builds its data object in its constructor.
    /// </summary>
    public class OverviewInfoResponse
    {
        /// <summary>
        /// The constructors chain: this one creates Data, and Data's constructor creates Fritzos.
        /// So new OverviewInfoResponse().data.fritzos.Productname can be read without a null check
        /// and yields null.
        /// </summary>
        public OverviewInfoResponse()
        {
            this.data = new Data();
        }
        public Data data { get; set; }
        public string pid { get; set; }
        public string sid { get; set; }
    }

    public class Data
    {
        public Data()
        {
            this.fritzos = new Fritzos();
        }
        public Fritzos fritzos { get; set; }
        public string webdav { get; set; }
        public string MANUAL_URL { get; set; }
        public string language { get; set; }
        /// <summary>
        /// Typed object, so the shape of ipv4 is not fixed here.
        /// </summary>
        public object ipv4 { get; set; }
        public string usbconnect { get; set; }
        public int timestamp { get; set; }
    }

    /// <summary>
    /// A mix of strings and booleans; boxDate and energy are stored as strings, not parsed.
    /// </summary>
    public class Fritzos
    {
        public string Productname { get; set; }
        public bool NoPwd { get; set; }
        public bool ShowDefaults { get; set; }
        public string expert_mode { get; set; }
        public string nspver_lnk { get; set; }
        public string nspver { get; set; }
        public bool isLabor { get; set; }
        public bool FirmwareSigned { get; set; }
        public string fb_name { get; set; }
        public bool isUpdateAvail { get; set; }
        public string energy { get; set; }
        public string boxDate { get; set; }
    }

    /// <summary>
    /// Wrapper whose data and hide are null until assigned, because there is no constructor.
    /// </summary>
    public class FritzBoxGuestNetwork
    {
        public FritzBoxGuestNetworklData data { get; set; }
        public FritzBoxHide hide { get; set; }
        public string pid { get; set; }
        public string sid { get; set; }
    }

    public class FritzBoxGuestNetworklData
    {
        public int timestamp { get; set; }
        public FritzBoxGuestNetworkGuestaccess guestAccess { get; set; }
    }

    /// <summary>
    /// Flags are split between bool and string. For example, showGuest is a bool while isEnabled,
    /// lPEnabled and isTimeoutActive are strings, so each must be tested by its own type.
    /// </summary>
    public class FritzBoxGuestNetworkGuestaccess
    {
        public string lPTxt { get; set; }
        public string psk { get; set; }
        /// <summary>
        /// The only nullable bool in these classes. A value never assigned stays null instead of
        /// becoming false, which lets readers tell a missing value from a false one.
        /// </summary>
        public bool? isIpClient { get; set; }
        public bool supportsRegulation { get; set; }
        public string notification { get; set; }
        public string notificationEnabled { get; set; }
        public string autoUpdate { get; set; }
        public bool showGuest { get; set; }
        public string mode { get; set; }
        public string lPEnabled { get; set; }
        public string lPRedirect { get; set; }
        public bool activeNexusClient { get; set; }
        public bool hideRepAutoUpdate { get; set; }
        public string timeout { get; set; }
        public bool isMaster { get; set; }
        public string lPImg { get; set; }
        public string timeoutNoForcedOff { get; set; }
        public string lPReguire { get; set; }
        public FritzBoxDefaultssid defaultSsid { get; set; }
        public string guestGroupAccess { get; set; }
        public string isolated { get; set; }
        public string boxType { get; set; }
        public string ssid { get; set; }
        public string isEnabled { get; set; }
        public string lPRedirectUrl { get; set; }
        public bool wpsActive { get; set; }
        public string isTimeoutActive { get; set; }
    }

    public class FritzBoxDefaultssid
    {
        /// <summary>
        /// private and public are C# keywords, so these properties carry an underscore prefix; any
        /// mapping to keys named private or public has to bridge that difference.
        /// </summary>
        public string _private { get; set; }
        public string _public { get; set; }
    }

    public class FritzBoxHide
    {
        public bool ssoEmail { get; set; }
        public bool shareUsb { get; set; }
        public bool userUp { get; set; }
        public bool faxSet { get; set; }
        public bool dslSpec { get; set; }
        public bool ssoSet { get; set; }
        public bool wlanmesh { get; set; }
        public bool usbRemo { get; set; }
        public bool liveImg { get; set; }
        public bool dslStat { get; set; }
        public bool dnsSrv { get; set; }
        public bool dectMoniEx { get; set; }
        public bool ipv6 { get; set; }
        public bool dslSet { get; set; }
        public bool liveTv { get; set; }
        public bool dectMoni { get; set; }
        public bool provServ { get; set; }
        public bool lisp { get; set; }
        public bool callThro { get; set; }
        public bool rss { get; set; }
        public bool mobile { get; set; }
        public bool dslFeed { get; set; }
        public bool dectDev { get; set; }
        public bool dectMail { get; set; }
        public bool dslGraph { get; set; }
        public bool sipQual { get; set; }
        public bool dslOv { get; set; }
    }

    /// <summary>
    /// downstream and upstream are ints while every other rate member is a string, so arithmetic on
    /// the string rates needs parsing first.
    /// </summary>
    public class Fritz6p3InternetStats
    {
        public string prio_realtime_bps { get; set; }
        public string max_us { get; set; }
        public int downstream { get; set; }
        public int upstream { get; set; }
        public string prio_low_bps { get; set; }
        public bool dynamic { get; set; }
        public string _node { get; set; }
        public string prio_default_bps { get; set; }
        public string ds_current_bps { get; set; }
        public string name { get; set; }
        public string max_ds { get; set; }
        public string mc_current_bps { get; set; }
        public string prio_high_bps { get; set; }
        public string mode { get; set; }
    }

    /// <summary>
    /// Wrapper around the wireless data with a FritzBoxWirelessHide flag set and pid/sid, all null
    /// or empty until assigned.
    /// </summary>
    public class FritzBoxWirelessNetworks
    {
        public FritzBoxWirelessData data { get; set; }
        public FritzBoxWirelessHide hide { get; set; }
        public string pid { get; set; }
        public string sid { get; set; }
    }

    /// <summary>
    /// No constructor, so every nested object is null on a new instance and must be checked before
    /// descending.
    /// </summary>
    public class FritzBoxWirelessData
    {
        public FritzBoxWirelessAdvsettings advSettings { get; set; }
        public FritzBoxWirelessSeclevelradios secLevelRadios { get; set; }
        public FritzBoxWirelessRestrictwlan restrictWLAN { get; set; }
        public int timestamp { get; set; }
        public Encryptionform encryptionForm { get; set; }
        public FritzBoxWirelessWlan wlan { get; set; }
    }

    public class FritzBoxWirelessAdvsettings
    {
        public Options options { get; set; }
    }

    /// <summary>
    /// Shared by FritzBoxWirelessAdvsettings and by Active and Passive. Its three members are null
    /// until set.
    /// </summary>
    public class Options
    {
        public FritzBoxWirelessPmfmode pmfMode { get; set; }
        public FritzBoxWirelessStickandsurf stickAndSurf { get; set; }
        public FritzBoxWirelessIsolation isolation { get; set; }
    }

    public class FritzBoxWirelessPmfmode
    {
        public string value { get; set; }
        public string text { get; set; }
        public string name { get; set; }
    }

    public class FritzBoxWirelessStickandsurf
    {
        public string value { get; set; }
        public string text { get; set; }
        public string name { get; set; }
    }

    public class FritzBoxWirelessIsolation
    {
        /// <summary>
        /// values starts as an empty list; text and name stay null.
        /// </summary>
        public FritzBoxWirelessIsolation()
        {
            this.values = new List<string>();
        }
        public string text { get; set; }
        public string name { get; set; }
        public List<string> values { get; set; }
    }

    public class FritzBoxWirelessSeclevelradios
    {
        /// <summary>
        /// options starts empty, so a new instance can be enumerated safely.
        /// </summary>
        public FritzBoxWirelessSeclevelradios()
        {
            this.options = new List<FritzBoxWirelessOption>();
        }
        public string name { get; set; }
        public List<FritzBoxWirelessOption> options { get; set; }
    }

    public class FritzBoxWirelessOption
    {
        public string value { get; set; }
        public string text { get; set; }
    }

    public class FritzBoxWirelessRestrictwlan
    {
        public string text { get; set; }
        public string title { get; set; }
        public FritzBoxWirelessMacfilter_Active_Radios macfilter_active_radios { get; set; }
    }

    public class FritzBoxWirelessMacfilter_Active_Radios
    {
        public FritzBoxWirelessMacfilter_Active_Radios()
        {
            this.options = new List<FritzBoxWirelessOption>();
        }
        public string name { get; set; }
        public List<FritzBoxWirelessOption> options { get; set; }
    }

    /// <summary>
    /// Holds the two branches, none and wpa; either may be null if never assigned.
    /// </summary>
    public class Encryptionform
    {
        public FritzBoxWirelessNone none { get; set; }
        public FritzBoxWirelessWpa wpa { get; set; }
    }

    public class FritzBoxWirelessNone
    {
        public FritzBoxWirelessNone()
        {
            // Here text is a list of strings, while FritzBoxWirelessWpa's text is a single string.
            this.text = new List<string>();
        }
        public List<string> text { get; set; }
        public string title { get; set; }
        public string warn { get; set; }
    }

    public class FritzBoxWirelessWpa
    {
        public string text { get; set; }
        public string title { get; set; }
        public FritzBoxWirelessModes modes { get; set; }
    }

    public class FritzBoxWirelessModes
    {
        public FritzBoxWirelessModes()
        {
            this.options = new List<FritzBoxWirelessOption>();
        }
        public List<FritzBoxWirelessOption> options { get; set; }
        public string name { get; set; }
        public string label { get; set; }
    }

    /// <summary>
    /// knownWlanDevices is the only member the constructor creates.
    /// </summary>
    public class FritzBoxWirelessWlan
    {
        public FritzBoxWirelessWlan()
        {
            this.knownWlanDevices = new List<FritzBoxWirelessKnownwlandevice>();
        }
        /// <summary>
        /// Similar flags have different types: hasDoubleWLAN, apEnabled and apThrdEnabled are ints,
        /// while apScndEnabled is a string. The same-named members in
        /// FritzBoxWirelessNetworkPrimaryInfoWlansettings use other types again.
        /// </summary>
        public int hasDoubleWLAN { get; set; }
        public string encryption { get; set; }
        public int apEnabled { get; set; }
        public List<FritzBoxWirelessKnownwlandevice> knownWlanDevices { get; set; }
        public bool activeNexusClient { get; set; }
        public int ssidThrd { get; set; }
        public int MACFilter { get; set; }
        public string encryptType { get; set; }
        public string ssid { get; set; }
        public int hasWPA3 { get; set; }
        public int stickAndSurf { get; set; }
        public string ssidScnd { get; set; }
        public string wpaType { get; set; }
        public string apScndEnabled { get; set; }
        public int apThrdEnabled { get; set; }
        public int pmfMode { get; set; }
        public bool hasWLANDevices { get; set; }
        public int isolation { get; set; }
        public string psk { get; set; }
    }

    /// <summary>
    /// delete and bands are nested objects that stay null when unset, so reading bands.ghz5.rssi
    /// needs null checks at each step.
    /// </summary>
    public class FritzBoxWirelessKnownwlandevice
    {
        public string uid { get; set; }
        public string name { get; set; }
        public FritzBoxWirelessDelete delete { get; set; }
        public string type { get; set; }
        public FritzBoxWirelessBands bands { get; set; }
        public string ip { get; set; }
    }

    public class FritzBoxWirelessDelete
    {
        public bool disabled { get; set; }
        public bool deleteable { get; set; }
        public string reason { get; set; }
    }

    /// <summary>
    /// Each band may be null on its own, for example when only ghz24 is assigned.
    /// </summary>
    public class FritzBoxWirelessBands
    {
        public FritzBoxWirelessGhz5 ghz5 { get; set; }
        public FritzBoxWirelessGhz24 ghz24 { get; set; }
    }

    /// <summary>
    /// rssi is an int that defaults to 0, while the rate values inside FritzBoxWirelessRate are
    /// strings.
    /// </summary>
    public class FritzBoxWirelessGhz5
    {
        public string mac { get; set; }
        public int rssi { get; set; }
        public FritzBoxWirelessRate rate { get; set; }
        public string props { get; set; }
    }

    public class FritzBoxWirelessRate
    {
        public string us { get; set; }
        public string ds { get; set; }
    }

    public class FritzBoxWirelessGhz24
    {
        public string mac { get; set; }
        public int rssi { get; set; }
        public FritzBoxWirelessRate rate { get; set; }
        public string props { get; set; }
    }

    public class FritzBoxWirelessHide
    {
        public bool ssoEmail { get; set; }
        public bool shareUsb { get; set; }
        public bool userUp { get; set; }
        public bool faxSet { get; set; }
        public bool dslSpec { get; set; }
        public bool ssoSet { get; set; }
        public bool wlanmesh { get; set; }
        public bool usbRemo { get; set; }
        public bool liveImg { get; set; }
        public bool dslStat { get; set; }
        public bool dnsSrv { get; set; }
        public bool dectMoniEx { get; set; }
        public bool ipv6 { get; set; }
        public bool dslSet { get; set; }
        public bool liveTv { get; set; }
        public bool dectMoni { get; set; }
        public bool provServ { get; set; }
        public bool lisp { get; set; }
        public bool callThro { get; set; }
        public bool rss { get; set; }
        public bool mobile { get; set; }
        public bool dslFeed { get; set; }
        public bool dectDev { get; set; }
        public bool dectMail { get; set; }
        public bool dslGraph { get; set; }
        public bool sipQual { get; set; }
        public bool dslOv { get; set; }
    }

    /// <summary>
    /// Reuses FritzBoxWirelessHide for its flag set, so the same flag type is shared with
    /// FritzBoxWirelessNetworks.
    /// </summary>
    public class FritzBoxWirelessNetworkPrimaryInfo
    {
        public FritzBoxWirelessNetworkPrimaryInfoData data { get; set; }
        public FritzBoxWirelessHide hide { get; set; }
        public string pid { get; set; }
        public string sid { get; set; }
    }

    public class FritzBoxWirelessNetworkPrimaryInfoData
    {
        public FritzBoxWirelessNetworkPrimaryInfoWlansettings wlanSettings { get; set; }
        public int timestamp { get; set; }
    }

    public class FritzBoxWirelessNetworkPrimaryInfoWlansettings
    {
        /// <summary>
        /// Pre-creates knownWlanDevices and failClients, so both are empty rather than null on a
        /// new instance.
        /// </summary>
        public FritzBoxWirelessNetworkPrimaryInfoWlansettings()
        {
            this.knownWlanDevices = new List<FritzBoxWirelessKnownwlandevice>();
            this.failClients = new List<object>();
        }
        public bool isTriband { get; set; }
        public string differentSSIDs { get; set; }
        public string encryption { get; set; }
        public string fritzAppWlanLink { get; set; }
        public List<FritzBoxWirelessKnownwlandevice> knownWlanDevices { get; set; }
        public bool activeNexusClient { get; set; }
        public string apActiveScnd { get; set; }
        /// <summary>
        /// A string here, while FritzBoxWirelessWlan.MACFilter is an int.
        /// </summary>
        public string MACFilter { get; set; }
        public bool fritzAppFonSupport { get; set; }
        public bool sanityCheck { get; set; }
        public string mac { get; set; }
        public string ssid { get; set; }
        public string bridgeMode { get; set; }
        public string hiddenSSID { get; set; }
        public string apActive { get; set; }
        public string ssidScnd { get; set; }
        public string macScnd { get; set; }
        public bool expertMode { get; set; }
        public string psk { get; set; }
        public List<object> failClients { get; set; }
        /// <summary>
        /// A bool here, while FritzBoxWirelessWlan.hasDoubleWLAN is an int, so values moved between
        /// the two classes need converting.
        /// </summary>
        public bool hasDoubleWLAN { get; set; }
    }
}
