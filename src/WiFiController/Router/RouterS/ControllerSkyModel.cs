/*
 * Carries one integer count and ten string values as plain settable properties, with no validation
 * or logic, so unset strings stay null.
 */
namespace WiFiController.Router.RouterS
{
    public class ControllerSkyModel
    {
        /// <summary>
        /// The only value-type property, so it reads as zero rather than null until assigned.
        /// </summary>
        public int TrustedStationCnt { get; set; }
        public string WirelistDevName { get; set; }
        public string WirelistMac { get; set; }
        public string AccessListAction { get; set; }
        public string Todo { get; set; }
        public string Ifname { get; set; }
        public string WlFltMacAddr { get; set; }
        public string WlFltMacMode { get; set; }
        public string ThisFile { get; set; }
        public string NextFile { get; set; }
        public string SessionKey { get; set; }
    }
}
