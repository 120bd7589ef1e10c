/*
 * Holds modelName and skipWizard strings, without the theme the Cgnm variant adds.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronModelName
    {
        public string modelName { get; set; }
        public string skipWizard { get; set; }
    }
}
