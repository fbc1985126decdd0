// Stand-in for Unity's UnityEngine.AudioListener: the ear of the scene; keeps the volume and pause state.
using System;

namespace UnityEngine
{
    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
    }
}
