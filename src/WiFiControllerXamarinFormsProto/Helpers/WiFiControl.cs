using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    /// <summary>
    /// The UI's way to change the router (the jobs of Interfaces.IWiFiControl).
    /// Callers run these on a background task; the pages waiting for the result are told
    /// through MessagingCenter on the main thread.
    /// </summary>
    public static class WiFiControl
    {
        public static void Restrict(DeviceDetails device, RestrictMode restrictMode)
        {
            try
            {
                App.Controller.Restrict(device, restrictMode);
                device.RestrictMode = restrictMode;
                device.Blocked = restrictMode == RestrictMode.Block;
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo("Restrict " + device.MacAddress + " failed: " + ex.Message);
            }

            device.DeviceDetailsAction = DeviceDetailsAction.Idle;

            MainThread.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object, DeviceDetails>(new object(), "DeviceRestrictionsCompleted_" + device.MacAddress, device);
            });
        }

        /// <summary>
        /// Restricts the whole router: every device that is not Always Allowed.
        /// </summary>
        public static void Restrict(RestrictMode restrictMode)
        {
            try
            {
                List<DeviceDetails> devices = App.AppData.AllKnownDevices.FindAll(m => !m.Unblockable);

                if (restrictMode == RestrictMode.Schedule && App.AppData.Schedules.Count > 0)
                {
                    foreach (DeviceDetails device in devices)
                    {
                        device.ScheduleAssigned = new Schedule(App.AppData.Schedules[0]);
                    }
                }

                App.Controller.Restrict(devices, restrictMode);

                foreach (DeviceDetails device in devices)
                {
                    device.RestrictMode = restrictMode;
                    device.Blocked = restrictMode == RestrictMode.Block;
                }
                App.AppData.RouterDetails.RouterRestriction = restrictMode;
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo("Restrict router failed: " + ex.Message);
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object>(new object(), "RouterRestrictionsCompleted");
            });
        }

        public static void RestrictGroup(DeviceGroups group, RestrictMode restrictMode)
        {
            try
            {
                List<DeviceDetails> devices = App.AppData.GetAllKnownDevices(group.AssignedDevices);

                if (restrictMode == RestrictMode.Schedule)
                {
                    foreach (DeviceDetails device in devices)
                    {
                        device.ScheduleAssigned = new Schedule(group.ScheduleAssigned);
                    }
                }

                App.Controller.Restrict(devices, restrictMode);

                foreach (DeviceDetails device in devices)
                {
                    device.RestrictMode = restrictMode;
                    device.Blocked = restrictMode == RestrictMode.Block;
                }
                group.Blocked = restrictMode == RestrictMode.Block;
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo("Restrict " + group.Name + " failed: " + ex.Message);
            }

            group.GroupAction = GroupAction.Idle;

            MainThread.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object>(new object(), "PersonRestrictionsCompleted");
            });
        }

        public static void SetGuestWiFi(bool enable)
        {
            new Task(() =>
            {
                try
                {
                    App.Controller.SetGuestWiFi(enable);
                }
                catch (Exception ex)
                {
                    AppLogger.LogInfo("Guest WiFi failed: " + ex.Message);
                }
            }).Start();
        }

        /// <summary>
        /// Reads the devices and their restrictions from the router into App.AppData.
        /// </summary>
        public static void RefreshDevices()
        {
            App.Controller.ScanForNewDevices();
            App.Controller.Restrictions();
            App.Controller.ConnectedDevices();
        }

        public static void ScheduleEnable(Schedule schedule, bool enable)
        {
            schedule.Enabled = enable;
            App.AppData.SyncScheduleUpdate(schedule);
            App.Controller.ScheduleEnable(schedule, enable);
        }

        /// <summary>
        /// Gives every device of the person the person's schedule on the router.
        /// </summary>
        public static void SchedulesApply(DeviceGroups deviceGroups)
        {
            foreach (DeviceDetails device in App.AppData.GetAllKnownDevices(deviceGroups.AssignedDevices))
            {
                device.ScheduleAssigned = new Schedule(deviceGroups.ScheduleAssigned);
                App.Controller.SchedulesApply(device.ScheduleAssigned, device);
            }
        }
    }
}
