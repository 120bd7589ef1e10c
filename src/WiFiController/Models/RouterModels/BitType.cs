/*
 * Units for bitrate values: bits, kilobits or megabits per second.
 */
namespace WiFiController.Models.RouterModels
{
    public enum BitrateType
    {
        Bps,
        Kbps,
        Mbps
    }
}
