// Stand-in for Unity's UnityEngine.Caching: the download cache: no bundles are kept, so nothing counts as cached.
namespace UnityEngine
{
    public sealed partial class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
        public static bool IsVersionCached(string url, int version) { return false; }
        public static bool MarkAsUsed(string url, int version) { return false; }
    }
}
