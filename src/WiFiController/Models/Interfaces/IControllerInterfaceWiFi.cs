using System.Collections.Generic;
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    public interface IControllerInterfaceWiFi
    {
        // This really relates to detecting band steering or if guest network is supposed in device

        /// <summary>
        /// Return true if guest network is supported, otherwise is false
        /// </summary>
        /// <returns>true or false</returns>
        bool IsWiFiGuestNetworkSupported();

        /// <summary>
        /// Enable the guest network Wifi.
        /// </summary>
        bool WiFiGuestNetworkEnable(bool enable);

        // Applies to primary WiFi Net and Guest WiFi Net
        /// <summary>
        /// Will Rename the service set identifier.
        /// </summary>
        /// <param name="wirelessNetwork">Primary or Guest</param>
        bool WiFiChangeSsid(WirelessNetwork wirelessNetwork, string newSsidName);

        // Wpa2-Psk
        /// <summary>
        /// It seems Netgear devices are Wpa2-Psk, you can also use	Wpa-Psk depending on the safty of your device
        /// </summary>
        /// <param name="wirelessNetwork">Primary or Guest</param>
        bool WiFiChangePassphrase(WirelessNetwork wirelessNetwork, string passPhrase);

        /// <summary>
        /// Applies to Primary Only
        /// </summary>
        bool WiFiHideSsid(WirelessNetwork wirelessNetwork);

        /// <summary>
        /// Returns details from a wireless survey.
        /// </summary>
        List<WirelessSurveyDetail> SurveyWirelessInfo();
    }
}
