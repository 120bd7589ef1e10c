namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Schedule repeat patterns: none, daily, hourly or different times per day.
    /// </summary>
    public enum SchedulerMode
    {
        None,
        Daily,
        Hourly,
        DifferentTimesPerDay
    }
}
