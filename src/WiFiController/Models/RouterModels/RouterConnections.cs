/*
 * Holds one connection entry as plain settable fields, with the timeout kept as text rather than a
 * number.
 */
namespace WiFiController.Models.RouterModels
{
    public class RouterConnections
    {
        public int Id { get; set; }
        public string Protocol { get; set; }
        public string TimeoutSecs { get; set; }
        public string SourceIpAddress { get; set; }
        public string RemoteIpAddres { get; set; }
        public string ServiceName { get; set; }
        public string State { get; set; }
    }
}
