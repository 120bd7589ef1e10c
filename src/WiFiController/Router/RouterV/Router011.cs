using WifiController;
using WiFiController.Models;

namespace WiFiController.Router.RouterV
{
    public class Router011 : Router012
    {
        public Router011(AppData appData) : base(appData)
        {
        }
    }
}
