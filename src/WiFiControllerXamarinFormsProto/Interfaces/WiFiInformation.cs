/*
 * Contract for the current WiFi SSID and two boolean platform checks.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IWiFiInformation
    {
        string GetCurrentWiFiSSID();
        bool IsLocationRequired();
        bool IsBlockingIapAlreadyOwned();
    }
}
