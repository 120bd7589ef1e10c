/*
 * Defines plain data shapes for the router's request and response messages: device info, WAN
 * status, connected devices, guest network, radios and parental controls. Most reply types pair a
 * result string with either one output object or a responses array, and each entry in that array
 * holds its own result and output. Callers read the outer result and then drill into output. The
 * types share no state and need no call order. No attributes rename their properties, so a
 * name-based serializer would use these exact lowercase spellings.
 */
using System;
using System.Collections.Generic;
using WiFiController.Models;
using WiFiController.Models.RouterDetection;

namespace WiFiController.Router.RouterL
{
    /// <summary>
    /// Holds no members; the classes below sit beside it in the namespace, not inside it.
    /// </summary>
    public class ControllerLinksysDtos
    {
        public ControllerLinksysDtos()
        {
        }
    }

    /// <summary>
    /// Minimal shape for reading only the top-level result of a reply, leaving any output unread.
    /// </summary>
    public class LinkSysResult
    {
        public string result { get; set; }
    }

    public class LinkSysGetRouterDeviceInfo
    {
        public LinkSysGetRouterDeviceInfo()
        {
            // Starts responses empty rather than null, so adding to it or iterating over it works
            // before any data arrives; an assignment through the setter replaces this list.
            this.responses = new List<LinkSysGetDeviceInfoRespons>();
        }

        public string result { get; set; }
        /// <summary>
        /// One entry per sub-response, each carrying its own result next to its device output.
        /// </summary>
        public List<LinkSysGetDeviceInfoRespons> responses { get; set; }
    }

    public class LinkSysGetDeviceInfoRespons
    {
        public string result { get; set; }
        public GetDeviceInfoOutput output { get; set; }
    }

    public class GetDeviceInfoOutput
    {
        public string manufacturer { get; set; }
        public string modelNumber { get; set; }
        public string hardwareVersion { get; set; }
        public string description { get; set; }
        public string serialNumber { get; set; }
        public string firmwareVersion { get; set; }
        /// <summary>
        /// DateTime is a value type, so this can't be null; if it is never set it reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime firmwareDate { get; set; }
        public string[] services { get; set; }
        public bool enabled { get; set; }
    }

    public class LinkSysGetWANStatus
    {
        public string result { get; set; }
        public GetWANStatusOutput output { get; set; }
    }

    public class GetWANStatusOutput
    {
        public string[] supportedWANTypes { get; set; }
        public bool isDetectingWANType { get; set; }
        public string detectedWANType { get; set; }
        public string wanStatus { get; set; }
        public string wanIPv6Status { get; set; }
        public string linkLocalIPv6Address { get; set; }
        public string macAddress { get; set; }
    }

    public class LinkSysDevicesAndConnections
    {
        public string result { get; set; }
        /// <summary>
        /// An array with no initializer, so unlike the list above it stays null until assigned.
        /// </summary>
        public Respons[] responses { get; set; }
    }

        /// <summary>
        /// Declared at namespace level despite its indentation, as are Output, Connection,
        /// Wireless, Device, Model and Unit, so these short names are visible across the whole
        /// namespace.
        /// </summary>
        public class Respons
        {
            public string result { get; set; }
            public Output output { get; set; }
        }

            public class Output
            {
                /// <summary>
                /// Connection entries here carry link speed and wireless details, while each Device
                /// lists Connection1 entries with addresses instead; both shapes carry a
                /// macAddress.
                /// </summary>
                public Connection[] connections { get; set; }
                public int revision { get; set; }
                public Device[] devices { get; set; }
                /// <summary>
                /// The element type is left as object, so callers must cast or inspect each item.
                /// </summary>
                public object[] deletedDeviceIDs { get; set; }
            }

                public class Connection
                {
                 public string macAddress { get; set; }
                 public int negotiatedMbps { get; set; }
                 public Wireless wireless { get; set; }
                }

                    /// <summary>
                    /// Kept separate from Connection because this shape holds IP addresses rather
                    /// than speed and wireless data.
                    /// </summary>
                    public class Connection1
                    {
                    public string macAddress { get; set; }
                        public string ipAddress { get; set; }
                        public string ipv6Address { get; set; }
                    }

                public class Wireless
                {
                    public string bssid { get; set; }
                    public bool isGuest { get; set; }
                    public string band { get; set; }
                    /// <summary>
                    /// Signal strength is a whole-number int, and band is a plain string rather
                    /// than an enum.
                    /// </summary>
                    public int signalDecibels { get; set; }
                }

                public class Device
                {
                    public string deviceID { get; set; }
                    public int lastChangeRevision { get; set; }
                    public Model model { get; set; }
                    public Unit unit { get; set; }
                    public bool isAuthority { get; set; }
                    public string friendlyName { get; set; }
                    public string[] knownMACAddresses { get; set; }
                    public Connection1[] connections { get; set; }
                    public object[] properties { get; set; }
                    public int maxAllowedProperties { get; set; }
                }

                    public class Model
                    {
                        public string deviceType { get; set; }
                        public string manufacturer { get; set; }
                        public string modelNumber { get; set; }
                        public string hardwareVersion { get; set; }
                        public string description { get; set; }
                    }

                    public class Unit
                    {
                        public string operatingSystem { get; set; }
                        public string serialNumber { get; set; }
                        public string firmwareVersion { get; set; }
                        public DateTime firmwareDate { get; set; }
                    }

    public class LinkSysGuestNetwork
    {
        public string result { get; set; }
        public LinkSysGuestNetworkOutput output { get; set; }
    }

