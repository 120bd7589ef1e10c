namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Ways a router can block devices: MAC filter, WiFi MAC filter, firewall rules.
    /// </summary>
    public enum RouterBlockingMode
    {
        MacFilter,
        WifiMacFilter,
        FirewallRules
    }
}
