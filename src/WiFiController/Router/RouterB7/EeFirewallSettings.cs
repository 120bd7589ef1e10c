/*
 * Holds one firewall filtering flag, false until set.
 */
namespace WiFiController.Router.RouterB7
{
    public class EeFirewallSettings
    {
        public bool FilteringEnabled { get; set; }
    }
}
