// Stand-in for Unity's UnityEngine.TextGenerationSettings: what a TextGenerator lays text out with.
namespace UnityEngine
{
    public partial struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public TextAnchor textAnchor;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }
}
