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
    }
}
