/*
 * Holds one IP filtering entry as a plain data object that XmlSerializer reads and writes. Each
 * public property maps to a child element of the same name. Nothing here checks addresses, ports
 * or flags.
 */
using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    /// <summary>
    /// AnonymousType means a generated schema gets no named type for this class. Element names
    /// still come from the property names below, so renaming a property changes the XML it reads
    /// and writes.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    public class IPfilteringInstance
    {
        /// <summary>
        /// XmlSerializer skips these private backing fields; only the public properties take part.
        /// </summary>
        private byte iddField;
        /// <summary>
        /// Address strings are stored exactly as given, with no format check. An element missing
        /// from the XML leaves its string null.
        /// </summary>
        private string src_addr_startField;
        private string src_addr_endField;
        private string dst_addr_startField;
        private string dst_addr_endField;
        private ushort src_sportField;
        private ushort src_eportField;
        private ushort dst_sportField;
        private ushort dst_eportField;
        private byte protocolField;
        private byte enableField;

        public byte idd
        {
            get
            {
                return this.iddField;
            }
            set
            {
                this.iddField = value;
            }
        }

        public string src_addr_start
        {
            get
            {
                return this.src_addr_startField;
            }
            set
            {
                this.src_addr_startField = value;
            }
        }

        public string src_addr_end
        {
            get
            {
                return this.src_addr_endField;
            }
            set
            {
                this.src_addr_endField = value;
            }
        }

        public string dst_addr_start
        {
            get
            {
                return this.dst_addr_startField;
            }
            set
            {
                this.dst_addr_startField = value;
            }
        }

        public string dst_addr_end
        {
            get
            {
                return this.dst_addr_endField;
            }
            set
            {
                this.dst_addr_endField = value;
            }
        }

        /// <summary>
        /// As a ushort, a port takes 0 to 65535. A value such as 70000 in the XML makes
        /// deserialization fail rather than wrap. Nothing checks that a start port is at most its
        /// end port.
        /// </summary>
        public ushort src_sport
        {
            get
            {
                return this.src_sportField;
            }
            set
            {
                this.src_sportField = value;
            }
        }

        public ushort src_eport
        {
            get
            {
                return this.src_eportField;
            }
            set
            {
                this.src_eportField = value;
            }
        }

        public ushort dst_sport
        {
            get
            {
                return this.dst_sportField;
            }
            set
            {
                this.dst_sportField = value;
            }
        }

        public ushort dst_eport
        {
            get
            {
                return this.dst_eportField;
            }
            set
            {
                this.dst_eportField = value;
            }
        }

        /// <summary>
        /// As bytes, protocol and enable take 0 to 255, and text outside that range also fails.
        /// Their meanings are not defined in this class.
        /// </summary>
        public byte protocol
        {
            get
            {
                return this.protocolField;
            }
            set
            {
                this.protocolField = value;
            }
        }

        public byte enable
        {
            get
            {
                return this.enableField;
            }
            set
            {
                this.enableField = value;
            }
        }
    }

}
