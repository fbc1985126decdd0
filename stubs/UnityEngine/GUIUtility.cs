// Stand-in for Unity's UnityEngine.GUIUtility: immediate-mode GUI helpers with real math on the GUI matrix.
namespace UnityEngine
{
    public partial class GUIUtility
    {
        public static Rect ScreenToGUIRect(Rect screenRect) { return screenRect; }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
