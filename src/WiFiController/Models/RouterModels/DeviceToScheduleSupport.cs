namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// The default value is DevicesOneSchedule.
    /// </summary>
    public enum DeviceToScheduleSupport
    {
        DevicesOneSchedule,  // a one to one mapping of devices to schedules
        DevicesMultipleSchedules   // a many to one mapping, multiple devices can be mapped to a schedule
    }
}
