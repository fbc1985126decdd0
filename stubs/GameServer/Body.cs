// Stand-in for the game server's body formats: MessagePack (optionally ciphered with the game's own
// Brarovik.Cipher) and the JSON form that WebApi.Client sends in its debug mode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServer
{
    /// <summary>
    /// Turns request bodies into string-keyed maps and back: ReadPacked tries each key and IV pair
    /// with the game cipher before the plain bytes, and accepts only MessagePack that fills the
    /// whole body, with nested maps and arrays becoming dictionaries and lists; ReadForm takes the
    /// JSON held in the form's params field.
    /// </summary>
    public static class Body
    {
        static readonly MessagePackSerializerOptions options_g = ContractlessStandardResolver.Options;

        /// <summary>
        /// Tries each (key, IV) in turn, then the plain bytes; the one that reads as a whole map wins.
        /// </summary>
        public static Dictionary<string, object> ReadPacked(byte[] body, IEnumerable<KeyValuePair<string, string>> keys, out string key, out string iv)
        {
            foreach (var k in keys)
            {
                byte[] plain;
                try { plain = Brarovik.Cipher.DecryptRJ128Byte(k.Key, k.Value, Convert.ToBase64String(body)); }
                catch (Exception) { continue; }
                var map = unpack(plain);
                if (map != null)
                {
                    key = k.Key;
                    iv = k.Value;
                    return map;
                }
            }
            key = iv = null;
            return unpack(body);
        }

        static Dictionary<string, object> unpack(byte[] bytes)
        {
            try
            {
                int read;
                var obj = MessagePackSerializer.Deserialize<object>(bytes, options_g, out read);
                if (read != bytes.Length) return null;
                // The client's empty body is a single nil.
                if (obj == null) return new Dictionary<string, object>();
                return normalize(obj) as Dictionary<string, object>;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static object normalize(object value)
        {
            var map = value as IDictionary<object, object>;
            if (map != null)
            {
                return map.ToDictionary(kv => Convert.ToString(kv.Key), kv => normalize(kv.Value));
            }
            var list = value as object[];
            if (list != null)
            {
                return list.Select(normalize).ToList();
            }
            return value;
        }

        public static byte[] WritePacked(Dictionary<string, object> value)
        {
            return MessagePackSerializer.Serialize<object>(value, options_g);
        }

        /// <summary>
        /// The form holds the parameters as JSON in its "params" field.
        /// </summary>
        public static Dictionary<string, object> ReadForm(byte[] body)
        {
            foreach (var field in Encoding.UTF8.GetString(body).Split('&'))
            {
                var eq = field.IndexOf('=');
                if (eq < 0 || WebUtility.UrlDecode(field.Substring(0, eq)) != "params") continue;
                try
                {
                    using (var doc = JsonDocument.Parse(WebUtility.UrlDecode(field.Substring(eq + 1))))
                    {
                        return fromJson(doc.RootElement) as Dictionary<string, object>;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return new Dictionary<string, object>();
        }

        internal static object fromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => fromJson(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(fromJson).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string WriteJson(Dictionary<string, object> value)
        {
            return JsonSerializer.Serialize<object>(value);
        }
    }
}
