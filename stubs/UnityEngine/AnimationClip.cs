// Stand-in for Unity's UnityEngine.AnimationClip: an animation asset; keeps its length and settings.
using System;

namespace UnityEngine
{
    public partial class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { var list = new System.Collections.Generic.List<AnimationEvent>(events); list.Add(evt); events = list.ToArray(); }
    }
}
