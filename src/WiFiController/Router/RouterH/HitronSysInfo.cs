namespace WiFiController.Router.RouterH
{
    public class HitronSysInfo
    {
        public string swVersion { get; set; }
        public string hwVersion { get; set; }
        public string wanIp { get; set; }
    }

    public class HitronCgnm2250SysInfo : HitronSysInfo
    {
    }
}
