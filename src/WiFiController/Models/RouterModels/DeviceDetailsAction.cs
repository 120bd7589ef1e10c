/*
 * Action states for a device: idle, blocking, unblocking or scheduling.
 */
namespace WiFiController.Models.RouterModels
{
    public enum DeviceDetailsAction
    {
        Idle,
        Blocking,
        Unblocking,
        Scheduling
    }
}
