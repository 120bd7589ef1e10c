using WiFiController.Models;

namespace WiFiController.Router.RouterF8
{
    public class Router016 : Router052
    {
        public Router016(AppData appData) : base(appData)
        {
        }
    }
}
