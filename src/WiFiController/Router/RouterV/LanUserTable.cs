/*
 * Maps a LAN client table document into Ethernet and WIFI groups, along with a client count and a
 * customer string. Both groups hold arrays of the same LanUserTableClientinfo record. Loose text
 * beside the child elements goes into the Text arrays rather than being dropped.
 */
using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class LanUserTable
    {
        public LanUserTableEthernet Ethernet { get; set; }
        public LanUserTableWIFI WIFI { get; set; }
        public byte totalClient { get; set; }
        public string Customer { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }
    [XmlTypeAttribute(AnonymousType = true)]
    public class LanUserTableEthernet
    {
        [XmlElement("clientinfo")]
        public LanUserTableClientinfo[] clientinfo { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }
    [XmlTypeAttribute(AnonymousType = true)]
    public class LanUserTableClientinfo
    {
        /// <summary>
        /// The @ prefix lets the C# keyword serve as a property name, so the element read and
        /// written is interface.
        /// </summary>
        public string @interface { get; set; }

        public string IPv4Addr { get; set; }

        /// <summary>
        /// index, interfaceid and method are bytes and speed is a ushort, so values beyond 255 or
        /// 65535 make deserialization fail.
        /// </summary>
        public byte index { get; set; }

        public byte interfaceid { get; set; }

        public string hostname { get; set; }

        public string MACAddr { get; set; }

        public byte method { get; set; }

        public string leaseTime { get; set; }

        public ushort speed { get; set; }
    }
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class LanUserTableWIFI
    {
        [XmlElement("clientinfo")]
        public LanUserTableClientinfo[] clientinfo { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }
}
