using WifiController;
using WiFiController.Models;

namespace WiFiController.Router.RouterV
{
    public class Router007 : Router012
    {
        public Router007(AppData appData) : base(appData)
        {
        }
    }
}
