/*
 * Declares a model class that holds no members and no logic.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterWan
    {
    }
}
