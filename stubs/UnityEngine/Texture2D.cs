// Stand-in for Unity's UnityEngine.Texture2D: keeps its pixels in memory.
using System;

namespace UnityEngine
{
    public partial class Texture2D : Texture
    {
        Color32[] m_Pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            m_Pixels = new Color32[Math.Max(0, width * height)];
        }
        public TextureFormat format { get; private set; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color32[width * height]; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        // Lays the textures out in rows within maximumAtlasSize; returns each one's rect in 0..1 of the atlas.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var rects = new Rect[textures.Length];
            int x = 0, y = 0, rowH = 0, w = 0;
            var pos = new Vector2[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                if (x > 0 && x + t.width > maximumAtlasSize) { x = 0; y += rowH + padding; rowH = 0; }
                pos[i] = new Vector2(x, y);
                x += t.width + padding; rowH = Math.Max(rowH, t.height); w = Math.Max(w, x);
            }
            int h = y + rowH;
            Resize(Math.Max(1, Math.Min(w, maximumAtlasSize)), Math.Max(1, Math.Min(h, maximumAtlasSize)));
            for (int i = 0; i < textures.Length; i++)
                rects[i] = new Rect(pos[i].x / width, pos[i].y / height, (float)textures[i].width / width, (float)textures[i].height / height);
            return rects;
        }
        public void SetPixels32(Color32[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
    }
}
