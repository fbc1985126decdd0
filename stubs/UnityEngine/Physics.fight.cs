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
            if (ignore) s_Ignored.Add(pair(layer1, layer2)); else s_Ignored.Remove(pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_Ignored.Contains(pair(layer1, layer2));
        }

        // A pair of layers, either way round.
        static int pair(int layer1, int layer2) { return Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2); }
    }
}
