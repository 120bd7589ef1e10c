/*
 * Maps an IP filtering XML document, rooted at an IPfiltering element in no namespace, onto a LAN
 * address string, an array of filter instances, a byte time mode and two untyped time values.
 * XmlSerializer fills each property by matching element names, and that match is case-sensitive.
 */
using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class IPfiltering
    {
        private string lanIPField;
        private IPfilteringInstance[] instanceField;
        /// <summary>
        /// This is stored as a byte, so text that is not a whole number from 0 to 255 makes
        /// deserialization fail.
        /// </summary>
        private byte time_modeField;
        private object generalTimeField;
        private object dailyTimeField;

        public string LanIP
        {
            get
            {
                return this.lanIPField;
            }
            set
            {
                this.lanIPField = value;
            }
        }

        /// <summary>
        /// Each instance element in the document becomes one array entry, and no wrapping element
        /// surrounds them.
        /// </summary>
        [XmlElementAttribute("instance")]
        public IPfilteringInstance[] instance
        {
            get
            {
                return this.instanceField;
            }
            set
            {
                this.instanceField = value;
            }
        }

        public byte time_mode
        {
            get
            {
                return this.time_modeField;
            }
            set
            {
                this.time_modeField = value;
            }
        }

        public object GeneralTime
        {
            get
            {
                return this.generalTimeField;
            }
            set
            {
                this.generalTimeField = value;
            }
        }

        public object DailyTime
        {
            get
            {
                return this.dailyTimeField;
            }
            set
            {
                this.dailyTimeField = value;
            }
        }
    }

}
