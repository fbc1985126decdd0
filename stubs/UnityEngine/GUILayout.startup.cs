// Stand-in for Unity's UnityEngine.GUILayout (the area with a caption and a style, for Boot's debug bar): nothing is shown.
namespace UnityEngine
{
    public partial class GUILayout
    {
        public static void BeginArea(Rect screenRect, string text, string style) { }
    }
}
