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
        // One line a text line, of the font size (Unity's default 13 when unset); wrapping is not measured.
        public float CalcHeight(GUIContent content, float width)
        {
            var text = content == null || content.text == null ? string.Empty : content.text;
            return text.Split('\n').Length * (fontSize > 0 ? fontSize : 13);
        }
        public TextAnchor alignment { get; set; }
    }
}
