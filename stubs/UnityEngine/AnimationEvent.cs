// Stand-in for Unity's UnityEngine.AnimationEvent: an event on an animation clip.
using System;

namespace UnityEngine
{
    public partial class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public int intParameter { get; set; }
        public string stringParameter { get; set; }
    }
}
