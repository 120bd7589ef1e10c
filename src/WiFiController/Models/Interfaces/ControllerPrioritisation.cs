/*
 * Contract for switching device prioritisation on or off, checking whether it is on, and setting
 * one device's priority level.
 */
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    public interface ControllerPrioritisation
    {
        bool PritoritizationEnable(bool enable);
        bool IsPrioritization();
        bool PrioritizationDevice(DeviceDetails device, string prioritization, Prioritization priority);
    }
}
