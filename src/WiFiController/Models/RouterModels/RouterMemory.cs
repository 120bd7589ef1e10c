/*
 * Declares a model class that carries no members or behavior.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterMemory
    {
    }
}
