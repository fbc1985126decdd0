// Stand-in for Unity's UnityEngine.GUIStyle: the look of an immediate-mode GUI element, kept.
namespace UnityEngine
{
    public partial class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; wordWrap = other.wordWrap; richText = other.richText; normal = other.normal; }
        public static GUIStyle none { get { return new GUIStyle(); } }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
