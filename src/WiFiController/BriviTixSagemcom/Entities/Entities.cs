/*
 * Declares pieces shared by the reply types: a code and description pair used for errors and
 * results, and a set of boolean flags that capability nodes carry.
 */
namespace WifiController.BriviTixSagemcom.Entities
{
    class SegemcomEntities
    {
    }

    public class Segemcom_CodeDescription
    {
        public int code { get; set; }
        public string description { get; set; }
    }

    public class Segemcom_ResponseFlags
    {
        public bool value { get; set; }
        public bool config { get; set; }
        public bool xmlchild { get; set; }
        public bool status { get; set; }
        /// <summary>
        /// Has a leading underscore because readonly is a C# keyword and cannot be a plain property
        /// name.
        /// </summary>
        public bool _readonly { get; set; }
        public bool elementcount { get; set; }
        public bool xmlattribute { get; set; }
        public bool allocindex { get; set; }
        public bool key { get; set; }
        public bool statistic { get; set; }
        public bool node { get; set; }
        public bool capability { get; set; }
        public bool hasdynamicextension { get; set; }
        public bool list { get; set; }
    }
}
