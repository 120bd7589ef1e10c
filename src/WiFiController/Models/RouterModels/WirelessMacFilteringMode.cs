namespace WiFiController.Models.RouterModels
{
    // r6220  - disable, allow, deny, not supported
    // r6700 - unknown, allow, deny

    public enum WirelessMacFilteringMode
    {
        /// <summary>
        /// Numbering starts at 1, so default(WirelessMacFilteringMode) is 0 and matches no member.
        /// </summary>
        Disabled = 1,
        Allow = 2,
        Deny = 3,
        NotSupported = 4,
        Unknown = 5
    }
}
