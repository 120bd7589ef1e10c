/*
 * Declares only an empty constructor, so instances carry no data.
 */
namespace WiFiController.Models.RouterModels
{
    public class InternetUsageStats
    {
        public InternetUsageStats()
        {
        }
    }
}
