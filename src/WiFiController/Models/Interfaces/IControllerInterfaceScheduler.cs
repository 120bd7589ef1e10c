/*
 * Contract with a single member, GetSchedules, which returns nothing to its caller.
 */
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    public interface IControllerInterfaceScheduler
    {
        void GetSchedules();
    }
}
