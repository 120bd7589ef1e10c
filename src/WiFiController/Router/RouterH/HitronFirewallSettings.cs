/*
 * Holds firewall options, a security level, four custom switches and an external ping setting,
 * with index as the only int.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronFirewallSettings
    {
        public int index { get; set; }
        public string modVersion { get; set; }
        public string securityLevel { get; set; }
        public string customHttp { get; set; }
        public string customIcmp { get; set; }
        public string customP2P { get; set; }
        public string customIdent { get; set; }
        public string customFirewall { get; set; }
        public string extPingEnable { get; set; }
    }
}
