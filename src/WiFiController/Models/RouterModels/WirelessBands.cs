namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Band values in bits: Both is 3, TwopFourGhz 1 OR FiveGhz 2.
    /// </summary>
    public enum WirelessBands
    {
        TwopFourGhz = 1,
        FiveGhz = 2,
        Both = 3
    }
}
