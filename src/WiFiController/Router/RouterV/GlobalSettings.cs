using System.Xml.Serialization;

namespace WiFiController.Router.RouterV
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class GlobalSettings
    {
        public string SwVersion { get; set; }
        public string OperatorId { get; set; }
        public string ConfigVenderModel { get; set; }
    }
}
