/*
 * Application error reasons: rule limit reached or another user logged in.
 */
namespace WiFiController.Models.RouterModels
{
    public enum AppExceptions
    {
        MaxRulesReached,
        AnotherUserLoggedIn
    }
}
