/*
 * Models one weekday's allowed interval and time budget, parsed from compact interval text.
 */
using System;
using WiFiController.Models.Helpers;

namespace WiFiController.Models.RouterModels
{
    public class ScheduleWeekDaysDifferent
    {
        public ScheduleWeekDaysDifferent()
        {
            
        }

        public ScheduleWeekDaysDifferent(int dayIndexFromMonday, string interval, int budgetLimitMinutes)
        {
            // interval must read "HHMM:HHMM", so "0730:2215" gives 07:30 to 22:15. A missing
            // colon, parts shorter than four characters, or non-digits throw. DayText and both
            // all-day flags stay unset.
            var startAndEnd = interval.Split(':');
            
            StartTime = new TimeSpan(int.Parse(startAndEnd[0].Substring(0, 2)), int.Parse(startAndEnd[0].Substring(2, 2)), 0);
            EndTime = new TimeSpan(int.Parse(startAndEnd[1].Substring(0, 2)), int.Parse(startAndEnd[1].Substring(2, 2)), 0);
            Day = Common.GetDayOfWeekFritz(dayIndexFromMonday);
            BudgetLimitMinutes = budgetLimitMinutes;
        }

        public TimeSpan StartTime{ get; set; }
        public TimeSpan EndTime { get; set; }
        public DayOfWeek Day { get; set; }
        public string DayText { get; set; }
        public bool BlockedAllDay { get; set; }
        public bool EnabledAllDay { get; set; }
        public int BudgetLimitMinutes { get; set; }
    }
}
