using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;

namespace WifiController
{
    /// <summary>
    /// The app's router logic: the pages call it, it calls the router's controller and keeps AppData in step.
    /// </summary>
    public class Controller
    {
        public AppData AppData { get; set; }
        public IControllerInterface ControllerInterface { get; set; }

        public Controller(AppData appData, IControllerInterface controllerInterface)
        {
            AppData = appData;
            ControllerInterface = controllerInterface;
        }

        #region Home Page Counts
        public int ActiveDevicesCount => AppData.AllKnownDevices.Count(m => m.Connected);

        public int InactiveDevicesCount => AppData.AllKnownDevices.Count(m => !m.Connected);

        // A person is active while any of their devices is connected
        public int ActivePeopleCount => AppData.UsersGroups.Count(m => AppData.GetAllKnownDevices(m.AssignedDevices).Any(d => d.Connected));

        public int InactivePeopleCount => AppData.UsersGroups.Count - ActivePeopleCount;
        #endregion

        #region Login
        public InitialLoginResult InitialLogin()
        {
            return ControllerInterface.InitialLogin();
        }

        public LoginResult Login()
        {
            return ControllerInterface.Login();
        }

        public void Logout()
        {
            ControllerInterface.Logout();
        }

        public string GetRouterFormattedDeviceName(string deviceName)
        {
            return ControllerInterface.GetRouterFormattedDeviceName(deviceName);
        }

        public string RouterCredentialsInstructions()
        {
            return ControllerInterface.RouterCredentialsInstructions();
        }

        public string RouterFactoryResetInstructions()
        {
            return ControllerInterface.RouterFactoryResetInstructions();
        }
        #endregion

        #region Sync
        public void SyncLaunch()
        {
            ControllerInterface.SyncLaunch();

            if (AppData.RouterDetails.IsGuestNetworkAvailable)
            {
                AppData.RouterDetails.GuestNetworkEnabledCache = ControllerInterface.IsGuestWifiEnabled();
            }
        }

        public void SyncRouter()
        {
            ControllerInterface.SyncRouter();
        }

        public RouterStatus RouterOnlineStatus()
        {
            return ControllerInterface.RouterOnlineStatus();
        }
        #endregion

        #region Devices
        public List<DeviceDetails> ScanForNewDevices()
        {
            // The router's controller adds the new devices to AppData.AllKnownDevices
            return ControllerInterface.ScanForNewDevices();
        }

        public List<DeviceDetails> ConnectedDevices()
        {
            var connectedDevices = ControllerInterface.ConnectedDevices();
            AppData.AllKnownDevicesAddAnyNewDevices(connectedDevices);

            // Some routers list every device and mark the connected ones, the others list only the connected ones
            var isConnectedMarked = connectedDevices.Any(m => m.Connected);
            foreach (var device in AppData.AllKnownDevices)
            {
                device.Connected = connectedDevices.Any(m => m.Equals(device) && (m.Connected || !isConnectedMarked));
                if (device.Connected)
                {
                    device.LastSeen = DateTime.Now;
                }
            }

            return connectedDevices;
        }

        /// <summary>
        /// Removes the devices from the router and the app.
        /// </summary>
        /// <returns>true when the router needs a reboot</returns>
        public bool RemoveDevice(List<DeviceDetails> devices)
        {
            var isRebootRequired = ControllerInterface.DeviceRemove(devices);

            foreach (var device in devices)
            {
                AppData.AllKnownDevices.Remove(device);
                AppData.GroupsRemoveDevice(device.MacAddress);
            }

            return isRebootRequired;
        }

        public List<DeviceDetails> GetAddressReservation()
        {
            return ControllerInterface.GetAddressReservation();
        }
        #endregion

        #region Restrictions
        public void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            ControllerInterface.Restrict(device, restrictMode);
        }

