// Stand-in for Unity's UnityEngine.TextMesh: keeps its text and look.
using System;

namespace UnityEngine
{
    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }
}
