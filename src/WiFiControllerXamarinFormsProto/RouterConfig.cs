using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto
{
    public class RouterConfig
    {
        public string IpAddressv4 { get; set; }
        public HttpType HttpType { get; set; }
    }
}
