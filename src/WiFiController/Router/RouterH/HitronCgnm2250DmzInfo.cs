/*
 * Holds a rulesOnOff switch, DMZ host, private LAN and subnet mask as strings, the same members as
 * HitronDmzInfo.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnm2250DmzInfo
    {
        public string rulesOnOff { get; set; }
        public string dmzHost { get; set; }
        public string privateLan { get; set; }
        public string subMask { get; set; }
    }
}
