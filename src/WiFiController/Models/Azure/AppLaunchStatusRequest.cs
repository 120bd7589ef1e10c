/*
 * Request type for app launch status; it has no fields.
 */
namespace WiFiController.Models.Azure
{
    public class AppLaunchStatusRequest { }
}
