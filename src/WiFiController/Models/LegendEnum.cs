/*
 * Legend categories with explicit values 0 to 9, covering device activity, wired or wireless
 * connection and schedule state.
 */
namespace WiFiController.Models
{
    public enum LegendEnum
    {
        DeviceActive = 0,
        DeviceBlockedManually = 1,
        DeviceOff = 2,
        DeviceWireless = 3,
        DeviceWired = 4,
        ScheduleEnabled = 5,
        ScheduleDisabled = 6,
        ScheduleBlocked = 7,
        WalterWhiite = 8,
        Homer = 9,
    }
}
