namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// How a device is restricted: not at all, blocked, scheduled, or mixed.
    /// </summary>
    public enum RestrictMode
    {
        Unrestrict, Block, Schedule, Mixed
    }
}
