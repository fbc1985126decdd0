// Stand-in for Unity's UnityEngine.Shader: a named shader; property names map to stable ids; a global property keeps the
// last value set for its id.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            lock (s_Ids) { int id; if (!s_Ids.TryGetValue(name, out id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
        }
        public static Shader Find(string name) { return new Shader { name = name }; }

        static readonly Dictionary<int, float> s_GlobalFloats = new Dictionary<int, float>();
        public static void SetGlobalFloat(int nameID, float value) { lock (s_GlobalFloats) s_GlobalFloats[nameID] = value; }
    }
}
