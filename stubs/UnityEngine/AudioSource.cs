// Stand-in for Unity's UnityEngine.AudioSource: keeps clip, volume and play state; plays no sound, a started clip counts as playing for its length.
using System;

namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        float m_StartTime = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public bool isPlaying
        {
            get
            {
                if (m_StartTime < 0f || clip == null) return false;
                if (loop) return true;
                return Time.unscaledTime - m_StartTime < clip.length;
            }
        }
        public void Play() { m_StartTime = Time.unscaledTime; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { m_StartTime = Time.unscaledTime + delay; }
        public void Stop() { m_StartTime = -1f; }
        /// <summary>
        /// Works as Stop here and loses the play position, whereas Unity's Pause keeps it for
        /// UnPause.
        /// </summary>
        public void Pause() { m_StartTime = -1f; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
    }
}
