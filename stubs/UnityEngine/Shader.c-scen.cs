// Stand-in for Unity's UnityEngine.Shader (global properties): keeps the last value set for each property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader
    {
        static readonly Dictionary<int, float> s_GlobalFloats = new Dictionary<int, float>();
        public static void SetGlobalFloat(int nameID, float value) { lock (s_GlobalFloats) s_GlobalFloats[nameID] = value; }
    }
}
