// Stand-in for Unity's UnityEngine.GUIStyleState: the look of a GUI style in one state, kept.
namespace UnityEngine
{
    public partial class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }
}
