using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace WiFiController.Router.RouterF
{
    class ControllerVerizonFiosDtos
    {
        public ControllerVerizonFiosDtos()
        {

        }
    }


    #region Verizon login DTOs
    // possible commands:
    // /check_default         GET    check if router log in password is the default "password"
    // /wireless              GET    get wireless network settings
    // /login                 PUT    log in to the router
    // /wireless              PUT    change wireless network settings
    // /settings/system       GET    get router firmware settings
    // /logout                PUT    log out
    // /firmware              PUT    schedule a router firmware update
    // /firmware              GET    get information about a router firmware update
    // /rebootDevice          PUT    reboot the router
    // /users                 GET/PUT    manage user access links which represent specific devices on the network
    // /parentalcontrols      PUT    Create parental control profiles to limit access to the internet for one or more network devices
    // /parentalcontrols/{id} GET    Get a specific parental control profile
    // /wirelessguest/        PUT    Manage guest wifi network names and security
    // /pinauthentication     PUT    Authenticate a PIN when limiting access to Parental Control profiles
    // /pinauthentication     GET    Check if a PIN is required to access a Parental Control profile (returns 401 if required)
    // /guidedsetup/          PUT    Manage initial device setup wizard
    // /logout/               PUT    log out of the router
    // /...                   PUT    ... send a timestamp to keep the user logged in
    // /hostname/             PUT    Change the device's host name?


    public class VerizonLoginResponse
    {
        public bool doSetupWizard { get; set; }         // true for new routers that have not been set up yet
        public bool requirePassword { get; set; }       // flag indicating if the login password needs to be changed from the default value
        public string passwordSalt { get; set; }
        public bool isWireless { get; set; }            // true means user is logged in to the router via a wifi connection; false means via an ethernet connection

        public int error { get; set; }                  // 0=OK; 1=Incorrect password; 12=Must log out of all sessions first at Advanced | Remote Management | Wan Page 
        public int maxUsers { get; set; }               // 5 = maximum total number of logins (ethernet/wifi) allowed

        public int denyState { get; set; }              // seems to be updated for router restart, or after three login failures, and then...
        public int denyTimeout { get; set; }            // ...this value will start counting down 60, 59, 58, ... to 0, and will use error code 1 ("incorrect password")
    }

    // note: no request payload
    // /check_default
    // returns 
    //{ "isUsingDefaultPassword": false
    //}

    // this is the payload to log into the fios router
    // /login
    public class VerizonLoginRequest
    {
        public string password { get; set; }            // password in base64 encoding   
    }
    #endregion Verizon login DTOs

    // route "Routers"
    // note: no request payload
    // GET /settings/system                             VerizonSettingsSystemResponse
    public class VerizonSettingsSystemResponse
    { 
        public bool autoRefreshSystemMonitoring { get; set; }      // true;
        public int autoWanDhcpTimeout { get; set; }                //-1,
        public int concurrentUsers { get; set; }                   //3,
        public bool enableLogging { get; set; }                    // true,
        public string hwVersion { get; set; }                      //"0v2",
        public string localDomain { get; set; }                    //"lan",
        public string modelName { get; set; }                      //"G1100",
        public int natEntriesUsed { get; set; }                    //0,
        public int previousFailedLogins { get; set; }              //0,
        public int primaryHttpsPort { get; set; }                  //443,
        public int primarySshPort { get; set; }                    //22,
        public bool promptPasswordLan { get; set; }                //true,
        public string routerHostname { get; set; }
        public int secondaryHttpsPort { get; set; }                //8099,
        public int secondarySshPort { get; set; }                  //8022,
        public string securityRemoteHost { get; set; }             //"0.0.0.0",
        public int securityRemoteNotifyLevel { get; set; }         //4,
        public string serialNumber { get; set; }
        public int sessionLifetime { get; set; }                   //180,
        public string systemRemoteHost { get; set; }               //"0.0.0.0",
        public int systemRemoteNotifyLevel { get; set; }           //14,
        public string uptime { get; set; }                         // "00:12:46.810000"
        public bool warnBeforeChanges { get; set; }                // false
    }



    /// GET /remotemanagement/deviceApproval/users       - will include the active device (but won't include passes for the device)
    /// response    OK - 200
    /// { "devices": [{device}, ... ]}
    /// 
    /// Returns a VerizonDeviceDetails for each device (but not tests for that device)
    public class VerizonDeviceDetails
    {
        public VerizonDeviceDetails()
        {
        }
        public bool approved { get; set; }
        public bool blocked { get; set; }
        public int connectionType { get; set; }     // 0=has not been set yet? 1=ethernet, 2=wifi
        public string frequency { get; set; }       //"display.md.users.wifi.frequency": {
           // "2.4": "2.4  GHz",
           // "5": "5 GHz"
        public int icon { get; set; }               // 0...3 (lan user?)
        public int id { get; set; }
        public string ipAddress { get; set; }       // e.g., "192.168.1.123"
        public string ipv6Address { get; set; }     // e.g., ""
        public bool isIptvClient { get; set; }      //  false
        public bool isStb { get; set; }             //  false
        public int leaseExpires { get; set; }       // DHCP lease time expiration, in seconds
                                                    // -1 if the IP address was set manually (never expires)
        public string mac { get; set; }             
        public string modulationRate { get; set; }  // A combination of the modulation and coding scheme
                                                    // that the device is transmiting and receiving
        public string name { get; set; }            // user-assignable name for the device
        public string portForwardServices { get; set; } // "Services that have a port forwarding entry in the router."
        public int rssi { get; set; }                   // overall RSSI - strongest RSSI of the per-antenna results
        public List<int?> rssiPerAntenna { get; set; }  // RSSI for each individual antenna.  
                                                        //   Number of elements in the array indicates the number of antennas that the device supports.      
        public int snr { get; set; }                // signal to noise ratio
        public bool staticCheckbox { get; set; }
        public bool staticIp { get; set; }
        public bool status { get; set; }            // active true false
        public string transceiver { get; set; }     // e.g., "802.11ac (5GHz)"
        public string wifiMode { get; set; }        // e.g., "BE"   in status bar: _~ is wifi 6 (BE 802.11 wifi 6 11.2 2x2 160MHz), or faster this round of wifi standards
                                                    //               BE- is wifi 6 (BE 802.11 wifi 6 11.2 2x2 160MHz
                                                    //               "AC" is wifi 5 (AC 802.11ac wifi 5 256QAM, 1024QAM is wifi 5.3)
                                                    //               "N" is wifi 4

    }

    public class VerizonBlockDeviceRequest : VerizonDeviceDetails
    {
        public string wifiModeStr { get; set; }
        public bool isInvalidatingIptvClient { get; set; }
        public string styleName { get; set; }           // e.g. "Office_mifi"
        public string shownIPAddress { get; set; }      // e.g., "192.168.1.123"
        public string shownIP6Address { get; set; }     // e.g., "fe15::43::19::a59"
    }

    #region firmware. get and update
    // route "Firmware"
    // GET /firmware           VerizonFirmware
    //{
    //    "dateMsg": "",
    //    "restoreVersion": "3.2.0.71",
    //    "standbyVersion": "3.2.0.73",
    //    "version": "3.2.0.73"
    //}

    // PUT, no request payload
    // /firmware/about-to-update/false

    public class VerizonFirmware
    { 
        public string dateMsg { get; set; }                 // ""  indicates date/time of firmware update
        public string restoreVersion { get; set; }          // "3.2.0.71",  router will restore old firmware from nothing written to it in the past 24 hours
        public string standbyVersion { get; set; }          // "3.2.0.73", current version of router firmware, and is not new
        public string version { get; set; }                 // "3.2.0.73", version of router firmware, and is not new
    }
    #endregion

    #region CLASSES USED IN /wireless GET and PUT

    public class VerizonWirelessResponse
    {
        public VerizonWirelessResponse()
        {
            passes = new List<object>();
        }
        public int channelDesired { get; set; }         // 0..13, 0 is auto
        public int channelUsed { get; set; }            // 0..13, 0 is auto
        public bool configurationInProgress { get; set; }  // false
        public int id { get; set; }                     // 1 if 2.4 GHz, 2 if 5 GHz
        public bool macAuthentication { get; set; }        // false
        public string maxBitRate { get; set; }          // "Up to 300" is the fastest 2.4 GHz bit rate, so "Auto" is "Auto" "Up to X" with X above 300
        public int mode { get; set; }                      // used in Wireless 2.4GHz and 5GHz
        public string operationalDataTransmitRates { get; set; }       // "1 2 5.5 11 48 54" - auto, or fixed
        public string possibleDataTransmitRates { get; set; }          // "1 2 5.5 11 48 54" - auto, or fixed
        public bool radioEnabled { get; set; }             // status from slider on UI
        public long rxBytes { get; set; }                   // e.g., 2366098  - total bytes received since power on
        public int rxDropped { get; set; }                  // 0
        public int rxErrors { get; set; }                   // 0
        public int rxPackets { get; set; }                  // e.g., 4815
        public bool saveChannel { get; set; }               // false
        public VerizonSecurity security { get; set; }       // security settings for this network (WEP, WPA, WPA2 ...)
        public string ssid { get; set; }                    // name of the network
        public bool ssidBroadcast { get; set; }                // false
        public string timeSpan { get; set; }                // ""  "2025-07-27 18:24:48"
        public long txBytes { get; set; }                   // e.g., 4527680 - total bytes transmitted since power on
        public int txPackets { get; set; }                  // 0
        public bool wmm { get; set; }                       // false - wireless multi-media (Quality of Service)
        public bool wpsEnabled { get; set; }                // false - wireless protected set up
        public bool enabled { get; set; }                   // false - status of wireless section in UI (red border or green border)
        public int maxTotalNoAssociatedDevices { get; set; }           // typically 32
        public int radioFreq { get; set; }                  // 1 for 2.4 GHz, 2 for 5.0 GHz
        public int maxNoApprovedDevices { get; set; }       // number of devices allowed to configure wireless settings
        public List<object> passes { get; set; }            // ignored - array without definition
    }

    public class VerizonSecurity
    {
        public bool enabled { get; set; }                   // false;  not used, but value sent and returned
        public int type { get; set; }                       // 0  not really used, but value sent and returned
        public VerizonWep wep { get; set; }
        public VerizonWpa wpa { get; set; }
    }

    public class VerizonWep
    {
        public VerizonWep()
        {
             settings = new List<VerizonSetting>();
        }
       
        public int activeSetting { get; set; }              // this should be the buttonf 0 index that is selected in the UI
        public int authenticationType { get; set; }             // 0  not really used, but value sent and returned
        public List<VerizonSetting> settings { get; set; }   // array has entries, but none of them contained data (net #? values?)
    }

    public class VerizonSetting
    {
        public int entryMethod { get; set; }                // Length of Key. 0=64 bits, 1=128 bits, 2=256 bits
        public int id { get; set; }                         // e.g., 1,2,3,4 - for four separate WEP passwords
        public string key { get; set; }                     // key
        public int keyLength { get; set; }                  // Required Key Type. 0=hexadecimal characters, 1=ASCII characters
    }

    public class VerizonWpa
    {
        public int encryptionAlgorithm { get; set; }           // 0,
        public int groupKeyUpdateInterval { get; set; }        // 3600,
        public bool groupKeyUpdateIntervalEnabled { get; set; }// true,
        public string key { get; set; }                         // key value
        public int type { get; set; }                           // type is 0-9
        public bool noPassword { get; set; }                    // false,
        public bool wpaShowKeyInUI { get; set; }                // false
    }
    #endregion CLASSES USED IN /wireless GET and PUT

    public class VerizonBlockingPutRequest
    {
        public VerizonBlockingPutRequest()
        {
             rssiPerAntenna = new List<object>();
        }

        public bool approved { get; set; }
        public bool blocked { get; set; }
        public int connectionType { get; set; }     // 0=has not been set yet? 1=ethernet, 2=wifi
        public string frequency { get; set; }       // "2.4 GHz" - where the values above come from, looks like (but no display value strings.. add display values when that is finished)
                                                    //"display.md.users.wifi.frequency": {
                                                            // "2.4": "2.4  GHz",
                                                            // "5": "5 GHz"
        public int icon { get; set; }               // 0...3 (lan user?)
        public int id { get; set; }
        public string ipAddress { get; set; }       // e.g., "192.168.1.123"
        public string ipv6Address { get; set; }     // e.g., ""
        public bool isIptvClient { get; set; }      //  false
        public bool isStb { get; set; }             //  false
        public int leaseExpires { get; set; }       // DHCP lease time expiration, in seconds
                                                    // -1 if the IP address was set manually (never expires)
        public string mac { get; set; }
        public string modulationRate { get; set; }  // A combination of the modulation and coding scheme that the device is transmiting and receiving
                                                    // e.g., "HE-SS-80 MCS 5 NSS 2 GI 400ns | HE-SS-80 MCS 7 NSS 2 GI 1600ns | 525000"
        public string name { get; set; }            // user-assignable name for the device

        public string portForwardServices { get; set; } // "Services that have a port forwarding entry in the router."

        public int rssi { get; set; }                   // overall RSSI - strongest RSSI of the per-antenna results

        public List<object> rssiPerAntenna { get; set; }    // RSSI for each individual antenna.  
                                                            //   Number of elements in the array indicates the number of antennas that the device supports.
                                                            // [-33,-35],

        public int snr { get; set; }                // signal to noise ratio = rssi - noise floor
        public bool staticCheckbox { get; set; }
        public bool staticIp { get; set; }
        public bool status { get; set; }            // active true false
        public string transceiver { get; set; }     // e.g., "802.11ac (5GHz)"
        public string wifiMode { get; set; }        // e.g., "BE"   in status bar: _~ is wifi 6 (BE 802.11 wifi 6 11.2 2x2 160MHz), or faster this round of wifi standards
                                                    //                 BE- is wifi 6 (BE 802.11 wifi 6 11.2 2x2 160MHz
                                                    // "wifiMode": "BE",
        public string wifiModeStr { get; set; }     // e.g. "802.11i wifi 6 11.2 2x2 160MHz"  
        public bool isInvalidatingIptvClient { get; set; }         // e.g. false;
        public string styleName { get; set; }
        public string shownIPAddress { get; set; }                 // "192.168.1.80",
        public string shownIP6Address { get; set; }                // ""

    }



    #region Parental Controls

    #region classes used in the request and response for parental controls
    // there are 16 hosts how. Can organize profiles (that I called people) into multiple host (devices as I call it).
    public class VerizonParentalControlsResponse
    {
        public VerizonParentalControlsResponse()
        {
            hosts = new List<string>();
            restrictions = new List<object>();
        }
        public int accessType { get; set; }                // 0, deny access
        public string description { get; set; }            // "" - will call this "profileName"
        public bool enabled { get; set; }                  // true (when I disable at the profile level, I set this to false)
        public List<string> hosts { get; set; }            // MAC addresses of the enumerated devices
        public string name { get; set; }                   //  "Profile 1"
        public List<object> restrictions { get; set; }      // []
        public VerizonParentalControlsSchedule schedule { get; set; }
    }

    // Where the profile starts with "auto_*" and "parental_*" is auto-generated for each device, and cannot be changed, only blocked or unblocked.
    // my task, to add a device to a profile, I added a device to the profile and removed it from the auto... name

    public class VerizonParentalControlsCommand
    {
        public VerizonParentalControlsCommand()
        {
            hosts = new List<string>();
            restrictions = new List<object>();
        }
        public int accessType { get; set; }                // 0
        public string description { get; set; }            // "" //  Profile description
        public bool enabled { get; set; }                  // true
        public List<string> hosts { get; set; }            // MAC addresses of the enumerated devices
        public string name { get; set; }                   //  "Profile 1"
        public List<object> restrictions { get; set; }      // []
        public VerizonParentalControlsScheduleCommand schedule { get; set; }
        public bool status { get; set; }                    // "status": true,      Ignored
    }

    public class VerizonParentalControlsScheduleCommand: VerizonParentalControlsSchedule
    { 
        public string name { get; set; }                    // "Profile 1",  Ignored
    }

    public class VerizonParentalControlsSchedule
    {
        public VerizonParentalControlsSchedule()
        {
            timeSegments = new List<VerizonParentalControlsTimesegment>();
        }
        public bool activeDuring { get; set; }      // to set, send true;
                                                    // "activeDuring": true, ignored
        public List<VerizonParentalControlsTimesegment> timeSegments { get; set; }
    }

    public class VerizonParentalControlsTimesegment
    {
        public VerizonParentalControlsTimesegment()
        {
            daysOfTheWeek = new List<int>();
            hourRanges = new List<VerizonParentalControlsHourrange>();
        }
        public List<int> daysOfTheWeek { get; set; }         // e.g., 1,2,3,4,5
        public List<VerizonParentalControlsHourrange> hourRanges { get; set; }
    }

    public class VerizonParentalControlsHourrange
    {
        public int endTimeHour { get; set; }            // e.g., 12
        public int endTimeMinute { get; set; }          // e.g., 59   end times are 00, 15, 30, 45
        public int startTimeHour { get; set; }          // e.g., 12
        public int startTimeMinute { get; set; }    //  0, // start is always 0 minutes, but might add 15, 30, 45
    }
    #endregion classes used in the request and response for parental controls


    /*
    parental controls
    /parentalcontrols/P18965548113
    {"accessType": 0,
     "description": "",
     "enabled": true,
     "hosts": [],
     "name": "Profile 1",
     "restrictions": [],
     "schedule": {"activeDuring": true,
     "timeSegments": [  {"daysOfTheWeek": [1, 2, 3, 4, 5, 6, 7],
     "hourRanges": [ { "endTimeHour": 12,
     "endTimeMinute": 59,
     "startTimeHour": 12,
     "startTimeMinute": 0                          } ] } ]      },
     "status": true
    }
    */

    #endregion parentalcontrols



    // route "Wireless "

    #region Guest Wi-Fi PUT calls (to turn the guest wifi network on/off) (to update SSID and password)

    // XHR: PUT /wirelessguest,         VerizonGuestWiFiSetRequest
    // PUT /veww/wirelessguest
    // {
    //"configurationInProgress": false,
    //"enabled": true,
    //"id": 1,
    //"maxTotalNoAssociatedDevices": 16,
    //"radioFreq": 1,
    //"security": {
    //        "enabled": true,
    //        "type": 3,
    //        "wpa": {
    //  "key": "[PASSWORDTAKENOUT]",
    //        "noPassword": false,
    //        "type": 3,
    //        "wpaShowKeyInUI": false
    //        }
    //    },
    //    "ssid": "VZ1000DB-GUEST"
    //}

    // XHR: GET /wirelessguest32 - get the guest wifi network creds VerizonGuestWiFiPasswordGetResponse

    // route "Guest Wi-Fi" ///wirelessguest32
    // encryptionAlgorithm: 0 = TKIP, 1 = AES, 2 = TKIP + AES 
    // GET /veww/wirelessguest32/                                     VerizonGuestWiFiPasswordGetResponse
    // GET /wirelessguest32/                                     VerizonGuestWiFiPasswordGetResponse
    //{
    //    "encryptionAlgorithm": null,
    //"key": "password",
    //"noPassword": false,
    //"type": 3
    //}

    public class VerizonGuestWiFiSetRequest
    {
        public bool configurationInProgress { get; set; }          // false,
        public bool enabled { get; set; }                          // true,
        public int id { get; set; }                                // 4,
        public int maxTotalNoAssociatedDevices { get; set; }       // 0,
        public int radioFreq { get; set; }                         // 0,
        public VerizonGuestWiFiSecurity security { get; set; }
        public string ssid { get; set; }                           // "mywifiname",
    }

    public class VerizonGuestWiFiSecurity
    {
        public bool enabled { get; set; }                          // false,
        public int type { get; set; }                              // 0,
        public VerizonGuestWiFiWpa wpa { get; set; }
    }

    public class VerizonGuestWiFiWpa
    {
        public string key { get; set; }                            //  "key": hashed password,
        public bool noPassword { get; set; }                       //  false,
        public int type { get; set; }                              //  3,
        public bool wpaShowKeyInUI { get; set; }                   //  false,
    }

    public class VerizonGuestWiFiPasswordGetResponse
    {
        public int type { get; set; }                       // 0,
        public object encryptionAlgorithm { get; set; }     // 0,
        public string key { get; set; }                     // "",
        public bool noPassword { get; set; }                // false
    }

    #endregion Guest wifi messages
}
