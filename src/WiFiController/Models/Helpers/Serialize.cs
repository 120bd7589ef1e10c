/*
 * Converts objects to JSON strings and back with Newtonsoft.Json, turning null objects into an
 * empty string and empty input into default values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WiFiController.Models.Helpers
{
    public class Serialize
    {
        public string SerializeObject<T>(T serializableObject)
        {
            // A null object yields an empty string rather than the JSON text null.
            if (serializableObject == null) { return ""; }

            var serializer = new JsonSerializer();
            serializer.Converters.Add(new JavaScriptDateTimeConverter());
            serializer.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(serializableObject);
        }

        public T DeSerializeObject<T>(string fileName)
        {
            // The argument is parsed as JSON text itself, not opened as a file; null or empty
            // input returns default(T), for example null for a class.
            if (!string.IsNullOrEmpty(fileName)) { return JsonConvert.DeserializeObject<T>(fileName); }
            else { return default(T); }
        }
    }
}
