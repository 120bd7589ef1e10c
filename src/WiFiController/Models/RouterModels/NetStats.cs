/*
 * Defines no members beyond an empty constructor, so instances hold nothing.
 */
namespace WiFiController.Models.RouterModels
{
    public class NetStats
    {
        public NetStats()
        {
        }
    }
}
