// Stand-in for Unity's UnityEngine.Physics, its layer collision matrix (the project's physics settings, which the host
// sets as Unity's settings would): the pairs of layers whose colliders never touch (Physics.world.cs skips them).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Physics
    {
        static HashSet<int> s_Ignored = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
            if (ignore) s_Ignored.Add(key); else s_Ignored.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_Ignored.Contains(Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2));
        }
    }
}
