/*
 * Holds modelName, skipWizard and theme strings; HitronModelName has no theme.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnmModelName
    {
        public string modelName { get; set; }
        public string skipWizard { get; set; }
        public string theme { get; set; }
    }
}
