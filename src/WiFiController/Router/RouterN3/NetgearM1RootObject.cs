/*
 * Holds a device's status and settings as a tree of plain settable properties with no logic of
 * their own. NetgearM1RootObject sits at the top with one property per section, and each section
 * holds values or further nested objects down to small leaf types. NetgearM1_Wifi is the only type
 * with a constructor. Every other reference-typed member stays null until something assigns it.
 * Some leaf types are shared, such as NetgearM1Timer and NetgearM1_AcccessBlacklistDevice, so a
 * change to one reaches every property that uses it.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterN3
{
    /// <summary>
    /// Declares no members, and unlike the public types below it is internal, so code outside this
    /// assembly cannot name it.
    /// </summary>
    internal class ControllerNetgearM1_Models
    {

    }

    /// <summary>
    /// Top of the tree with 21 section properties, none created here. A caller walking a path such
    /// as wifi.guest.DHCP.range must expect null at each step for any section that was never
    /// assigned.
    /// </summary>
    public class NetgearM1RootObject
    {
        public NetgearM1_Custom custom { get; set; }
        public NetgearM1_Webd webd { get; set; }
        public NetgearM1Lcd lcd { get; set; }
        public NetgearM1Led led { get; set; }
        public NetgearM1Sim sim { get; set; }
        public NetgearM1Sms sms { get; set; }
        public NetgearM1Session session { get; set; }
        public NetgearM1General general { get; set; }
        public NetgearM1Power power { get; set; }
        
        public NetgearM1Wwan wwan { get; set; }
        public NetgearM1_Wwanadv wwanadv { get; set; }
        public NetgearM1_Ethernet ethernet { get; set; }
        public NetgearM1_Wifi wifi { get; set; }
        public NetgearM1_Router router { get; set; }
        public NetgearM1Fota fota { get; set; }
        public NetgearM1_Failover failover { get; set; }
        public NetgearM1_Eventlog eventlog { get; set; }
        public NetgearM1_Ui ui { get; set; }
        public NetgearM1_Accesscontrol accesscontrol { get; set; }
        public NetgearM1_Ready ready { get; set; }
        public NetgearM1_Mediaserver mediaserver { get; set; }
    }

    /// <summary>
    /// Here end is an int, while in other sections such as NetgearM1_Webd it is a string. Code that
    /// reads end therefore has to know which class it is on.
    /// </summary>
    public class NetgearM1_Custom
    {
        public int lastWifiChan { get; set; }
        public bool hiddenMenuEnabled { get; set; }
        /// <summary>
        /// NetgearM1_Webd declares its own hideAdminPassword. The two bools are independent and
        /// nothing here keeps them equal.
        /// </summary>
        public bool hideAdminPassword { get; set; }
        public string carrierSim { get; set; }
        public int end { get; set; }
    }

    public class NetgearM1_Webd
    {
        /// <summary>
        /// Held as an ordinary string, so any copy, log or serialization of a whole NetgearM1_Webd
        /// carries this value with it.
        /// </summary>
        public string adminPassword { get; set; }
        public bool hideAdminPassword { get; set; }
        public int hintNumber { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1Lcd
    {
        public bool backlightActive { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1Led
    {
        public string end { get; set; }
    }

    public class NetgearM1Pin
    {
        public string mode { get; set; }
        public int retry { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1Puk
    {
        public int retry { get; set; }
    }

    public class NetgearM1Mep
    {
    }

    public class NetgearM1Sim
    {
    }

    public class NetgearM1Sms
    {
        public bool ready { get; set; }
        public int unreadMsgs { get; set; }
        public string end { get; set; }
    }

    /// <summary>
    /// secToken is also a plain string, and it travels with any copy of the session object.
    /// </summary>
    public class NetgearM1Session
    {
        public string userRole { get; set; }
        public string lang { get; set; }
        public string hintDisplayPassword { get; set; }
        public string secToken { get; set; }
        public string clientIP { get; set; }
        /// <summary>
        /// An array rather than a List, so its length is fixed once assigned. Nothing here checks
        /// that exactly one entry has isCurrent set, or that ids are unique.
        /// </summary>
        public NetgearM1Supportedlanglist[] supportedLangList { get; set; }
    }

    public class NetgearM1Supportedlanglist
    {
        public string id { get; set; }
        public bool isCurrent { get; set; }
        public string label { get; set; }
    }

    public class NetgearM1Systemalertlist
    {
    }

    /// <summary>
    /// upTime and currTime are long, so values past the int range fit. The version and build fields
    /// are kept as the strings given.
    /// </summary>
    public class NetgearM1General
    {
        public long upTime { get; set; }
        public long currTime { get; set; }
        public string deviceName { get; set; }
        public string HWversion { get; set; }
        public string FWversion { get; set; }
        public string buildDate { get; set; }
    }

    /// <summary>
    /// Battery readings are ints with no range check, so battChargeLevel, battLowThreshold,
    /// batteryVoltage and batteryTemperature accept any int, including negatives. States such as
    /// PMState and batteryState are free-form strings rather than enums.
    /// </summary>
    public class NetgearM1Power
    {
        public string PMState { get; set; }
        public string SmState { get; set; }
        public int battLowThreshold { get; set; }
        /// <summary>
        /// autoOff, standby and autoOn are separate nested objects. Reaching autoOff.onIdle.timer
        /// takes three non-null steps.
        /// </summary>
        public NetgearM1Autooff autoOff { get; set; }
        public NetgearM1Standby standby { get; set; }
        public NetgearM1Autoon autoOn { get; set; }
        public int batteryTemperature { get; set; }
        public int batteryVoltage { get; set; }
        public int battChargeLevel { get; set; }
        public string battChargeSource { get; set; }
        public string batteryState { get; set; }
        public string battChargeAlgorithm { get; set; }
        public bool charging { get; set; }
        public bool deviceTempCritical { get; set; }
        public string resetRequired { get; set; }
        public string batteryTempState { get; set; }
        public NetgearM1Wifioff wifiOff { get; set; }
        public NetgearM1Boost boost { get; set; }
        public bool lpm { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1Autooff
    {
        public NetgearM1Onusbdisconnect onUSBdisconnect { get; set; }
        public NetgearM1Onidle onIdle { get; set; }
    }

    public class NetgearM1Onusbdisconnect
    {
        public string end { get; set; }
    }

    public class NetgearM1Onidle
    {
        public NetgearM1Timer timer { get; set; }
    }

    public class NetgearM1Timer
    {
        public string end { get; set; }
    }

    public class NetgearM1Standby
    {
        /// <summary>
        /// Typed Onidle1 rather than NetgearM1Onidle. The two classes have the same shape but are
        /// distinct types, so a change to one does not reach the other, and one cannot be assigned
        /// where the other is expected.
        /// </summary>
        public Onidle1 onIdle { get; set; }
    }

    public class Onidle1
    {
        /// <summary>
        /// Shares NetgearM1Timer with NetgearM1Onidle, so a change to the timer type affects both
        /// the autoOff and standby paths.
        /// </summary>
        public NetgearM1Timer timer { get; set; }
    }

    public class NetgearM1Autoon
    {
        public string end { get; set; }
    }

    public class NetgearM1Wifioff
    {
        public string end { get; set; }
    }

    public class NetgearM1Boost
    {
        public bool cableConnected { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1Wwan
    {
        public string connection { get; set; }
    }

    public class NetgearM1_Wwanadv
    {
    }

    public class NetgearM1_Profile
    {
        public bool promptForApnSelection { get; set; }
        public string end { get; set; }
    }

    /// <summary>
    /// Most amounts, dates and counters here are strings, while a few flags are bools. Callers
    /// parse the strings before comparing or adding them.
    /// </summary>
    public class NetgearM1_Datausage
    {
        public NetgearM1_Total total { get; set; }
        public NetgearM1_Server server { get; set; }
        public string serverDataRemaining { get; set; }
        public string serverDataTransferred { get; set; }
        public string serverDataTransferredIntl { get; set; }
        public string serverDataValidState { get; set; }
        public string serverDaysLeft { get; set; }
        public string serverErrorCode { get; set; }
        public bool serverLowBalance { get; set; }
        public string serverMsisdn { get; set; }
        public string serverRechargeUrl { get; set; }
        public bool dataWarnEnable { get; set; }
        public string planSize { get; set; }
        public string planDescription { get; set; }
        public string prepaidStackedPlans { get; set; }
        public string prepaidStackedPlansIntl { get; set; }
        public string prepaidAccountState { get; set; }
        public string accountType { get; set; }
        public NetgearM1_Share share { get; set; }
        public NetgearM1_Generic generic { get; set; }
    }

    /// <summary>
    /// Twelve counters cover transmit and receive for each of lte, cdma and gw, once for billing
    /// and once for life. As strings they have no numeric range here, so callers convert them
    /// before arithmetic.
    /// </summary>
    public class NetgearM1_Total
    {
        public string lteBillingTx { get; set; }
        public string lteBillingRx { get; set; }
        public string cdmaBillingTx { get; set; }
        public string cdmaBillingRx { get; set; }
        public string gwBillingTx { get; set; }
        public string gwBillingRx { get; set; }
        public string lteLifeTx { get; set; }
        public string lteLifeRx { get; set; }
        public string cdmaLifeTx { get; set; }
        public string cdmaLifeRx { get; set; }
        public string gwLifeTx { get; set; }
        public string gwLifeRx { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Server
    {
        public string accountType { get; set; }
        public string subAccountType { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Share
    {
        public bool enabled { get; set; }
        public string dataTransferredOthers { get; set; }
        public string lastSync { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Generic
    {
        public bool dataLimitValid { get; set; }
        public string usageHighWarning { get; set; }
        public bool fallbackSupported { get; set; }
        public string lastSucceeded { get; set; }
        public string billingDay { get; set; }
        public string nextBillingDate { get; set; }
        public string lastSync { get; set; }
        public string billingCycleRemainder { get; set; }
        public string billingCycleLimit { get; set; }
        public string dataTransferred { get; set; }
        public string dataTransferredRoaming { get; set; }
        public string lastReset { get; set; }
        public string userDisplayFormat { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Ca
    {
        public int SCCcount { get; set; }
        public string end { get; set; }
    }

    /// <summary>
    /// Signal readings such as rssi, rsrp and sinr are kept as strings, not numbers. A value like
    /// "-95" has to be parsed before it can be compared.
    /// </summary>
    public class NetgearM1_Signalstrength
    {
        public string rssi { get; set; }
        public string rscp { get; set; }
        public string ecio { get; set; }
        public string rsrp { get; set; }
        public string rsrq { get; set; }
        public string bars { get; set; }
        public string sinr { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Laa
    {
        public bool supported { get; set; }
        public bool enabled { get; set; }
        public string end { get; set; }
    }

    /// <summary>
    /// current marks the selected entry. Nothing here enforces that only one entry in a set of
    /// regions has it.
    /// </summary>
    public class NetgearM1_Bandregion
    {
        public int index { get; set; }
        public string name { get; set; }
        public bool current { get; set; }
    }

    public class NetgearM1_Ethernet
    {
    }

    public class NetgearM1_Wifi
    {
        /// <summary>
        /// Starts both access lists empty, so a new instance can take Add calls at once. A setter
        /// can still replace either list with null.
        /// </summary>
        public NetgearM1_Wifi()
        {
            accessBlackList = new List<NetgearM1_AcccessBlacklistDevice>();
            accessWhiteList = new List<NetgearM1_AcccessBlacklistDevice>();
        }

        public bool enabled { get; set; }
        public string status { get; set; }
        public string mode { get; set; }
        /// <summary>
        /// maxClientSupported, maxClientLimit, maxClientCnt and clientCount are independent ints.
        /// No rule here keeps clientCount within either maximum.
        /// </summary>
        public int maxClientSupported { get; set; }
        public int maxClientLimit { get; set; }
        public int maxClientCnt { get; set; }
        public string encryption { get; set; }
        public int channel { get; set; }
        public string Two2gBandwidth { get; set; }
        public string Five5gBandwidth { get; set; }
        public string txPower { get; set; }
        public bool hiddenSSID { get; set; }
        /// <summary>
        /// The network pass phrase is held as a plain string alongside the other settings.
        /// </summary>
        public string passPhrase { get; set; }
        public bool passwordReminder { get; set; }
        public int RTSthreshold { get; set; }
        public int fragThreshold { get; set; }
        public string SSID { get; set; }
        public bool wmmEnabled { get; set; }
        public string MAC { get; set; }
        public bool SSIDreminder { get; set; }
        public int clientCount { get; set; }
        public string country { get; set; }
        public bool privacy { get; set; }
        public NetgearM1_Wps wps { get; set; }
        public NetgearM1_Guest guest { get; set; }
        public NetgearM1_Aux aux { get; set; }
        public NetgearM1_Offload offload { get; set; }
        public string end { get; set; }
        /// <summary>
        /// A free-form string. Nothing here ties its value to which of the two lists below is meant
        /// to apply.
        /// </summary>
        public string accessControl { get; set; }
        public List<NetgearM1_AcccessBlacklistDevice> accessBlackList { get; set; }
        /// <summary>
        /// The allow list reuses the block-list device type, so any change to
        /// NetgearM1_AcccessBlacklistDevice changes both lists.
        /// </summary>
        public List<NetgearM1_AcccessBlacklistDevice> accessWhiteList { get; set; }
    }

    /// <summary>
    /// Fields are unchecked strings, so MAC is not validated. Neither list stops the same device
    /// from being added twice.
    /// </summary>
    public class NetgearM1_AcccessBlacklistDevice
    {
        public string id { get; set; }
        public string MAC { get; set; }
        public string name { get; set; }
    }

    public class NetgearM1_Wps
    {
        public string end { get; set; }
    }

    /// <summary>
    /// The guest network keeps its own SSID, passPhrase, encryption, channel and client limit,
    /// separate from the parent NetgearM1_Wifi values.
    /// </summary>
    public class NetgearM1_Guest
    {
        public int maxClientCnt { get; set; }
        public bool enabled { get; set; }
        public string status { get; set; }
        public string SSID { get; set; }
        public string passPhrase { get; set; }
        public string encryption { get; set; }
        public string accessProfile { get; set; }
        public bool timerEnable { get; set; }
        /// <summary>
        /// timerTimestamp is a long while timerValue is a string. The two are set independently,
        /// and timerEnable does not clear either one.
        /// </summary>
        public long timerTimestamp { get; set; }
        public string timerValue { get; set; }
        public int chan { get; set; }
        public string mode { get; set; }
        /// <summary>
        /// The path DHCP.range.end reaches only a single string, and each step may be null.
        /// </summary>
        public NetgearM1_DHCP DHCP { get; set; }
    }

    public class NetgearM1_DHCP
    {
        public NetgearM1_Range range { get; set; }
    }

    public class NetgearM1_Range
    {
        public string end { get; set; }
    }

    /// <summary>
    /// A third network alongside the main and guest ones, with its own SSID, channel and client
    /// limit, plus a separate arloSSID string.
    /// </summary>
    public class NetgearM1_Aux
    {
        public bool enabled { get; set; }
        public string AuxMode { get; set; }
        public bool arloSupported { get; set; }
        public string SSID { get; set; }
        public int maxClientCnt { get; set; }
        public int chan { get; set; }
        public string mode { get; set; }
        public string arloSSID { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Offload
    {
        public NetgearM1_Datatransferred dataTransferred { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Datatransferred
    {
        public string end { get; set; }
    }

    public class NetgearM1_Router
    {
        /// <summary>
        /// Unlike the Wi-Fi access lists, this list has no initializer, so it is null until
        /// assigned.
        /// </summary>
        public List<NetgearM1_Clientlist> clientList { get; set; }
    }

    /// <summary>
    /// Entries are not linked to the Wi-Fi access lists. Matching a client to a blocked device
    /// means comparing MAC strings yourself, and the casing or format of those strings is not fixed
    /// here.
    /// </summary>
    public class NetgearM1_Clientlist
    {
        public string IP { get; set; }
        public string MAC { get; set; }
        public string name { get; set; }
        public bool onUSB { get; set; }
        public string source { get; set; }
    }

    public class NetgearM1Fota
    {
        public NetgearM1_Fwupdater fwupdater { get; set; }
    }

    public class NetgearM1_Fwupdater
    {
        /// <summary>
        /// available and error are separate bools, so both can be true at once. state is a
        /// free-form string.
        /// </summary>
        public bool available { get; set; }
        public bool error { get; set; }
        public string state { get; set; }
        public string end { get; set; }
    }

    public class NetgearM1_Failover
    {
        public string end { get; set; }
    }

    public class NetgearM1_Eventlog
    {
        public int end { get; set; }
    }

    public class NetgearM1_Ui
    {
        public bool serverDaysLeftHide { get; set; }
        public bool promptActivation { get; set; }
        public int end { get; set; }
    }

    /// <summary>
    /// blocksites and nlpc each carry only an int end. schedulerBlockingActive is independent of
    /// both.
    /// </summary>
    public class NetgearM1_Accesscontrol
    {
        public NetgearM1_Nlpc nlpc { get; set; }
        public NetgearM1_Blocksites blocksites { get; set; }
        public bool schedulerBlockingActive { get; set; }
        public int end { get; set; }
    }

    public class NetgearM1_Nlpc
    {
        public int end { get; set; }
    }

    public class NetgearM1_Blocksites
    {
        public int end { get; set; }
    }

    public class NetgearM1_Ready
    {
        /// <summary>
        /// The supported flags are independent of whether deviceShare or cloud is assigned. A true
        /// shareSupported does not guarantee that deviceShare is non-null.
        /// </summary>
        public bool shareSupported { get; set; }
        public bool cloudSupported { get; set; }
        public NetgearM1_Deviceshare deviceShare { get; set; }
        public NetgearM1_Cloud cloud { get; set; }
    }

    public class NetgearM1_Deviceshare
    {
        public bool extMediaSupported { get; set; }
        public int end { get; set; }
    }

    public class NetgearM1_Cloud
    {
        public int end { get; set; }
    }

    /// <summary>
    /// Carries only an int end, like several other access and service sections.
    /// </summary>
    public class NetgearM1_Mediaserver
    {
        public int end { get; set; }
    }

}
