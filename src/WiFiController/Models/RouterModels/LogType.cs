namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Event log categories: all, system, firewall or VoIP entries.
    /// </summary>
    public enum LogType
    {
        All,
        System,
        Firewall,
        VoIP
    }
}
