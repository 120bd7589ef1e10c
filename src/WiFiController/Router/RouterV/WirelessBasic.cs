/*
 * Maps two wireless configuration documents, WirelessBasic and WirelessGuestNetwork, each as its
 * own XML root in no namespace. The basic settings are flat strings split into a shared group, a
 * 2G group, a 5G group and two status values. The guest network nests one object per band. Every
 * value is kept as text, so nothing is parsed or validated here.
 */
using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class WirelessBasic
    {
        public string NvCountry { get; set; }
        public string Bandmode { get; set; }
        public string ChannelRange { get; set; }


        /// <summary>
        /// Element names are matched case-sensitively, so mixed suffixes such as BssEnable2g beside
        /// SSID2G must match the document's spelling exactly.
        /// </summary>
        public string BssEnable2g { get; set; }
        public string SSID2G { get; set; }
        public string HideNetwork2G { get; set; }
        public string BandWidth2G { get; set; }
        public string BssCoexistence { get; set; }
        public string TransmissionRate2g { get; set; }
        public string TransmissionMode2g { get; set; }
        public string SecurityMode2g { get; set; }
        public string MulticastRate2G { get; set; }
        public string ChannelSetting2G { get; set; }
        public string CurrentChannel2G { get; set; }
        public string PreSharedKey2g { get; set; }
        public string GroupRekeyInterval2g { get; set; }
        public string WpaAlgorithm2G { get; set; }


        /// <summary>
        /// The 5G group mirrors the 2G group, except that it has no BssCoexistence property.
        /// </summary>
        public string BssEnable5g { get; set; }
        public string SSID5G { get; set; }
        public string HideNetwork5G { get; set; }
        public string BandWidth5G { get; set; }
        public string TransmissionRate5g { get; set; }
        public string TransmissionMode5g { get; set; }
        public string SecurityMode5g { get; set; }
        public string MulticastRate5G { get; set; }
        public string ChannelSetting5G { get; set; }
        public string CurrentChannel5G { get; set; }
        public string PreSharedKey5g { get; set; }
        public string GroupRekeyInterval5g { get; set; }
        public string WpaAlgorithm5G { get; set; }

        public string WiFi_chip_status { get; set; }
        public string cm_status { get; set; }
    }

    /// <summary>
    /// Guest settings come from a separate document, and its two band objects are held in elements
    /// named Interface and Interface5G.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class WirelessGuestNetwork
    {
        public WirelessGuestNetworkInterface Interface { get; set; }
        public WirelessGuestNetworkInterface5G Interface5G { get; set; }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    public class WirelessGuestNetworkInterface
    {
        public string Enable2G { get; set; }
        public string BSSID2G { get; set; }
        public string GuestMac2G { get; set; }
        public string HideNetwork2G { get; set; }
        public string SecurityMode2g { get; set; }
        public string PreSharedKey2g { get; set; }
        public string GroupRekeyInterval2g { get; set; }
        public string WpaAlgorithm2G { get; set; }
    }

    /// <summary>
    /// This has the same set of fields as WirelessGuestNetworkInterface but under 5G-suffixed
    /// names, so one type cannot read both band elements.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    public class WirelessGuestNetworkInterface5G
    {
        public string Enable5G { get; set; }
        public string BSSID5G { get; set; }
        public string GuestMac5G { get; set; }
        public string HideNetwork5G { get; set; }
        public string SecurityMode5g { get; set; }
        public string PreSharedKey5g { get; set; }
        public string GroupRekeyInterval5g { get; set; }
        public string WpaAlgorithm5G { get; set; }
    }
}
