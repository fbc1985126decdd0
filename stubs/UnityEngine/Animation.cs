// Stand-in for Unity's UnityEngine.Animation: the legacy animation player; keeps its clips and play state, a clip lasts its length.
namespace UnityEngine
{
    public partial class Animation : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, AnimationClip> m_Clips = new System.Collections.Generic.Dictionary<string, AnimationClip>();
        string m_Playing;
        float m_Start;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying
        {
            get
            {
                if (m_Playing == null) return false;
                AnimationClip c;
                if (!m_Clips.TryGetValue(m_Playing, out c)) c = clip;
                return c != null && (wrapMode == WrapMode.Loop || Time.time - m_Start < c.length);
            }
        }
        public bool Play() { if (clip == null) return false; m_Playing = clip.name; m_Start = Time.time; return true; }
        public bool Play(string animation) { m_Playing = animation; m_Start = Time.time; return true; }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public bool IsPlaying(string name) { return m_Playing == name && isPlaying; }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        /// <summary>
        /// Nothing adds to m_Clips in this stub, so this always gives null, where Unity gives the
        /// clip held under that name.
        /// </summary>
        public AnimationClip GetClip(string name) { AnimationClip c; return m_Clips.TryGetValue(name, out c) ? c : null; }
    }
}
