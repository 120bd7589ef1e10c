using System;
using System.Linq;
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto
{
    public class ConnectivityHelper
    {
        public void Test1()
        {
            var current = Connectivity.NetworkAccess;

            if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi)) { }
        }

        /// <summary>
        /// AllowAnyNetwork bypasses the check; otherwise true only when a WiFi profile is active.
        /// </summary>
        public static bool IsWifiConnected()
        {
            if (App.AllowAnyNetwork)
            {
                return true;
            }

            return Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
        }

        /// <summary>
        /// Every case where the SSID cannot be checked returns true; only a known, mismatching SSID
        /// returns false.
        /// </summary>
        public static bool IsMyWifi()
        {
            if (App.AllowAnyNetwork)
            {
                return true;
            }

            if (App.IsSetupWizardActive)
            {
                return true;
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version >= new Version(14, 0, 0))
            {
                //vers 14 of iOS does not support getting the current ssid
                return true;
            }

            try
            {
                if(App.AppData.RouterDetails.WirelessNetworks.Count == 0)
                {
                    //we dont know any wifi networks yet, so assume its ok
                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure reading the known network list counts as allowed.
                return true;
            }

            // Side effect: App.WiFiSSID keeps the last read value.
            App.WiFiSSID = WiFiInformation.GetCurrentWiFiSSID();

            if (App.WiFiSSID == AppStatics.WiFiSsidUnknown | string.IsNullOrEmpty(App.WiFiSSID) | App.WiFiSSID == AppStatics.WiFiSsidUnavailable | App.WiFiSSID == AppStatics.WiFiSsidWlan | App.WiFiSSID == AppStatics.WiFiSsidWiFi)
            {
                //other methods cract when you hit an ios simulator so return yes if we can not obtain the ssid
                return true;
            }

            // Exact, case-sensitive match against the SSIDs of known networks.
            return App.AppData.RouterDetails.WirelessNetworks.Any(m => m.Ssid == App.WiFiSSID);
        }
    }
}
