/*
 * Gathers one SSID's settings in one flat class: name and visibility, authentication and
 * encryption codes, four WEP keys, an auth server, radio and channel settings, and guest network
 * fields. Types vary field by field.
 */
namespace WiFiController.Router.RouterH
{
    public class Hitron_WiFiInfo
    {
        /// <summary>
        /// active, unsave, bandunsave and guestunsave are the only bool members.
        /// </summary>
        public bool active { get; set; }
        public bool unsave { get; set; }
        public int id { get; set; }
        public string band { get; set; }
        public string ssidName { get; set; }
        /// <summary>
        /// enable, visible and wmm are strings rather than bools, unlike active above.
        /// </summary>
        public string enable { get; set; }
        public string visible { get; set; }
        public string wmm { get; set; }
        /// <summary>
        /// authMode, encryptType, securityType and secuMode are separate int codes whose meanings
        /// this class does not define.
        /// </summary>
        public int authMode { get; set; }
        public int encryptType { get; set; }
        public int securityType { get; set; }
        public string passPhrase { get; set; }
        public string hiddenWepAtkip { get; set; }
        public string wlsEnable { get; set; }
        /// <summary>
        /// These are four WEP key slots, with txKey typed int while defaultKey is a string.
        /// </summary>
        public string wepKey1 { get; set; }
        public string wepKey2 { get; set; }
        public string wepKey3 { get; set; }
        public string wepKey4 { get; set; }
        public int txKey { get; set; }
        public int secuMode { get; set; }
        /// <summary>
        /// isPriSsid, and hasGuest below, are ints rather than bools.
        /// </summary>
        public int isPriSsid { get; set; }
        public string defaultKey { get; set; }
        public int ssidSplit { get; set; }
        public string authServer { get; set; }
        public int authPort { get; set; }
        public string authSecret { get; set; }
        public int maxInactiveTime { get; set; }
        public string wepShownOpt { get; set; }
        public int phyMode { get; set; }
        public bool bandunsave { get; set; }
        public string wlsOnOff { get; set; }
        public int countryRegion { get; set; }
        /// <summary>
        /// wlsChannel and wlsCurrentChannel are separate ints and need not hold the same value.
        /// </summary>
        public int wlsChannel { get; set; }
        public string wlsWpsOnOff { get; set; }
        public int wlsCurrentChannel { get; set; }
        public string bandwidth { get; set; }
        public string wlsDfsOnOff { get; set; }
        public int hasGuest { get; set; }
        public string showWlsMBtn { get; set; }
        public bool guestunsave { get; set; }
        /// <summary>
        /// These seven guest fields have the same names as the properties of
        /// HitronCgnmWirelessGuest.
        /// </summary>
        public string accessOnOff { get; set; }
        public string guestNetworkName { get; set; }
        public string guestNetworkName5G { get; set; }
        public string guestNetworkPass { get; set; }
        public string adminGuestAccProvider { get; set; }
        public string primarySsidName { get; set; }
        public string primarySsidName5G { get; set; }
    }
}
