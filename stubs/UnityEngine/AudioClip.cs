// Stand-in for Unity's UnityEngine.AudioClip: a sound asset; no audio is decoded.
using System;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 2;
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
    }
}
