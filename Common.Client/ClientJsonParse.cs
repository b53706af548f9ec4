using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;

namespace Common.Client
{
    public class ClientJsonParse
    {
        /// <summary>
        /// Returns an object of type T rather than T, so callers must cast. Unknown members and
        /// null values are skipped instead of failing.
        /// </summary>
        public static object GetDictionary<T>(string jsonStr)
        {
            JsonSerializer json = new JsonSerializer();
            json.MissingMemberHandling = MissingMemberHandling.Ignore;
            json.NullValueHandling = NullValueHandling.Ignore;
            StringReader strReader = new StringReader(jsonStr);
            return json.Deserialize(new JsonTextReader(strReader), typeof(T));
        }

        /// <summary>
        /// Uses the invariant culture so that numbers and dates come out the same on every machine.
        /// Reference loops are dropped instead of throwing.
        /// </summary>
        public static String ToJson(Object item)
        {
            StringWriter json = new StringWriter(CultureInfo.InvariantCulture);
            JsonSerializer jserializer = new JsonSerializer();
            jserializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            using (JsonWriter jsonWriter = new JsonTextWriter(json))
            {
                jsonWriter.Formatting = Formatting.Indented;
                jserializer.Serialize(jsonWriter, item);
            }
            return json.ToString();
        }

        /// <summary>
        /// Returns default(T) for null or empty input and for any parse failure, so callers cannot
        /// tell bad JSON from an empty result.
        /// </summary>
        public static T FromJsonTo<T>(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString))
            {
                return default(T);
            }

            JsonSerializerSettings s = new JsonSerializerSettings();
            s.NullValueHandling = NullValueHandling.Ignore;
            s.ReferenceLoopHandling = ReferenceLoopHandling.Serialize;
            try
            {
                // This deserializes the same text twice and discards the first result.
                JsonConvert.DeserializeObject<T>(jsonString, s);
                return JsonConvert.DeserializeObject<T>(jsonString, s);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
