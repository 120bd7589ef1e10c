/*
 * Supplies the app's controller interface: construct with AppData, then call Init to get a router
 * object built from that data.
 */
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Router.RouterF;

namespace WifiController
{
    public class Controller_F
    {
        public Controller_F(AppData appData)
        {
            this.AppData = appData;
        }

        private int DetectRouterTimeoutMsecs { get; set; } = 20000;
        public AppData AppData { get; set; }

        public IControllerInterface Init()
        {
            // Each call creates a new Router045 from the current AppData value.
            return new Router045 (AppData);
        }
    }
}
