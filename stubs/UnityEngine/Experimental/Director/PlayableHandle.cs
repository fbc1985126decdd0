// Stand-in for Unity's UnityEngine.Experimental.Director.PlayableHandle: a playable in a graph; its time runs with the frame loop while it and its graph play.
namespace UnityEngine.Experimental.Director
{
    public partial struct PlayableHandle
    {
        internal sealed class State
        {
            public bool Valid = true; public PlayState Play = PlayState.Playing; public float Time; public float Since = -1f; public float Duration;
            public PlayableGraph.State Graph;
            public bool Running { get { return Valid && Play == PlayState.Playing && Graph != null && Graph.Valid && Graph.Playing; } }
        }
        internal State m_State;
        public bool IsValid() { return m_State != null && m_State.Valid; }
        public void Destroy() { if (m_State != null) m_State.Valid = false; }
        /// <summary>
        /// Time follows Time.time rather than being moved on by the graph's evaluation as in Unity.
        /// While playing, Since holds the Time.time when play began, and it is -1 when paused. For
        /// example, a Time of 2 with play begun at Time.time 10 reads 2.5 at Time.time 10.5.
        /// </summary>
        float Now { get { return m_State.Since >= 0f ? m_State.Time + (UnityEngine.Time.time - m_State.Since) : m_State.Time; } }
        public PlayState playState
        {
            get { return m_State.Play; }
            set { m_State.Time = Now; m_State.Play = value; m_State.Since = value == PlayState.Playing ? UnityEngine.Time.time : -1f; }
        }
        public float time { get { return m_State.Running ? Now : m_State.Time; } set { m_State.Time = value; m_State.Since = m_State.Since >= 0f ? UnityEngine.Time.time : -1f; } }
        public bool isDone { get { return time >= m_State.Duration; } }
    }
}
