/*
 * Holds one row of an event table as plain properties so XmlSerializer can read it from or write
 * it to XML; each public property only passes through to its private backing field, with no checks
 * or conversion.
 */
namespace WiFiController.Router.RouterN3
{
    #region using

    using System.Xml.Serialization;

    #endregion

    /// <summary>
    /// AnonymousType = true keeps XmlSerializer from treating this as a named schema type, so it
    /// maps the unnamed type of its enclosing element.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class docsDevEventTableTR
    {
        /// <summary>
        /// A byte holds 0 to 255, so XmlSerializer fails to read an index such as 256 or a
        /// non-numeric value.
        /// </summary>
        private byte docsDevEvIndexField;
        /// <summary>
        /// The first and last times stay raw strings, so no date format is checked or parsed here.
        /// </summary>
        private string docsDevEvFirstTimeField;
        private string docsDevEvLastTimeField;
        /// <summary>
        /// The count has the same 0 to 255 limit as the index.
        /// </summary>
        private byte docsDevEvCountsField;
        private string docsDevEvLevelField;
        /// <summary>
        /// A uint holds 0 to 4294967295, so a negative id in the XML fails deserialization.
        /// </summary>
        private uint docsDevEvIdField;
        private string docsDevEvTextField;

        public byte docsDevEvIndex
        {
            get
            {
                return this.docsDevEvIndexField;
            }
            set
            {
                this.docsDevEvIndexField = value;
            }
        }

        public string docsDevEvFirstTime
        {
            get
            {
                return this.docsDevEvFirstTimeField;
            }
            set
            {
                this.docsDevEvFirstTimeField = value;
            }
        }

        public string docsDevEvLastTime
        {
            get
            {
                return this.docsDevEvLastTimeField;
            }
            set
            {
                this.docsDevEvLastTimeField = value;
            }
        }

        public byte docsDevEvCounts
        {
            get
            {
                return this.docsDevEvCountsField;
            }
            set
            {
                this.docsDevEvCountsField = value;
            }
        }

        public string docsDevEvLevel
        {
            get
            {
                return this.docsDevEvLevelField;
            }
            set
            {
                this.docsDevEvLevelField = value;
            }
        }

        public uint docsDevEvId
        {
            get
            {
                return this.docsDevEvIdField;
            }
            set
            {
                this.docsDevEvIdField = value;
            }
        }

        public string docsDevEvText
        {
            get
            {
                return this.docsDevEvTextField;
            }
            set
            {
                this.docsDevEvTextField = value;
            }
        }
    }
}
