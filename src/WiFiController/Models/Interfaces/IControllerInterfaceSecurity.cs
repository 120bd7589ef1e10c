/*
 * Contract for auditing and hardening router security. The Is-prefixed members report on default
 * passwords, WPS, WAN ping, PnP, remote access, DMZ and the WiFi access point, and the void
 * members change those settings.
 */
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    public interface IControllerInterfaceSecurity
    {
        bool IsWiFiPasswordDefault(WirelessNetwork wirelessNetwork);
        bool IsAdminPasswordDefault(RouterDetails routerDetails);
        bool IsWpsEnabled();
        bool IsWanPingable();
        bool IsPnpEnabled();
        bool IsRemoteAccessEnabled();
        bool IsDmzEnabled();
        void WpsDisable(bool disable);
        void PnpDisable(bool disable);
        void WanPingDisable(bool disable);
        void Dmz(DmzSettings dmzSettings);
        void RemoteAccessDisable(bool disable);
        bool IsWiFiApEnabled();
    }
}
