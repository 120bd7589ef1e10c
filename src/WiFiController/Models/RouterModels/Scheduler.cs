/*
 * Declares a model class with no members and no behavior defined.
 */
namespace WiFiController.Models.RouterModels
{
    public class Scheduler
    {
    }
}
