/*
 * Wraps Newtonsoft.Json for the client: ToJson produces the indented text that BMessage encrypts,
 * and FromJsonTo turns decrypted text back into typed objects without throwing.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;

namespace Common.Client
{
    public class ClientJsonParse
    {
        /// <summary>
        /// Deserializes to T but returns the result as object; JSON members with no matching
        /// property are skipped.
        /// </summary>
        public static object GetDictionary<T>(string jsonStr)
        {
            JsonSerializer serializer = new JsonSerializer();
            serializer.MissingMemberHandling = MissingMemberHandling.Ignore;
            serializer.NullValueHandling = NullValueHandling.Ignore;
            StringReader strReader = new StringReader(jsonStr);
            return serializer.Deserialize(new JsonTextReader(strReader), typeof(T));
        }

        public static String ToJson(Object item)
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            JsonSerializer serializer = new JsonSerializer();
            // A reference loop is dropped from the output instead of raising an error, and the
            // invariant culture keeps number formatting independent of the machine.
            serializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            using (JsonWriter jsonWriter = new JsonTextWriter(text))
            {
                jsonWriter.Formatting = Formatting.Indented;
                serializer.Serialize(jsonWriter, item);
            }
            return text.ToString();
        }

        public static T FromJsonTo<T>(string jsonString)
        {
            // Null, empty or unparseable text all yield default(T), which is null for classes, so
            // callers cannot tell these cases apart.
            if (string.IsNullOrEmpty(jsonString))
            {
                return default(T);
            }

            JsonSerializerSettings s = new JsonSerializerSettings();
            s.NullValueHandling = NullValueHandling.Ignore;
            s.ReferenceLoopHandling = ReferenceLoopHandling.Serialize;
            try
            {
                return JsonConvert.DeserializeObject<T>(jsonString, s);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
