namespace WiFiController.Router.RouterN3
{
    public enum FilteringType
    {
        Connected,
        ConnectedAndNotAllowed,
        Blocked
    }
}
