/*
 * Carries one access schedule: its identity, time window, day selections (as strings, an enum and
 * per-day entries), ten free Custom text slots and feature toggles. A default instance starts with
 * Id -1 and empty day lists. The copy constructor produces an object whose scalar fields match the
 * source, while its two lists are shared with the source.
 */
using System;
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    public class Schedule
    {
        /// <summary>
        /// Id -1 marks a schedule with no assigned id. Both lists start empty so they can be filled
        /// right away.
        /// </summary>
        public Schedule()
        {
            DayInfo = new List<string>();
            Id = -1;
            DaysOfTheWeekScheduleInfo = new List<ScheduleWeekDaysDifferent>();
        }

        /// <summary>
        /// Copies member by member, and a null source throws at the first Custom1 read, before
        /// either try block. Selected is not copied, so every copy starts unselected.
        /// </summary>
        public Schedule (Schedule schedule)
        {
            Custom1 = schedule.Custom1;
            Custom2 = schedule.Custom2;
            Custom3 = schedule.Custom3;
            Custom4 = schedule.Custom4;
            Custom5 = schedule.Custom5;
            Custom6 = schedule.Custom6;
            Custom7 = schedule.Custom7;
            Custom8 = schedule.Custom8;
            Custom9 = schedule.Custom9;
            Custom10 = schedule.Custom10;

            // The assignment shares the source's list, so adding or removing days in either
            // schedule shows in both. A null list on the source stays null here rather than
            // becoming empty.
            try
            {
                DayInfo = schedule.DayInfo;
            }
            catch (Exception)
            {
                DayInfo = new List<string>();
            }

            // The per-day entries follow the same sharing rule as DayInfo: one list referenced by
            // both schedules.
            try
            {
                DaysOfTheWeekScheduleInfo = schedule.DaysOfTheWeekScheduleInfo;
            }
            catch (Exception)
            {
                DaysOfTheWeekScheduleInfo = new List<ScheduleWeekDaysDifferent>();
            }
            
            Days = schedule.Days;
            Description = schedule.Description;
            Enabled = schedule.Enabled;
            EndTime = schedule.EndTime;
            StartTime = schedule.StartTime;
            EndTimeDt = schedule.EndTimeDt;
            StartTimeDt = schedule.StartTimeDt;
            Sunday = schedule.Sunday;
            Monday = schedule.Monday;
            Thursday = schedule.Thursday;
            Wednesday = schedule.Wednesday;
            Tuesday = schedule.Tuesday;
            Friday = schedule.Friday;
            Saturday = schedule.Saturday;
            Id = schedule.Id;
            Name = schedule.Name;
            NameInternal = schedule.NameInternal;
            OnlineTime = schedule.OnlineTime;
            ScheduleType = schedule.ScheduleType;
            IsBlockAlwaysSchedule = schedule.IsBlockAlwaysSchedule;
            BlockAppsEnabled = schedule.BlockAppsEnabled;
            WebFilterEnabled = schedule.WebFilterEnabled;
            ScheduleDayTimeBudgetEnabled = schedule.ScheduleDayTimeBudgetEnabled;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string NameInternal { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public ScheduleType ScheduleType{ get; set; }

        /// <summary>
        /// The TimeSpan pair and the DateTime pair are stored and copied separately. Nothing here
        /// keeps them in agreement, so code that edits one pair must update the other itself.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public DateTime StartTimeDt { get; set; }
        public DateTime EndTimeDt { get; set; }
        public DaysOfWeek Days{ get; set; }

        //Specifies Sunday
        public string Sunday { get; set; }

        //Specifies Monday
        public string Monday { get; set; }

        //Specifies Tuesday
        public string Tuesday { get; set; }

        //Specifies Wednesday
        public string Wednesday { get; set; }

        //Specifies Thursday
        public string Thursday { get; set; }

        //Specifies Friday
        public string Friday { get; set; }

        //Specifies Saturday
        public string Saturday { get; set; }

        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public string Custom3 { get; set; }
        public string Custom4 { get; set; }
        public string Custom5 { get; set; }
        public string Custom6 { get; set; }
        public string Custom7 { get; set; }
        public string Custom8 { get; set; }
        public string Custom9 { get; set; }
        public string Custom10 { get; set; }

        /// <summary>
        /// The setters accept any value, so neither list is guaranteed non-null after construction.
        /// </summary>
        public List<string> DayInfo { get; set; }
        public string OnlineTime { get; set; }
        public bool IsBlockAlwaysSchedule { get; set; }
        public bool BlockAppsEnabled { get; set; }
        public bool WebFilterEnabled { get; set; }
        public bool ScheduleDayTimeBudgetEnabled { get; set; }
        public List<ScheduleWeekDaysDifferent> DaysOfTheWeekScheduleInfo { get; set; }
        /// <summary>
        /// A selection flag that the copy constructor leaves at false.
        /// </summary>
        public bool Selected { get; set; }
    }
}
