// Stand-in for Unity's UnityEngine.SpriteRenderer: keeps its sprite and color.
using System;

namespace UnityEngine
{
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
