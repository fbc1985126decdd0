// Stand-in for Unity's UnityEngine.Animator (animation events): while a state plays, its clip's events are sent at their
// time, once a frame after the scripts' Update, to the scripts on the animator's object, each with the int (or enum) its
// method takes, as Unity sends them.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator
    {
        static readonly List<Animator> s_Evented = new List<Animator>();
        int m_EventState;
        float m_EventAt;

        // Play's: the state starts over; an animator whose state's clip has events is kept for the frames.
        void Evented()
        {
            m_EventState = 0;
            var clips = GetCurrentAnimatorClipInfo(0);
            if (clips.Length > 0 && clips[0].clip.events.Length > 0 && !s_Evented.Contains(this)) s_Evented.Add(this);
        }

        internal static void SendEvents()
        {
            foreach (var a in s_Evented.ToArray())
            {
                if (!IsAlive(a)) { s_Evented.Remove(a); continue; }
                if (!a.isActiveAndEnabled) continue;
                a.Run();
                float from = a.m_EventState == a.m_State ? a.m_EventAt : -1f;
                a.m_EventState = a.m_State;
                a.m_EventAt = (Time.time - a.m_StateStart) * a.speed;
                var clips = a.GetCurrentAnimatorClipInfo(0);
                if (clips.Length == 0) continue;
                foreach (var e in clips[0].clip.events)
                {
                    if (e.time <= from || a.m_EventAt < e.time) continue;
                    foreach (var c in a.gameObject.GetComponents<MonoBehaviour>())
                    {
                        var m = Messages.Find(c.GetType(), e.functionName);
                        if (m == null) continue;
                        var ps = m.GetParameters();
                        Messages.Invoke(c, m, ps.Length > 0 && ps[0].ParameterType.IsEnum ? System.Enum.ToObject(ps[0].ParameterType, e.intParameter) : (object)e.intParameter);
                    }
                }
            }
        }
    }
}
