/*
 * Declares a model class with no members and no logic.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterFeatures
    {
    }
}
