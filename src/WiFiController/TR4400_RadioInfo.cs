/*
 * Carries radio capability and display settings as settable properties with no logic.
 */
namespace WifiController
{
    public class ArrisRadioInfo
    {
        public int numRadios { get; set; }
        public int has5GHzCard { get; set; }
        public int BndStr { get; set; }
        /// <summary>
        /// Types are mixed: has5GHzCard is an int and IsIpV6Only a string, while several
        /// similar-looking flags are bools.
        /// </summary>
        public string IsIpV6Only { get; set; }
        public int numUserGuestNets { get; set; }
        public bool has80211ac { get; set; }
        public bool Nmode { get; set; }
        public int EncryptionMode { get; set; }
        public bool has40Mhz { get; set; }
        public bool hideIpNetwork { get; set; }
        public bool hideApIsolateGuest { get; set; }
        public bool ctrlPrim { get; set; }
        public bool lastEntry { get; set; }

    }


}
