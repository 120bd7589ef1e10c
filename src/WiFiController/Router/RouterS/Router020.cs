using WiFiController.Models;

namespace WiFiController.Router.RouterS
{
    public class Router020 : Router019
    {
        public Router020(AppData appData) : base(appData)
        {
        }
    }
}