        public void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode)
        {
            ControllerInterface.Restrict(devices, restrictMode);
        }

        public List<DeviceDetails> Restrictions()
        {
            var restrictedDevices = ControllerInterface.Restrictions();

            foreach (var device in AppData.AllKnownDevices)
            {
                var idx = restrictedDevices.FindIndex(m => m.Equals(device));
                if (idx >= 0)
                {
                    device.RestrictMode = restrictedDevices[idx].RestrictMode;
                    device.Blocked = restrictedDevices[idx].Blocked;
                }
                else if (device.RestrictMode == RestrictMode.Block)
                {
                    // No longer blocked on the router
                    device.RestrictMode = RestrictMode.Unrestrict;
                    device.Blocked = false;
                }
            }

            return restrictedDevices;
        }

        public bool IsBlockAllEnabled()
        {
            return ControllerInterface.IsBlockAllEnabled();
        }

        public void BlockAll(bool blockAll)
        {
            if (AppData.RouterDetails.IsBlockAllAvailable)
            {
                ControllerInterface.BlockAll(blockAll);
            }
            else
            {
                // The router has no block all of its own: every device that isn't always allowed, one by one
                Restrict(AppData.AllKnownDevices.FindAll(m => !m.Unblockable), blockAll ? RestrictMode.Block : RestrictMode.Unrestrict);
            }
            AppData.BlockAllStatus = blockAll;
        }

        /// <summary>
        /// Always allowed devices are never restricted
        /// </summary>
        public void AlwaysAllowedChanged()
        {
            var alwaysAllowedDevices = AppData.AllKnownDevices.FindAll(m => m.Unblockable && m.RestrictMode != RestrictMode.Unrestrict);
            if (alwaysAllowedDevices.Count > 0)
            {
                ControllerInterface.Restrict(alwaysAllowedDevices, RestrictMode.Unrestrict);
                foreach (var device in alwaysAllowedDevices)
                {
                    device.RestrictMode = RestrictMode.Unrestrict;
                    device.Blocked = false;
                }
            }

            // Block All leaves the always allowed devices out, so it is set again with the new list
            if (AppData.BlockAllStatus)
            {
                BlockAll(true);
            }
        }

        public bool SetKnownServiceBlacklist(bool addService, UrlServiceName service)
        {
            var result = ControllerInterface.SetKnownServiceBlacklist(addService, service);

            var idx = AppData.AllKnownBlackListUrls.FindIndex(m => m.Name == service);
            if (result && idx >= 0)
            {
                AppData.AllKnownBlackListUrls[idx].Enabled = addService;
            }

            return result;
        }

        /// <summary>
        /// Puts the router's WiFi MAC filter into the mode the controller prefers, for routers that block by it.
        /// </summary>
        public void WifiMacFilteringInitialize()
        {
            if (AppData.RouterDetails.BlockingMode != RouterBlockingMode.WifiMacFilter)
            {
                return;
            }

            var macFilterMode = ControllerInterface.WifiMacFilterPreferedMode();
            ControllerInterface.WifiMacFilteringMode(macFilterMode);
            AppData.RouterDetails.RouterMacFilterMode = macFilterMode;
        }
        #endregion

        #region Schedules
        public Schedule ScheduleGenerateSmartDefaults()
        {
            return ScheduleGenerateSmartDefaults(AppData);
        }

        /// <summary>
        /// A new schedule that blocks school nights, Sunday to Thursday from 21:00 to 07:00, as far as the router allows.
        /// Disabled until the user enables it.
        /// </summary>
        public static Schedule ScheduleGenerateSmartDefaults(AppData appData)
        {
            var schedule = new Schedule
            {
                Id = appData.ScheduleGenerateNewId(),
                Enabled = false,
                ScheduleType = appData.RouterDetails.SchedulerType,
                Days = DaysOfWeek.Sunday | DaysOfWeek.Monday | DaysOfWeek.Tuesday | DaysOfWeek.Wednesday | DaysOfWeek.Thursday,
                StartTime = new TimeSpan(21, 0, 0),
                EndTime = new TimeSpan(7, 0, 0)
            };
            schedule.Name = "Schedule " + (schedule.Id + 1);

            if (appData.RouterDetails.ScheduleAppliesEveryDay)
            {
                schedule.Days = schedule.Days | DaysOfWeek.Friday | DaysOfWeek.Saturday;
            }

            if (appData.RouterDetails.ScheduleEndTimeMustBeGreaterThanStartTime)
            {
                schedule.EndTime = new TimeSpan(23, 59, 0);
            }

            // Routers with different times per day read one entry a day, Sunday first
            for (var day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
            {
                schedule.DaysOfTheWeekScheduleInfo.Add(new ScheduleWeekDaysDifferent { Day = day, StartTime = schedule.StartTime, EndTime = schedule.EndTime });
            }

            return schedule;
        }

        /// <summary>
        /// Is the schedule restricting right now
        /// </summary>
        public bool IsScheduleActive(Schedule schedule)
        {
            if (!schedule.Enabled)
            {
                return false;
            }

            if (schedule.IsBlockAlwaysSchedule)
            {
                return true;
            }

            var now = DateTime.Now;
            var today = (DaysOfWeek)(1 << (int)now.DayOfWeek);
            var yesterday = (DaysOfWeek)(1 << (int)now.AddDays(-1).DayOfWeek);

            bool isInTimeRange;
            if (schedule.StartTime <= schedule.EndTime)
            {
                isInTimeRange = schedule.Days.HasFlag(today) && now.TimeOfDay >= schedule.StartTime && now.TimeOfDay < schedule.EndTime;
            }
            else
            {
                // Over midnight: the morning belongs to the day before
                isInTimeRange = (schedule.Days.HasFlag(today) && now.TimeOfDay >= schedule.StartTime) ||
                                (schedule.Days.HasFlag(yesterday) && now.TimeOfDay < schedule.EndTime);
            }

            if (AppData.RouterDetails.ScheduleRestrictTime == ScheduleRestrictTime.TimeRangeIsAccess)
            {
                return !isInTimeRange;
            }

            return isInTimeRange;
        }

        /// <summary>
        /// Is the device restricted by its schedule right now
        /// </summary>
        public bool IsScheduleActive(DeviceDetails device)
        {
            return device.RestrictMode == RestrictMode.Schedule && IsScheduleActive(device.ScheduleAssigned);
        }

        /// <summary>
        /// Sends the device's schedule to the router, when the device is restricted by schedule.
        /// A schedule without a name takes the device off its schedule.
        /// </summary>
        public bool SchedulesApply(Schedule schedule, DeviceDetails device)
        {
            device.ScheduleAssigned = schedule;

            if (device.RestrictMode == RestrictMode.Schedule)
            {
                ControllerInterface.ScheduleDeviceEnable(schedule, device, !string.IsNullOrEmpty(schedule.Name) && schedule.Enabled);
            }

            return ControllerInterface.SchedulesApply();
        }

        public bool ScheduleEnable(Schedule schedule, bool enable)
        {
            return ControllerInterface.ScheduleEnable(schedule, enable);
        }

        public bool ScheduleCreate(Schedule schedule)
        {
            return ControllerInterface.ScheduleCreate(schedule);
        }

        public bool ScheduleUpdate(Schedule schedule)
        {
            return ControllerInterface.ScheduleUpdate(schedule);
        }

        public bool ScheduleDelete(Schedule schedule)
        {
            return ControllerInterface.ScheduleDelete(schedule);
        }

        /// <summary>
        /// Adds the router's schedules to AppData.Schedules, matched by name
        /// </summary>
        public void ScheduleSyncRouterSchedulesToModel()
        {
            foreach (var schedule in ControllerInterface.SchedulesGet())
            {
                if (string.IsNullOrEmpty(schedule.Name))
                {
                    continue;
                }

                var idx = AppData.Schedules.FindIndex(m => m.Name == schedule.Name);
                if (idx >= 0)
                {
                    schedule.Id = AppData.Schedules[idx].Id;
                    AppData.Schedules[idx] = schedule;
                    AppData.SyncScheduleUpdate(schedule);
                }
                else
                {
                    schedule.Id = AppData.ScheduleGenerateNewId();
                    AppData.Schedules.Add(schedule);
                }
            }
        }
        #endregion

        #region Router
        public List<WirelessNetwork> GetWirelessNetworksCurrent()
        {
            return ControllerInterface.GetWirelessNetworks();
        }

        public bool SetGuestWiFi(bool enable)
        {
            var result = ControllerInterface.SetGuestWiFi(enable);
            if (result)
            {
                AppData.RouterDetails.GuestNetworkEnabledCache = enable;
            }

            return result;
        }

        public List<List<string>> GetEventLog()
        {
            return ControllerInterface.GetEventLog();
        }

        public List<InternetUsDsBpsStats> InternetBitrateSnapshot()
        {
            return ControllerInterface.InternetBitrateSnapshot();
        }

        public bool Reboot()
        {
            return ControllerInterface.Reboot();
        }
        #endregion
    }
}
