/*
 * Extension method that turns any object into an XML string by running XmlSerializer into an
 * in-memory StringWriter.
 */
using System.IO;
using System.Xml.Serialization;

namespace WiFiController.Models.Helpers
{
    public static class XmlSerialize
    {
        public static string SerializeXmlObject<T>(this T toSerialize)
        {
            // Uses the runtime type, so a derived instance held as its base type writes its own
            // members; a null argument throws at GetType.
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
            
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }
    }
}
