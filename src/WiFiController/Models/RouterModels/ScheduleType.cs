namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Schedule kinds, App or Router, with App the default value 0.
    /// </summary>
    public enum ScheduleType
    {
        App, Router
    }
}
