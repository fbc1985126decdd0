// Stand-in for Unity's UnityEngine.TrailRenderer: keeps its settings (the trail's colour and width too, as set); no
// trail is drawn.
using System;

namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
        public bool autodestruct { get; set; }

        public Gradient colorGradient { get; set; } = new Gradient();
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
    }
}
