/*
 * Declares a model class that has no members and no behavior.
 */
namespace WiFiController.Models.RouterModels
{
    public class WirelessSurveyDetail
    {
    }
}
