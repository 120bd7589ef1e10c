/*
 * Maps a WAN status document onto fifteen string properties covering IPv4 and IPv6 addressing,
 * leases, DNS and dslite settings. Because every value is a string, no element is parsed or
 * range-checked. An element missing from the document leaves its property null.
 */
using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class WANSetting
    {
        public string NAPT_mode { get; set; }
        public string WanMAC { get; set; }
        public string wan_ipv6_addr { get; set; }
        public string WanDhcpv6Srv { get; set; }
        public string ipv6_LeaseTime { get; set; }
        public string ipv6_LeaseExpire { get; set; }
        public string wan_ipv6_dnsaddr { get; set; }
        public string WanIP { get; set; }
        public string gateway_address { get; set; }
        public string LeaseTime { get; set; }
        public string LeaseExpire { get; set; }
        public string wan_ipv4_dnsaddr { get; set; }
        public string dslite_enable { get; set; }
        public string dslite_fqdn { get; set; }
        public string dslite_addr { get; set; }
    }
}
