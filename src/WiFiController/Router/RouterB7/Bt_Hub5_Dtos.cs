/*
 * Data holders for one router model's access-control settings. Bt5AccessControlRules pairs a
 * DeviceDetails object with start and end hour strings and a boolean flag, and has no logic.
 */
namespace WiFiController.Router.RouterB7
{
    public class ControllerBtHomeHub5Dtos
    {
    }

    public class Bt5AccessControlRules
    {
        public WiFiController.Models.RouterModels.DeviceDetails deviceDetails { get; set; }
        public string _hours_start { get; set; }
        public string hours_start { get; set; }
        public string _hours_end { get; set; }
        public string hours_end { get; set; }
        public bool perminent { get; set; }
    }
}
