/*
 * Declares an internal class that holds no state and whose constructor does nothing.
 */
namespace WiFiController.Router.RouterV
{
    internal class ControllerLibertyGlobalCh7465_FunData
    {
        public ControllerLibertyGlobalCh7465_FunData()
        {
        }
    }
}
