/*
 * Pairs a keyword name with the same weekday, start and end hour and minute, and blockAllTime
 * strings that HitronBlockedDevice carries.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronKeywordFilterRule
    {
        public string kwdName { get; set; }
        public string blockedWeekdays { get; set; }
        public string tacStartHour { get; set; }
        public string tacStartMin { get; set; }
        public string tacEndHour { get; set; }
        public string tacEndMin { get; set; }
        public string blockAllTime { get; set; }
    }
}
