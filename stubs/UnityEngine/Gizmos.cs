// Stand-in for Unity's UnityEngine.Gizmos: editor drawing; nothing is drawn, the matrix and color are kept.
namespace UnityEngine
{
    public sealed partial class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }
}
