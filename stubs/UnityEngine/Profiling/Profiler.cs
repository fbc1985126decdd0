// Stand-in for Unity's UnityEngine.Profiling.Profiler: sample markers; nothing is measured.
namespace UnityEngine.Profiling
{
    public sealed partial class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
