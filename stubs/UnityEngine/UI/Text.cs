// Stand-in for Unity's UnityEngine.UI.Text: a text label; keeps its text and lays it out with TextGenerator.
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;

        readonly TextGenerator m_TextCache = new TextGenerator();

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = string.Empty;
                }
                else
                {
                    if (m_Text == value) return;
                    m_Text = value;
                }
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public Font font
        {
            get { return m_Font; }
            set { if (m_Font == value) return; m_Font = value; SetAllDirty(); }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { if (m_Alignment == value) return; m_Alignment = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { if (m_HorizontalOverflow == value) return; m_HorizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public override Texture mainTexture
        {
            get
            {
                if (font != null && font.material != null && font.material.mainTexture != null) return font.material.mainTexture;
                return m_Material != null ? m_Material.mainTexture : base.mainTexture;
            }
        }

        public virtual float preferredWidth
        {
            // The width is not divided by pixelsPerUnit here, unlike Unity's Text.
            get { return m_TextCache.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)); }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Font style, vertical overflow, best fit and scale factor are left unset here, while
            // Unity's Text fills them from its own settings.
            return new TextGenerationSettings
            {
                generationExtents = extents,
                font = font,
                fontSize = m_FontSize,
                color = color,
                lineSpacing = m_LineSpacing,
                richText = m_RichText,
                textAnchor = m_Alignment,
                horizontalOverflow = m_HorizontalOverflow,
                pivot = rectTransform.pivot,
            };
        }

        // One quad a visible character, from the laid-out text.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            if (font == null) return;
            var gen = m_TextCache;
            gen.Populate(text, GetGenerationSettings(rectTransform.rect.size));
            var verts = gen.verts;
            for (int i = 0; i + 3 < verts.Count; i += 4)
            {
                int start = toFill.currentVertCount;
                // Vertices are added as generated, unlike Unity, which first scales them by 1 /
                // pixelsPerUnit and applies a pixel-rounding offset.
                for (int j = 0; j < 4; ++j) toFill.AddVert(verts[i + j]);
                toFill.AddTriangle(start, start + 1, start + 2);
                toFill.AddTriangle(start + 2, start + 3, start);
            }
        }
    }
}
