/*
 * Wraps one string named token, where HitronCsrfToken uses Csrf_token.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnm2250CsrfToken
    {
        public string token { get; set; } 
    }
}
