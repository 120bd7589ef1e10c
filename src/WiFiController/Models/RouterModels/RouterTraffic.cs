/*
 * Declares a model class with no members and no behavior at all.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterTraffic
    {
    }
}
