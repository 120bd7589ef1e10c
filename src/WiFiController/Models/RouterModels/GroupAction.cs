/*
 * Action states for a device group: idle, blocking, unblocking or scheduling.
 */
namespace WiFiController.Models.RouterModels
{
    public enum GroupAction
    {
        Idle,
        Blocking,
        Unblocking,
        Scheduling
    }
}
