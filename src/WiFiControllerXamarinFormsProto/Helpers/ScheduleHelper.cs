using System;
using System.Collections.Generic;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class ScheduleHelper
    {
        public static string GetDaysText(DaysOfWeek daysOfWeek)
        {
            if (daysOfWeek == DaysOfWeek.EveryDay)
            {
                return "Every Day";
            }

            return Common.GetDaysText(daysOfWeek).Trim();
        }

        /// <summary>
        /// The days and times as the router controllers read them: one entry a day, Sunday first, each the day's 24 hours
        /// last to first ('1' from the start to the end time, over midnight into the next morning) then the day's bit
        /// </summary>
        public static List<string> GetDayInfo(Schedule schedule)
        {
            List<string> dayInfo = new List<string>();
            for (int day = 0; day < 7; day++)
            {
                bool today = schedule.Days.HasFlag((DaysOfWeek)(1 << day));
                bool yesterday = schedule.Days.HasFlag((DaysOfWeek)(1 << (day + 6) % 7));
                string hours = "";
                for (int hour = 0; hour < 24; hour++)
                {
                    TimeSpan time = TimeSpan.FromHours(hour);
                    bool inRange = schedule.StartTime <= schedule.EndTime
                        ? today && time >= schedule.StartTime && time < schedule.EndTime
                        : (today && time >= schedule.StartTime) || (yesterday && time < schedule.EndTime);
                    hours = (inRange ? "1" : "0") + hours;
                }
                dayInfo.Add(hours + Common.GetHourlyDayBinaryInfo((DayOfWeek)day));
            }
            return dayInfo;
        }
    }
}
