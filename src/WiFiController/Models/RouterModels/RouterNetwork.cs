/*
 * Declares a model class containing no members and no behavior.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterNetwork
    {
    }
}
