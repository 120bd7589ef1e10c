namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Login outcomes: credential mismatch, success, setup required, another admin session,
    /// connection failure.
    /// </summary>
    public enum LoginResultStatus
    {
        LoginFailMismatch,
        Success,
        SetupRequired,
        AnotherAdminSessionInUse,
        ConnectionFailure
    }
}
