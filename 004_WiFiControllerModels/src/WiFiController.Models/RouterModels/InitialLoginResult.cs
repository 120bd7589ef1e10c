namespace WiFiController.Models.RouterModels
{
    public enum InitialLoginResult
    {
        RequirePassword,
        RequireUsernamePassword,
        RequirePasswordAndWpsKey,
        Success,
        SkyLogin,
        HughesLogin,
        PlusnetLogin,
        VodafoneLogin
    }
}