    public class LinkSysGuestNetworkOutput
    {
        public bool isGuestNetworkEnabled { get; set; }
        public bool broadcastGuestSSID { get; set; }
        public string guestSSID { get; set; }
        public string guestPassword { get; set; }
        public int maxSimultaneousGuests { get; set; }
        public bool canEnableGuestNetwork { get; set; }
        /// <summary>
        /// Sets the limits a guest password must meet: a length between minLength and maxLength,
        /// and characters inside the listed code point ranges.
        /// </summary>
        public Guestpasswordrestrictions guestPasswordRestrictions { get; set; }
        public int maxSimultaneousGuestsLimit { get; set; }
    }

    public class Guestpasswordrestrictions
    {
        public int minLength { get; set; }
        public int maxLength { get; set; }
        public Allowedcharacter[] allowedCharacters { get; set; }
    }

    public class Allowedcharacter
    {
        /// <summary>
        /// Gives one permitted range of character code points by its two ends; allowedCharacters
        /// can hold several such ranges.
        /// </summary>
        public int lowCodepoint { get; set; }
        public int highCodepoint { get; set; }
    }

    public class LinkSysGetRadioInfoResponse
    {
        public string result { get; set; }
        public GetRadioInfoResponseOutput output { get; set; }
    }

    public class GetRadioInfoResponseOutput
    {
        public Radio[] radios { get; set; }
    }

    public class Radio
    {
        public string radioID { get; set; }
        public string physicalRadioID { get; set; }
        public string bssid { get; set; }
        public string band { get; set; }
        public string[] supportedModes { get; set; }
        /// <summary>
        /// Lists plain channel numbers and wide channel numbers separately; Settings.channel holds
        /// a single int.
        /// </summary>
        public int[] supportedChannels { get; set; }
        public int[] supportedWideChannels { get; set; }
        public string[] supportedSecurityTypes { get; set; }
        public int maxRADIUSSharedKeyLength { get; set; }
        public Settings settings { get; set; }
    }

    public class Settings
    {
        public bool isEnabled { get; set; }
        public string mode { get; set; }
        public string ssid { get; set; }
        public bool broadcastSSID { get; set; }
        public string channelWidth { get; set; }
        public int channel { get; set; }
        public string security { get; set; }
        /// <summary>
        /// Only the passphrase is modeled here, while security names the security type as a plain
        /// string.
        /// </summary>
        public Wpapersonalsettings wpaPersonalSettings { get; set; }
    }

    public class Wpapersonalsettings
    {
        public string passphrase { get; set; }
    }



    public class ParentalControlsSetRequest
    {
        public ParentalControlsSetRequest()
        {
            // Pre-creates rules so a request can be built by adding rules without a null check.
            this.rules = new List<LinkSysParentalRule>();
        }

        public List<LinkSysParentalRule> rules { get; set; }
        public bool isParentalControlEnabled { get; set; }
    }

    public class LinkSysParentalRule
    {
        /// <summary>
        /// Both lists start empty, so a rule given no MAC addresses or URLs sends empty lists
        /// rather than null.
        /// </summary>
        public LinkSysParentalRule()
        {
            this.macAddresses = new List<string>();
            this.blockedURLs = new List<string>();
        }
        public LinkSysParentalWanschedule wanSchedule { get; set; }
        public List<string> macAddresses { get; set; }
        public List<string> blockedURLs { get; set; }
        public bool isEnabled { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Has the same seven day fields as ParentalControlsSettingsWanschedule but is a separate type,
    /// so a schedule read from settings can't be assigned here directly and must be copied field by
    /// field. Each day is kept as an unparsed string.
    /// </summary>
    public class LinkSysParentalWanschedule
    {
        public string sunday { get; set; }
        public string monday { get; set; }
        public string friday { get; set; }
        public string tuesday { get; set; }
        public string thursday { get; set; }
        public string wednesday { get; set; }
        public string saturday { get; set; }
    }

    public class GetParentalControlSettingsResponse
    {
        public string result { get; set; }
        /// <summary>
        /// Parental settings arrive wrapped in a responses array, each entry with its own result.
        /// </summary>
        public ParentalControlSettingsOutputRespons[] responses { get; set; }
    }

    public class ParentalControlSettingsOutputRespons
    {
        public string result { get; set; }
        public ParentalControlSettingsOutput output { get; set; }
    }

    public class ParentalControlSettingsOutput
    {
        public bool isParentalControlEnabled { get; set; }
        public ParentalControlSettingsRule[] rules { get; set; }
        /// <summary>
        /// These limits come back alongside the rules: rule count, description length, MAC
        /// addresses per rule, and URL count and length. Nothing in these classes checks a rule
        /// against them.
        /// </summary>
        public int maxRuleDescriptionLength { get; set; }
        public int maxRuleMACAddresses { get; set; }
        public int maxRuleBlockedURLLength { get; set; }
        public int maxRuleBlockedURLs { get; set; }
        public int maxRules { get; set; }
    }

    public class ParentalControlSettingsRule
    {
        public bool isEnabled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Uses arrays, whereas the set-side LinkSysParentalRule uses lists, so converting between
        /// them needs an explicit copy.
        /// </summary>
        public string[] macAddresses { get; set; }
        public ParentalControlSettingsWanschedule wanSchedule { get; set; }
        public string[] blockedURLs { get; set; }
    }

    public class ParentalControlSettingsWanschedule
    {
        public string sunday { get; set; }
        public string monday { get; set; }
        public string tuesday { get; set; }
        public string wednesday { get; set; }
        public string thursday { get; set; }
        public string friday { get; set; }
        public string saturday { get; set; }
    }


}
