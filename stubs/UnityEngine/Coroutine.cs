// Stand-in for Unity's UnityEngine.Coroutine: a running routine of a MonoBehaviour, stepped by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_Until;
        int m_YieldFrame;
        internal Phase m_Phase;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        // True when the coroutine may go on in this phase of the current frame.
        internal bool Ready(Phase phase)
        {
            if (m_Done || phase != m_Phase) return false;
            if (!Object.IsAlive(m_Owner) || !m_Owner.gameObject.activeInHierarchy) { Stop(); return false; }
            if (phase == Phase.EndOfFrame) return true;
            var co = m_Wait as Coroutine;
            if (co != null) return co.m_Done;
            var op = m_Wait as AsyncOperation;
            if (op != null) return op.isDone;
            if (Time.frameCount <= m_YieldFrame) return false;
            return m_Wait == null || Time.time >= m_Until;
        }

        // Runs the routine (and the routines it nests) until it yields something to wait for, or ends.
        internal void Step()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, m_Owner); Stop(); return; }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); continue; }
                var y = top.Current;
                m_Wait = null;
                m_Phase = Phase.Update;
                m_YieldFrame = Time.frameCount;
                if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) { m_Wait = y; m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; }
                else if (y is WaitForEndOfFrame) m_Phase = Phase.EndOfFrame;
                else if (y is WaitForFixedUpdate) m_Phase = Phase.Fixed;
                else if (y is Coroutine || y is AsyncOperation) { m_Wait = y; if (Ready(Phase.Update)) continue; }
                return;
            }
        }
    }
}
