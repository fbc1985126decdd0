// Stand-in for Unity's UnityEngine.Random: seedable random numbers (System.Random underneath).
using System;

namespace UnityEngine
{
    public sealed partial class Random
    {
        static System.Random s_Rng = new System.Random();
        static int s_Seed;

        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }
        public static float value { get { return (float)s_Rng.NextDouble(); } }
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
        [Obsolete("Use Range")] public static float RandomRange(float min, float max) { return Range(min, max); }
        [Obsolete("Use Range")] public static int RandomRange(int min, int max) { return Range(min, max); }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
