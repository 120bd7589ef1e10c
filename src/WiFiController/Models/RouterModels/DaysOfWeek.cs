/*
 * Bit-flag set of days, so one value can hold any combination of weekdays.
 */
using System;

namespace WiFiController.Models.RouterModels
{

    /// <summary>
    /// Flags allow OR-ing days together, so WeekDays is 2+4+8+16+32 = 62, WeekEnds is 64+1 = 65 and
    /// EveryDay is 127.
    /// </summary>
    [Flags]
    public enum DaysOfWeek
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        None = 0,
        WeekDays = Monday | Tuesday | Wednesday | Thursday | Friday,
        WeekEnds = Saturday | Sunday,
        EveryDay = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday
    }

}
