/*
 * Contract for router control: blocking and restricting devices or groups, toggling guest WiFi,
 * refreshing and scanning devices, parameterless actions such as reboot and login, address
 * reservations and schedules. Every method returns void, so any outcome must surface some other
 * way.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    using System.Collections.Generic;
    using WiFiController.Models.RouterModels;

    public interface IWiFiControl
    {
        void BlockDevice(DeviceDetails device, bool block);
        void Restrict(DeviceDetails device, RestrictMode restrictMode);
        /// <summary>
        /// Overloads apply a restriction mode to one device, to a list, or with no device argument.
        /// </summary>
        void Restrict(List<DeviceDetails> devices, RestrictMode restrictMode);
        void Restrict(RestrictMode restrictMode);
        void RestrictGroup(DeviceGroups group, RestrictMode restrictMode);
        void BlockAll(bool blockAll);
        void SetGuestWiFi(bool enable);
        void DeviceRefresh();
        void ScanForNewDevices();

        void Restrictions();
        void ConnectedDevices();
        void SyncLaunch();
        void Setup();
        void Reboot();
        void Login();

        void AlwaysAllowedChanged();
        void AddressReservationRemoveAll();
        /// <summary>
        /// Reservations are changed through a remove-all call and an add-range call.
        /// </summary>
        void AddressReservationAddRange(List<DeviceDetails> devices);

        void ScheduleUpdate(Schedule schedule);
        void ScheduleCreate(Schedule schedule);
        void ScheduleDelete(Schedule schedule);
        void SchedulesApply(DeviceGroups deviceGroups);
        void ScheduleEnable(Schedule schedule, bool enable);
    }
}
