// Stand-in for Unity's UnityEngine.Debug (more members): the formatted logs with a context object, and DrawLine with depth test.
namespace UnityEngine
{
    public partial class Debug
    {
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }
}
