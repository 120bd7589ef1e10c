/*
 * Declares a model class that has no members and no logic.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterStorage
    {
    }
}
