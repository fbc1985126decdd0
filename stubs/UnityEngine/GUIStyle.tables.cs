// Stand-in for Unity's UnityEngine.GUIStyle (more members): fixed width and the height a text takes.
namespace UnityEngine
{
    public partial class GUIStyle
    {
        public float fixedWidth { get; set; }

        // One line a text line, of the font size (Unity's default 13 when unset); wrapping is not measured.
        public float CalcHeight(GUIContent content, float width)
        {
            var text = content == null || content.text == null ? string.Empty : content.text;
            return text.Split('\n').Length * (fontSize > 0 ? fontSize : 13);
        }
    }
}
