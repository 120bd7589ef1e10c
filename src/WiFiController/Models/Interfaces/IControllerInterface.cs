using System.Collections.Generic;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    /// <summary>
    /// Contract each router implementation fulfils; the bool results report whether the router
    /// accepted the change.
    /// </summary>
    public interface IControllerInterface
    {
        // App Specific
        AppData AppData { get; set; }

        // General to handle login
        InitialLoginResult InitialLogin();
        /// <summary>
        /// The result reports states such as setup required or another admin session in use, not
        /// only success or failure.
        /// </summary>
        LoginResult Login();
        void Logout();

        /// <summary>
        /// Maps an app-side device name to the form this router expects.
        /// </summary>
        string GetRouterFormattedDeviceName(string deviceName);

        // General device controls
        List<DeviceDetails> ScanForNewDevices();
        /// <summary>
        /// Takes a list so several devices are removed in one call.
        /// </summary>
        bool DeviceRemove(List<DeviceDetails> devices);

        // Wireless
        WirelessMacFilteringMode WifiMacFilteringMode();
        /// <summary>
        /// Overload pair: with no argument it reads the mode, with an argument it sets it.
        /// </summary>
        void WifiMacFilteringMode(WirelessMacFilteringMode macFilterMode);
        List<DeviceDetails> WifiMacFilteringFilterList();
        void WifiMacFilteringAddDevice(DeviceDetails addDevice);
        /// <summary>
        /// List overload of the single-device add above; both must accept the same devices.
        /// </summary>
        void WifiMacFilteringAddDevice(List<DeviceDetails> addDevices);
        void WifiMacFilteringRemoveDevice(DeviceDetails addDevice);
        void WifiMacFilteringRemoveAllDevices();
        /// <summary>
        /// The mode this router should use for filtering, as distinct from the mode currently read
        /// back.
        /// </summary>
        WirelessMacFilteringMode WifiMacFilterPreferedMode();

        RouterStatus RouterStatusUpdate();
        /// <summary>
        /// Separate from RouterStatusUpdate; both return RouterStatus.
        /// </summary>
        RouterStatus RouterOnlineStatus();
        void RouterVersionInfo();

        List<WirelessNetwork> GetWirelessNetworks();

        void DisableApp(bool disable);

        List<DeviceDetails> ConnectedDevices();

        // Connectivity
        void BlockDevice(DeviceDetails blockDevice, bool block);
        /// <summary>
        /// Blocks or unblocks every device at once; IsBlockAllEnabled reads the resulting state.
        /// </summary>
        void BlockAll(bool blockAll);
        bool IsBlockAllEnabled();

        // Restrict (Block and Schedule Device)
        void Restrict(DeviceDetails blockDevice, RestrictMode restrictMode);
        /// <summary>
        /// List overload of the single-device Restrict; the same RestrictMode applies to every
        /// device in the list.
        /// </summary>
        void Restrict(List<DeviceDetails> blockDevice, RestrictMode restrictMode);
        List<DeviceDetails> Restrictions();
        void RestrictionsRemoveAll();

        // Block device group
        void BlockGroup(DeviceGroups blockGroup, bool block);

        // Device Setup
        void FactoryReset();
        void SyncLaunch();
        void SyncSetupWizardComplete();
        void SyncRouter();
        string RouterFactoryResetInstructions();
        string RouterCredentialsInstructions();
        bool Reboot();

        // Address Reservation 

        /// <summary>
        /// Get
        /// </summary>
        List<DeviceDetails> GetAddressReservation();

        /// <summary>
        /// Address Reservation
        /// Device is a server so dynamic IP can cause problems.  This enables IP reservation
        /// </summary>
        bool UseRouterAsDHCPServer(bool enable);

        /// <summary>
        /// Address Reservation
        /// Add a range of devices to be blocked and assigned IP addresses
        /// </summary>
        bool AddressReservationAddRange(List<DeviceDetails> deviceDetails);

        /// <summary>
        /// Removes all known devices
        /// </summary>
        bool AddressReservationRemoveAll();

        // Firewall Specific
        bool FirewallRulesBlockAllInRange(string ipStartAddress, string ipAddressEndRange);
        /// <summary>
        /// Clears the range set by FirewallRulesBlockAllInRange.
        /// </summary>
        bool FirewallRulesClearBlockedRange();
        string DeviceSpecificInfo();
        /// <summary>
        /// Each inner list is one event-log row.
        /// </summary>
        List<List<string>> GetEventLog();

        // Guest WiFi
        bool IsGuestWifiEnabled();
        bool SetGuestWiFi(bool enable);

        // URL Filtering
        /// <summary>
        /// Returns a list of difine blacklist services
        /// </summary>
        List<UrlService> GetKnownServiceBlacklist();
        /// <summary>
        /// addService true adds the named service to the blacklist, false removes it.
        /// </summary>
        bool SetKnownServiceBlacklist(bool addService, UrlServiceName service);

        /// <summary>
        /// Returns a custom URL User List
        /// </summary>
        List<string> GetServiceBlacklist();
        /// <summary>
        /// Passes the whole custom list in one call.
        /// </summary>
        bool SetServiceBlacklist(List<string> blackList);

        // Scheduling
        bool ScheduleCreate(Schedule schedule);
        /// <summary>
        /// Changes from create, delete and update wait for SchedulesApply.
        /// </summary>
        List<Schedule> SchedulesGet();
        bool ScheduleDelete(Schedule schedule);
        bool ScheduleUpdate(Schedule schedule);

        /// <summary>
        /// Applies changes to scheduling, otherwise does not take effect
        /// </summary>
        bool SchedulesApply();

        bool IsScheduleActive(DeviceDetails device);

        // Application specific
        // Uses device level scheduling meta tags (essentially linkage between schduleName and Device MAC)
        List<DeviceDetails> SchedulesPerDeviceGet();
        /// <summary>
        /// Links each listed device to the given schedule by its meta tags.
        /// </summary>
        bool SchedulesPerDeviceSet(List<DeviceDetails> devices, Schedule schedule);
        bool ScheduleDeviceEnable(Schedule schedule, DeviceDetails device, bool enable);

        // Device should already exists in Schedule, this cues Schedule to action regardless of start/stop tasks
        bool ScheduleEnable(Schedule schedule, bool enable);

        // Prioritises devices based on criteria
        bool PritoritizationEnable(bool enable);
        bool IsPrioritization();
        bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority);

        /// <summary>
        /// Returns a list of snapshots rather than a single value.
        /// </summary>
        List<InternetUsDsBpsStats> InternetBitrateSnapshot();
    }
}
