/*
 * XML-serializable classes describing router data. The root-capable classes are a token holder,
 * WAN settings, global settings, modem system info and a LAN user table; the table nests Ethernet
 * and WIFI groups that each hold an array of client records. Apart from Token, every property maps
 * to a child element with exactly the same name, so renaming a property changes the element the
 * serializer reads or writes.
 */
namespace WiFiController.Router.RouterA
{
    using System.Xml.Serialization;





    /// <summary>
    /// AnonymousType = true gives the class no XML type name, so it is only matched as this root
    /// element. The empty Namespace means the root is read in no namespace, and IsNullable = false
    /// means no xsi:nil root is accepted.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class multilang_ASUS
    {

        /// <summary>
        /// The element name is given explicitly, so this property keeps reading Token even if the
        /// property is renamed.
        /// </summary>
        [XmlElement("Token")]
        public string Token { get; set; }


    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class WANSetting_ASUS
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class GlobalSettings_ASUS
    {

        public string SwVersion { get; set; }

        public string OperatorId { get; set; }

        public string ConfigVenderModel { get; set; }


    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class cm_system_info_ASUS
    {

        public string cm_docsis_mode { get; set; }

        public string cm_hardware_version { get; set; }

        public string cm_mac_addr { get; set; }

        public string cm_serial_number { get; set; }

        public string cm_system_uptime { get; set; }

        public string cm_network_access { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class LanUserTable_ASUS
    {
        public LanUserTableEthernet_ASUS Ethernet { get; set; }

        public LanUserTableWIFI_ASUS WIFI { get; set; }

        /// <summary>
        /// As a byte it holds only 0 to 255; a larger count in the XML makes deserialization fail.
        /// </summary>
        public byte totalClient { get; set; }

        public string Customer { get; set; }

        /// <summary>
        /// XmlText gathers any loose character data inside the element, next to its child elements.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class LanUserTableWIFI_ASUS
    {

        /// <summary>
        /// On an array, XmlElement maps each repeated clientinfo child directly under WIFI to one
        /// item, with no wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("clientinfo")]
        public LanUserTableClientinfo_ASUS[] clientinfo { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class LanUserTableClientinfo_ASUS
    {

        /// <summary>
        /// The @ only escapes the C# keyword; the element read is still named interface.
        /// </summary>
        public string @interface { get; set; }

        public string IPv4Addr { get; set; }

        public byte index { get; set; }

        public byte interfaceid { get; set; }

        public string hostname { get; set; }

        public string MACAddr { get; set; }

        public byte method { get; set; }

        public string leaseTime { get; set; }

        /// <summary>
        /// As a ushort, values from 0 to 65535 fit.
        /// </summary>
        public ushort speed { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class LanUserTableEthernet_ASUS
    {

        [System.Xml.Serialization.XmlElementAttribute("clientinfo")]
        public LanUserTableClientinfo_ASUS[] clientinfo { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }
}
