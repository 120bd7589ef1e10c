/*
 * Carries one DHCP reservation as two strings, a MAC address and the IP leased to it.
 * XmlSerializer reads and writes them as child elements named MacAddress and LeasedIP, and it
 * checks neither value for format.
 */
using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    [XmlTypeAttribute(AnonymousType = true)]
    public class BasicDHCPReserveIpadrr
    {
        private string macAddressField;
        private string leasedIPField;

        public string MacAddress
        {
            get
            {
                return this.macAddressField;
            }
            set
            {
                this.macAddressField = value;
            }
        }

        public string LeasedIP
        {
            get
            {
                return this.leasedIPField;
            }
            set
            {
                this.leasedIPField = value;
            }
        }
    }
}
