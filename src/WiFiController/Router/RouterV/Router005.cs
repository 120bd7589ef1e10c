using WifiController;
using WiFiController.Models;

namespace WiFiController.Router.RouterV
{
    public class Router005 : Router012
    {
        public Router005(AppData appData) : base(appData)
        {
        }
    }
}
