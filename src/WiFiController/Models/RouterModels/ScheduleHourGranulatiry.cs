namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Time step options for schedules; Minute comes last, so the order is not ascending.
    /// </summary>
    public enum ScheduleHourGranulatiry
    {
        Fifteen ,
        Thrity,
        Hour ,
        Minute 
    }
}
