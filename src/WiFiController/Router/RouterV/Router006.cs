using WifiController;
using WiFiController.Models;

namespace WiFiController.Router.RouterV
{
    public class Router006 : Router012
    {
        public Router006(AppData appData) : base(appData)
        {
        }
    }
}
