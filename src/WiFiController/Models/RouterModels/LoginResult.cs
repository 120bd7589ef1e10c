/*
 * Pairs a login status value with a text message about the attempt.
 */
namespace WiFiController.Models.RouterModels
{
    public class LoginResult
    {
        public LoginResult()
        {
        }

        public LoginResultStatus LoginResultStatus { get; set; }
        public string LoginResultMessage { get; set; }
    }
}
