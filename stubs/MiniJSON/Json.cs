// Stand-in for the MiniJSON script (MiniJSON.Json): JSON text to and from Dictionary<string, object>,
// List<object>, long, double, string, bool and null, handing on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Null for null text or text that is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) { return null; }
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
            try
            {
                return reader.Read() ? read(reader) : null;
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        static object read(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    var map = new Dictionary<string, object>();
                    while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                    {
                        var key = (string)reader.Value;
                        reader.Read();
                        map[key] = read(reader);
                    }
                    return map;
                case JsonToken.StartArray:
                    var list = new List<object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        list.Add(read(reader));
                    }
                    return list;
                default:
                    return reader.Value;
            }
        }

        /// <summary>
        /// Newtonsoft writes an object of any other type as a JSON object of its public members,
        /// where MiniJSON writes its ToString() as a string, and it leaves non-ASCII characters
        /// unescaped.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
