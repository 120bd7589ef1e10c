/*
 * Declares a model class containing no members, fields or methods.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterSystem
    {
    }
}
