namespace WiFiController.Models.Azure
{
    public class UserDeviceInfo
    {
        public string Platform { get; set; }
        public string DeviceType { get; set; }
        public string Idiom { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Version { get; set; }
        public string VersionString { get; set; }
    }
}
