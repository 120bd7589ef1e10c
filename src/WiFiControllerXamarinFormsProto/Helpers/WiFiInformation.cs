/*
 * Static helpers that look up the platform's IWiFiInformation service through DependencyService on
 * every call and forward to it. No state is kept between calls.
 */
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class WiFiInformation
    {
        public static string GetCurrentWiFiSSID()
        {
            IWiFiInformation myWiFiInformationService = DependencyService.Resolve<IWiFiInformation>();
            return myWiFiInformationService.GetCurrentWiFiSSID();
        }

        public static bool IsAlreadyOwned()
        {
            IWiFiInformation myWiFiInformationService = DependencyService.Resolve<IWiFiInformation>();
            // Forwards to IsBlockingIapAlreadyOwned, which has a different name from this wrapper.
            return myWiFiInformationService.IsBlockingIapAlreadyOwned();
        }

        public static bool IsLocationRequired()
        {
            IWiFiInformation myWiFiInformationService = DependencyService.Resolve<IWiFiInformation>();
            return myWiFiInformationService.IsLocationRequired();
        }
    }
}
