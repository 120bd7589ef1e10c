using WiFiController.Models.Helpers;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public static class StringExtensions
    {
        public static bool IsIpAddress(this string item)
        {
            return Common.IsIpAddress(item);
        }
    }
}
