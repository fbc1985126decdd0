// Stand-in for the MiniJSON2 script (MiniJSON2.Json): like MiniJSON, but arrays come back as object[]
// (callers cast them so); parsing hands on to the MiniJSON stand-in.
using System.Collections.Generic;

namespace MiniJSON2
{
    public static class Json
    {
        /// <summary>Null for null text or text that is not JSON.</summary>
        public static object Deserialize(string json)
        {
            return toArrays(MiniJSON.Json.Deserialize(json));
        }

        static object toArrays(object value)
        {
            var list = value as List<object>;
            if (list != null) { return list.ConvertAll(toArrays).ToArray(); }
            var map = value as Dictionary<string, object>;
            if (map != null) { foreach (var key in new List<string>(map.Keys)) { map[key] = toArrays(map[key]); } }
            return value;
        }
    }
}
