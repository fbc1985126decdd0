// Stand-in for Unity's UnityEngine.Experimental.Director.PlayableGraph: a graph of playables; keeps whether it was created, played or destroyed.
namespace UnityEngine.Experimental.Director
{
    public partial struct PlayableGraph
    {
        internal sealed class State { public bool Valid = true; public bool Playing; }
        internal State m_State;
        public bool IsValid() { return m_State != null && m_State.Valid; }
        public void Destroy() { if (m_State != null) m_State.Valid = false; }
        public void Play() { if (IsValid()) m_State.Playing = true; }
        public void Stop() { if (IsValid()) m_State.Playing = false; }
        public void Evaluate(float deltaTime) { }
    }
}
