// Stand-in for Unity's UnityEngine.Shader: a named shader; property names map to stable ids.
using System;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        static readonly System.Collections.Generic.Dictionary<string, int> s_Ids = new System.Collections.Generic.Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            lock (s_Ids) { int id; if (!s_Ids.TryGetValue(name, out id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
        }
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
