namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Whether a schedule's time range blocks access or grants it.
    /// </summary>
    public enum ScheduleRestrictTime
    {
        TimeRangeIsBlocking, TimeRangeIsAccess
    }
}
