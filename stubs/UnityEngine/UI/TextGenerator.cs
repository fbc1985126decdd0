// Stand-in for Unity's UnityEngine.TextGenerator: lays text out in lines. There are no font files here, so a
// character is as wide as half the font size (full size for wide CJK characters) and a line is the font size
// times the line spacing high; wrapping, new lines, rich-text tags and alignment are done as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class TextGenerator
    {
        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        readonly List<UICharInfo> m_Characters = new List<UICharInfo>();
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public TextGenerator() : this(50) { }

        public TextGenerator(int initialCapacity)
        {
            m_Characters.Capacity = initialCapacity + 1;
            m_Verts.Capacity = (initialCapacity + 1) * 4;
        }

        public IList<UILineInfo> lines { get { return m_Lines; } }
        public IList<UICharInfo> characters { get { return m_Characters; } }
        public IList<UIVertex> verts { get { return m_Verts; } }
        public int lineCount { get { return m_Lines.Count; } }

        static float Advance(char c, int fontSize)
        {
            return c >= '\u2e80' && c < '\uff61' || c >= '\uffe0' ? fontSize : fontSize * 0.5f;
        }

        static int FontSize(TextGenerationSettings s)
        {
            return s.fontSize > 0 ? s.fontSize : 14;
        }

        static float LineHeight(TextGenerationSettings s)
        {
            return FontSize(s) * (s.lineSpacing > 0f ? s.lineSpacing : 1f);
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Lines.Clear();
            m_Characters.Clear();
            m_Verts.Clear();
            str = str ?? string.Empty;
            int size = FontSize(settings);
            float lineHeight = LineHeight(settings);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f;
            float width = settings.generationExtents.x;

            // Pass 1: x of every character within its line and where each line starts.
            var xs = new float[str.Length];
            var widths = new float[str.Length];
            var lineStarts = new List<int> { 0 };
            var lineWidths = new List<float>();
            float x = 0f;
            int lastSpace = -1;
            for (int i = 0; i < str.Length; ++i)
            {
                char c = str[i];
                // Any run from < to the next > is skipped as a tag and has no effect, unlike
                // Unity, which hides and applies only tags it knows, such as b, i, size and color,
                // and shows others as text.
                if (settings.richText && c == '<')
                {
                    int close = str.IndexOf('>', i);
                    if (close > i)
                    {
                        for (int j = i; j <= close; ++j) { xs[j] = x; widths[j] = 0f; }
                        i = close;
                        continue;
                    }
                }
                if (c == '\n')
                {
                    xs[i] = x;
                    lineWidths.Add(x);
                    lineStarts.Add(i + 1);
                    x = 0f;
                    lastSpace = -1;
                    continue;
                }
                float adv = Advance(c, size);
                if (wrap && x > 0f && x + adv > width)
                {
                    int start = lastSpace >= lineStarts[lineStarts.Count - 1] && c != ' ' ? lastSpace + 1 : i;
                    lineWidths.Add(start > 0 ? xs[start - 1] + widths[start - 1] : 0f);
                    lineStarts.Add(start);
                    float shift = start < i ? xs[start] : x;
                    for (int j = start; j < i; ++j) xs[j] -= shift;
                    x = start < i ? x - shift : 0f;
                    lastSpace = -1;
                }
                if (c == ' ') lastSpace = i;
                xs[i] = x;
                widths[i] = adv;
                x += adv;
            }
            lineWidths.Add(x);

            // Pass 2: place the lines by the anchor within the extents, whose origin is the pivot.
            int anchor = (int)settings.textAnchor;
            float h = anchor % 3 * 0.5f, v = anchor / 3 * 0.5f;
            var ext = settings.generationExtents;
            float left = -settings.pivot.x * ext.x, top = (1f - settings.pivot.y) * ext.y;
            float textHeight = lineStarts.Count * lineHeight;
            float y0 = top - (ext.y - textHeight) * v;
            for (int l = 0; l < lineStarts.Count; ++l)
                m_Lines.Add(new UILineInfo { startCharIdx = lineStarts[l], height = (int)lineHeight, topY = y0 - l * lineHeight });

            int line = 0;
            var color = (Color32)settings.color;
            for (int i = 0; i < str.Length; ++i)
            {
                while (line + 1 < lineStarts.Count && lineStarts[line + 1] <= i) ++line;
                float lx = left + (ext.x - lineWidths[line]) * h + xs[i];
                float ty = m_Lines[line].topY;
                m_Characters.Add(new UICharInfo { cursorPos = new Vector2(lx, ty), charWidth = widths[i] });
                if (widths[i] <= 0f || str[i] == ' ') continue;
                AddQuad(new Vector3(lx, ty - lineHeight), new Vector3(lx + widths[i], ty), color);
            }
            m_Characters.Add(new UICharInfo { cursorPos = new Vector2(left + x, y0 - (lineStarts.Count - 1) * lineHeight) });
            return true;
        }

        void AddQuad(Vector3 min, Vector3 max, Color32 color)
        {
            var v = UIVertex.simpleVert;
            v.color = color;
            // Each quad spans the whole texture, 0 to 1, unlike Unity, which maps each glyph to
            // its own part of the font texture.
            v.position = new Vector3(min.x, min.y); v.uv0 = new Vector2(0f, 0f); m_Verts.Add(v);
            v.position = new Vector3(min.x, max.y); v.uv0 = new Vector2(0f, 1f); m_Verts.Add(v);
            v.position = new Vector3(max.x, max.y); v.uv0 = new Vector2(1f, 1f); m_Verts.Add(v);
            v.position = new Vector3(max.x, min.y); v.uv0 = new Vector2(1f, 0f); m_Verts.Add(v);
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            // A fresh generator is filled, so this one's lines, characters and verts stay as they
            // were; Unity fills the generator it is called on and returns the width of its bounds.
            var g = new TextGenerator();
            g.Populate(str, settings);
            float max = 0f;
            for (int l = 0; l < g.m_Lines.Count; ++l)
            {
                int end = l + 1 < g.m_Lines.Count ? g.m_Lines[l + 1].startCharIdx : g.m_Characters.Count - 1;
                int start = g.m_Lines[l].startCharIdx;
                if (end > start)
                {
                    var lastChar = g.m_Characters[end - 1];
                    max = Mathf.Max(max, lastChar.cursorPos.x + lastChar.charWidth - g.m_Characters[start].cursorPos.x);
                }
            }
            return max;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            // This also fills a fresh generator; Unity fills the one it is called on and returns
            // the height of its bounds.
            var g = new TextGenerator();
            g.Populate(str, settings);
            return g.lineCount * LineHeight(settings);
        }
    }
}
