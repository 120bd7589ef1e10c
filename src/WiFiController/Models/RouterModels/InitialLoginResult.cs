namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Outcome of a first login: the credentials still required, or Success.
    /// </summary>
    public enum InitialLoginResult
    {
        RequirePassword,
        RequireUsernamePassword,
        RequirePasswordAndWpsKey,
        Success
    }
}
