/*
 * Models wireless settings as a list of per-radio records, each a flat set of settable properties
 * with no behaviour of its own. Text values are strings and the rest are ints, including
 * on/off-looking ones such as PrimaryNetworkEnable. On a new Radio only the guest SSID list is
 * created; every other property starts at its type default.
 */
using System.Collections.Generic;

namespace WifiController
{
    public class ArrisWifiInfo
    {
        /// <summary>
        /// Nothing initialises this list, so it is null on a new instance and iterating it throws
        /// until it is assigned.
        /// </summary>
        public List<Radio> radio { get; set; }
    }

    public class Radio
    {
        public Radio()
        {
            // Unlike the radio list, this list is never null on a freshly constructed Radio.
            GuestNetworkSSIDs = new List<string>();
        }

        public string PrimaryWirelessMacAddress { get; set; }
        public int AutoSecurity { get; set; }
        public int WpsIndexNumber { get; set; }
        public string GatewayPin { get; set; }
        public int ClosedNetwork { get; set; }
        public int ApIsolate { get; set; }
        public int wpsPinMtd { get; set; }
        public int PrimaryNetworkEnable { get; set; }
        public string ServiceSetIdentifier { get; set; }
        public string BssModeRequired { get; set; }
        public string WpsExtReg { get; set; }
        public int WpaEncryption { get; set; }
        public string WpaPreSharedKey { get; set; }
        public string RadiusServer { get; set; }
        public int RadiusPort { get; set; }
        public string RadiusKey { get; set; }
        public int WpaRekeyInterval { get; set; }
        public int WpaReauthInterval { get; set; }
        public string NetworkKey64_1 { get; set; }
        public string NetworkKey64_2 { get; set; }
        public string NetworkKey64_3 { get; set; }
        public string NetworkKey64_4 { get; set; }
        public string NetworkKey128_1 { get; set; }
        public string NetworkKey128_2 { get; set; }
        public string NetworkKey128_3 { get; set; }
        public string NetworkKey128_4 { get; set; }
        public int DefaultSecretKey { get; set; }
        public string WepPassPhrase { get; set; }
        public int WepEncryption { get; set; }
        public int WpaPskAuth { get; set; }
        public int Wpa2PskAuth { get; set; }
        public int WpaAuth { get; set; }
        public int Wpa2Auth { get; set; }
        public List<string> GuestNetworkSSIDs { get; set; }
        /// <summary>
        /// This is an int here, while ArrisRadioInfo exposes Nmode as a bool, so the two values
        /// cannot be assigned to each other directly.
        /// </summary>
        public int Nmode { get; set; }
        public int Nsup { get; set; }
    }
}
