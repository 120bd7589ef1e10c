/*
 * Protocol choice between plain HTTP and HTTPS; Http is the default value.
 */
namespace WiFiController.Models.RouterModels
{
    public enum HttpType
    {
        Http,
        Https
    }
}
