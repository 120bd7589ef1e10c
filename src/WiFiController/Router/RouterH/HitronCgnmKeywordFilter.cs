/*
 * Holds a kwdfilter value with a private LAN IP and subnet mask, all strings.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnmKeywordFilter
    {
        public string kwdfilter { get; set; }
        public string privateLanIp { get; set; }
        public string subMask { get; set; }
    }
}
