/*
 * Subscribes to Xamarin.Essentials connectivity changes when constructed. The handler reads the
 * new access level and profiles but does nothing with them.
 */
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto
{
    public class ConnectivityTest
    {
        public ConnectivityTest()
        {
            // Each new instance adds its own handler to this static event.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var access = e.NetworkAccess;
            var profiles = e.ConnectionProfiles;
        }
    }
}
