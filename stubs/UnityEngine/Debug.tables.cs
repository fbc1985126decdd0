// Stand-in for Unity's UnityEngine.Debug (more members): DrawLine with depth test, which draws nothing here.
namespace UnityEngine
{
    public partial class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }
}
