namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Which WiFi network is meant: the primary network or the guest network.
    /// </summary>
    public enum WirelessNetworkType
    {
        Primary, Guest
    }
}
