namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Connection type of a device; Unknown is the default value 0.
    /// </summary>
    public enum WireType
    {
        Unknown,
        Wired,
        Wireless
    }
}
