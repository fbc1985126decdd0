// Stand-in for Unity's UnityEngine.GUIStyle: the look of an immediate-mode GUI element, kept.
namespace UnityEngine
{
    public partial class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; wordWrap = other.wordWrap; normal = other.normal; }
        public static GUIStyle none { get { return new GUIStyle(); } }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public float CalcHeight(GUIContent content, float width) { return Mathf.Max(fixedHeight, fontSize > 0 ? fontSize * 1.2f : 16f); }
    }
}
