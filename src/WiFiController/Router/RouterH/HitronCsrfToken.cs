/*
 * Wraps one string named Csrf_token, where the 2250 variant uses token.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCsrfToken
    {
        public string Csrf_token { get; set; }
    }
}
