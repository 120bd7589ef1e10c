/*
 * Holds a DMZ enable flag and a destination host IP address as text.
 */
namespace WiFiController.Models.RouterModels
{
    public class DmzSettings
    {
        bool Enable { get; set; }
        string DmzHostDestinationIpAddress { get; set; }

        public DmzSettings()
        {
        }
    }
}
