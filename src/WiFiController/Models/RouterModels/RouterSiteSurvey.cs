/*
 * Declares a model class with no members, fields or methods.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterSiteSurvey
    {
    }
}
