// Stand-in for Unity's UnityEngine.TrailRenderer: keeps its settings; no trail is drawn.
using System;

namespace UnityEngine
{
    public partial class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
        public bool autodestruct { get; set; }
    }
}
