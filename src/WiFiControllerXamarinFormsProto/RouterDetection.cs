/*
 * Forwards router detection to whichever IRouterDetection implementation is registered with the
 * Xamarin.Forms DependencyService, so callers need not know the concrete type.
 */
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class RouterDetection : WiFiControllerXamarinFormsProto.Interfaces.IRouterDetection
    {
        public void DetectRouter()
        {
            DependencyService.Resolve<WiFiControllerXamarinFormsProto.Interfaces.IRouterDetection>().DetectRouter();
        }
    }
}
